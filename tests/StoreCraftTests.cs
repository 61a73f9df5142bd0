/*
 * These tests cover buying from the store and crafting equipment. Both buying and crafting are
 * driven through mm, and the helpers find the store or craft buttons by item Id. Craft lists are
 * filled by showCraftList or showMaterialList and read after a frame, and the last test calls
 * getCraftResult directly to check level-up, evolution and overflow numbers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreCraftTests : GameTest
{
    /// <summary>
    /// Returns the button of the first stocked entry with this Id; First throws if no such entry is
    /// stocked.
    /// </summary>
    static storeItemButton StoreButton(int id)
    {
        return storeManager.Instance.storeList.First(i => i.Id == id).itemButton.GetComponent<storeItemButton>();
    }

    /// <summary>
    /// Only direct children of the craft scroll view are scanned, and children without a
    /// craftItemButton are skipped, so the list must already be built and a frame already run.
    /// </summary>
    static craftItemButton CraftButton(int id)
    {
        return mm.craftScrollView.transform.Cast<Transform>().Select(t => t.GetComponent<craftItemButton>())
            .First(b => b != null && b.item.Id == id);
    }

    [Fact]
    public void Store_buys_a_stocked_item_for_coins_refuses_when_short_and_keeps_the_item_limit()
    {
        Load("main");
        mm.showMenu(2);
        Frame();
        Assert.Equal("薬草[1]", StoreButton(1).itemName.text);
        Assert.Equal("60 G", StoreButton(1).itemPrice.text);
        StoreButton(1).showActionCanvas();
        Assert.True(mm.store1.activeSelf);
        // With 0 coins the 60 G herb is refused and nothing is added.
        mm.buyItem();
        Assert.Contains("お金が足りません。", Messages());
        Assert.Equal(0, im.checkItemExist(1));

        hm.giveCoin(100);
        mm.buyItem();
        // 100 − 60 leaves 40 coins.
        Assert.Equal(40, hm.heroCoin);
        Assert.Equal(1, im.checkItemExist(1));
        Assert.Contains("薬草 を購入しました。", Messages());

        // The 126 swords and the 1 herb already held make 127 items, the limit, so a new item is
        // refused while a second herb is still bought.
        for (int i = 0; i < 126; i++) im.getItem(110);
        hm.giveCoin(10000);
        mm.showStoreAction(StoreButton(140).item);
        mm.buyItem();
        Assert.Equal(0, im.checkItemExist(140));
        Assert.Contains("これ以上アイテムを持てません。（上限127）", Messages());
        mm.showStoreAction(StoreButton(1).item);
        mm.buyItem();
        Assert.Equal(2, im.checkItemExist(1));
    }

    [Fact]
    public void Craft_picks_a_base_and_a_material_previews_the_result_and_spends_crystals_to_level_up()
    {
        Load("main");
        ClearField();
        mm.showMenu(3);
        Frame();
        mm.showCraftList();
        Assert.Contains("合成できる装備がありません。", Messages());
        mm.showMaterialList();
        Assert.Contains("先に合成元を選択してください。", Messages());

        im.getItem(110);
        im.addItemWithNum(200, 1, 3);
        mm.showCraftList();
        Frame();
        var sword = CraftButton(110).item;
        int lv = sword.Lv;
        // Choosing the sword as the base reports its +10 limit and shows its current level on the
        // base button.
        CraftButton(110).setBaseItem();
        Assert.Contains("剣の強化上限は +10 です。", Messages());
        Assert.Equal("剣 +" + lv, mm.craftBaseButton.GetComponent<craftMenuButton>().itemName.text);
        Frame();
        mm.showMaterialList();
        Frame();
        CraftButton(200).setMaterialItem();
        // Three materials preview as +3 levels and cost 3 crystals.
        Assert.Equal("剣 +" + (lv + 3), mm.craftResultButton.GetComponent<craftMenuButton>().itemName.text);
        Assert.Equal("x3", TextOf("crystalNum"));

        mm.DoCraft();
        // With no crystals the craft is refused; 10 crystals minus the 3 spent leave 7, and the
        // materials are used up.
        Assert.Contains("クリスタルが足りません。", Messages());
        gm.addStone(10, false);
        mm.DoCraft();
        Assert.Equal(lv + 3, sword.Lv);
        Assert.Equal(7, gm.stoneNum);
        Assert.Equal(0, im.checkItemExist(200));
        Assert.Contains("剣+" + (lv + 3) + "を入手しました。", Messages());
        // After a craft the selection is cleared, so a repeat is refused and spends nothing.
        mm.DoCraft();
        Assert.Equal(7, gm.stoneNum);
        Assert.Contains("合成元と素材を選択してください。", Messages());

        im.addItemWithNum(200, 1, 20);
        gm.addStone(20, false);
        // Twenty materials push the sword past its limit, and its Id changes from 110 to 111.
        mm.materialItem = im.getWeaponList().First(i => i.Id == 200);
        mm.DoCraft();
        Assert.Equal(111, sword.Id);
        Assert.Contains(Messages(), m => m.StartsWith("鋼の剣 +") && m.EndsWith("に進化しました！"));
    }

    [Fact]
    public void Craft_refuses_without_a_base_or_material_and_at_the_limit_of_an_item_that_cannot_evolve()
    {
        Load("main");
        ClearField();
        mm.resetAllButton();
        mm.showMaterialList();
        Assert.Contains("先に合成元を選択してください。。", Messages());
        mm.DoCraft();
        Assert.Contains("合成元と素材を選択してください。", Messages());

        im.getItem(320);
        im.getItem(270);
        var ring = im.getRingList().First(i => i.Id == 320);
        // A Lv 10 item that cannot evolve refuses the craft and keeps all 100 crystals.
        ring.Lv = 10;
        mm.setBaseItem(ring);
        mm.setMaterialItem(im.getRingList().First(i => i.Id == 270));
        gm.addStone(100, false);
        mm.DoCraft();
        Assert.Contains("学びの指輪+10はこれ以上強化できません。", Messages());
        Assert.Equal(100, gm.stoneNum);
    }

    [Fact]
    public void Craft_results_level_up_within_the_limit_evolve_past_it_and_refund_what_overflows_the_last_form()
    {
        Load("main");
        // 5 + 3 = 8 stays within the limit of 10, so nothing is left over; 8 + 5 = 13 evolves 110
        // into 111 at Lv 2.
        var result = mm.getCraftResult(110, 5, 3);
        Assert.Equal((110, 8, 0), (result.Id, result.Lv, result.Num));
        result = mm.getCraftResult(110, 8, 5);
        Assert.Equal((111, 2), (result.Id, result.Lv));
        // Forty levels from Lv 0 carry item 110 through two evolutions to 112 at Lv 8.
        result = mm.getCraftResult(110, 0, 40);
        Assert.Equal((112, 8), (result.Id, result.Lv));
        // 25 + 10 = 35 exceeds the last form's cap of 30, so the level stops at 30 and 5 come back
        // in Num.
        result = mm.getCraftResult(112, 25, 10);
        Assert.Equal((112, 30, 5), (result.Id, result.Lv, result.Num));
    }
}
