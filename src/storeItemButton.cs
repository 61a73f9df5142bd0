/*
 * Shows one store item: setButton stores the item, loads its icon, builds a name by menu type and
 * writes the price; showActionCanvas passes the stored item to menuManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class storeItemButton : MonoBehaviour {
	
	public Item item;					//商品
	
	public SpriteRenderer itemImage;
	public Text itemName;
	public Text itemPrice;
	
	menuManager mm;
	itemManager im;
	
	void Start () {
		mm = menuManager.Instance;
		im = itemManager.Instance;
	}

	void Update () {
	
	}

	public void setButton(Item i){
		// Must be assigned first, because setImage and setPrice read item.
		item = i;
		
		//画像をセット
		setImage(i.Image);
		
		//名前をセット
		if(i.MenuType == 1){
			setName(i.Name+"["+i.Num.ToString()+"]");
		}
        if (i.MenuType == 2)
        {
            if (i.Lv > 0)
            {
                setName(i.Name + " +" + i.Lv.ToString());
            }
            else
            {
                setName(i.Name);
            }
        }
        if (i.MenuType == 3)
        {
            if (i.Lv > 0)
            {
                setName(i.Name + " +" + i.Lv.ToString());
            }
            else
            {
                setName(i.Name);
            }
        }
		//価格をセット
		setPrice(i.Price);
		
	}
	
	void setImage(string img){
        itemImage.sprite = Resources.Load<Sprite>("icons/" + img);
		// Uses the item id as the sprite's sorting order, so higher ids draw on top.
		this.itemImage.sortingOrder = item.Id;
	}
	void setName(string name){
		itemName.text = name;
	}
	public void setPrice(int num){
		itemPrice.text = num.ToString()+" G";
	
		// im comes from Start, so this branch needs Start to have run before setButton.
		if(item.EquipFlg == 2){
			im.updateShortcut();
		}
	}
	void setMenuType(int num){
	}
	
	/// <summary>
	/// Passes the stored item, so setButton must have been called first.
	/// </summary>
	public void showActionCanvas(){
		//ストアメニューを開く
		this.mm.showStoreAction(item);
	}
}
