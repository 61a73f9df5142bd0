/*
 * Serializable record of one held item, with its id, count, level, equip value and itemSc, saved
 * as a list by saveItemData.
 */
using UnityEngine;

[System.Serializable]
public class itemSaveData {
	public int itemId;
	public int itemNum;
	public int itemLv;
	public int itemEqp;
	public int itemSc;
	public itemSaveData(){
		itemId = 0;
		itemNum = 0;
		itemLv = 0;
		itemEqp = 0;
		itemSc = 0;
	}
	public itemSaveData(int id,int num,int lv,int eqp,int sc){
		itemId = id;
		itemNum = num;
		itemLv = lv;
		itemEqp = eqp;
		itemSc = sc;
	}
}
