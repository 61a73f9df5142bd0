/*
 * Drives the held-item list through the menu calls a player's taps make: getting, stacking and the
 * 127-entry limit, using, throwing, discarding, equipping weapons, shields and rings, and shortcut
 * slots. Most tests pick an item with Select, which gets one if none is held and opens its action
 * panel. They then call the menu method for the action and check item counts, labels, hero stats
 * and messages.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemTests : GameTest
{
    /// <summary>
    /// An enemy with 100000 hp survives every hit in these tests, so its hp can be compared before
    /// and after.
    /// </summary>
    static enemyController ToughEnemy(float x)
    {
        var enemy = SpawnEnemy(0, x);
        enemy.Hp = 100000;
        return enemy;
    }

    [Fact]
    public void Inventory_items_got_show_as_sorted_stacked_buttons_with_the_total_and_a_tap_opens_their_menu()
    {
        Load("main");
        // The two potions share one button listed before the bread's, and the total of 2 counts
        // buttons, not the three units.
        im.getItem(20);
        im.getItem(1);
        im.getItem(1);
        mm.showMenu(1);
        Frame();
        var buttons = ItemButtons();
        Assert.Equal(new[] { "薬草[2]", "パン[1]" }, buttons.Select(b => b.itemName.text).ToArray());
        Assert.Equal("2", TextOf("itemTotal"));
        buttons[0].showActionCanvas();
        Frame();
        Assert.True(mm.action1.activeSelf);
        Assert.Equal("HPを30回復する。", mm.action1.GetComponentInChildren<Text>().text);
        // The sword opens action3, where the potion had opened action1.
        Select(110);
        Assert.True(mm.action3.activeSelf);
    }

    [Fact]
    public void Stacking_and_the_127_item_limit_stop_new_entries_but_not_more_of_a_held_stackable()
    {
        Load("main");
        // One potion plus 126 swords, each on its own entry, fill all 127 entries.
        im.getItem(1);
        for (int i = 0; i < 126; i++) im.getItem(110);
        Assert.Equal(127, im.itemTotalNum);
        // At the limit, another potion still joins its stack, while the new item 140 is refused
        // with a message.
        im.getItem(1);
        Assert.Equal(2, im.checkItemExist(1));
        im.getItem(140);
        Assert.Equal(0, im.checkItemExist(140));
        Assert.Contains("これ以上アイテムを持てません。（上限127）", Messages());
    }

    [Fact]
    public void Use_potion_heals_food_feeds_books_raise_the_equipped_level_and_a_dead_hero_cannot_use()
    {
        Load("main");
        ClearField();
        hm.heroHp = 10;
        // The only potion heals 30, from 10 to 40, and its entry goes away.
        Select(1);
        mm.useItem();
        Frame();
        Assert.Equal(40, hm.heroHp);
        Assert.Contains("体力が 30 回復した。", Log);
        Assert.Null(Held(1));

        hm.heroStomach = 10;
        Select(20);
        mm.useItem();
        Assert.Equal(40, hm.heroStomach);

        // With no weapon equipped, the book does nothing and is not spent; Num is read from the
        // same Item object after the use.
        var book = Select(40);
        int books = book.Num;
        mm.useItem();
        Assert.Equal(books, book.Num);
        Assert.Contains("何も起きなかった。", Messages());

        // After the sword is equipped, one book raises its level and label by 1 and costs one
        // book.
        var sword = Select(110);
        int lv = sword.Lv;
        mm.equipItem();
        Select(40);
        mm.useItem();
        Assert.Equal(lv + 1, sword.Lv);
        Assert.Equal("剣 +" + (lv + 1), em.equipedWeaponText.text);
        Assert.Equal(books - 1, im.checkItemExist(40));

        // Once the hero is dead, using a fresh potion fails, keeps the potion and shows a message.
        hm.suicide();
        Select(1);
        mm.useItem();
        Assert.Equal(1, im.checkItemExist(1));
        Assert.Contains("力尽きているため使用できません。", Messages());
    }

    [Fact]
    public void Use_the_damage_book_hits_every_enemy_and_wands_and_arrows_fly_into_them()
    {
        Load("main");
        ClearField();
        // Speed 0 keeps the hero in place, so both enemies stay where they were spawned.
        hm.hero.speed = 0;
        var near = ToughEnemy(0);
        var far = ToughEnemy(2);
        Select(290);
        mm.useItem();
        // The book hits both the near and the far enemy for 11 each.
        Assert.Equal(100000 - 11, near.Hp);
        Assert.Equal(100000 - 11, far.Hp);

        // Items 70, 80, 90 and 30 are used once each; the 2 s wait lets each one's shot reach the
        // near enemy.
        foreach (int id in new[] { 70, 80, 90, 30 })
        {
            int before = near.Hp;
            var item = Select(id);
            int count = item.Num;
            mm.useItem();
            Assert.Equal(count - 1, im.checkItemExist(id));
            Wait(2);
            Assert.True(near.Hp < before, "item " + id + " hit nothing");
        }
        Assert.Contains("炎の杖 を振った。", Log);
        Assert.Contains("氷の杖 を振った。", Log);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void Throw_and_discard_take_an_item_away_but_not_an_equipped_one()
    {
        Load("main");
        ClearField();
        Select(1);
        mm.throwItem();
        // The thrown item spawns a collider object at once and leaves the list after a frame.
        Assert.NotNull(GameObject.Find("itemCollider(Clone)"));
        Frame();
        Assert.Null(Held(1));

        Select(20);
        mm.discardItem();
        Frame();
        Assert.Null(Held(20));

        Select(110);
        mm.equipItem();
        // Neither throwing nor discarding the equipped sword takes it away.
        Select(110);
        mm.throwItem();
        mm.discardItem();
        Assert.NotNull(Held(110));
    }

    [Fact]
    public void Equip_a_weapon_and_a_shield_then_take_them_off_updating_labels_attack_and_the_attack_effect()
    {
        Load("main");
        ClearField();
        var sword = Select(110);
        mm.equipItem();
        Frame();
        Assert.Equal("剣 +" + sword.Lv, em.equipedWeaponText.text);
        // Bare attack is 10, and with the sword the label expects (10 + 6 + Lv) × 2, so a level-0
        // sword would show 32.
        Assert.Equal("攻撃力: " + (10 + 6 + sword.Lv) * 2, hm.atkNumText.text);
        Assert.Equal(heroController.fxType.sword, hm.hero.ft);
        // An enemy within reach lets the next frame's attack spawn the sword effect.
        SpawnEnemy(0, -2.2f);
        Frame();
        Assert.NotNull(GameObject.Find("swordFX(Clone)"));

        var shield = Select(210);
        mm.equipItem();
        Frame();
        Assert.Equal("木の盾 +" + shield.Lv, em.equipedShieldText.text);
        // Defence likewise expects 5 + 6 + the shield's level.
        Assert.Equal("防御力: " + (5 + 6 + shield.Lv), hm.defNumText.text);

        Select(110);
        mm.takeoffEquipment();
        Frame();
        Assert.Equal("---", em.equipedWeaponText.text);
        Assert.Equal("攻撃力: 10", hm.atkNumText.text);
        Assert.Equal(heroController.fxType.none, hm.hero.ft);

        // Item 170 sets a weapon coefficient of 1.42 and its own effect type.
        var blade = Select(170);
        mm.equipItem();
        Assert.Equal(1.42f, hm.weaponTypeCoef);
        Assert.Equal(heroController.fxType.jsword, hm.hero.ft);
    }

    [Fact]
    public void Rings_in_accessory_slots_give_their_abilities_with_stacked_levels_until_taken_off()
    {
        Load("main");
        ClearField();
        Select(250);
        Assert.Equal("力の指輪 +1", ItemButtons().Single(b => b.item.Id == 250).itemName.text);
        mm.equipItem();
        // Equipping a ring opens action4 to pick a slot, and slot 3 fills the first accessory
        // label.
        Assert.True(mm.action4.activeSelf);
        mm.equipAcc(3);
        Frame();
        Assert.Equal("力の指輪 +1", em.equipedAcc1Text.text);
        Assert.True(hm.AA[(int)Item.AccAbility.maxHp].isEquiped);
        // The ring raises max hp by 10, from 50 to 60, and the attack label to 14.
        Assert.Equal(60, hm.heroMaxHp);
        Assert.Equal("攻撃力: 14", hm.atkNumText.text);

        Select(251);
        mm.equipItem();
        mm.equipAcc(4);
        // A second ring with the same ability stacks it to level 2 and max hp 70; taking the rings
        // off reverses each step.
        Assert.Equal(2, hm.AA[(int)Item.AccAbility.maxHp].Lv);
        Assert.Equal(70, hm.heroMaxHp);

        Select(250);
        mm.takeoffEquipment();
        Assert.Equal("---", em.equipedAcc1Text.text);
        Assert.Equal(60, hm.heroMaxHp);
        Select(251);
        mm.takeoffEquipment();
        Assert.False(hm.AA[(int)Item.AccAbility.maxHp].isEquiped);
        Assert.Equal(50, hm.heroMaxHp);

        // Item 321 in slot 5 doubles the hero's height and sets speed to 0.6.
        var big = Select(321);
        mm.equipItem();
        mm.equipAcc(5);
        Assert.Equal(2f, hm.hero.transform.localScale.y);
        Assert.Equal(0.6f, hm.hero.speed);
    }

    [Fact]
    public void Shortcuts_register_an_item_to_a_slot_use_it_from_there_and_clear_at_zero()
    {
        Load("main");
        ClearField();
        // Two potions on slot 1 show their count, and each use from the slot lowers it; at zero
        // the slot falls back to its default text.
        im.getItem(1);
        im.getItem(1);
        Select(1);
        mm.showShortcutAction();
        Assert.True(mm.action2.activeSelf);
        mm.registerItemToShortcut(1);
        Assert.Equal("薬草[2]", im.button1.itemName.text);
        Assert.Equal(1, Held(1).ShortcutFlg);

        im.button1.useItem();
        Assert.Equal("薬草[1]", im.button1.itemName.text);
        im.button1.useItem();
        Assert.False(im.button1.itemName.gameObject.activeSelf);
        Assert.True(im.button1.defaultText.gameObject.activeSelf);
        Assert.Equal(0, im.checkItemExist(1));

        // A bread moved from slot 1 to slot 2 keeps its slot when a potion takes slot 1.
        var bread = Select(20);
        // Moving the bread to slot 2 frees slot 1, so the potion that takes slot 1 leaves the
        // bread's slot alone.
        mm.registerItemToShortcut(1);
        Select(20);
        mm.registerItemToShortcut(2);
        Select(1);
        mm.registerItemToShortcut(1);
        Assert.Equal(2, bread.ShortcutFlg);
        Assert.Equal(1, Held(1).ShortcutFlg);
    }
}
