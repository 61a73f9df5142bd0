/*
 * Drives the inventory, store and crafting menus: it toggles four menus and their action popups,
 * keeps the picked item in currentItem and passes use, equip, discard and buy requests on to the
 * item, equip and hero managers. Crafting takes three calls: setBaseItem fills craftItem,
 * setMaterialItem fills materialItem and previews the outcome, and DoCraft spends crystals,
 * discards the material and rewrites craftItem in place. getCraftResult holds the levelling rule
 * that both the preview and DoCraft use.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class menuManager : MonoBehaviour
{
	public GameObject menu1;
	public GameObject menu2;
	public GameObject menu3;
	public GameObject menu4;
	
	public Item currentItem; 
	
	int presentMenu;
	
	public GameObject action1;
	public GameObject action2;
	public GameObject action3;
	public GameObject action4;
	public GameObject action5;
	public GameObject store1;
	public GameObject craft1;
	
	public GameObject craftScrollView;
	public GameObject craftItemButton;
	public GameObject materialItemButton;
	public GameObject craftBaseButton;
	public GameObject craftMaterialButton;
	public GameObject craftResultButton;
	public Item craftItem;
	public Item materialItem;

	public Text crystalNumText;
	
	gameManager gm;
	itemManager im;
	heroManager hm;
	equipManager em;
	itemDatabase itemDB;
	
	/// <summary>
	/// Set by the first Awake; a later instance destroys only its own component, so Instance keeps
	/// the first.
	/// </summary>
	private static menuManager instance = null;
	public static menuManager Instance{
		get{ return instance; }
	}

	void Awake(){
		if (instance == null) {
			instance = this;
		} else {
			Destroy (this);
		}
	}
	void Start ()
	{
		gm = gameManager.Instance;
		im = itemManager.Instance;
		hm = heroManager.Instance;
		em = equipManager.Instance;
		// Item definitions; every lookup below indexes param directly by item id, so entry n has
		// to describe item n.
		itemDB = Resources.Load("Data/itemT")as itemDatabase;
		presentMenu = 0;
	}
	
	/// <summary>
	/// Asking for the menu already open closes all menus and popups and sets presentMenu to 0. A
	/// number outside 1 to 4 closes everything but is still remembered as current.
	/// </summary>
	public void showMenu(int num){
		if (presentMenu == num) {
			hideMenu();
			presentMenu = 0;
			return;
		}
		
		hideMenu();
		switch (num) {
		case 1:
			menu1.SetActive(true);
			break;
		case 2:
			menu2.SetActive(true);
			break;
		case 3:
			menu3.SetActive(true);
			break;
		case 4:
			menu4.SetActive(true);
			break;
		default:
			break;
		}
		presentMenu = num;
	}
	
	public void hideMenu(){
		menu1.SetActive(false);
		menu2.SetActive(false);
		menu3.SetActive(false);
		menu4.SetActive(false);
		
		hideAction();
		presentMenu=0;
	}
	
	/// <summary>
	/// Number 2 only logs and leaves currentItem unchanged; 4 goes through showAccEquipAction,
	/// which closes the menus first, while 1, 3 and 5 open their popup on top of whatever is
	/// showing.
	/// </summary>
	public void showAction(int num,Item item){
		switch (num) {
		case 1:
			currentItem = item;
			action1.SetActive(true);
			break;
		case 2:
			Debug.Log("showAction(2) is not set");
			break;
		case 3:
			currentItem = item;
			action3.SetActive(true);
			break;
		case 4:
			currentItem = item;
			showAccEquipAction();
			break;
		case 5:
			currentItem = item;
			showEquipedAction();
			break;
		default:
			break;
		}
	}
	
	public void showShortcutAction(){
		hideMenu ();
		action2.SetActive (true);
	}
	
	public void showAccEquipAction(){
		hideMenu();
		action4.SetActive(true);
	}
	
	public void showStoreAction(Item item){
		hideAction();
		
		currentItem = item;
		store1.SetActive(true);
	}
	
	public void showEquipedAction(){
		action5.SetActive(true);
	}
	
	public void hideAction(){
		action1.SetActive(false);
		action2.SetActive(false);
		action3.SetActive(false);
		action4.SetActive(false);
		action5.SetActive(false);
		store1.SetActive(false);
		
		craft1.SetActive(false);
	}
	
	public void useItem(){
		im.useItem(currentItem);
		hideAction();
	}
	
	/// <summary>
	/// Rings are not equipped here: they open the slot popup, and equipAcc then equips into the
	/// chosen slot.
	/// </summary>
	public void equipItem(){
		if (currentItem.Type == Item.ItemType.ring) {
			showAction (4, currentItem);
		} else {
			im.equipItem (currentItem);
			hideMenu ();
		}
	}
	
	public void takeoffEquipment(){
		em.takeoffEquipment(currentItem.EquipFlg);
		hideMenu();
	}
	
	public void equipAcc(int num){
		im.equipAcc(currentItem,num);
		hideMenu();
	}
	
	/// <summary>
	/// Equipped items (EquipFlg above 0) are refused with only a log entry, and the popup stays
	/// open.
	/// </summary>
	public void throwItem(){
		if (currentItem.EquipFlg > 0) {
			Debug.Log("this item is equiped so couldnt throw");
		}else{
			im.throwItem(currentItem);
			hideAction();
		}
	}
	
	public void registerItemToShortcut(int num){
		im.registerItemToShortcut(currentItem,num);
		hideMenu();
	}

	/// <summary>
	/// At the item limit a purchase goes through only when the item has Countable 1 and is already
	/// held (checkItemExist above 0). Any other purchase at the limit is refused with a message
	/// before coins are taken.
	/// </summary>
	public void buyItem(){
		if (im.itemTotalNum >= im.itemLimit) {
			if (currentItem.Countable == 1) {
				if(im.checkItemExist(currentItem.Id) <= 0){
					gm.showMessageBox("これ以上アイテムを持てません。（上限" + im.itemLimit + "）");
					return;
				}
			}else{
				gm.showMessageBox("これ以上アイテムを持てません。（上限" + im.itemLimit + "）");
				return;
			}
		}
		// If useCoin returns false nothing more happens here and the popup stays open.
		if (hm.useCoin(currentItem.Price)) {
			gm.showMessageBox(currentItem.Name + " を購入しました。");
			im.addItem(currentItem.Id);
			hideAction();
		}
	}
	
	public void discardItem(){
		if (currentItem.EquipFlg > 0) {
			Debug.Log("this item is equiped so couldnt discard");
		}else{
			im.discardItem(currentItem);
			hideAction();
		}
	}
	
	public void destroyMenuPanel(){
		hideAction();
	}

	public string getDescription(){
		return currentItem.Des;
	}
	

	
	public void resetAllButton(){
		craftItem = null;
		materialItem = null;
		craftBaseButton.GetComponent<craftMenuButton> ().resetButton ();
		craftMaterialButton.GetComponent<craftMenuButton> ().resetButton ();
		craftResultButton.GetComponent<craftMenuButton> ().resetButton ();
		setCrystalNumber (0);
	}
	
	public void setBaseItem(Item item){
		resetAllButton ();
		craftItem = item;
		craftBaseButton.GetComponent<craftMenuButton> ().setButton (item);
		if (craftItem.Lmt > 0) {
			gm.showMessageBox (craftItem.Name + "の強化上限は +" + craftItem.Lmt + " です。");
		} else {
			gm.showMessageBox (craftItem.Name + "は強化できません。");
		}

		hideAction ();
	}
	
	public void setMaterialItem(Item item){
		materialItem = item;
		craftMaterialButton.GetComponent<craftMenuButton> ().setButton (item);
		
		setCraftResult ();
		hideAction();
	}
	
	/// <summary>
	/// Previews base plus material with the same rule and crystal cost that DoCraft applies, so
	/// both craftItem and materialItem must be set.
	/// </summary>
	public void setCraftResult(){
		Item craftResult = new Item();
		craftResult = getCraftResult (craftItem.Id, craftItem.Lv, materialItem.Lv);
		craftResult.Name = itemDB.param [craftResult.Id].name;
		craftResult.Image = itemDB.param [craftResult.Id].img;
		
		// The cost is the material level minus the levels that overflow a final cap; a Lv 4
		// material with 2 overflow levels costs 2 crystals.
		if (craftResult.Num > 0) {
			setCrystalNumber(materialItem.Lv-craftResult.Num);
		} else {
			setCrystalNumber(materialItem.Lv);
		}
		
		if(craftItem.Id != craftResult.Id){
			craftResult.Name="?????";
		}
		craftResultButton.GetComponent<craftMenuButton> ().setButton (craftResult);
		
	}
	
	/// <summary>
	/// Adds num levels to item id at level lv. Within the cap (lvuplmt) it simply adds: lv 3 plus 4
	/// with cap 8 gives lv 7. Past the cap it follows evoto links for up to 10 steps, and Num
	/// reports the levels left over when a chain ends at an item with no evoto.
	/// </summary>
	public Item getCraftResult(int id, int lv, int num){
		Item craftResult = new Item ();
		craftResult.Id = id;
		craftResult.Lv = lv;
		
		if(lv+num <= itemDB.param[id].lvuplmt) {
			craftResult.Id = id;
			craftResult.Lv = lv + num;
		}else{
			// Each pass evolves once, and one level is spent on the evolution itself. Example: cap
			// 5, lv 3, num 4 evolves to evoto at Lv 3+4-5-1 = 1; that fits the new cap, and
			// setting i to 10 ends the loop.
			for (int i = 1; i<=10; i++) {
				if(itemDB.param[craftResult.Id].evoto > 0){
					craftResult.Lv = craftResult.Lv+num-itemDB.param[craftResult.Id].lvuplmt-1;
					craftResult.Id = itemDB.param[craftResult.Id].evoto;
					
					if(craftResult.Lv<0){
						craftResult.Lv=0;
					}else if(craftResult.Lv > itemDB.param[craftResult.Id].lvuplmt){
						// Still over the new item's cap: the excess is kept as num, the level
						// stops at the cap, and the next pass evolves again.
						num = craftResult.Lv - itemDB.param[craftResult.Id].lvuplmt;
						craftResult.Lv = itemDB.param[craftResult.Id].lvuplmt;
					}else{
						i=10;
					}
				}else{
					// No evolution target: the item stops at its cap and Num records the overflow.
					// With cap 5, Lv 3 and num 4 this gives Lv 5 and Num 4-(5-3) = 2.
					craftResult.Num = num-(itemDB.param[craftResult.Id].lvuplmt-craftResult.Lv);
					craftResult.Lv = itemDB.param[craftResult.Id].lvuplmt;
					i=10;
				}
			}
		}
		return craftResult;
	}
	
	public void setCrystalNumber(int num){
		crystalNumText.text = "x"+num;
	}
	
	public void showCraftList(){
		//create item list
		List<Item> itemList = new List<Item> ();
		itemList.AddRange(im.getWeaponList());
		itemList.AddRange(im.getShieldList());
		itemList.AddRange(im.getRingList());

		if (itemList.Count > 0) {
			foreach (Item i in itemList) {
				
				GameObject go = Instantiate(craftItemButton,Vector3.zero,Quaternion.identity) as GameObject;
				go.GetComponent<craftItemButton>().setButton(i);
				
				if(i.EquipFlg >0){
					// Names are zero-padded so that string order groups equipped items under the b
					// prefix, then orders by id, then by inverted level, which puts higher levels
					// first; the list index keeps names distinct. Equipped id 7 at Lv 3 and index
					// 0 gives b007999996000.
					go.name = "b" + i.Id.ToString("D3") + (999999-i.Lv).ToString("D6")+itemList.IndexOf(i).ToString("D3");
				}else{
					go.name = ""+i.Sort + i.Id.ToString("D3") + (999999-i.Lv).ToString("D6")+itemList.IndexOf(i).ToString("D3");
				}
				go.transform.SetParent (craftScrollView.transform,false);
				
			}
			
			craftScrollView.transform.parent.GetComponent< ScrollRect >().verticalNormalizedPosition = 1;
			craftScrollView.GetComponent<sort>().sortOrder = true;
			craft1.SetActive(true);
		}else{
			gm.showMessageBox("合成できる装備がありません。");
		}
	}
	
	/// <summary>
	/// Only items of the base's type are offered, and a base must be chosen first; null and Id 0
	/// both count as none.
	/// </summary>
	public void showMaterialList(){
		if(craftItem == null){
			gm.showMessageBox ("先に合成元を選択してください。。");
			
		}else if(craftItem.Id == 0){
			gm.showMessageBox("先に合成元を選択してください。");
		}else{
			//create item list
			List<Item> itemList = new List<Item> ();
			if(craftItem.Type == Item.ItemType.weapon){
				itemList.AddRange(im.getWeaponList());
			}
			if(craftItem.Type == Item.ItemType.shield){
				itemList.AddRange(im.getShieldList());
			}
			if(craftItem.Type == Item.ItemType.ring){
				itemList.AddRange(im.getRingList());
			}
			itemList.Remove(craftItem);

			if (itemList.Count > 0) {
				foreach (Item i in itemList) {
					
					GameObject go = Instantiate(materialItemButton,Vector3.zero,Quaternion.identity) as GameObject;
					go.GetComponent<craftItemButton>().setButton(i);
					
					if(i.EquipFlg >0){
						// Here the level is not inverted, and equipped items are listed with
						// disabled buttons so they cannot be used up as material.
						go.name = "b" + i.Id.ToString("D3") + i.Lv.ToString("D6")+itemList.IndexOf(i).ToString("D3");
						go.GetComponent<Button>().interactable=false;
					}else{
						go.name = ""+i.Sort + i.Id.ToString("D3") + i.Lv.ToString("D6")+itemList.IndexOf(i).ToString("D3");
					}
					go.transform.SetParent (craftScrollView.transform,false);
					
				}
				
				craftScrollView.transform.parent.GetComponent< ScrollRect >().verticalNormalizedPosition = 1;
				craftScrollView.GetComponent<sort>().sortOrder = false;
				craft1.SetActive(true);
			}else{
				gm.showMessageBox("合成できる素材がありません。");
			}
		}
	}

	/// <summary>
	/// Both slots need an Id above 0. The upgrade is refused, with no crystals spent, when the base
	/// has Evo 0 and is already at Lmt.
	/// </summary>
	public void DoCraft(){
		if(craftItem == null || materialItem == null){
			gm.showMessageBox("合成元と素材を選択してください。");
			
		}else	if (craftItem.Id >0 && materialItem.Id > 0) {
			
			if(craftItem.Evo==0 && craftItem.Lv >= craftItem.Lmt){
				if(craftItem.Lv > 0){
					gm.showMessageBox(craftItem.Name + "+" + craftItem.Lv + "はこれ以上強化できません。");
				}else{
					gm.showMessageBox(craftItem.Name + "は強化できません。");
				}
			}else{
			
			Item craftResult =  getCraftResult(craftItem.Id,craftItem.Lv,materialItem.Lv);
			int p;
			if (craftResult.Num > 0) {
				p = materialItem.Lv - craftResult.Num;
			}else{
				p=materialItem.Lv;
			}
			
			// Nothing changes unless useStone succeeds, and the material is discarded before
			// craftItem is rewritten.
			if(gm.useStone(p)){
				bool evolutionFlg = false;
				if(craftItem.Id != craftResult.Id){
					evolutionFlg = true;
				}
				
				im.discardItem(materialItem);
				// The used material is no longer selected, so a second press cannot spend it again.
				materialItem = null;
				craftMaterialButton.GetComponent<craftMenuButton> ().resetButton ();
				
				int ii = craftResult.Id;
				
				// Rewrites the base item in place from the result id's database entry at the new
				// level, keeping its own MenuType and EquipFlg; updateEquip and resetAbility run
				// only after this.
				craftItem.setParam(
					itemDB.param[ii].id, 
					itemDB.param[ii].name, 
					itemDB.param[ii].des, 
					itemDB.param[ii].sort, 
					itemDB.param[ii].img,
					itemDB.param[ii].fx1,
					itemDB.param[ii].fx2,
					itemDB.param[ii].type,
					itemDB.param[ii].rare,
					craftResult.Lv,
					itemDB.param[ii].num,
					itemDB.param[ii].price,
					itemDB.param[ii].hp,
					itemDB.param[ii].exp,
					itemDB.param[ii].food,
					itemDB.param[ii].lvuplmt,
					itemDB.param[ii].evoto,
					itemDB.param[ii].atkf,
					itemDB.param[ii].atkl,
					itemDB.param[ii].atkh,
					itemDB.param[ii].defl,
					itemDB.param[ii].defh,
					craftItem.MenuType,
					itemDB.param[ii].count,
					craftItem.EquipFlg,
					itemDB.param[ii].scflg,
					itemDB.param[ii].actv);
				
				em.updateEquip();
				
				
				if(craftItem.Lv == craftItem.Lmt){
					gm.showMessageBox(craftItem.Name + "+" + craftItem.Lv + "は強化上限に達しました！");
				}else if(evolutionFlg){
					if(craftItem.Lv > 0){
						gm.showMessageBox(craftItem.Name + " +" + craftItem.Lv + " に進化しました！");
					}else{
						gm.showMessageBox(craftItem.Name + "に進化しました！");
					}
				}else{
					if(craftItem.Lv > 0){
						gm.showMessageBox(craftItem.Name + "+" + craftItem.Lv + "を入手しました。");
					}else{
						gm.showMessageBox(craftItem.Name + "+を入手しました。");
					}
				}
				
				hm.resetAbility();
			}else{
				gm.showMessageBox("クリスタルが足りません。");
			}
			}
		}else{
			gm.showMessageBox("合成元と素材を選択してください。。");
		}
	}
	
}
