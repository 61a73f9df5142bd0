/*
 * Drives the main scene through battle, death, pick-ups, coin and crystal rings, floor changes,
 * special floors, hunger, damage and levelling, asserting on game state, UI texts and the log.
 * Each test starts from a fresh Load, and most call ClearField first so that the enemies a test
 * spawns are the only fighters. Frames and waits advance scaled time, so the expected numbers are
 * what the game must show after exactly those waits.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// Reads the text of each damage-number popup that is a direct child of activeCanvas; popups
    /// nested deeper are not seen.
    /// </summary>
    static string[] DamageNumbers()
    {
        return GameObject.Find("activeCanvas").transform.Cast<Transform>()
            .Where(t => t.GetComponent<damageNumber>() != null).Select(t => t.GetComponent<Text>().text).ToArray();
    }

    [Fact]
    public void Auto_battle_the_hero_walks_to_an_enemy_hits_it_kills_it_and_gains_exp_and_coins()
    {
        Load("main");
        ClearField();
        var enemy = SpawnEnemy(0, -2.0f);
        Assert.Equal(15, enemy.Hp);
        // Frames until the first hit changes the slime's 15 hp, giving up after 100 frames so that
        // a hero who never arrives fails on the next assertion instead of hanging.
        for (int i = 0; i < 100 && enemy.Hp == 15; i++) Frame();
        // One hit of 10 leaves 5 of 15, and a popup must show that same 10.
        Assert.Equal(5, enemy.Hp);
        Assert.Contains("10", DamageNumbers());
        // Two seconds let the second blow land and the dead enemy be destroyed; Assert.False holds
        // because Unity's destroyed objects compare equal to null.
        Wait(2);
        Assert.False(enemy);
        Assert.Contains("スライム を倒した。", Log);
        // The kill gives 3 exp and one coin, and the second half of the test uses 3 exp as the
        // amount for one kill.
        Assert.Equal(3, hm.heroExp);
        Assert.Equal("1 G", TextOf("coinText"));

        // Two hits in one frame, before the enemy is gone, kill it once.
        var twice = SpawnEnemy(0, 2.0f);
        // The frame lets the new spawn start before it is hit.
        Frame();
        twice.decreaseHp(0, 20);
        twice.decreaseHp(0, 20);
        // Exp going from 3 to 6, not 9, shows that the second lethal hit on an enemy that is
        // already dead credits no second kill.
        Assert.Equal(6, hm.heroExp);
    }

    [Fact]
    public void Enemies_strike_back_and_a_dead_hero_fades_back_to_the_restart_floor_with_fresh_stats()
    {
        Load("main");
        ClearField();
        // An enemy with 100000 hp cannot die, so it keeps attacking for the whole wait.
        SpawnEnemy(0, -2.0f).Hp = 100000;
        Wait(3);
        Assert.Contains("2 ダメージを受けた。", Log);
        Assert.True(hm.heroHp < 50);

        // Floor 7 and 100 exp before dying make the reset visible: after the respawn, floor, level
        // and hp must be back at their starting values.
        gm.setFloor(7);
        hm.giveExp(100);
        hm.suicide();
        // One frame is enough for the death log line and the dead sprite; the 3.6 s wait covers
        // the fade and the respawn.
        Frame();
        Assert.Contains("力尽きた。。。", Log);
        Assert.True(hm.heroDeadSprite.activeSelf);
        Assert.False(hm.aliveFlg);
        Wait(3.6f);
        Assert.True(hm.aliveFlg);
        Assert.False(hm.heroDeadSprite.activeSelf);
        Assert.Equal("地下1階", TextOf("floorText"));
        Assert.Equal("1", TextOf("lvText"));
        Assert.Equal("50 / 50", TextOf("hpText"));
        // Respawning refills the field with enemies, even though ClearField had emptied it.
        Assert.NotEmpty(Enemies());
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void Pick_ups_coins_crystals_and_boxes_reach_the_hero()
    {
        Load("main");
        ClearField();
        var at = hm.hero.transform.position;
        // All three drops land on the hero, so two frames collect them without any walking.
        bm.spawnCoins(at, 3);
        bm.spawnStone(at, 2);
        bm.spawnBox(at, 1);
        Frame();
        Frame();
        Assert.Equal(3, hm.heroCoin);
        Assert.Equal(2, gm.stoneNum);
        Assert.Contains("クリスタルを 1個 手に入れた!", Log);
        // The box yields item 1, and exactly one of it is now held.
        Assert.Equal(1, im.checkItemExist(1));
        Assert.Contains("薬草 を手に入れた。", Log);
    }

    [Fact]
    public void Coin_and_crystal_rings_turn_coins_into_food_hp_or_exp_and_double_them()
    {
        Load("main");
        // Ring flag 12 alone doubles a single coin to 2.
        hm.AA[12].isEquiped = true;
        hm.pickUpCoin(1);
        Assert.Equal(2, hm.heroCoin);
        // With flags 1, 4 and 6 added, 3 coins double to 6 and go to stomach (50 to 56), hp (20 to
        // 26) and exp (to 6) instead of the purse, which stays at 2.
        hm.AA[1].isEquiped = hm.AA[4].isEquiped = hm.AA[6].isEquiped = true;
        hm.heroStomach = 50;
        hm.heroHp = 20;
        hm.pickUpCoin(3);
        Assert.Equal(2, hm.heroCoin);
        Assert.Equal(56, hm.heroStomach);
        Assert.Equal(26, hm.heroHp);
        Assert.Equal(6, hm.heroExp);
        // Flag 14 doubles the crystal from addStone, and the log shows the doubled count only
        // after a frame.
        hm.AA[14].isEquiped = true;
        gm.addStone(1, true);
        Assert.Equal(2, gm.stoneNum);
        Frame();
        Assert.Contains("クリスタルを 2個 手に入れた!", Log);
    }

    [Fact]
    public void Floors_the_exit_fades_to_the_next_floor_with_new_enemies_and_the_best_floor_kept()
    {
        Load("main");
        ClearField();
        // MoveHeroToExit sets the hero on the exit and waits out the fade, so the next floor is
        // already built when these checks run.
        MoveHeroToExit();
        Assert.Equal(2, gm.getFloor());
        Assert.Equal("地下2階", TextOf("floorText"));
        Assert.Contains("地下2階", TextOf("bestFloorText"));
        Assert.InRange(Enemies().Count, 1, 10);
        // On the new floor the hero starts back on the left side.
        Assert.True(hm.hero.transform.position.x < -2);
        Wait(0.6f);
        Assert.Equal(0f, Get<Image>("fadePanel").color.a);

        // Going back to floor 1 must not lower the best-floor text.
        gm.setFloor(1);
        Assert.Contains("地下2階", TextOf("bestFloorText"));
    }

    [Fact]
    public void Every_tenth_floor_has_a_boss_with_its_hp_panel_that_goes_when_it_dies()
    {
        Load("main");
        ClearField();
        gm.setFloor(9);
        MoveHeroToExit();
        // Single fails if the tenth floor holds no boss or more than one.
        var boss = Enemies().Single(e => e.isBoss);
        Assert.Equal(3, boss.Id);
        var panel = GameObject.Find("bossStatus(Clone)").GetComponent<bossStatus>();
        Assert.Equal("オーク", panel.bossNameText.text);
        Assert.Equal(600f, panel.bossHpSlider.maxValue);
        // Max hp of 600 falling to 499 means this hit of 100 takes 101; the slider shows it after
        // the next frame.
        boss.decreaseHp(0, 100);
        Frame();
        Assert.Equal(499f, panel.bossHpSlider.value);
        boss.decreaseHp(0, 1000);
        Frame();
        // The panel is destroyed with the boss, so Unity's null check on it is false.
        Assert.False(panel);
    }

    [Fact]
    public void Floor_100_holds_the_gatekeepers_until_the_review_flag_is_set_and_the_store_restocks_by_tier()
    {
        Load("main");
        ClearField();
        gm.setFloor(100);
        MoveHeroToExit();
        // Exiting floor 100 lands on 101, which holds exactly the four enemies 410 to 413.
        Assert.Equal(new[] { 410, 411, 412, 413 }, Enemies().Select(e => e.Id).OrderBy(i => i).ToArray());
        Assert.Equal(101, gm.getFloor());
        Assert.False(gm.getReviewFlg());
        Assert.Equal("Lv1", storeManager.Instance.storeItemTotalText.text);

        // Clearing them and exiting again sets the review flag and raises the store tier to Lv2,
        // which adds item 41 to the store list.
        ClearField();
        MoveHeroToExit();
        Assert.True(gm.getReviewFlg());
        Assert.Equal(102, gm.getFloor());
        Assert.Equal("Lv2", storeManager.Instance.storeItemTotalText.text);
        Assert.Contains(storeManager.Instance.storeList, i => i.Id == 41);
    }

    [Fact]
    public void The_deepest_floors_1000_and_1001_show_the_deepest_part_and_their_event_enemies()
    {
        Load("main");
        ClearField();
        // Floor 1000's exit leads to a floor with the deepest-part label and enemy 419; that
        // floor's exit leads to one with boss 407 and five of enemy 406.
        gm.setFloor(1000);
        MoveHeroToExit();
        Assert.Equal("最深部", TextOf("floorText"));
        Assert.Contains("最下到達階 最深部", TextOf("bestFloorText"));
        Assert.Contains(Enemies(), e => e.Id == 419);

        ClearField();
        MoveHeroToExit();
        Assert.Equal("最深部", TextOf("floorText"));
        Assert.Contains(Enemies(), e => e.Id == 407 && e.isBoss);
        Assert.Equal(5, Enemies().Count(e => e.Id == 406));
    }

    [Fact]
    public void Hunger_the_stomach_falls_each_tick_with_auto_heal_and_starving_hurts()
    {
        Load("main");
        ClearField();
        hm.heroHp = 40;
        // 4.05 s passes one tick with a little margin: the stomach drops from 100 to 99 and
        // auto-heal raises hp from 40 to 42.
        Wait(4.05f);
        Assert.Equal(99, hm.heroStomach);
        Assert.Equal(42, hm.heroHp);
        // With an empty stomach, the next tick costs 1 hp, taking hp from 42 to 41 with the hunger
        // log line.
        hm.heroStomach = 0;
        Wait(4);
        Assert.Contains("空腹だ！ 1ダメージを受けた。", Log);
        Assert.Equal(41, hm.heroHp);

        hm.AA[2].isEquiped = true;
        hm.AA[5].isEquiped = true;
        hm.AA[5].Lv = 3;
        // With flags 2 and 5 (the latter at level 3), recomputing must give a hunger speed of 16
        // and an auto-heal of 5.
        hm.checkHungrySpeed();
        Assert.Equal(16f, hm.heroHungrySpeed);
        Assert.Equal(5, hm.heroAutoHeal);
    }

    [Fact]
    public void Damage_rules_square_the_attack_over_defence_with_at_least_one_and_multi_hits_cut_to_a_tenth()
    {
        Load("main");
        ClearField();
        var enemy = SpawnEnemy(0, 2);
        enemy.Hp = 1000;
        enemy.Def = 20;
        // Expected costs in order: 10 against defence 20 takes 3; 10 with 5 against defence 1000
        // takes 6; the multi-hit of 24 takes 3.
        enemy.decreaseHp(10, 0);
        Assert.Equal(997, enemy.Hp);
        enemy.Def = 1000;
        enemy.decreaseHp(10, 5);
        Assert.Equal(991, enemy.Hp);
        enemy.decreaseHpMulitHit(0, 24);
        Assert.Equal(988, enemy.Hp);

        // The hero takes 4 from a 10-point hit, falling from 50 to 46, and only 2 once
        // shieldResist has been applied.
        hm.hero.decreaseHp(10, 0);
        Assert.Equal(46, hm.heroHp);
        hm.shieldResist(5, 5, 0);
        hm.hero.decreaseHp(10, 0);
        Assert.Equal(44, hm.heroHp);
    }

    [Fact]
    public void Level_table_levels_up_and_down_by_its_exp_rows_and_caps_at_the_last()
    {
        Load("main");
        var table = Resources.Load("Data/statusT") as statusDatabase;
        // One exp short of row 1's exp stays at level 1; the last point reaches level 2, which
        // takes row 2's hp and attack.
        hm.giveExp(table.param[1].exp - 1);
        Assert.Equal(1, hm.heroLv);
        hm.giveExp(1);
        Assert.Equal(2, hm.heroLv);
        Assert.Equal(table.param[2].hp, hm.heroMaxHp);
        Assert.Equal(table.param[2].atk, hm.heroAtk);
        // Negative exp lowers the level again, and both changes reach the log after a frame.
        hm.giveExp(-100);
        Assert.Equal(1, hm.heroLv);
        Frame();
        Assert.Contains("レベルが 2 に上がった！", Log);
        Assert.Contains("レベルが 1 に下がった。。。", Log);
        // A huge gain stops at the table's last row index.
        hm.giveExp(99999999);
        Assert.Equal(table.param.Count - 1, hm.heroLv);
    }
}
