/*
 * Shows one owned item as a row in the inventory list. setButton stores the Item and fills its
 * icon and label, later calls refresh the count and the equip and shortcut badges, and a click
 * opens an action panel chosen by the item's menu type. The managers are cached in Start, so
 * setNum and showActionCanvas depend on Start having run.
 */
using UnityEngine;
using UnityEngine.UI;

public class itemButton : MonoBehaviour {

	public Item item;
	public SpriteRenderer itemImage;
	public Text itemName;
	public GameObject equipIcon;
	public GameObject shortcutIcon;

	private menuManager mm;
	private itemManager im;
	
	
	// Use this for initialization
	void Start () {
		mm = menuManager.Instance;
		im = itemManager.Instance;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setButton(Item i){
		// Must be assigned before setImage, which reads item.Id for the sorting order.
		item = i;
		setImage (i.Image);
		// Type 1 shows the count, e.g. "Potion[3]". Types 2 and 3 show the level only when it is
		// above zero, e.g. "Sword +2". Any other type leaves the label unchanged.
		if (i.MenuType == 1) {
			setName (i.Name + "[" + i.Num.ToString () + "]");
		}
		if (i.MenuType == 2) {
			if(i.Lv>0){
				setName (i.Name + " +" + i.Lv.ToString ());
			}else{
				setName (i.Name);
			}
		}
		if (i.MenuType == 3) {
			if(i.Lv>0){
				setName (i.Name + " +" + i.Lv.ToString ());
			}else{
				setName (i.Name);
			}
		}
	}

	public void setImage(string img){
		itemImage.sprite = Resources.Load<Sprite>("icons/"+img);
		itemImage.sortingOrder = item.Id;
	}

	public void setName(string name){
		itemName.text = name;
	}

	public void setNum(int num){
		// Always rebuilds the label in the counted format, whatever MenuType is.
		setName (item.Name + "[" + num.ToString () + "]");
		if (item.EquipFlg == 2) {
			im.updateShortcut ();
		}
	}

	public void setEquipIcon(int equipflg){
		if (equipflg > 0) {
			equipIcon.SetActive (true);
		} else {
			equipIcon.SetActive (false);
		}
	}
	
	public void setShortcutIcon(int flg){
		if (flg > 0) {
			shortcutIcon.SetActive (true);
		} else {
			shortcutIcon.SetActive (false);
		}
	}

	public void showActionCanvas(){
		// Menu types 1, 2 and 3 open action panels 1, 3 and 5; any other type opens nothing.
		switch (item.MenuType) {
		case 1:
			mm.showAction (1, item);
			break;
		case 2:
			mm.showAction (3, item);
			break;
		case 3:
			mm.showAction (5, item);
			break;
		default:
			break;
		}
	}
}
