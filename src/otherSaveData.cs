/*
 * Serializable record of the hero's stats, floor progress, cause of death and sound settings,
 * saved and loaded as one object by saveOtherData and loadOtherData.
 */
using UnityEngine;


[System.Serializable]
public class otherSaveData {

	public int heroLv;
	public int heroHp;
	public int heroCoin;
	public int heroExp;
	public int heroStomach;
	public int heroStone;
	public int currentFloor;
	public int bestFloor;
	public int restartFloor;
	public bool reviewFlg;
	public string causeOfDeath;
	public bool bgmFlg;
	public bool soundFlg;


	/// <summary>
	/// Zero, false and an empty causeOfDeath, so a fresh record has no null field.
	/// </summary>
	public otherSaveData(){
		heroLv = 0;
		heroHp = 0;
		heroCoin = 0;
		heroExp = 0;
		heroStomach = 0;
		heroStone = 0;
		currentFloor = 0;
		bestFloor = 0;
		restartFloor = 0;
		reviewFlg = false;
		causeOfDeath = string.Empty;
		bgmFlg = false;
		soundFlg = false;

	}

	public otherSaveData(int lv,int hp,int coin,int exp,int stomach,int stone,int floor,int best,int restart,bool review,string death,bool bgm,bool sound){
		heroLv = lv;
		heroHp = hp;
		heroCoin = coin;
		heroExp = exp;
		heroStomach = stomach;
		heroStone = stone;
		currentFloor = floor;
		bestFloor =best;
		restartFloor = restart;
		reviewFlg = review;
		causeOfDeath = death;
		bgmFlg = bgm;
		soundFlg = sound;
	}

}
