/*
 * Drives one shortcut slot: setButton stores an item and swaps the default text for its icon and
 * "Name[Num]" label, useItem passes the stored item to itemManager and then refreshes the slot,
 * and updateButton clears the slot once the count drops to zero or below. Start caches
 * itemManager.Instance, which useItem needs.
 */
using UnityEngine;
using UnityEngine.UI;

public class shortcutButton : MonoBehaviour
{
    //インスペクターからアイテム画像とアイテム名、デフォルト文字列のtextを指定する
    public Image itemImage;
    public Text itemName;
    public Text defaultText;

	public GameObject shortcutPanel;//ショートカットパネル
	
	/*ボタンに格納されているアイテム*/
	[SerializeField]
	Item shortcutItem;
	
	itemManager im;

	void Start ()
	{
		im = itemManager.Instance;
	}

	void Update () {
	
	}
	
	//ショートカットボタンを実行
	public void useItem(){
		//shortcutItemがアイテムを格納していたら
		if(shortcutItem!=null && shortcutItem.Id>0){
			// im is only assigned in Start, so this needs Start to have run first.
			im.useItem(shortcutItem);
			updateButton();
		}
	}	
	
	//アイテムをショートカットに登録
	public void setButton(Item item){
		//アイテムをセット
		shortcutItem = item;
		
		//画像をセット
		setImage(item.Image);

		//名前をセット
		setName(item.Name+"["+item.Num.ToString()+"]");
		// Rebuilds the same "Name[Num]" label from shortcutItem, which must already be assigned
		// above.
		setNum(item.Num);
		
		//itemImageを表示する
		itemImage.gameObject.SetActive(true);
		itemName.gameObject.SetActive(true);
		defaultText.gameObject.SetActive(false);
	}
	
	//ボタンをデフォルトに戻す
	public void resetButton(){
		//アイテムをリセット
		shortcutItem = null;
		
		//アイテムイメージは非表示
		itemImage.gameObject.SetActive(false);
		itemName.gameObject.SetActive(false);
		defaultText.gameObject.SetActive(true);
	}
	
	//ショートカットボタンを更新（アイテム使用時やアイテム削除時などに使用）
	public void updateButton(){
		//アイテムが格納されていたら
		if(shortcutItem!=null){
			//アイテムの所持が０なら
			if(shortcutItem.Num <= 0){
				// e.g. if the item's Num reads 0 after use, the icon and label hide and the
				// default text shows again.
				this.resetButton();
			}
			//所持数を更新
			else{
                this.setNum(shortcutItem.Num);
			}
		//デフォルトの場合
		}else{
			resetButton();
		}
	}	

	void setImage(string img){
		// Looks the sprite up under a Resources "icons" folder; a missing name gives a null
		// sprite.
		itemImage.sprite = Resources.Load<Sprite>("icons/" + img);
	}
	void setName(string name){
		itemName.text = name;
	}
    void setNum(int num)
    {
		this.setName(shortcutItem.Name + "[" + num.ToString() + "]");
    }
}
