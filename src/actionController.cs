/*
 * Drives one item button's action menu. Two submenus share one panel, and presentMenu records
 * which one is open, with 0 meaning none. Use, equip, throw, discard and shortcut actions go to
 * the itemManager singleton with this button's item. Each action that reaches the manager then
 * destroys the parent of this GameObject, which is the item's button.
 */
using UnityEngine;

public class actionController : MonoBehaviour {

    public GameObject actionPanel;    //メニューパネル
    public GameObject actionMenu1;    //メニュー1
    public GameObject actionMenu2;    //メニュー2

    public Item item;//アイテムパラメータ
    

    private itemManager im;


    private int presentMenu;//表示中のメニュー

    // Use this for initialization
    void Start () {
        presentMenu = 1;
        // im is set only in Start, so no action handler may run before Start.
        im = itemManager.Instance;
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void showMenu(int num)
    {
        // Pressing the open submenu's number again closes the panel. For example, with presentMenu
        // 1, showMenu(1) hides the panel and resets to 0, while showMenu(2) switches to submenu 2.
        if (presentMenu == num)
        {
            hideMenuPanel();
            presentMenu = 0;//初期化
        }
        else
        {
            hideMenu();
            // A number other than 1 or 2 still shows the panel with no submenu active, and that
            // number is stored as presentMenu.
            switch (num)
            {
                case 1:
                    actionMenu1.SetActive(true);
                    break;
                case 2:
                    actionMenu2.SetActive(true);
                    break;
            }
            showMenuPanel();
            presentMenu = num;
        }
    }

    //表示中のメニューを全て消す
    public void hideMenu()
    {
        actionMenu1.SetActive(false);
        actionMenu2.SetActive(false);
    }

    //メニューパネルの表示
    void showMenuPanel()
    {
        actionPanel.SetActive(true);
    }

    //メニューパネルの非表示
    public void hideMenuPanel()
    {
        // Resetting here means the next showMenu call with any number opens a submenu instead of
        // toggling it closed.
        presentMenu = 0;
        actionPanel.SetActive(false);
    }

    //アイテムを使う
    public void useItem()
    {
        im.useItem(item);
        Destroy(gameObject.transform.parent.gameObject);//このボタンを消す
    }

    //アイテムを装備する
    public void equipItem() {
        //アクセサリの場合は装備位置を選択する
        if (item.Type == Item.ItemType.ring)
        {
            // A ring needs a slot first, so it opens submenu 2 and waits for equipItem(int) to
            // finish equipping it; the button is not destroyed yet.
            showAccPanel();
        }
        else {
            im.equipItem(item);//アイテムを装備する
            Destroy(gameObject.transform.parent.gameObject);//このボタンを消す
        }
    }

    //アイテムを装備する（アクセサリ専用）
        public void equipItem(int num) {
        im.equipAcc(item, num);//アイテムを装備する
        Destroy(gameObject.transform.parent.gameObject);//このボタンを消す
    }

    //アイテムを捨てる
    public void throwItem() {
        im.throwItem(item);
        Destroy(gameObject.transform.parent.gameObject);//このボタンを消す
    }


    //アイテム位置選択パネルの表示
    public void showAccPanel() {
        showMenu(2);//2番目のメニューを表示
    }

    //アイテム登録パネルの表示
    public void showShortcutPanel() {
        // The shortcut picker and the accessory slot picker both use submenu 2, so they open the
        // same panel.
        showMenu(2);//2番目のメニューを表示
    }

    //ショートカットにアイテムを登録する
    public void registerItemToShortcut(int num) {
        im.registerItemToShortcut(item, num);
        Destroy(gameObject.transform.parent.gameObject);//このボタンを消す
    }

    //アイテムを捨てる（売る）
    public void discardItem() {
        im.discardItem(item);
        Destroy(gameObject.transform.parent.gameObject);//このボタンを消す
    }
    
    public void destroyMenuPanel() {
        Destroy(gameObject.transform.parent.gameObject);//このボタンを消す
    }
}
