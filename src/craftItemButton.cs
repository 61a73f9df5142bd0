/*
 * A list entry for one item. setButton shows the item's icon, its name with a "+Lv" suffix when
 * the level is above zero, and an equip marker. The two set methods hand the item to menuManager
 * as the base item or the material item.
 */
using UnityEngine;
using UnityEngine.UI;

public class craftItemButton : MonoBehaviour {

    public Item item;
    public SpriteRenderer itemImage;
    public Text itemName;
    public GameObject equipIcon;

    menuManager mm;

    // Use this for initialization
    void Start () {
        this.mm = menuManager.Instance;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void setButton(Item i)
    {
        this.item = i;
        setImage(i.Image);
        
        if(i.Lv > 0)
        {
            setName(i.Name + " +" + i.Lv.ToString());
        } else
        {
            setName(i.Name);
        }
        setEquipIcon(i.EquipFlg);
    }

    private void setImage(string img)
    {
        itemImage.sprite = (Resources.Load("icons/" + img, typeof(Sprite)) as Sprite);
        // The item Id becomes the sprite's sorting order, so an entry with a higher Id draws on
        // top of one with a lower Id.
        itemImage.sortingOrder = item.Id;
    }
    private void setName(string name)
    {
        itemName.text = name;
    }
    public void setEquipIcon(int equipflg)
    {
        // Any EquipFlg above zero counts as equipped.
        if (equipflg > 0)
        {
            equipIcon.SetActive(true);
        } else
        {
            equipIcon.SetActive(false);
        }
    }

    public void setBaseItem()
    {
        this.mm.setBaseItem(this.item);
    }
    public void setMaterialItem()
    {
        this.mm.setMaterialItem(this.item);
    }
}
