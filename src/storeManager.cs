/*
 * Keeps a shop list whose stock is rebuilt whenever the player's floor moves into a new
 * hundred-floor band. setStoreItem reads the floor from the gameManager singleton and turns it
 * into a level from 1 to 10. Only when that level changes does it destroy every current button and
 * call addItem for that level's fixed list of ids. addItem copies one record from the itemDatabase
 * asset into a new Item, appends it to storeList, builds its button under the scroll view and
 * re-runs the scroll view's sort. Each Item holds its own button, and both discard methods destroy
 * the button before dropping the item from storeList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class storeManager : MonoBehaviour {

    private gameManager gm;
    //storeGameObject
    public GameObject storeScrollView;
    public GameObject storeItemButtonPrefab;
    public Text storeItemTotalText;
    /// <summary>
    /// Set only by countItemTotal, which copies storeList.Count here before showing it.
    /// </summary>
    public int storeItemTotalNum;
    //database
    private itemDatabase itemDB;
    //list
    public List<Item> storeList = new List<Item>();
    //Lv
    private int storeRareLv;

    //instance
    private static storeManager instance;
    public static storeManager Instance {
        get {
            return instance;
        }
    }
    /// <summary>
    /// Keeps the first storeManager as the shared instance; any later one removes only this
    /// component with Destroy(this), and its GameObject stays in place.
    /// </summary>
    void Awake() {
        if (instance == null) {
            instance = this;
        }
        else {
            Destroy(this);
        }
    }

    void Start () {
        gm = gameManager.Instance;
        // The "as" cast leaves itemDB null if the asset at this path is missing or is not an
        // itemDatabase, and addItem would then fail on its first lookup.
        itemDB = Resources.Load("Data/itemT") as itemDatabase;
        storeRareLv = 0;
        setStoreItem();
    }
    
    // Update is called once per frame
    void Update () {
	}

    //callback
    public void setStoreItem() {
        // Holds the level from before this call so the check below can tell whether the stock
        // needs rebuilding.
        int LvTemp = storeRareLv;
        //store setup
        if (1 <= gm.getFloor() && gm.getFloor() <= 100) {
            storeRareLv = 1;
        }
        else if (101 <= gm.getFloor() && gm.getFloor() <= 200) {
            storeRareLv = 2;
        }
        else if (201 <= gm.getFloor() && gm.getFloor() <= 300) {
            storeRareLv = 3;
        }
        else if (301 <= gm.getFloor() && gm.getFloor() <= 400) {
            storeRareLv = 4;
        }
        else if (401 <= gm.getFloor() && gm.getFloor() <= 500) {
            storeRareLv = 5;
        }
        else if (501 <= gm.getFloor() && gm.getFloor() <= 600) {
            storeRareLv = 6;
        }
        else if (601 <= gm.getFloor() && gm.getFloor() <= 700) {
            storeRareLv = 7;
        }
        else if (701 <= gm.getFloor() && gm.getFloor() <= 800) {
            storeRareLv = 8;
        }
        else if (801 <= gm.getFloor() && gm.getFloor() <= 900) {
            storeRareLv = 9;
        }
        else if (901 <= gm.getFloor()) {
            storeRareLv = 10;
        }
        //rare lv up?
        if (LvTemp != storeRareLv) {
            // Old buttons are destroyed before the new list is added, so the store never mixes two
            // levels' stock. When the level is unchanged, the current items are left as they are,
            // including any gaps from discarded ones.
            discardAllItem();
            switch (storeRareLv) {
                case 1:
                    // C# has no octal literals, so the leading zeros are only padding: 020 is id
                    // 20.
                    addItem(001);
                    addItem(002);
                    addItem(020);
                    addItem(110);
                    addItem(140);
                    addItem(170);
                    addItem(210);
                    addItem(250);
                    addItem(260);
                    addItem(030);
                    addItem(040);
                    addItem(050);
                    addItem(070);
                    addItem(080);
                    addItem(090);
                    addItem(290);
                    addItem(200);
                    addItem(230);
                    addItem(270);
                    break;
                case 2:
                    addItem(001);
                    addItem(002);
                    addItem(020);
                    addItem(110);
                    addItem(140);
                    addItem(170);
                    addItem(210);
                    addItem(250);
                    addItem(260);
                    addItem(030);
                    addItem(041);
                    addItem(051);
                    addItem(070);
                    addItem(080);
                    addItem(090);
                    addItem(291);
                    addItem(201);
                    addItem(231);
                    addItem(271);
                    break;
                case 3:
                    addItem(002);
                    addItem(003);
                    addItem(020);
                    addItem(110);
                    addItem(140);
                    addItem(170);
                    addItem(210);
                    addItem(250);
                    addItem(260);
                    addItem(030);
                    addItem(042);
                    addItem(052);
                    addItem(070);
                    addItem(080);
                    addItem(090);
                    addItem(292);
                    addItem(202);
                    addItem(232);
                    addItem(272);
                    break;
                case 4:
                    // From level 4 on, each list holds 13 ids instead of 19.
                    addItem(003);
                    addItem(004);
                    addItem(020);
                    addItem(033);
                    addItem(043);
                    addItem(053);
                    addItem(073);
                    addItem(083);
                    addItem(093);
                    addItem(293);
                    addItem(203);
                    addItem(233);
                    addItem(273);
                    break;
                case 5:
                    addItem(004);
                    addItem(005);
                    addItem(021);
                    addItem(033);
                    addItem(044);
                    addItem(054);
                    addItem(073);
                    addItem(083);
                    addItem(093);
                    addItem(294);
                    addItem(204);
                    addItem(234);
                    addItem(274);
                    break;
                case 6:
                    addItem(005);
                    addItem(006);
                    addItem(021);
                    addItem(033);
                    addItem(045);
                    addItem(055);
                    addItem(073);
                    addItem(083);
                    addItem(093);
                    addItem(295);
                    addItem(205);
                    addItem(235);
                    addItem(275);
                    break;
                case 7:
                    addItem(006);
                    addItem(007);
                    addItem(021);
                    addItem(036);
                    addItem(046);
                    addItem(056);
                    addItem(076);
                    addItem(086);
                    addItem(096);
                    addItem(296);
                    addItem(206);
                    addItem(236);
                    addItem(276);
                    break;
                case 8:
                    addItem(007);
                    addItem(008);
                    addItem(022);
                    addItem(036);
                    addItem(047);
                    addItem(057);
                    addItem(076);
                    addItem(086);
                    addItem(096);
                    addItem(297);
                    addItem(207);
                    addItem(237);
                    addItem(277);
                    break;
                case 9:
                    addItem(007);
                    addItem(008);
                    addItem(022);
                    addItem(036);
                    addItem(048);
                    addItem(058);
                    addItem(076);
                    addItem(086);
                    addItem(096);
                    addItem(298);
                    addItem(208);
                    addItem(238);
                    addItem(278);
                    break;
                case 10:
                    addItem(007);
                    addItem(008);
                    addItem(022);
                    addItem(036);
                    addItem(049);
                    addItem(059);
                    addItem(076);
                    addItem(086);
                    addItem(096);
                    addItem(299);
                    addItem(209);
                    addItem(239);
                    addItem(279);
                    break;
            }
        }
        // Runs on every call, whether or not the level changed, and overwrites the total text with
        // the level, for example "Lv3".
        setStoreLv();
    }

    public void addItem(int id) {
        // The id is used directly as the index into itemDB.param, so the database list must have
        // an entry at that position.
        Item item = new Item(
             itemDB.param[id].id,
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
        //list
        storeList.Add(item);
        //button
        item.itemButton = createItemButton(item);
        // The name joins Sort, the id padded to three digits and the list position padded to three
        // digits. For example, id 20 at position 2 gives Sort followed by "020002". IndexOf finds
        // this item because it was just appended.
        item.itemButton.name = item.Sort + item.Id.ToString("D3") + storeList.IndexOf(item).ToString("D3");
        //他のアイテムを表示されているドロップダウンメニューに従い非表示にする
        storeScrollView.GetComponent<sort>().Sort();
    }

    private GameObject createItemButton(Item item) {
        GameObject button = Instantiate(storeItemButtonPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        button.GetComponent<storeItemButton>().setButton(item);
        // Passing false for worldPositionStays lets the button take its layout from the scroll
        // view instead of keeping its spawn position at the world origin.
        button.transform.SetParent(storeScrollView.transform, false);
        return button;
    }

    /// <summary>
    /// Finds the item's position to reach its button, destroys that button and then removes the
    /// item from storeList.
    /// </summary>
    public void discardItem(Item item) {
        Destroy(storeList[storeList.IndexOf(item)].itemButton);
        storeList.Remove(item);
    }

    /// <summary>
    /// Destroys each button first, because clearing the list alone would leave the buttons in the
    /// scroll view.
    /// </summary>
    public void discardAllItem() {
        foreach (Item item in storeList) {
            Destroy(item.itemButton);
        }
        storeList.Clear();
    }

    /// <summary>
    /// Returns local time as fifteen digits: two-digit year, then month, day, hour, minute, second
    /// and milliseconds.
    /// </summary>
    public string getCurrentTime() {
        string currentTime = System.DateTime.Now.ToString("yyMMddHHmmssfff");
        return currentTime;
    }

    /// <summary>
    /// Writes to the same text as setStoreLv, so whichever of the two ran last is what shows.
    /// </summary>
    public void countItemTotal() {
        storeItemTotalNum = storeList.Count;
        storeItemTotalText.text = storeItemTotalNum.ToString();
    }

    public void setStoreLv() {
        storeItemTotalText.text = "Lv" + storeRareLv.ToString();
    }
}
