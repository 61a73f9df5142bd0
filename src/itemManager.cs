/*
 * Keeps the player's inventory. It builds Item objects from rows of the itemT database asset,
 * stores them in itemList plus weapon, shield and ring sublists, and gives each entry its own
 * button in the scroll view. It also mirrors five shortcut slots. Items enter through getItem for
 * drops, through addItem, or through the load helpers, and they leave through decreaseItem and
 * discardItem. Use and throw effects go to itemMaterializer, and equipping goes to equipManager.
 * Each method that adds or removes entries ends with countItemTotal, whose itemTotalNum the
 * capacity checks read.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class itemManager : MonoBehaviour {
	
	//表示するアイテムリストを保持するスクロールビュープレハブ
	public GameObject itemScrollView;
	//表示するアイテムボタンのプレハブ
	public GameObject itemButtonPrefab;

	//ショートカットボタンのリファレンス
	public shortcutButton button1;
	public shortcutButton button2;
	public shortcutButton button3;
	public shortcutButton button4;
	public shortcutButton button5;

	//ショートカットに登録されているアイテム
	public	Item shortcutItem1;
	public	Item shortcutItem2;
	public	Item shortcutItem3;
	public	Item shortcutItem4;
	public	Item shortcutItem5;

	//アイテムの実体化を取り扱うクラスのリファレンス
	public itemMaterializer materializer;

	public Text itemTotalText;
	
	private gameManager gm;
	private equipManager em;
	private battleManager bm;
	private heroManager hm;
	//アイテムデータベース
	private itemDatabase itemDB;
	
	//itemスクリプトのコンポーネントを持つゲームオブジェクトで管理するリスト
	[SerializeField]private List<Item> itemList = new List<Item> ();
	private List<Item> weaponList = new List<Item> ();
	private List<Item> shieldList = new List<Item> ();
	private List<Item> ringList = new List<Item> ();
	/// <summary>
	/// Equals itemList.Count as of the last countItemTotal call, so it counts entries, not stacked
	/// quantities.
	/// </summary>
	public int itemTotalNum;
	public int itemLimit;

	//アイテム使用の成否
	public enum successFlg {
		/// <summary>
		/// These numbers are what materializeToUtilize returns as an int, and useItem converts them
		/// back, so both sides must agree.
		/// </summary>
		success = 0,
		potionFailed = 1,
		foodFailed = 2,
		weaponBookFailed = 3,
		shieldBookFailed = 4,
		adFailed = 5
	}

	// Singleton
	private static itemManager instance = null;
	public static itemManager Instance
	{
		get { return instance; }
	}
	
	// インスタンスに初期値を設定
	void Awake(){
		if (instance == null){
			instance = this;
		}
		else{
			// Destroy(this) removes only this duplicate component, leaving its GameObject in
			// place.
			Destroy( this );
		}
	}


	// Use this for initialization
	void Start () {
		gm = gameManager.Instance;
		em = equipManager.Instance;
		bm = battleManager.Instance;
		hm = heroManager.Instance;
		// Every add method indexes itemDB.param with the item id, so this asset must be loaded
		// before any item is added, and ids must be valid row indexes.
		itemDB = Resources.Load ("Data/itemT") as itemDatabase;
		setInitItem ();
		// Overwrites any inspector value. Because it comes after setInitItem, additions made there
		// see the earlier limit.
		itemLimit = 127;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	// ---------------アイテム入手に関して---------------
	
	
	public void setInitItem(){
	}

	//引数で指定したアイテム(所持アイテムのみ)が所持数何個かを調べる
	public int checkItemExist(int id){
		// Returns the Num of the last matching entry, or 0 when none is owned.
		int num = 0;
		foreach (Item item in itemList) {
			if (item.Id == id) {
				num = item.Num;
			}
		}
		return num;
	}
	
	//存在を確認し、無ければインスタンスを作って入手品リストに追加する。ある場合は個数を増やす。
	public void addItem(int id){
		bool exist = false;
		// A fresh Item with the row's default level and count. It is discarded when a stack of the
		// same id already exists.
		Item item = new Item (itemDB.param[id].id,
		                       itemDB.param[id].name,
		                       itemDB.param[id].des,
		                       itemDB.param[id].sort,
		                       itemDB.param[id].img,
		                       itemDB.param[id].fx1,
		                       itemDB.param[id].fx2,
		                       itemDB.param[id].type,
		                       itemDB.param[id].rare,
		                       itemDB.param[id].lv,
		                       itemDB.param[id].num,
		                       itemDB.param[id].price,
		                       itemDB.param[id].hp,
		                       itemDB.param[id].exp,
		                       itemDB.param[id].food,
		                       itemDB.param[id].lvuplmt,
		                       itemDB.param[id].evoto,
		                       itemDB.param[id].atkf,
		                       itemDB.param[id].atkl,
		                       itemDB.param[id].atkh,
		                       itemDB.param[id].defl,
		                       itemDB.param[id].defh,
		                       itemDB.param[id].menu,
		                       itemDB.param[id].count,
		                       itemDB.param[id].eqflg,
		                       itemDB.param[id].scflg,
		                       itemDB.param[id].actv
		                       );
		

		//countableで同じidの複数所持を調べる。
		if (item.Countable == 1) {
			// Only countable items stack. The scan swaps in the owned instance, and if several
			// entries share the id the last one wins.
			foreach (Item comparingItem in itemList) {
				//所持品リストの中で同じアイテムがあるか調べる。
				if(comparingItem.Id == item.Id){
					exist = true;
					item = comparingItem;
				}
			}
		}
		
		// Stacking does not add an entry, so there is no capacity check on this path; the row's
		// default count is added instead.
		if (exist) {
			//所持アイテムリストから、手に入れたアイテムのインスタンスを探す
			Item itemExist = itemList [itemList.IndexOf (item)];
			//countItemに数を加算する
			itemExist.addNum (itemDB.param [item.Id].num);
			updateShortcut ();
		}else{
			//これ以上アイテムを持てないように抑止
			if(itemTotalNum>=itemLimit){
				gm.showMessageBox("これ以上アイテムを持てません。（上限"+itemLimit+"）");
				return;
			}
			//アイテムボタンのプレイブを生成し、スクロールビューの中に出現させる
			GameObject newItemButton = createItemButton(item);
			//生成したボタンの名前をidと時間から定義する。
			//新しく生成したボタンのデータを新しいアイテムにセットしてリストに追加する。
			itemList.Add (item);
			// Named after Add, so the index part of the name is the new entry's position.
			newItemButton.name = nameItemButton(item);
			item.itemButton = newItemButton;
			//所持品リストに入れる
			if(item.Type ==Item.ItemType.weapon){
				weaponList.Add(item);
			}else if(item.Type ==Item.ItemType.shield){
				shieldList.Add(item);
			}else if(item.Type ==Item.ItemType.ring){
				ringList.Add(item);
			}
		}
		countItemTotal ();
	}

	/// <summary>
	/// Same path as addItem, but the caller supplies the count and level. When the item stacks, the
	/// level argument is unused and only num is added.
	/// </summary>
	public void addItemWithNum(int id,int num,int lv){
		bool exist = false;
		Item item = new Item (itemDB.param[id].id,
		                       itemDB.param[id].name,
		                       itemDB.param[id].des,
		                       itemDB.param[id].sort,
		                       itemDB.param[id].img,
		                       itemDB.param[id].fx1,
		                       itemDB.param[id].fx2,
		                       itemDB.param[id].type,
		                       itemDB.param[id].rare,
		                       lv,
		                       num,
		                       itemDB.param[id].price,
		                       itemDB.param[id].hp,
		                       itemDB.param[id].exp,
		                       itemDB.param[id].food,
		                       itemDB.param[id].lvuplmt,
		                       itemDB.param[id].evoto,
		                       itemDB.param[id].atkf,
		                       itemDB.param[id].atkl,
		                       itemDB.param[id].atkh,
		                       itemDB.param[id].defl,
		                       itemDB.param[id].defh,
		                       itemDB.param[id].menu,
		                       itemDB.param[id].count,
		                       itemDB.param[id].eqflg,
		                       itemDB.param[id].scflg,
		                       itemDB.param[id].actv
		                       );
		//countableで同じidの複数所持を調べる。
		if (item.Countable == 1) {
			foreach (Item comparingItem in itemList) {
				//所持品リストの中で同じアイテムがあるか調べる。
				if (comparingItem.Id == item.Id) {
					exist = true;
					item = comparingItem;
				}
			}
		}
		
		if (exist) {
			//所持アイテムリストから、手に入れたアイテムのインスタンスを探す
			Item itemExist = itemList [itemList.IndexOf (item)];
			//countItemに数を加算する
			itemExist.addNum (num);
			updateShortcut ();
		}else{
			//これ以上アイテムを持てないように抑止
			if(itemTotalNum>=itemLimit){
				gm.showMessageBox("これ以上アイテムを持てません。（上限"+itemLimit+"）");
				return;
			}
			//アイテムボタンのプレイブを生成し、スクロールビューの中に出現させる
			GameObject newItemButton = createItemButton(item);
			//生成したボタンの名前をidと時間から定義する。
			//新しく生成したボタンのデータを新しいアイテムにセットしてリストに追加する。
			itemList.Add (item);
			newItemButton.name = nameItemButton(item);
			item.itemButton = newItemButton;
			//所持品リストに入れる
			if(item.Type ==Item.ItemType.weapon){
				weaponList.Add(item);
			}else if(item.Type ==Item.ItemType.shield){
				shieldList.Add(item);
			}else if(item.Type ==Item.ItemType.ring){
				ringList.Add(item);
			}
		}
		countItemTotal ();
	}

	/// <summary>
	/// Always creates a new entry without stacking, checking capacity first. The level comes from
	/// the caller and the count from the database. Weapons and shields go through equipItem, and
	/// rings go to accessory slot acc (3 to 5).
	/// </summary>
	public void addItemAndEquip(int id,int lv,int acc){
		if(itemTotalNum>=itemLimit){
			gm.showMessageBox("これ以上アイテムを持てません。（上限"+itemLimit+"）");
			return;
		}

		Item item = new Item (itemDB.param[id].id,
		                       itemDB.param[id].name,
		                       itemDB.param[id].des,
		                       itemDB.param[id].sort,
		                       itemDB.param[id].img,
		                       itemDB.param[id].fx1,
		                       itemDB.param[id].fx2,
		                       itemDB.param[id].type,
		                       itemDB.param[id].rare,
		                       lv,
		                       itemDB.param[id].num,
		                       itemDB.param[id].price,
		                       itemDB.param[id].hp,
		                       itemDB.param[id].exp,
		                       itemDB.param[id].food,
		                       itemDB.param[id].lvuplmt,
		                       itemDB.param[id].evoto,
		                       itemDB.param[id].atkf,
		                       itemDB.param[id].atkl,
		                       itemDB.param[id].atkh,
		                       itemDB.param[id].defl,
		                       itemDB.param[id].defh,
		                       itemDB.param[id].menu,
		                       itemDB.param[id].count,
		                       itemDB.param[id].eqflg,
		                       itemDB.param[id].scflg,
		                       itemDB.param[id].actv
		                       );
		//アイテムボタンのプレイブを生成し、スクロールビューの中に出現させる
		GameObject newItemButton = createItemButton (item);
		//生成したボタンの名前をidと時間から定義する。
		//新しく生成したボタンのデータを新しいアイテムにセットしてリストに追加する。
		itemList.Add (item);
		newItemButton.name = nameItemButton(item);
		item.itemButton = newItemButton;
		//所持品リストに入れて装備する
		if(item.Type ==Item.ItemType.weapon){
			// itemList[itemList.IndexOf(item)] is the same object that was just added.
			weaponList.Add(itemList[itemList.IndexOf(item)]);
			equipItem (item);
		}else if(item.Type ==Item.ItemType.shield){
			shieldList.Add(itemList[itemList.IndexOf(item)]);
			equipItem (item);
		}else if(item.Type ==Item.ItemType.ring){
			ringList.Add(itemList[itemList.IndexOf(item)]);
			equipAcc(item, acc);
		}
		countItemTotal ();
	}

	/// <summary>
	/// Always creates a new entry with the given count and puts it in shortcut slot scnum (1 to 5).
	/// </summary>
	public void addItemWithNumAndShortcut(int id,int num,int scnum){
		if(itemTotalNum>=itemLimit){
			gm.showMessageBox("これ以上アイテムを持てません。（上限"+itemLimit+"）");
			return;
		}
		
		Item item = new Item (itemDB.param[id].id,
		                      itemDB.param[id].name,
		                      itemDB.param[id].des,
		                      itemDB.param[id].sort,
		                      itemDB.param[id].img,
		                      itemDB.param[id].fx1,
		                      itemDB.param[id].fx2,
		                      itemDB.param[id].type,
		                      itemDB.param[id].rare,
		                      itemDB.param[id].lv,
		                      num,
		                      itemDB.param[id].price,
		                      itemDB.param[id].hp,
		                      itemDB.param[id].exp,
		                      itemDB.param[id].food,
		                      itemDB.param[id].lvuplmt,
		                      itemDB.param[id].evoto,
		                      itemDB.param[id].atkf,
		                      itemDB.param[id].atkl,
		                      itemDB.param[id].atkh,
		                      itemDB.param[id].defl,
		                      itemDB.param[id].defh,
		                      itemDB.param[id].menu,
		                      itemDB.param[id].count,
		                      itemDB.param[id].eqflg,
		                      itemDB.param[id].scflg,
		                      itemDB.param[id].actv
		                      );
		
		//アイテムボタンのプレイブを生成し、スクロールビューの中に出現させる
		GameObject newItemButton = createItemButton (item);
		//生成したボタンの名前をidと時間から定義する。
		//新しく生成したボタンのデータを新しいアイテムにセットしてリストに追加する。
		itemList.Add (item);
		newItemButton.name = nameItemButton(item);
		item.itemButton = newItemButton;
		//ショートカットに登録する
		registerItemToShortcut (item, scnum);

		countItemTotal ();
	}

	//itemIdから新しくItemを作ってアイテムリストに入れる。(すでに持っている場合は個数が加算される)
	public void getItem (int id) {
		// Drop path. It randomizes count or level by type and logs the pickup, then stacks or adds
		// like addItem.
		bool exist = false;
		//アイテムIDからアイテムを生成する。
		Item item = new Item (itemDB.param[id].id,
		                       itemDB.param[id].name,
		                       itemDB.param[id].des,
		                       itemDB.param[id].sort,
		                       itemDB.param[id].img,
		                       itemDB.param[id].fx1,
		                       itemDB.param[id].fx2,
		                       itemDB.param[id].type,
		                       itemDB.param[id].rare,
		                       itemDB.param[id].lv,
		                       itemDB.param[id].num,
		                       itemDB.param[id].price,
		                       itemDB.param[id].hp,
		                       itemDB.param[id].exp,
		                       itemDB.param[id].food,
		                       itemDB.param[id].lvuplmt,
		                       itemDB.param[id].evoto,
		                       itemDB.param[id].atkf,
		                       itemDB.param[id].atkl,
		                       itemDB.param[id].atkh,
		                       itemDB.param[id].defl,
		                       itemDB.param[id].defh,
		                       itemDB.param[id].menu,
		                       itemDB.param[id].count,
		                       itemDB.param[id].eqflg,
		                       itemDB.param[id].scflg,
		                       itemDB.param[id].actv
		                       );
		
		//所持品リストの個数の増加に合わせてメッセージを変える
		int realCount = 1;
		// Random.Range with int arguments excludes the upper bound, so (1, 3) gives 1 or 2.
		// realCount stays 1 for the types not given a random count.
		if (item.Type == Item.ItemType.arrow) {
			//矢の数をランダムで1から2の間にする
			item.Num = Random.Range (1, 3);
			realCount = item.Num;
			bm.setLogText (item.Name + "[" + item.Num + "] を手に入れた。");
		} else if (item.Type == Item.ItemType.book) {
			//本は1か2個
			item.Num = Random.Range (1, 3);
			bm.setLogText (item.Name + "[" + item.Num + "] を手に入れた。");
			realCount = item.Num;
		} else if (item.Type == Item.ItemType.wand) {
			item.Num = Random.Range (1, 3);
			bm.setLogText (item.Name + "[" + item.Num + "] を手に入れた。");
			realCount = item.Num;
		} else if (item.Type == Item.ItemType.weapon) {
			//武器防具指輪はドロップでももらえるように
			item.Lv = Random.Range (1,item.Hp+1);
			bm.setLogText (item.Name + "+" + item.Lv + " を手に入れた。");
		} else if (item.Type == Item.ItemType.shield) {
			item.Lv = Random.Range (1,item.Hp+1);
			bm.setLogText (item.Name + "+" + item.Lv + " を手に入れた。");
		} else if (item.Type == Item.ItemType.ring) {
			// A ring with Hp 0 keeps the database level.
			if(item.Hp == 0){
				bm.setLogText (item.Name + "を手に入れた。");
			}else{
				item.Lv = Random.Range (1,item.Hp+1);
				bm.setLogText (item.Name + "+" + item.Lv + " を手に入れた。");
			}
		}else {
			item.Num = 1;
			bm.setLogText (item.Name+" を手に入れた。");
		}
		
		//countableで同じidの複数所持を調べる。
		if (item.Countable == 1) {
			foreach (Item comparingItem in itemList) {
				//所持品リストの中で同じアイテムがあるか調べる。
				if(comparingItem.Id == item.Id){
					exist = true;
					item = comparingItem;
				}
			}
		}
		
		if (exist) {
			//所持アイテムリストから、手に入れたアイテムのインスタンスを探す
			Item itemExist = itemList [itemList.IndexOf (item)];
			//countItemに数を加算する
			itemExist.addNum (realCount);
			updateShortcut ();
		}else{
			//これ以上アイテムを持てないように抑止
			if(itemTotalNum>=itemLimit){
				gm.showMessageBox("これ以上アイテムを持てません。（上限"+itemLimit+"）");
				return;
			}
			//アイテムボタンのプレイブを生成し、スクロールビューの中に出現させる
			GameObject newItemButton = createItemButton(item);
			//生成したボタンの名前をidと時間から定義する。
			//新しく生成したボタンのデータを新しいアイテムにセットしてリストに追加する。
			itemList.Add (item);
			newItemButton.name = nameItemButton(item);
			item.itemButton = newItemButton;
			//所持品リストに入れる
			if(item.Type ==Item.ItemType.weapon){
				weaponList.Add(item);
			}else if(item.Type ==Item.ItemType.shield){
				shieldList.Add(item);
			}else if(item.Type ==Item.ItemType.ring){
				ringList.Add(item);
			}
		}
		countItemTotal ();
	}

	//並べ替え用文字列を得るための名前生成関数
	public string nameItemButton(Item item){
		// Builds Sort, then the id padded to at least three digits, then the day and time, then
		// the list index, padded the same way. For example, Sort "a", id 7, on the 5th at
		// 13:04:09, at index 12, gives "a00705130409012". Comparing these strings therefore groups
		// entries by prefix first.
		return item.Sort + item.Id.ToString("D3")+getCurrentTime()+itemList.IndexOf(item).ToString("D3");
	}
	
	//並べ替え用文字列を変更するメソッド
	public void renameItemButton(Item item,string sort){
		// Same layout as nameItemButton with a different prefix. putEquipIcon passes "b", and
		// takeoffEquipIcon restores item.Sort.
		item.itemButton.name = sort + item.Id.ToString("D3")+getCurrentTime()+itemList.IndexOf(item).ToString("D3");
	}

	//名前生成関数から呼ばれる
	public string getCurrentTime(){
		// Day of month, hours, minutes and seconds only; the month and year are absent.
		string currentTime = System.DateTime.Now.ToString ("ddHHmmss");
		return currentTime;
	}

	//引数で受け取ったItemクラスの変数から専用のボタンを生成する
	private GameObject createItemButton(Item item){
		//リストにボタン要素を追加
		GameObject itemButton = Instantiate(itemButtonPrefab,Vector3.zero,Quaternion.identity)as GameObject;
		// setButton runs before parenting, so the label and icon are set when the button enters
		// the list.
		itemButton.GetComponent<itemButton> ().setButton (item);
		//スクロールビューのコンテンツ以下の子要素にセット
		itemButton.transform.SetParent(itemScrollView.transform,false);
		return itemButton;
	}

	// ---------------アイテムアクションに関して---------------

	//装備中のアイテムにEquipIconをつける
	public void putEquipIcon(Item item){
		// Menu type 3 makes the button open action panel 5; takeoffEquipIcon sets it back to 2,
		// which opens panel 3.
		item.MenuType = 3;
		try{
			item.itemButton.GetComponent<itemButton> ().setEquipIcon (item.EquipFlg);
			renameItemButton(item,"b");
			// Re-sorts after the rename so the equipped entry moves to its new position.
			itemScrollView.GetComponent<sort>().Sort();
		}catch(System.Exception e){
			Debug.Log ("putEquipIcon threw an exeption:" + e);
		}
	}

	//装備を外したアイテムからEquipIconを外す
	public void takeoffEquipIcon(Item item){
		item.MenuType = 2;
		item.EquipFlg = 0;
		if (item.itemButton) {
			item.itemButton.GetComponent<itemButton> ().setEquipIcon (item.EquipFlg);
		}
		renameItemButton (item, item.Sort);
		itemScrollView.GetComponent<sort>().Sort();
	}

	//アイテムにショートカットアイコンをつける
	public void putShortcutIcon(Item item,int num){
		item.ShortcutFlg = num;
		try{
			item.itemButton.GetComponent<itemButton> ().setShortcutIcon (item.ShortcutFlg);
		}catch(System.Exception e){
			Debug.Log ("putShortcutIcon threw an exeption:" + e);
		}
	}

	//ショートカットを外したアイテムからショートカットアイコンを外す
	public void takeoffShortcutIcon(Item item){
		item.ShortcutFlg = 0;
		if (item.itemButton) {
			item.itemButton.GetComponent<itemButton> ().setShortcutIcon (0);
		}
	}

	//アイテムを使用する
	public void useItem(Item item){
		//死んでいる場合はアイテムを使用しない
		if (hm.aliveFlg) {
			//成否をチェックして失敗した場合は消費しない
			successFlg sf = (successFlg)System.Enum.ToObject (typeof(successFlg),materializer.materializeToUtilize (item));
			// The effect has already run inside materializeToUtilize. Only success consumes one
			// unit, the book and food failures keep the item, and the ad failure also shows a
			// message.
			switch (sf) {
			case successFlg.success:
				decreaseItem (item);
				break;
			case successFlg.potionFailed:
				//使用失敗
				break;
			case successFlg.foodFailed:
				//使用失敗
				break;
			case successFlg.weaponBookFailed:
				//使用失敗
				break;
			case successFlg.shieldBookFailed:
				//使用失敗
				break;
			case successFlg.adFailed:
				gm.showMessageBox ("今は広告が無いようです。時間をおいてお試しください。");
				break;
			default:
				break;
			}
			// Runs after every outcome, since the count may have dropped.
			updateShortcut ();
		} else {
			gm.showMessageBox ("力尽きているため使用できません。");
		}
	}

	//アイテムを装備する
	public void equipItem(Item item){
		// Only weapons and shields are handled; rings go through equipAcc.
		switch (item.Type) {
			case Item.ItemType.weapon:
				em.setWeapon(item);
				break;
			case Item.ItemType.shield:
				em.setShield(item);
				break;
			default:
				break;
		}
	}
	
	//アイテムを装備する
	public void equipAcc(Item item,int num){
		// Accessory slots are numbered 3 to 5 and map to acc1 to acc3. Any other value only logs.
		switch (num) {
		case 1:
			Debug.Log ("equipAcc(item, " + num + ") is called. second argument should be 3 - 5");
			break;
		case 2:
			Debug.Log ("equipAcc(item, " + num + ") is called. second argument should be 3 - 5");
			break;
		case 3:
			em.setAcc1(item);
			break;
		case 4:
			em.setAcc2(item);
			break;
		case 5:
			em.setAcc3(item);
			break;
		default:
			Debug.Log ("equipAcc function is called inappropriately");
			break;
		}
	}

	//所持品リストから引数のアイテムを投げる 
	public void throwItem(Item item){
		Debug.Log ("throwItem in itemManager is called : " + item.Name);

		// The projectile spawns before the count drops; at zero, decreaseItem removes the whole
		// entry.
		materializer.materializeToThrow (item);
		decreaseItem (item);
		updateShortcut ();
	}
	
	//アイテムを引数のショートカットに登録する
	public void registerItemToShortcut(Item item,int num){
		//ショートカットに登録されていたらnullを登録する
		if (item.ShortcutFlg > 0) {
			//nullを登録
			resetShortcut(item.ShortcutFlg);
			// Clearing the item's old slot first lets it move between slots without showing twice.
			// ShortcutFlg holds the slot number, and 0 means none.
			item.ShortcutFlg = 0;
		}
		// Each case reads .Id from the slot field, so shortcutItem1 to 5 must hold an Item and not
		// null; Id 0 is treated as empty.
		switch (num) {
			case 1:
				//選択したスロットにすでにアイテムがあったらショートカットFlgを解除する
				// The field may still hold an item since moved to another slot: its flag is cleared only while it is in this one.
				if(shortcutItem1.Id > 0 && shortcutItem1.ShortcutFlg == 1){
					takeoffShortcutIcon(shortcutItem1);
				}
				shortcutItem1 = item;
				button1.GetComponent<shortcutButton> ().setButton (item);
				break;
			case 2:
				if(shortcutItem2.Id > 0 && shortcutItem2.ShortcutFlg == 2){
					takeoffShortcutIcon(shortcutItem2);
				}
				shortcutItem2 = item;
				button2.GetComponent<shortcutButton> ().setButton (item);
				break;
			case 3:
				if(shortcutItem3.Id > 0 && shortcutItem3.ShortcutFlg == 3){
					takeoffShortcutIcon(shortcutItem3);
				}
				shortcutItem3 = item;
				button3.GetComponent<shortcutButton> ().setButton (item);
				break;
			case 4:
				if(shortcutItem4.Id > 0 && shortcutItem4.ShortcutFlg == 4){
					takeoffShortcutIcon(shortcutItem4);
				}
				shortcutItem4 = item;
				button4.GetComponent<shortcutButton> ().setButton (item);
				break;
			case 5:
				if(shortcutItem5.Id > 0 && shortcutItem5.ShortcutFlg == 5){
					takeoffShortcutIcon(shortcutItem5);
				}
				shortcutItem5 = item;
				button5.GetComponent<shortcutButton> ().setButton (item);
				break;
			default:
				break;
		}
		// Sets the flag and badge last, after any previous holder's badge has been cleared.
		putShortcutIcon (item, num);
	}

	//ショートカット画像変更や数量更新に利用
	public void updateShortcut(){
		// Refreshes all five buttons; called whenever counts may have changed.
		button1.GetComponent<shortcutButton> ().updateButton();
		button2.GetComponent<shortcutButton> ().updateButton();
		button3.GetComponent<shortcutButton> ().updateButton();
		button4.GetComponent<shortcutButton> ().updateButton();
		button5.GetComponent<shortcutButton> ().updateButton();
	}

	//ショートカットからアイテムを引数で指定したスロットから解除する
	public void resetShortcut(int num){
		// Clears only the button. The shortcutItem field and the item's ShortcutFlg are left as
		// they are.
		switch (num) {
		case 1:
			button1.GetComponent<shortcutButton> ().resetButton();
			break;
		case 2:
			button2.GetComponent<shortcutButton> ().resetButton();
			break;
		case 3:
			button3.GetComponent<shortcutButton> ().resetButton();
			break;
		case 4:
			button4.GetComponent<shortcutButton> ().resetButton();
			break;
		case 5:
			button5.GetComponent<shortcutButton> ().resetButton();
			break;
		default:
			Debug.Log ("resetShortcut in itemManager has wrong argument");
			break;
		}
	}
	
	//アイテムを捨てる
	//使用するたびに減らしたいアイテムにも使うので、Numを１減らす
	public void decreaseItem(Item item){
		// Removes one unit; for example, Num 1 becomes 0 and the entry is discarded.
		item.addNum (-1);
		if (item.Num <= 0) {
			discardItem (item);
		}
	}
	
	//アイテムを捨てる
	public void discardItem(Item item){
		//装備またはショートカットに登録されていても強制的に解除して捨てる
		if (item.EquipFlg > 0) {
			//装備を外す
			em.takeoffEquipment(item.EquipFlg);
		}
	    // EquipFlg is passed as the slot to unequip, and ShortcutFlg as the slot to reset.
	    if (item.ShortcutFlg > 0) {
			//ショートカットから解除する
			resetShortcut(item.ShortcutFlg);
		}
		//ボタンをデストロイ
		Destroy (itemList[itemList.IndexOf (item)].itemButton);
		//装備リストから捨てる
		if (item.Type == Item.ItemType.weapon) {
			// The sublists are updated before itemList.Remove because these lookups go through
			// itemList.IndexOf.
			weaponList.Remove(itemList[itemList.IndexOf (item)]);
		} else if (item.Type == Item.ItemType.shield) {
			shieldList.Remove(itemList[itemList.IndexOf (item)]);
		} else if (item.Type == Item.ItemType.ring) {
			ringList.Remove(itemList[itemList.IndexOf (item)]);
		}
		//所持品リストから捨てる
		itemList.Remove(item);
		countItemTotal ();
	}
	
	//すべてのアイテムを捨てる
	public void discardAllItem(){
		//ボタンをデストロイ
		foreach (Item item in itemList) {
			// Destroys every button, then empties all four lists; equipment and shortcut state
			// elsewhere is not touched.
			Destroy(item.itemButton);
		}
		//リストのメモリを解放する
		itemList.Clear();
		weaponList.Clear ();
		shieldList.Clear ();
		ringList.Clear ();
		countItemTotal ();
	}
	
	public List<Item> getWeaponList(){
		// Returns the live list, so changes made by callers change the inventory.
		return weaponList;
	}

	public List<Item> getShieldList(){
		return shieldList;
	}

	public List<Item> getRingList(){
		return ringList;
	}
	
	public List<itemSaveData> saveItemData() {
		//アイテムセーブデータリストを初期化
		List<itemSaveData> itemSaveDatas=new List<itemSaveData>();
		foreach (Item item in itemList) {
			//所持品リストに現在あるアイテムの情報をアイテムセーブデータリストに入れる
			itemSaveDatas.Add (new itemSaveData(item.Id,item.Num,item.Lv,item.EquipFlg,item.ShortcutFlg));
		}
		return itemSaveDatas;
	}
	
	//itemListはstaticでない限りまっさらだから、引数で受け取ったアイテムセーブデータのリストに格納されたアイテムを所持品リストに追加する
	public void loadItemData(List<itemSaveData> isd){
		foreach (itemSaveData item in isd) {
			// An equip flag takes priority over a shortcut flag, so an equipped item is restored
			// equipped but not re-registered as a shortcut. Loading runs through the add methods,
			// so the capacity limit and stacking apply.
			if(item.itemEqp>0){
				addItemAndEquip(item.itemId,item.itemLv,item.itemEqp);
			}else if(item.itemSc>0){
				addItemWithNumAndShortcut(item.itemId,item.itemNum,item.itemSc);
			}else{
				addItemWithNum(item.itemId,item.itemNum,item.itemLv);
			}
		}
	}

	public void countItemTotal(){
		// Counts entries, not quantities, and updates the on-screen total.
		itemTotalNum = itemList.Count;
		itemTotalText.text = itemTotalNum.ToString ();
	}
}
