/*
 * Holds one item's data: its identity and texts, type, rarity, level, count, price, stat ranges
 * and flags for equipped, shortcut and active state, plus an optional link to the UI button
 * showing it. addNum and addLv change the count and level and keep the button label in step.
 * setParam overwrites every field from table values and refreshes the button image and name. reset
 * and the parameterless constructor return the data fields to zero, empty strings and potion.
 */
using UnityEngine;
using System;

[Serializable]
public class Item
{

    public int Id;
    public string Name;//名前
    public string Des;//説明
    public string Sort;//ソート
    public string Image;//画像
    public string Fx1;//エフェクト1
    public string Fx2;//エフェクト2
    public ItemType Type; //0 薬 1 食料 2 本 3 杖 4 矢 5 武器 6 盾 7 リング
    public int Rare;//0 ノーマル 1 レア 2 墓 3 超レア 4 ゴッド 5 孔室
    public int Lv;//レベル
    public int Num;//所持数
    public int Price; //店売価格
    public int Hp;//回復＿HP
    public int Exp;//経験値
    public int Food;//食料
    public int Lmt;//レベル制限
    public int Evo;//進化回数
    public float AtkFrq;//攻撃頻度
    public int AtkLow;//最低攻撃力
    public int AtkHigh;//最高攻撃力
    public int DefLow;//最低防御力
    public int DefHigh;//最高防御力
    public int MenuType;
    public int Countable;//消耗品
    public int EquipFlg;//装備中のフラグ
    public int ShortcutFlg;//ショートカット登録フラグ
    public int ActiveFlg;//アクティブボタンに登録された装備品
    /// <summary>
    /// This is null when no button shows the item. addNum and addLv then skip the UI update, but
    /// setParam requires it to be set.
    /// </summary>
    public GameObject itemButton;//アイテムボタン

    //アクセサリー用アビリティ
    public enum AccAbility {
        none = -1,
        maxStomach = 0,     //最大満腹度上昇
        coinToFood = 1,     //コイン満腹度回復
        savingStomach = 2,  //満腹度減少低下
        maxHp = 3,          //最大HP上昇
        coinToHp = 4,       //コインHP回復
        autoHeal = 5,       //自然回復(HP)
        coinToExp = 6,      //コイン経験値
        bigHero = 7,        //攻撃時与ダメ上昇
        smallHero = 8,      //攻撃時被ダメ上昇
        multiHit = 9,       //追加ダメージ
        multiHitItem = 10,  //アクティブボタン時追加ダメージ
        dropLvUpOnly = 11,  //レベルアップ品のみ
        manyMoney = 12,     //コインドロップ増加
        manyExp = 13,       //経験値ドロップ増加
        manyCrystal = 14,   //クリスタルドロップ増加
        dropPotionOnly = 15,//ポーションのみ
        dropFoodOnly = 16,  //食料品のみ
        dropDmgItemOnly = 17,//武器盾リングのみ
        dropRateZero = 18,  //敵ドロップしない
        dropRateUp = 19,    //敵ドロップ率上昇
    };

    //アイテムの種類
    public enum ItemType {
        potion,
        food,
        book,
        wand,
        arrow,
        weapon,
        shield,
        ring,
        coin,
        stone,
        ad,
        review,
    };
 
    public Item(int id, 
        string name,
        string des,
        string sort,
        string image,
        string fx1,
        string fx2,
        string type,
        int rare,
        int lv,
        int num,
        int price,
        int hp ,
        int exp,
        int food,
        int lmt,
        int evo,
        float atkf,
        int atklow,
        int atkhigh,
        int deflow,
        int defhigh,
        int menutype,
        int countable, 
        int eqflg, 
        int scflg, 
        int actflg)
    {
        this.Id = id;
        this.Name = name;
        this.Des = des;
        this.Sort = sort;
        this.Image = image;
        this.Fx1 = fx1;
        this.Fx2 = fx2;
        // Enum.Parse reads a member name or number as text: "ring" or "7" gives ItemType.ring. It
        // is case-sensitive here and throws ArgumentException for an unknown name.
        this.Type = (ItemType)Enum.Parse(typeof(ItemType), type);  //Enumはキャスト出来ないので
        this.Rare = rare;
        this.Lv = lv;
        this.Num = num;
        this.Price = price;
        this.Hp = hp;
        this.Exp = exp;
        this.Food = food;
        this.Lmt = lmt;
        this.Evo = evo;
        this.AtkFrq = atkf;
        this.AtkLow = atklow;
        this.AtkHigh = atkhigh;
        this.DefLow = deflow;
        this.DefHigh = defhigh;
        this.MenuType = menutype;
        this.Countable = countable;
        this.EquipFlg = eqflg;
        this.ShortcutFlg = scflg;
        this.ActiveFlg = actflg;
    }
    /// <summary>
    /// This gives the same values as reset and leaves itemButton null.
    /// </summary>
    public Item() {
        this.Id = 0;
        this.Name = String.Empty;
        this.Des = String.Empty;
        this.Sort = String.Empty;
        this.Image = String.Empty;
        this.Fx1 = String.Empty;
        this.Fx2 = String.Empty;
        this.Type = ItemType.potion;
        this.Rare = 0;
        this.Lv = 0;
        this.Num = 0;
        this.Price = 0;
        this.Hp = 0;
        this.Exp = 0;
        this.Food = 0;
        this.Lmt = 0;
        this.Evo = 0;
        this.AtkFrq = 0;
        this.AtkLow = 0;
        this.AtkHigh = 0;
        this.DefLow = 0;
        this.DefHigh = 0;
        this.MenuType = 0;
        this.Countable = 0;
        this.EquipFlg = 0;
        this.ShortcutFlg = 0;
        this.ActiveFlg = 0;
    }

