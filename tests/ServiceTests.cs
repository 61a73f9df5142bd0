/*
 * These tests cover the paid and promotional paths, the debug commands and enemy drops. Ads are
 * driven through the settable showResult and ready fields, and purchases through
 * answerPaidForTest, so each payment path and each refusal can be reached on demand. Coins,
 * crystals, item counts and the boxes left under bm's transform are the observable results.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : GameTest
{
    [Fact]
    public void Ad_eggs_show_an_ad_and_pay_by_best_floor_and_size_or_say_no_ad_is_ready()
    {
        Load("main");
        ClearField();
        // With the best floor set to 10, the egg with Id 362 pays 750 G and 50 crystals and is
        // used up.
        gm.bestFloorNum = 10;
        Select(362);
        mm.useItem();
        Assert.Equal(750, hm.heroCoin);
        Assert.Equal(50, gm.stoneNum);
        Assert.Contains("750Gとクリスタル50個を入手しました。", Messages());
        Assert.Equal(0, im.checkItemExist(362));

        // A skipped ad pays nothing, so the coin total stays at 750.
        UnityEngine.Advertisements.Advertisement.showResult = UnityEngine.Advertisements.ShowResult.Skipped;
        Select(360);
        mm.useItem();
        Assert.Equal(750, hm.heroCoin);

        // When no ad is ready, only the notice is shown: egg 363 is kept and no coins are paid.
        UnityEngine.Advertisements.Advertisement.ready = false;
        Select(363);
        mm.useItem();
        Assert.Contains("今は広告が無いようです。時間をおいてお試しください。", Messages());
        Assert.Equal(1, im.checkItemExist(363));
        Assert.Equal(750, hm.heroCoin);
    }

    [Fact]
    public void Review_book_pays_20000_gold_and_100_crystals_sets_the_flag_and_tells_after_two_seconds()
    {
        Load("main");
        ClearField();
        Select(361);
        mm.useItem();
        // The payment is made at once, while its message only appears after about two seconds,
        // hence the 2.1 s wait.
        Assert.Equal(20000, hm.heroCoin);
        Assert.Equal(100, gm.stoneNum);
        Assert.True(gm.getReviewFlg());
        Wait(2.1f);
        Assert.Contains("20000Gとクリスタル100個を入手しました。", Messages());
    }

    [Fact]
    public void Buying_packs_pays_nothing_unpaid_and_a_paid_answer_pays_the_pack_once_with_its_thank_you_box()
    {
        Load("main");
        var kakin = Get<kakinManager>("kakinManager");
        kakin.showIabCanvas();
        // Without a paid answer, neither the purchase calls nor the pressed success handler pay
        // anything, and the purchase canvas stays open.
        kakin.purchaseItem120();
        kakin.purchaseItem10200();
        Program.Press("kakinManager SucceededItem120");
        Assert.Equal(0, hm.heroCoin);
        Assert.Equal(0, gm.stoneNum);
        Assert.True(kakin.iabCanvas.activeSelf);

        // Once paid answers are on, the 1140 pack pays 100000 G and 500 crystals immediately,
        // closes the canvas and opens the thank-you box.
        Prime31.GoogleIAB.answerPaidForTest(true);
        kakin.purchaseItem1140();
        Assert.Equal(100000, hm.heroCoin);
        Assert.Equal(500, gm.stoneNum);
        Assert.False(kakin.iabCanvas.activeSelf);
        var box = GameObject.Find("iabMessageBox(Clone)").GetComponentInChildren<Text>().text;
        Assert.Equal("お買い上げいただきありがとうございます！\n100000Gとクリスタル500個を入手しました。", box);

        // The paid answer is still on after this reload, so the 120 pack pays 10000 G and 50
        // crystals.
        Load("main");
        Get<kakinManager>("kakinManager").purchaseItem120();
        Assert.Equal(10000, hm.heroCoin);
        Assert.Equal(50, gm.stoneNum);
    }

    [Fact]
    public void Debug_commands_change_equipment_money_items_floors_and_the_hero()
    {
        Load("main");
        ClearField();
        // With no weapon equipped, raising the weapon level only reports that nothing happened.
        gm.lvUpWeapon(1);
        Assert.Contains("何も起きなかった。", Messages());
        var sword = Select(110);
        mm.equipItem();
        int lv = sword.Lv;
        gm.lvUpWeapon(2);
        Assert.Equal(lv + 2, sword.Lv);
        var shield = Select(210);
        mm.equipItem();
        lv = shield.Lv;
        gm.lvUpShield(1);
        Assert.Equal(lv + 1, shield.Lv);

        gm.goldenEggReward();
        // The golden egg reward gives 50 G and 25 crystals; the review reward adds 20000 and 100,
        // which makes 20050 and 125.
        Assert.Equal((50, 25), (hm.heroCoin, gm.stoneNum));
        gm.reviewReward();
        Assert.Equal((20050, 125), (hm.heroCoin, gm.stoneNum));
        gm.zeroGoldStone();
        Assert.Equal((0, 0), (hm.heroCoin, gm.stoneNum));
        gm.manyStone();
        Assert.Equal(10000, gm.stoneNum);

        gm.getEggAndBook();
        Assert.Equal((1, 1), (im.checkItemExist(360), im.checkItemExist(361)));
        int held = im.itemTotalNum;
        gm.getAllRareItem();
        // Every rare item at once adds 21 to the total item count.
        Assert.Equal(held + 21, im.itemTotalNum);
        gm.getMaxMaterial();
        Assert.Equal(9999, im.getWeaponList().Single(i => i.Id == 200).Lv);
        gm.descardAllItem();
        Assert.Equal(0, im.itemTotalNum);

        gm.resetBestFloor(5);
        Assert.Equal(5, gm.bestFloorNum);
        gm.getFloorLvExp();
        // After the best floor is reset to 5, this command brings the hero to level 2.
        Assert.Equal(2, hm.heroLv);
        gm.messageBoxTest();
        Assert.Equal(3, Messages().Count(m => m == "this is for test"));
        PlayerPrefs.SetString("endTime", "1");
        gm.deletePlayerPrefs();
        Assert.Equal("", PlayerPrefs.GetString("endTime"));
        Assert.Contains("PlayerPrefs deleted!", Messages());
        gm.doNotLoadMode(true);
        Assert.True(gm.doNotLoad);

        // While rich and no-damage are on, one frame sets the coins to 999999 and refills HP from
        // 1 to the maximum.
        hm.rich(true);
        hm.noDamage(true);
        hm.heroHp = 1;
        Frame();
        Assert.Equal(999999, hm.heroCoin);
        Assert.Equal(hm.heroMaxHp, hm.heroHp);
        // No-damage is turned off first, so that suicide can leave the hero dead.
        hm.noDamage(false);
        hm.suicide();
        Assert.False(hm.aliveFlg);
    }

    [Fact]
    public void Drops_the_chickens_give_an_egg_only_when_none_is_held_bosses_their_item_and_the_zero_drop_ring_nothing()
    {
        Load("main");
        ClearField();
        hm.hero.speed = 0;
        // Enemy 405 drops an egg with Id 360 while none is held; once one is held, the same kill
        // leaves no box.
        SpawnEnemy(405, 1f);
        Frame();
        Enemies().Single().death(false);
        Frame();
        Assert.Single(bm.transform.Cast<Transform>(), t => t.GetComponent<boxController>() != null && t.GetComponent<boxController>().Id == 360);

        ClearField();
        im.getItem(360);
        SpawnEnemy(405, 1f);
        Frame();
        Enemies().Single().death(false);
        Frame();
        Assert.DoesNotContain(bm.transform.Cast<Transform>(), t => t.GetComponent<boxController>() != null);

        // The boss spawn is called by name with the arguments 3, 3 and 2f, and its kill must leave
        // a box with Id 110.
        Engine.Call(bm, "spawnBossEnemy", 3, 3, 2f);
        Frame();
        Enemies().Single().death(false);
        Frame();
        Assert.Contains(bm.transform.Cast<Transform>(), t => t.GetComponent<boxController>() != null && t.GetComponent<boxController>().Id == 110);

        ClearField();
        // With entry 18 of hm.AA marked equipped, twenty kills of enemy 0 leave no box at all.
        hm.AA[18].isEquiped = true;
        for (int i = 0; i < 20; i++) SpawnEnemy(0, 1f);
        Frame();
        foreach (var enemy in Enemies()) enemy.death(false);
        Frame();
        Assert.DoesNotContain(bm.transform.Cast<Transform>(), t => t.GetComponent<boxController>() != null);
    }
}
