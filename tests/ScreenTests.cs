/*
 * These tests check on-screen behaviour that depends on time: the typewriter log, the lifetimes of
 * message boxes and damage numbers, layout fitted to the screen aspect, and a blinking image. Time
 * is advanced with Frame for single updates and Wait for seconds of game time, so each assertion
 * is tied to a point on that clock.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void Log_text_types_its_lines_out_trims_to_its_length_or_appends_at_once_in_plain_mode()
    {
        Load("main");
        ClearField();
        var log = Get<logText>("log");
        bm.resetLogText();
        bm.setLogText("one");
        // In typewriter mode the text stays empty until a frame runs, and then the line appears
        // with a leading newline.
        Assert.Equal("", TextOf("log"));
        Frame();
        Assert.Equal("\none", TextOf("log"));
        log.maxTextLength = 10;
        bm.setLogText("two three");
        Frame();
        // "\ntwo three" is exactly 10 characters, so with maxTextLength 10 the earlier "\none" is
        // trimmed away completely.
        Assert.Equal("two three", TextOf("log").Substring(1));
        Assert.Equal(10, TextOf("log").Length);

        // With typewriter mode off, the line is appended at once without waiting for a frame.
        log.typewriterMode = false;
        bm.setLogText("four");
        Assert.EndsWith("\nfour", TextOf("log"));
        bm.resetLogText();
        Assert.Equal("", TextOf("log"));
    }

    [Fact]
    public void Message_boxes_and_damage_numbers_go_after_their_lifetime()
    {
        Load("main");
        ClearField();
        gm.showMessageBox("hello");
        hm.hero.healHp(5);
        Frame();
        Assert.Contains("hello", Messages());
        var number = GameObject.Find("activeCanvas").GetComponentInChildren<damageNumber>();
        // Healing 5 HP shows its number wrapped in a lime colour tag.
        Assert.Equal("<color=lime>5</color>", number.GetComponent<Text>().text);
        Wait(0.7f);
        // Assert.False on a Unity object uses Unity's overloaded bool, which becomes false once
        // the object is destroyed, so the number is gone after 0.7 s while the message box
        // remains.
        Assert.False(number);
        Assert.Contains("hello", Messages());
        // After 3.1 s in total the message box has also gone.
        Wait(2.4f);
        Assert.DoesNotContain("hello", Messages());
    }

    [Fact]
    public void Ui_is_fitted_to_the_screen_aspect_scroll_views_open_at_the_top_and_the_debug_clock_shows()
    {
        Load("main");
        var view = (RectTransform)GameObject.Find("battleView").transform;
        Assert.Equal(1080f, view.sizeDelta.x);
        Assert.Equal(1440f, view.sizeDelta.y);
        mm.showMenu(1);
        Frame();
        Assert.Equal(1f, Get<ScrollRect>("itemScroll").verticalNormalizedPosition);
        mm.showMenu(4);
        Frame();
        Get<menuController>("options").showMenu(5);
        Frame();
        Frame();
        // After options sub-menu 5 opens and two frames pass, a third GUI label appears, and it
        // holds the timeSpan clock.
        Assert.Equal(3, Engine.guiLabels.Count);
        Assert.StartsWith("timeSpan:", Engine.guiLabels[2]);
    }

    [Fact]
    public void Blinking_image_goes_to_half_alpha_then_back_each_cycle()
    {
        Load("title");
        var image = Get<Image>("tapToStart");
        Frame();
        // One frame after load the alpha is 0.5, after another 0.6 s it is back to 1, and after
        // 1.0 s more it is 0.5 again.
        Assert.Equal(0.5f, image.color.a);
        Wait(0.6f);
        Assert.Equal(1f, image.color.a);
        Wait(1.0f);
        Assert.Equal(0.5f, image.color.a);
    }
}
