/*
 * Runs one enemy. Each frame, while it is not attacking and the hero is alive, it casts a line to
 * its left, and a hit starts an attack coroutine. Damage arrives through decreaseHp or the weaker
 * decreaseHpMulitHit, and each shows a floating number under the activeCanvas object. When HP
 * drops to zero, decreaseHp calls death, which logs the kill, pays out through rewardNew and
 * destroys the enemy. A boss also owns a status panel created by spawnStatus and updated every
 * frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class enemyController : MonoBehaviour {

    public enum viewType
    {
        Line,
        Field,
    }

    public int Id = 0;
    public string Name;
    public string Image;
    public int Lv;
    public int Hp;
    public int Exp;
    public int Coin;
    public int Pow = 0;
    public int Atk;
    public int Def;
    public float AtkFrq;
    public float Drop;
    public bool isBoss = false;
    public viewType vt;
    public float viewYOffset = 0;
    
    public bool attackFlg = false;
    public float firstAttackTime = 0;
    public float attackRange = 0.5f;
    public float attackLifetime = 0.3f;
    /// <summary>
    /// setStatus fills these three drop ids, but only the first is read here, as a guaranteed or
    /// one-time drop.
    /// </summary>
    public int[] dropItem = new int[3];
    public LayerMask heroLayer;
    public GameObject damageNumPrefab;
    public GameObject attackFX;
    public float attackYOffset;
    public GameObject bossStatusPanel;


    GameObject canvasParent;
    heroManager hm;
    battleManager bm;
    itemManager im;
    dropItemDatabase dItemDB;
    /// <summary>
    /// Set by spawnStatus. Until then Update does not touch the panel.
    /// </summary>
    bool bossStatusDone;
    bossStatus bs;
    bool deadFlg;

    void Awake()
    {
        // Found in Awake, so the canvas is known before any damage number or boss panel is
        // parented to it.
        this.canvasParent = GameObject.Find("activeCanvas");
    }

    // Use this for initialization
    void Start () {
        this.hm = heroManager.Instance;
        this.bm = battleManager.Instance;
        this.im = itemManager.Instance;
        // The drop table asset, whose rows are chosen by Lv / 100.
        this.dItemDB = Resources.Load("Data/dropItemT") as dropItemDatabase;
        attackFlg = false;
    }
    
    // Update is called once per frame
    void Update () {
        // attackFlg stays true from sighting until the attack coroutine ends, so only one attack
        // runs at a time.
        if (!attackFlg && hm.aliveFlg) {
            findHero();
        }

        if (this.isBoss && bossStatusDone) {
            this.updateBossStatus();
        }
	}

    public void setStatus(int id, string name, string img, int lv, int hp, int exp, int coin,int pow,
        int atk, int def,float af, float drop,int item1,int item2,int item3,bool boss)
    {
        this.Id = id;
        this.Name = name;
        this.Image = img;
        this.Lv = lv;
        this.Hp = hp;
        this.Exp = exp;
        this.Coin = coin;
        this.Pow = pow;
        this.Atk = atk;
        this.Def = def;
        this.AtkFrq = af;
        this.Drop = drop;

        dropItem[0] = item1;
        dropItem[1] = item2;
        dropItem[2] = item3;
        this.isBoss = boss;
    }

    public void spawnStatus()
    {
        // The panel is parented without keeping its world position, so (0, 130, 10) becomes its
        // local position under the canvas.
        GameObject statusObj = Instantiate(this.bossStatusPanel, new Vector3(0.0f, 130.0f, 10.0f), Quaternion.identity) as GameObject;
        statusObj.transform.SetParent(canvasParent.transform, false);

        this.bs = statusObj.GetComponent<bossStatus>();
        // Max and current HP both take the HP at this moment, so call this before any damage is
        // dealt.
        this.bs.setStatus(this.gameObject,this.Name, this.Hp, this.Hp);
        this.bossStatusDone = true;
    }

    public void updateBossStatus()
    {
        this.bs.updateCurrentHp(this.Hp);
    }

    public void decreaseHp(int normaldmg, int defignoredmg)
    {
        // The normal part is ceil(n² / (2 × Def)), so n 10 against Def 4 gives ceil(12.5) = 13. It
        // is capped at 999999999 and raised to at least 1, and then the defence-ignoring part is
        // added, so a hit of (0, 7) deals 8.
        uint damage = (uint)Mathf.Ceil(((float)normaldmg / (float)this.Def) * 0.5f * normaldmg);
        int dmg = damage > 999999999 ? 999999999 : (int)damage;
        if (dmg < 1) {
            dmg = 1;
        }
        dmg = dmg + defignoredmg;
        this.Hp -= dmg;

        // deadFlg: a second hit in the same frame, before Destroy takes effect, must not kill again.
        if (this.Hp <= 0 && !deadFlg)
        {
            // Enemies below level 1000 log a defeat message, while higher ones clear the log and
            // show only their name.
            if (this.Lv < 1000) {
                this.death(false);
            }else {
                this.death(true);
            }
            
        }

        // The number still spawns after a killing hit, because Destroy only takes effect later in
        // the frame.
        Vector3 pos = this.transform.position;
        pos.y = this.transform.position.y + 0.2f;
        GameObject dmgnum = Instantiate(damageNumPrefab, pos, Quaternion.identity) as GameObject;
        dmgnum.GetComponent<Text>().text = dmg.ToString();
        dmgnum.transform.SetParent(canvasParent.transform);
        // SetParent keeps world scale by default, so the local scale is reset to 1 to stop the
        // text being distorted under the canvas.
        dmgnum.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
    }

    public void decreaseHpMulitHit(int normaldmg, int defignoredmg)
    {
        // Uses the same base formula as decreaseHp, then cuts the result to a tenth, rounded up:
        // 13 becomes 2 and 1 stays 1. The result is capped at 99999999 and shown in grey. This
        // method never calls death, so in damageItemFx the main decreaseHp hit that follows
        // handles the kill.
        float mulit = 0.1f;
        uint damage = (uint)Mathf.Ceil(((float)normaldmg / (float)this.Def) * 0.5f * normaldmg);
        int dmg = damage > 999999999 ? 999999999 : (int)damage;
        if (dmg < 1) {
            dmg = 1;
        }
        dmg = dmg + defignoredmg;
        dmg = Mathf.CeilToInt(dmg * mulit);
        dmg = dmg > 99999999 ? 99999999 : dmg;
        this.Hp -= dmg;

        Vector3 pos = this.transform.position;
        pos.y = this.transform.position.y + 0.2f;
        GameObject dmgnum = Instantiate(damageNumPrefab, pos, Quaternion.identity) as GameObject;
        dmgnum.GetComponent<Text>().text = dmg.ToString();
        dmgnum.GetComponent<Text>().color = Color.gray;
        dmgnum.transform.SetParent(canvasParent.transform);
        dmgnum.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public void findHero()
    {


        // The line runs from viewYOffset below the enemy to attackRange units further left at the
        // same height, and any heroLayer collider on it counts as a sighting.
        attackFlg =
            Physics2D.Linecast((Vector2)this.transform.position - new Vector2(0, this.viewYOffset),
                               (Vector2)this.transform.position - new Vector2(this.attackRange, this.viewYOffset), heroLayer);
        Debug.DrawLine((Vector2)this.transform.position - new Vector2(0, this.viewYOffset), (Vector2)this.transform.position - new Vector2(this.attackRange, this.viewYOffset));

        if (attackFlg) {
            StartCoroutine("attackHero");
        }else {
        }
    }

    public IEnumerator attackHero()
    {
        // If AtkFrq is zero or less, no attack is spawned, but attackFlg is still cleared so the
        // enemy looks again.
        yield return new WaitForSeconds(AtkFrq);
        if (this.AtkFrq > 0){
            GameObject fx = Instantiate(attackFX, this.transform.position + new Vector3(0f, this.attackYOffset,0f), Quaternion.identity) as GameObject;
            // The hit object is a child, so it moves with the enemy. Its enemyAttack receives Atk
            // and Pow, and it is removed after attackLifetime.
            fx.transform.SetParent(this.transform);
            fx.GetComponent<enemyAttack>().enemyAtk = this.Atk;
            fx.GetComponent<enemyAttack>().enemyPow = this.Pow;

            yield return new WaitForSeconds(this.attackLifetime);
			Destroy(fx);
		}
		attackFlg = false;

	}

    public void reward()
    {
        // Levels 0–99 use row 0, levels 100–199 use row 1, and so on.
        int ind = this.Lv / 100;

        bm.spawnCoins(this.transform.position, this.Coin);
        if (this.isBoss) {
            bm.spawnStone(this.transform.position, Random.Range(0, 2));
        }

        hm.giveExp(this.Exp);
        
        // A Drop of 1 is a guaranteed box with dropItem[0]; otherwise Drop is a chance. A second
        // roll then picks the kind: up to 0.05 a book or material, up to 0.12 arrows, up to 0.19 a
        // damage book, up to 0.34 a wand, up to 0.56 food, and anything higher a potion.
        if (this.Drop == 1) {
            bm.spawnBox(this.transform.position, dropItem[0]);
        } else if (Random.value < (this.Drop)) {
            float rnd = Random.value;
            if (rnd <= 0.05f) {
                // The integer range 1 to 6 excludes 6, so each of the five cases is equally
                // likely.
                switch (Random.Range(1, 6)) {
                
                    case 1:
                        bm.spawnBox(this.transform.position, dItemDB.param[ind].book1);
                        break;
                    case 2:
                        bm.spawnBox(this.transform.position, dItemDB.param[ind].book2);
                        break;
                    case 3:
                        bm.spawnBox(this.transform.position, dItemDB.param[ind].mat1);
                        break;
                    case 4:
                        bm.spawnBox(this.transform.position, dItemDB.param[ind].mat2);
                        break;
                    case 5:
                        bm.spawnBox(this.transform.position, dItemDB.param[ind].mat3);
                        break;
                }
            } else if (rnd <= 0.12f) {
                bm.spawnBox(this.transform.position, dItemDB.param[ind].arrow);
            } else if (rnd <= 0.19f) {
                bm.spawnBox(this.transform.position, dItemDB.param[ind].dmgbook);
            } else if (rnd <= 0.34f) {
                switch (Random.Range(1,4)){
                    case 1:
                        bm.spawnBox(this.transform.position, dItemDB.param[ind].wand1);
                        break;
                    case 2:
                        bm.spawnBox(this.transform.position, dItemDB.param[ind].wand2);
                        break;
                    case 3:
                        bm.spawnBox(this.transform.position, dItemDB.param[ind].wand3);
                        break;
                }
            } else if (rnd <= 0.56f) {
                switch (Random.Range(1, 4)) {
                    
                    case 1:
                        bm.spawnBox(this.transform.position, dItemDB.param[ind].food1);
                        break;
                    case 2:
                        bm.spawnBox(this.transform.position, dItemDB.param[ind].food2);
                        break;
                    case 3:
                        bm.spawnBox(this.transform.position, dItemDB.param[ind].food3);
                        break;
                }
            } else if (rnd <= 1.00f) {
                bm.spawnBox(this.transform.position, dItemDB.param[ind].potion1);
            }
        }
    }

    public void rewardNew()
    {
        int ind = this.Lv / 100;
        
        bm.spawnCoins(this.transform.position, this.Coin);
        if (this.isBoss) {
            bm.spawnStone(this.transform.position, Random.Range(0, 2));
        }

        hm.giveExp(this.Exp);

        // A Drop of 2 marks a one-time item. The box spawns only when checkItemExist returns 0,
        // and Drop then becomes 0; otherwise it becomes 0.5. No random drop is rolled in this
        // branch.
        if (this.Drop == 2) {
            int s = im.checkItemExist(this.dropItem[0]);
            if (s == 0) {
                bm.spawnBox(this.transform.position, dropItem[0]);
                this.Drop = 0;
            } else {
                this.Drop = 0.5f;
            }

        } else if (this.Drop == 1) {
            bm.spawnBox(transform.position, dropItem[0]);
        } else {

            // Equipped AA entries adjust the chance. Any of 11, 15, 16 or 17 halves it, 19 doubles
            // it, and 18 forces it to zero. Drop 0.4 with 11 and 19 equipped ends at 0.4.
            if (hm.AA[11].isEquiped || hm.AA[15].isEquiped|| hm.AA[16].isEquiped|| hm.AA[17].isEquiped) {
                this.Drop *= 0.5f;
            }

            if (hm.AA[19].isEquiped) {
                this.Drop *= 2f;
            }

            if (hm.AA[18].isEquiped) {
                this.Drop = 0;
            }
            // The kind roll can be pinned: 15 forces potions, 16 forces food, 17 gives a value
            // from arrows to wands, and 11 gives books or materials. Later checks win, so 11
            // overrides the others.
            float rnd = Random.value;
            if (hm.AA[15].isEquiped) {
                rnd = 1.0f;
            }
            if (hm.AA[16].isEquiped) {
                rnd = 0.75f;
            }
            if (hm.AA[17].isEquiped) {
                rnd = Random.Range(0.071f, 0.5f);
            }
            if (hm.AA[11].isEquiped) {
                rnd = 0.07f;
            }

            

            // A separate roll against the adjusted Drop decides whether anything drops. The bands
            // here differ from reward: up to 0.07 a book or material, 0.16 arrows, 0.25 a damage
            // book, 0.50 a wand, 0.75 food, and a potion above that.
            if (Random.value < (this.Drop)) {
                if (rnd <= 0.07f) {
                    switch (Random.Range(1, 6)) {                     
                        case 1:
                            bm.spawnBox(transform.position, dItemDB.param[ind].book1);
                            break;
                        case 2:
                            bm.spawnBox(transform.position, dItemDB.param[ind].book2);
                            break;
                        case 3:
                            bm.spawnBox(transform.position, dItemDB.param[ind].mat1);
                            break;
                        case 4:
                            bm.spawnBox(transform.position, dItemDB.param[ind].mat2);
                            break;
                        case 5:
                            bm.spawnBox(transform.position, dItemDB.param[ind].mat3);
                            break;
                    }
                } else if (rnd <= 0.16f) {
                    bm.spawnBox(transform.position, dItemDB.param[ind].arrow);
                } else if (rnd <= 0.25f) {
                    bm.spawnBox(transform.position, dItemDB.param[ind].dmgbook);
                } else if (rnd <= 0.50f) {
                    switch (Random.Range(1, 4)) {
                        
                        case 1:
                            bm.spawnBox(transform.position, dItemDB.param[ind].wand1);
                            break;
                        case 2:
                            bm.spawnBox(transform.position, dItemDB.param[ind].wand2);
                            break;
                        case 3:
                            bm.spawnBox(transform.position, dItemDB.param[ind].wand3);
                            break;
                    }
                } else if (rnd <= 0.75f) {
                    switch (Random.Range(1, 4)) {                  
                        case 1:
                            bm.spawnBox(transform.position, dItemDB.param[ind].food1);
                            break;
                        case 2:
                            bm.spawnBox(transform.position, dItemDB.param[ind].food2);
                            break;
                        case 3:
                            bm.spawnBox(transform.position, dItemDB.param[ind].food3);
                            break;
                    }
                } else if (rnd <= 1.00f) {
                    bm.spawnBox(transform.position, dItemDB.param[ind].potion1);
                }
            }
        }
    }

    public void death(bool msg)
    {
        if (!msg) {
            bm.setLogText(this.Name + " を倒した。");
        } else {
            bm.resetLogText();
            bm.setLogText(this.Name);
        }
       
        // A final push lets the boss panel see HP at or below zero and remove itself.
        if (this.isBoss) {
            updateBossStatus();
        }
        deadFlg = true;
        this.rewardNew();
        Destroy(this.gameObject);
    }

}