    public void addNum(int num) {
        Num += num;
        // The count is clamped to 0 through 999: 995 plus 10 gives 999, and 3 minus 5 gives 0.
        Num = Mathf.Clamp(Num,0,999);
        if (itemButton) {
            itemButton.GetComponent<itemButton>().setNum(Num);
        }
    }

    /// <summary>
    /// Returns true only when the level was cut back to Lmt. With Lv 4 and Lmt 5, num 3 gives Lv 5
    /// and true, while num 1 reaches 5 exactly and returns false.
    /// </summary>
    public bool addLv(int num) {
        bool flg = false;
        Lv += num;
        if (Lv > Lmt) {
            Lv = Lmt;
            flg = true;
        }
        if (itemButton) {
            itemButton.GetComponent<itemButton>().setName(Name + " +" + Lv);
        }
        return flg;
    }

    //アイテムのセット
    public void setParam(int id,string name,string des,string sort,string image,string fx1,string fx2,string type,int rare,int lv,int num,int price,int hp,
        int exp,int food,int lmt,int evo,float atkf,int atklow,int atkhigh,int deflow,int defhigh,int menutype,int countable,int eqflg,int scflg ,int actflg) {
        // itemButton must already be set and carry an itemButton component. The button's image and
        // name are updated while the fields are assigned.
        itemButton ib = itemButton.GetComponent<itemButton>();
        this.Id = id;
        this.Name = name;
        this.Des = des;
        this.Sort = sort;
        this.Image = image;
        ib.setImage(Image);
        this.Fx1 = fx1;
        this.Fx2 = fx2;
        this.Type = (ItemType)Enum.Parse(typeof(ItemType), type);  //Enumはキャスト出来ないので
        this.Rare = rare;
        this.Lv = lv;
        // A level of 0 shows the bare name; a level of 2 shows the name followed by " +2".
        if (Lv > 0) {
            ib.setName(Name + " +" + Lv);
        } else {
            ib.setName(Name);
        }
        // Num is written directly, without addNum's 0 to 999 clamp.
        this.Num = num;
        this.Price = price;
        this.Hp = hp;
        this.Exp = exp;
        this.Food = food;
        this.Lmt = lmt;
        this.Evo = evo;
        this.AtkFrq = atkf;
        this.AtkLow = atklow;
        this.AtkHigh = atkhigh;
        this.DefLow = deflow;
        this.DefHigh = defhigh;
        this.MenuType = menutype;
        this.Countable = countable;
        this.EquipFlg = eqflg;
        this.ShortcutFlg = scflg;
        this.ActiveFlg = actflg;
    }

    /// <summary>
    /// itemButton is kept, so a later setParam still finds the button to refill.
    /// </summary>
    public void reset()
    {
        this.Id = 0;
        this.Name = String.Empty;
        this.Des = String.Empty;
        this.Sort = String.Empty;
        this.Image = String.Empty;
        this.Fx1 = String.Empty;
        this.Fx2 = String.Empty;
        this.Type = ItemType.potion;
        this.Rare = 0;
        this.Lv = 0;
        this.Num = 0;
        this.Price = 0;
        this.Hp = 0;
        this.Exp = 0;
        this.Food = 0;
        this.Lmt = 0;
        this.Evo = 0;
        this.AtkFrq = 0;
        this.AtkLow = 0;
        this.AtkHigh = 0;
        this.DefLow = 0;
        this.DefHigh = 0;
        this.MenuType = 0;
        this.Countable = 0;
        this.EquipFlg = 0;
        this.ShortcutFlg = 0;
        this.ActiveFlg = 0;

    }
}
