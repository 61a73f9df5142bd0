/*
 * A craft slot that shows either placeholder text or a chosen item. setButton fills in the icon
 * and name and hides the placeholder, and resetButton clears the item and reverses that. Disabling
 * the object always resets it. showActionCanvas opens menuManager's action panel for the item's
 * menu type, and setNum relabels the slot with a count.
 */
using UnityEngine;
using UnityEngine.UI;

public class craftMenuButton : MonoBehaviour {

    public Item item;
    public Image itemImage;
    public Text itemName;
    public Text defaultText;
    public GameObject MaterialButton;
    public GameObject ResultButton;
    public Image background;

    menuManager mm;
    itemManager im;


    // Use this for initialization
    void Start() {
        this.mm = menuManager.Instance;
        this.im = itemManager.Instance;
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void setButton(Item i)
    {
        this.item = i;
        setImage(i.Image);

        // An item at level 3 shows as "Name +3", while level 0 shows just the name.
        if(i.Lv > 0)
        {
            setName(i.Name + " +" + i.Lv.ToString());
        } else
        {
            setName(i.Name);
        }
        
        this.itemImage.gameObject.SetActive(true);
        this.itemName.gameObject.SetActive(true);
        this.defaultText.gameObject.SetActive(false);
        this.background.gameObject.SetActive(true);
    }

    public void resetButton()
    {
        this.item = null;
        this.itemImage.gameObject.SetActive(false);
        this.itemName.gameObject.SetActive(false);
        this.defaultText.gameObject.SetActive(true);
        this.background.gameObject.SetActive(false);
    }

    private void setImage(string img)
    {
        this.itemImage.sprite = (Resources.Load("icons/" + img, typeof(Sprite)) as Sprite);
    }
    private void setName(string name)
    {
        this.itemName.text = name;
    }

    public void setNum(int num)
    {
        // item must already be set. With num 5 the label becomes "Name[5]", which drops any level
        // suffix.
        this.setName(this.item.Name + "[" + num.ToString() + "]");

        // Items with EquipFlg 2 also make itemManager refresh its shortcut.
        if (this.item.EquipFlg == 2) {
            this.im.updateShortcut();
        }
    }

    public void showActionCanvas()
    {
        // Menu types 1, 2 and 3 open action panels 1, 3 and 5, and any other type opens nothing.
        switch (item.MenuType) {
            case 1:
                this.mm.showAction(1, item);
                break;
            case 2:
                this.mm.showAction(3, item);
                break;
            case 3:
                this.mm.showAction(5, item);
                break;
        }
    }

    public void OnDisable() {
        this.resetButton();
    }
}
