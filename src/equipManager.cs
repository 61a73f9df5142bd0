/*
 * Keeps the item in each of five equipment slots (weapon, shield, three accessories), shows each
 * on its own Text label, and sends the item's stats to heroManager. The set methods remove the old
 * item's icon, stamp the new item's EquipFlg with the slot number, place its icon, set the label
 * and push its stats to the hero. takeoffEquipment uses the same slot numbers to put the shared
 * emptyItem in a slot and send neutral stats. lvUpWeapon and lvUpShield raise a level through
 * Item.addLv, report it with gameManager message boxes, then call updateEquip to redraw every
 * label.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class equipManager : MonoBehaviour {
	public Item equipedWeapon;//武器装備中
	public Item equipedShield;//盾装備中
	public Item equipedAcc1;//アクセサリ1装備中
	public Item equipedAcc2;//アクセサリ2装備中
	public Item equipedAcc3;//アクセサリ3装備中
	public Text equipedWeaponText;
	public Text equipedShieldText;
	public Text equipedAcc1Text;
	public Text equipedAcc2Text;
	public Text equipedAcc3Text;
	private itemManager im;
	private heroManager hm;
	private gameManager gm;
	private static Dictionary<string,int> ag;
	private static Dictionary<string,int> ah;
	/// <summary>
	/// Shared placeholder that takeoffEquipment puts in whichever slot it empties, so one instance
	/// can fill several slots at once. Its Name decides whether updateEquip shows "---" for that
	/// slot.
	/// </summary>
	private Item emptyItem=new Item ();
	
	//インスタンス
	private static equipManager instance = null;
	public static equipManager Instance {
		get {
			return instance;
		}
	}
	
	
	void Awake () {
		//インスタンス管理
		if (instance == null) {
			instance = this;
		} else {
			// Destroy(this) removes only this duplicate component, not its GameObject, so Instance
			// keeps pointing at the first copy.
			Destroy(this);
		}
	}
	
	
	/// <summary>
	/// im, hm and gm stay null until this runs, so the set, take-off and level-up methods must not
	/// be called before Start.
	/// </summary>
	void Start () {
		im = itemManager.Instance;
		hm = heroManager.Instance;
		gm = gameManager.Instance;

	}

	//武器を装備し、武器に関わる数値をHeroに送る（強化レベル・属性・ATK-SPD・ダメージ）
	public void setWeapon(Item item){
		// A slot whose item has Id 0 or less counts as empty, so no icon is removed. The set
		// methods read .Id here, so each slot must already hold an Item.
		if (equipedWeapon.Id>0) {im.takeoffEquipIcon(equipedWeapon);}

		// EquipFlg holds the slot number: 1 weapon, 2 shield, 3 to 5 accessories, the same numbers
		// takeoffEquipment takes. takeoffEquipment sets it back to 0.
		item.EquipFlg=1;
		im.putEquipIcon(item);
		equipedWeapon=item;
		if (item.Lv > 0) {
			equipedWeaponText.text = item.Name + " +" + item.Lv.ToString();
		} else {
			equipedWeaponText.text=item.Name;
		}

		// Damage multiplier chosen by Fx1. For example, "jsword" gives 1.42 and "sword" gives 2.0.
		// Any unmatched value, "wsword" included, keeps 1.0. updateEquip repeats this table, so
		// the two must change together.
		float fxDamage = 1.0f;
		switch (item.Fx1) {
		case "wsword":
			fxDamage = 1.0f;
			break;
		case "sword":
			fxDamage = 2.0f;
			break;
		case "jsword":
			fxDamage = 1.42f;
			break;
		}
		// The same call with (0,0,0,1.0f,"none") in takeoffEquipment is the neutral no-weapon
		// setting.
		hm.weaponDamage(item.AtkLow,item.AtkHigh,item.Lv,fxDamage,equipedWeapon.Fx1);
		hm.setAtkFreqency(item.AtkFrq);
	}
	
	//盾を装備し、盾に関わる数値をHeroに送る（強化レベル・防御力）
	public void setShield(Item item){
		if (equipedShield.Id>0) {im.takeoffEquipIcon(equipedShield);}
		item.EquipFlg=2;
		im.putEquipIcon(item);
		equipedShield=item;
		if (item.Lv > 0) {
			equipedShieldText.text = item.Name + " +" + item.Lv.ToString();
		} else {
			equipedShieldText.text=item.Name;
		}
		hm.shieldResist (item.DefLow,item.DefHigh,item.Lv);
	}
	
	//アクセサリ1を装備し、攻撃補正・防御補正・ランダム効果に関わる数値をHeroに送る（強化レベル・攻撃補正・防御補正・ランダム効果）
	public void setAcc1(Item item){
		if (equipedAcc1.Id>0) {im.takeoffEquipIcon(equipedAcc1);}
		item.EquipFlg=3;
		im.putEquipIcon(item);
		equipedAcc1=item;
		if (item.Lv > 0) {
			equipedAcc1Text.text = item.Name + " +" + item.Lv.ToString();
		} else {
			equipedAcc1Text.text=item.Name;
		}
		// Accessories pass Fx2 to the hero, while the weapon passes Fx1.
		hm.acc1Benefit(item.AtkLow,item.AtkHigh,item.DefLow,item.DefHigh,item.Lv,item.Fx2);
		
	}

	//アクセサリ2を装備し、攻撃補正・防御補正・ランダム効果に関わる数値をHeroに送る（強化レベル・攻撃補正・防御補正・ランダム効果）
	public void setAcc2(Item item){
		if (equipedAcc2.Id>0) {im.takeoffEquipIcon(equipedAcc2);}
		item.EquipFlg=4;
		im.putEquipIcon(item);
		equipedAcc2=item;
		if (item.Lv > 0) {
			equipedAcc2Text.text = item.Name + " +" + item.Lv.ToString();
		} else {
			equipedAcc2Text.text=item.Name;
		}
		hm.acc2Benefit(item.AtkLow,item.AtkHigh,item.DefLow,item.DefHigh,item.Lv,item.Fx2);
	}


	//アクセサリ3を装備し、攻撃補正・防御補正・ランダム効果に関わる数値をHeroに送る（強化レベル・攻撃補正・防御補正・ランダム効果）
	public void setAcc3(Item item){
		if (equipedAcc3.Id>0) {im.takeoffEquipIcon(equipedAcc3);}
		item.EquipFlg=5;
		im.putEquipIcon(item);
		equipedAcc3=item;
		if (item.Lv > 0) {
			equipedAcc3Text.text = item.Name + " +" + item.Lv.ToString();
		} else {
			equipedAcc3Text.text=item.Name;
		}
		hm.acc3Benefit(item.AtkLow,item.AtkHigh,item.DefLow,item.DefHigh,item.Lv,item.Fx2);
	}








	//装備の解除①-1　どの装備を解除するか、キャンバス上の表示を空にして数値を初期化
	public void takeoffEquipment(int num){
		// num follows the EquipFlg numbering. Any value outside 1 to 5 matches no case and changes
		// nothing.
		switch (num) {
		case 1:

			im.takeoffEquipIcon(equipedWeapon);
			// The flag is cleared on the leaving item before the slot is pointed at emptyItem. In
			// the other order the flag would be written onto the shared placeholder.
			equipedWeapon.EquipFlg=0;
			equipedWeapon=emptyItem;
			//装備上欄の初期状態
			equipedWeaponText.text="---";
			//武器によるダメージ、属性ボーナス、攻撃頻度を初期化
			hm.weaponDamage(0,0,0,1.0f,"none");
			// 0.3f is the attack frequency sent when no weapon is held.
			hm.setAtkFreqency (0.3f);
			break;
		case 2:
			im.takeoffEquipIcon(equipedShield);
			equipedShield.EquipFlg=0;
			equipedShield=emptyItem;
			equipedShieldText.text="---";
			//防御力を初期化
			hm.shieldResist(0,0,0);
			break;
		case 3:
			im.takeoffEquipIcon(equipedAcc1);
			equipedAcc1.EquipFlg=0;
			equipedAcc1=emptyItem;
			equipedAcc1Text.text="---";
			// Zeros and string.Empty clear every bonus from accessory 1. Cases 4 and 5 do the same
			// for accessories 2 and 3.
			hm.acc1Benefit(0,0,0,0,0,string.Empty);
			
			break;
		case 4:
			
			im.takeoffEquipIcon(equipedAcc2);
			equipedAcc2.EquipFlg=0;
			equipedAcc2=emptyItem;
			//装備上欄の初期状態
			equipedAcc2Text.text="---";
			//アクセサリ2ボーナスを初期化
			hm.acc2Benefit(0,0,0,0,0,string.Empty);
			break;
		case 5:
			
			im.takeoffEquipIcon(equipedAcc3);
			equipedAcc3.EquipFlg=0;
			equipedAcc3=emptyItem;
			//装備上欄の初期状態
			equipedAcc3Text.text="---";
			//アクセサリ３ボーナスを初期化
			hm.acc3Benefit(0,0,0,0,0,string.Empty);
			break;
		}
	}




	//装備をパワーアップさせた場合に呼ばれる
	public void updateEquip(){
		// Each slot takes one of three branches. Level above 0 shows "Name +Lv" and resends the
		// stats to the hero. An empty Name shows "---". Otherwise only the name is shown and no
		// stats are sent.
		if (equipedWeapon.Lv>0) {
			
			equipedWeaponText.text=equipedWeapon.Name + " +" + equipedWeapon.Lv.ToString();
			
			float fxDamage=1.0f;
			switch (equipedWeapon.Fx1) {
			case "wsword":
				fxDamage=1.0f;
				break;
			case "sword":
				fxDamage=2.0f;
				break;
			case "jsword":
				fxDamage=1.42f;
				break;
			}
			hm.weaponDamage(equipedWeapon.AtkLow,equipedWeapon.AtkHigh,equipedWeapon.Lv,fxDamage,equipedWeapon.Fx1);
			hm.setAtkFreqency(equipedWeapon.AtkFrq);
		}  else if(equipedWeapon.Name == string.Empty) {
			equipedWeaponText.text="---";
		} else {
			equipedWeaponText.text=equipedWeapon.Name;
		}
		if (equipedShield.Lv>0) {
			equipedShieldText.text=equipedShield.Name + " +" + equipedShield.Lv.ToString();
			hm.shieldResist (equipedShield.DefLow,equipedShield.DefHigh,equipedShield.Lv);
		}  else if(equipedShield.Name == string.Empty) {
			equipedShieldText.text="---";
		} else {
			equipedShieldText.text=equipedShield.Name;
		}
		if (equipedAcc1.Lv>0) {
			
			equipedAcc1Text.text=equipedAcc1.Name + " +" + equipedAcc1.Lv.ToString();
			hm.acc1Benefit(equipedAcc1.AtkLow,equipedAcc1.AtkHigh,equipedAcc1.DefLow,equipedAcc1.DefHigh,equipedAcc1.Lv,equipedAcc1.Fx2);
		} else if(equipedAcc1.Name == string.Empty) {
			equipedAcc1Text.text="---";
		} else {
			equipedAcc1Text.text=equipedAcc1.Name;
		}
		if (equipedAcc2.Lv>0) {
			
			equipedAcc2Text.text=equipedAcc2.Name + " +" + equipedAcc2.Lv.ToString();
			hm.acc2Benefit(equipedAcc2.AtkLow,equipedAcc2.AtkHigh,equipedAcc2.DefLow,equipedAcc2.DefHigh,equipedAcc2.Lv,equipedAcc2.Fx2);
		} else if(equipedAcc2.Name == string.Empty) {
			equipedAcc2Text.text="---";
		} else {
			equipedAcc2Text.text=equipedAcc2.Name;
		}
		if (equipedAcc3.Lv>0) {
			
			equipedAcc3Text.text=equipedAcc3.Name + " +" + equipedAcc3.Lv.ToString();
			hm.acc3Benefit(equipedAcc3.AtkLow,equipedAcc3.AtkHigh,equipedAcc3.DefLow,equipedAcc3.DefHigh,equipedAcc3.Lv,equipedAcc3.Fx2);
		} else if(equipedAcc3.Name == string.Empty) {
			equipedAcc3Text.text="---";
		} else {
			equipedAcc3Text.text=equipedAcc3.Name;
		}
	}


	/// <summary>
	/// Returns false, after a message, when no weapon is equipped or Lv is already at or above Lmt.
	/// Otherwise it always returns true.
	/// </summary>
	public bool lvUpWeapon(int num){
		bool lmtFlg=false;
		if (equipedWeapon.Id>0) {


			if (equipedWeapon.Lv >= equipedWeapon.Lmt) {
				gm.showMessageBox ("すでに強化上限に達しています。");
				return false;
			}
			// A true result from addLv selects the limit-reached message. On false, the limit
			// message still shows when Lv now equals Lmt; otherwise the "+num" message shows.
			lmtFlg = equipedWeapon.addLv (num);

			if (lmtFlg==false) {
				if (equipedWeapon.Lv == equipedWeapon.Lmt) {
					gm.showMessageBox (equipedWeapon.Name + " +" + equipedWeapon.Lv + " は強化上限に達しました！");
				} else {
					gm.showMessageBox ("剣が +" + num + " 強化され " + equipedWeapon.Name + " +" + equipedWeapon.Lv + " になった！");
				}
			} else {
				gm.showMessageBox (equipedWeapon.Name + " +" + equipedWeapon.Lv+" は強化上限に達しました！");
			}
			// Redraws all five labels and resends stats for slots above level 0, so the new level
			// reaches heroManager.
			updateEquip();
			return true;
		}
		gm.showMessageBox ("何も起きなかった。");
		return false;
	}


	/// <summary>
	/// Same flow as lvUpWeapon, applied to the shield slot and its messages.
	/// </summary>
	public bool lvUpShield(int num){
		bool lmtFlg=false;
		if (equipedShield.Id>0) {
			
			if (equipedShield.Lv >= equipedShield.Lmt) {
				gm.showMessageBox ("すでに強化上限に達しています。");
				return false;
			}
			lmtFlg = equipedShield.addLv (num);
			
			if (lmtFlg==false) {
				if (equipedShield.Lv == equipedShield.Lmt) {
					gm.showMessageBox (equipedShield.Name + " +" + equipedShield.Lv + " は強化上限に達しました！");
				} else {
					gm.showMessageBox ("盾が +" + num + " 強化され " + equipedShield.Name + " +" + equipedShield.Lv + " になった！");
				}
			} else {
				gm.showMessageBox (equipedShield.Name + " +" + equipedShield.Lv+" は強化上限に達しました！");
			}
			updateEquip();
			return true;
		}
		gm.showMessageBox ("何も起きなかった。");
		return false;
	}
}
