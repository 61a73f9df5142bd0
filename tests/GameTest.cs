using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's singletons are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the scenes with the start's builders, each test with its own save folder, and presses
// the game's buttons as a player would (the same method calls).
public abstract class GameTest : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory("game-test").FullName;

    protected GameTest()
    {
        Application.persistentDataPath = folder;
        Time.timeScale = 1;
        UnityEngine.Random.InitState(20261213);
        UnityEngine.Advertisements.Advertisement.ready = true;
        UnityEngine.Advertisements.Advertisement.showResult = UnityEngine.Advertisements.ShowResult.Finished;
        Prime31.GoogleIAB.answerPaidForTest(false);
        Engine.exceptions.Clear();
        Scenes.Register();
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    protected string SaveFolder { get { return folder; } }

    // Loads a scene and runs its first frame, where Start runs.
    protected static void Load(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Frame();
    }

    protected static void Frame() { Engine.Frame(); }
    protected static void Wait(float seconds) { Engine.Run(seconds); }

    protected static T Get<T>(string objectName) { return GameObject.Find(objectName).GetComponent<T>(); }
    protected static string TextOf(string objectName) { return Get<Text>(objectName).text; }
    protected static string Log { get { return TextOf("log"); } }

    protected static gameManager gm { get { return gameManager.Instance; } }
    protected static heroManager hm { get { return heroManager.Instance; } }
    protected static itemManager im { get { return itemManager.Instance; } }
    protected static equipManager em { get { return equipManager.Instance; } }
    protected static battleManager bm { get { return battleManager.Instance; } }
    protected static menuManager mm { get { return menuManager.Instance; } }

    // The texts of the message boxes now on screen.
    protected static List<string> Messages()
    {
        return GameObject.Find("activeCanvas").transform.Cast<Transform>()
            .Where(t => t.GetComponent<messageBox>() != null)
            .Select(t => t.GetComponentInChildren<Text>().text).ToList();
    }

    protected static List<enemyController> Enemies()
    {
        return bm.transform.Cast<Transform>().Select(t => t.GetComponent<enemyController>())
            .Where(e => e != null).ToList();
    }

    // Spawns an enemy as battleManager does, at x on the enemies' band.
    protected static enemyController SpawnEnemy(int id, float x)
    {
        Engine.Call(bm, "spawnEnemy", id, x);
        return Enemies().Last();
    }

    // Removes the enemies, so that nothing fights while a test looks at something else.
    protected static void ClearField()
    {
        foreach (Transform child in bm.transform) UnityEngine.Object.Destroy(child.gameObject);
        Frame();
    }

    // The held item buttons, in the list's order.
    protected static List<itemButton> ItemButtons()
    {
        return im.itemScrollView.transform.Cast<Transform>().Select(t => t.GetComponent<itemButton>())
            .Where(b => b != null).ToList();
    }

    protected static Item Held(int id)
    {
        return ItemButtons().Select(b => b.item).FirstOrDefault(i => i.Id == id);
    }

    // Gets an item and selects it, as a tap on its button in the open item list does.
    protected static Item Select(int id)
    {
        if (Held(id) == null) im.getItem(id);
        if (!mm.menu1.activeSelf) mm.showMenu(1);
        Frame();
        var button = ItemButtons().First(b => b.item.Id == id);
        button.showActionCanvas();
        return button.item;
    }

    protected static void MoveHeroToExit()
    {
        hm.hero.transform.position = hm.hero.exit.transform.position;
        Frame();
        Wait(0.6f);
    }
}
