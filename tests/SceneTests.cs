/*
 * These tests drive scene changes by calling the title, how-to-play and game handlers directly on
 * a freshly loaded scene, then advance frames and read Engine.sceneName. Each step reloads its
 * starting scene because the step before it has already left that scene. The game-start test also
 * checks the opening HUD values, the store stock and the first enemies.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests : GameTest
{
    [Fact]
    public void Title_starts_a_game_behind_a_loading_panel_the_challenge_mode_and_how_to_play()
    {
        Load("title");
        Get<title>("title").startNormalGame();
        // The loading panel is checked before any frame runs, so it must exist as soon as the
        // handler returns and must sit under mainCanvas; the scene name only changes after Frame.
        Assert.Equal("mainCanvas", GameObject.Find("loading(Clone)").transform.parent.name);
        Frame();
        Assert.Equal("main", Engine.sceneName);

        // A reload is needed because the previous step left the engine in the main scene.
        Load("title");
        Get<title>("title").startChalengeMode();
        Frame();
        Assert.Equal("main", Engine.sceneName);

        Load("title");
        Get<title>("title").howToPlay();
        Frame();
        Assert.Equal("howto", Engine.sceneName);
    }

    [Fact]
    public void How_to_play_goes_back_to_the_title_or_starts_playing()
    {
        Load("howto");
        Get<howToPlay>("howto").goBackToTitle();
        Frame();
        Assert.Equal("title", Engine.sceneName);

        Load("howto");
        Get<howToPlay>("howto").startGamePlay();
        Assert.NotNull(GameObject.Find("loading(Clone)"));
        Frame();
        Assert.Equal("main", Engine.sceneName);
    }

    [Fact]
    public void Game_start_fills_the_hud_stocks_the_store_and_spawns_enemies()
    {
        Load("main");
        Assert.Equal("1", TextOf("lvText"));
        Assert.Equal("50 / 50", TextOf("hpText"));
        Assert.Equal(50f, Get<Slider>("hpBar").value);
        Assert.Equal("100 / 100", TextOf("stomachText"));
        Assert.Equal(100f, Get<Slider>("stomachBar").maxValue);
        Assert.Equal("0 G", TextOf("coinText"));
        Assert.Equal("0", TextOf("expText"));
        Assert.Equal("0", TextOf("stoneText"));
        // Floor labels start at the first basement floor, and the best-floor text includes that
        // same floor.
        Assert.Equal("地下1階", TextOf("floorText"));
        Assert.Contains("最下到達階 地下1階", TextOf("bestFloorText"));
        Assert.Equal(19, storeManager.Instance.storeList.Count);
        // The number of spawned enemies varies, so only the range from 1 to 10 is checked.
        Assert.InRange(Enemies().Count, 1, 10);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void Back_to_the_title_saves_and_how_to_play_opens_from_the_game()
    {
        Load("main");
        gm.gotoTitle();
        // Going back to the title takes two frames here, while the other transitions take one, and
        // the save file must exist by then.
        Frame();
        Frame();
        Assert.Equal("title", Engine.sceneName);
        Assert.True(System.IO.File.Exists(SaveFolder + "/otherSaveData"));

        Load("main");
        gm.howToPlay();
        Frame();
        Assert.Equal("howto", Engine.sceneName);
    }
}
