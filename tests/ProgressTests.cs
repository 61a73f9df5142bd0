/*
 * Checks what survives reloading the main scene and how the options that change play behave. A
 * save followed by a fresh Load must restore items, shortcuts, equipment, floor, crystals, coins,
 * exp and the restart floor. Time away pays a reward, and the restart-floor slider, speed button,
 * sound switches and menus must give the asserted numbers and flags. Saves are flushed with
 * saveDataFromOutside and two frames before the scene is loaded again.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void Save_and_load_restore_items_hero_floor_crystals_best_and_restart_floor_at_the_next_start()
    {
        Load("main");
        ClearField();
        im.getItem(1);
        im.getItem(1);
        var sword = Select(110);
        mm.equipItem();
        Select(1);
        mm.showShortcutAction();
        mm.registerItemToShortcut(3);
        Select(250);
        mm.equipItem();
        mm.equipAcc(4);
        // Setting floor 15 also raises the best floor, which the reload expects to be 15.
        gm.setFloor(15);
        gm.addStone(42, false);
        hm.giveCoin(123);
        hm.giveExp(50);
        hm.setRestartFloorNum(11);
        gm.saveDataFromOutside();
        Frame();
        Frame();

        Load("main");
        Assert.Equal(2, im.checkItemExist(1));
        Assert.Equal("薬草[2]", im.button3.itemName.text);
        Assert.Equal("剣 +" + sword.Lv, em.equipedWeaponText.text);
        Assert.Equal("力の指輪 +1", em.equipedAcc2Text.text);
        Assert.Equal("地下15階", TextOf("floorText"));
        Assert.Equal("42", TextOf("stoneText"));
        Assert.Equal("123 G", TextOf("coinText"));
        Assert.Equal(50, hm.heroExp);
        Assert.Equal(11, hm.restartFloorNum);
        Assert.Equal(15, gm.bestFloorNum);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void Reward_for_time_away_pays_past_300_seconds_coins_by_best_floor_a_crystal_an_hour_capped_at_a_day()
    {
        // An end time two hours back makes the start pay 7 coins and 2 crystals, one crystal per
        // hour.
        PlayerPrefs.SetString("endTime", DateTime.UtcNow.AddHours(-2).ToBinary().ToString());
        Load("main");
        Assert.Contains("【放置報酬】<color=red>7</color>Gとクリスタル<color=red>2</color>個を入手しました。", AwayMessages());
        Assert.Equal(7, hm.heroCoin);
        Assert.Equal(2, gm.stoneNum);

        // 300 s pays nothing and 301 s pays 2 coins, so the reward starts strictly above 300.
        Engine.Call(gm, "getAfgReward", 300);
        Assert.Equal(7, hm.heroCoin);
        Engine.Call(gm, "getAfgReward", 301);
        Assert.Equal(9, hm.heroCoin);
        Assert.Contains("【放置報酬】<color=red>2</color>Gを入手しました。", AwayMessages());

        // Moving the private oldTime three days back makes the next check pay 24 crystals, one
        // day's cap, on top of the 2 already held.
        typeof(gameManager).GetField("oldTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gm, DateTime.UtcNow.AddDays(-3));
        Wait(1);
        Assert.Equal(2 + 24, gm.stoneNum);
    }

    static System.Collections.Generic.List<string> AwayMessages()
    {
        var found = new System.Collections.Generic.List<string>();
        // Away-reward boxes are found by name prefix among activeCanvas's direct children.
        foreach (Transform t in GameObject.Find("activeCanvas").transform)
            if (t.name.StartsWith("afgMessageBox")) found.Add(t.GetComponentInChildren<Text>().text);
        return found;
    }

    [Fact]
    public void Restart_floor_is_chosen_by_tens_with_the_slider_and_buttons_capped_at_the_best_floor()
    {
        Load("main");
        ClearField();
        // A best floor of 35 caps every restart choice.
        gm.bestFloorNum = 35;
        mm.showMenu(4);
        Frame();
        Get<menuController>("options").showMenu(2);
        Frame();
        // Slider value 2 shows floor 21 and value 5 sets 31; a button step of +10 stops at 35, and
        // -100 stops at floor 1.
        hm.fs.changeSliderValue(2);
        Assert.Equal("21階", hm.restartFloorText.text);
        hm.fs.changeSliderValue(5);
        Assert.Equal(31, hm.restartFloorNum);
        hm.changeRestartFloorNum(10);
        Assert.Equal(35, hm.restartFloorNum);
        hm.changeRestartFloorNum(-100);
        Assert.Equal("1階", hm.restartFloorText.text);
        // Dragging only updates the label, and releasing commits floor 21, which the next death
        // then uses.
        hm.fs.slider.value = 3;
        hm.fs.dragSlider();
        Assert.Equal("21階", hm.restartFloorText.text);
        hm.fs.releaseSlider();
        Assert.Equal(21, hm.restartFloorNum);

        hm.suicide();
        Wait(3.6f);
        Assert.Equal("地下21階", TextOf("floorText"));
    }

    [Fact]
    public void Game_speed_goes_from_x1_to_x2_to_x3_and_back()
    {
        Load("main");
        var button = Get<speedButton>("speedButton");
        button.toggleSpeed();
        Assert.Equal(2f, Time.timeScale);
        Assert.True(button.speed2Image.activeSelf);
        Frame();
        // 0.04 at timeScale 2 means each test frame is 0.02 s before scaling.
        Assert.Equal(0.04f, Time.deltaTime, 4);
        button.toggleSpeed();
        Assert.Equal(3f, Time.timeScale);
        button.toggleSpeed();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(button.speed1Image.activeSelf);
        Assert.False(button.speed3Image.activeSelf);
    }

    [Fact]
    public void Sound_and_music_switch_off_and_stay_off_when_the_save_is_loaded()
    {
        Load("main");
        // Sound off sets the volume to 0 and the toggle off; the save carries both flags to the
        // next load, and turning sound back on gives a volume of 0.2.
        soundPlayer.Instance.playSound(false);
        bgmPlayer.Instance.playBgm(false);
        Assert.Equal(0f, soundPlayer.Instance.GetComponent<AudioSource>().volume);
        Assert.False(soundPlayer.Instance.soundToggle.isOn);
        gm.saveDataFromOutside();
        Frame();
        Frame();

        Load("main");
        Assert.False(soundPlayer.Instance.sound);
        Assert.False(bgmPlayer.Instance.soundToggle.isOn);
        Assert.Equal(0f, bgmPlayer.Instance.GetComponent<AudioSource>().volume);
        soundPlayer.Instance.playSound(true);
        Assert.Equal(0.2f, soundPlayer.Instance.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void Menus_and_panels_open_and_close_and_show_the_item_description()
    {
        Load("main");
        // Opening another menu closes the first, and opening the open one again closes it.
        mm.showMenu(1);
        Assert.True(mm.menu1.activeSelf);
        mm.showMenu(2);
        Assert.False(mm.menu1.activeSelf);
        Assert.True(mm.menu2.activeSelf);
        mm.showMenu(2);
        Assert.False(mm.menu2.activeSelf);

        Select(20);
        Assert.Equal("おなかを30回復する。", mm.action1.GetComponentInChildren<Text>().text);
        mm.hideAction();
        Assert.False(mm.action1.activeSelf);

        mm.showMenu(4);
        Frame();
        var options = Get<menuController>("options");
        options.showMenu(1);
        Assert.True(options.menu1.activeSelf);
        options.showMenu(3);
        Assert.False(options.menu1.activeSelf);
        Assert.True(options.menu3.activeSelf);
        // closeButton hides menu3, and a second showMenu(3) then closes the options panel while
        // menu4 stays open.
        options.menu3.GetComponentInChildren<closeButton>().deactivateUI();
        Assert.False(options.menu3.activeSelf);
        options.showMenu(3);
        Assert.False(options.menuPanel.activeSelf);
        Assert.True(mm.menu4.activeSelf);
    }
}
