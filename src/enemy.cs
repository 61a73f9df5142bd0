/*
 * A serializable record of one enemy's identity and combat stats, filled by the constructor from
 * its arguments. The af argument sets enemyAtkFrq, the only fractional stat.
 */
using System;

[Serializable]
public class Enemy  {

    public int enemyId;
    public string enemyName;
    public string enemyImage;
    public int enemyHp;
    public int enemyCoin;
    public int enemyExp;
    public int enemyPow;
    public int enemyAtk;
    public float enemyAtkFrq;

    public Enemy(int id, string name,string img,int lv,int hp,int coin,int exp,int pow,int atk,int def,float af) {
        this.enemyId = id;
        this.enemyName = name;
        this.enemyImage = img;
    this.enemyHp = hp;
    this.enemyCoin = coin;
    this.enemyExp = exp;
    this.enemyPow = pow;
    this.enemyAtk = atk;
    this.enemyAtkFrq = af;
  }
}
