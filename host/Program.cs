// The start. Reads a player's presses from standard input, one a line:
//   <object> <method> [argument]   calls that handler on a component of that active object, as a
//                                  Unity button does ("name*" matches the start of a name); only the
//                                  handlers that the scenes' buttons call, and not on a button that
//                                  is not interactable
//   wait <seconds>                 runs that many seconds of frames
// and prints what changed on screen after each. The end of input quits.
// Saves and PlayerPrefs go to --data <folder> (default: ./save).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        Application.persistentDataPath = Path.GetFullPath(data >= 0 ? args[data + 1] : "save");
        Scenes.Register();
        Engine.LoadScene("title");
        var screen = new ScreenPrinter(Console.Out);
        Engine.Frame();
        screen.Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            Press(line);
            screen.Print();
            string scene = Engine.sceneName;
            Engine.Frame();
            // A scene loaded at the end of that frame: its Start runs before the next press.
            if (Engine.sceneName != scene) Engine.Frame();
            screen.Print();
        }
        Engine.Quit();
    }

    // One line of input: a press, or a wait.
    public static void Press(string line)
    {
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "wait" && words.Length > 1)
        {
            Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return;
        }
        if (words.Length < 2) { Console.WriteLine("usage: <object> <method> [argument] | wait <seconds>"); return; }
        var target = FindObject(words[0]);
        if (target == null) { Console.WriteLine("no active object " + words[0]); return; }
        string argument = words.Length > 2 ? words[2] : null;
        bool found = false;
        foreach (var component in target.GetComponents<MonoBehaviour>())
        {
            var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (method == null) continue;
            found = true;
            if (!buttons.TryGetValue(component.GetType().Name, out var handlers) || !handlers.Contains(method.Name)) continue;
            var button = target.GetComponent<Button>();
            if (button != null && !button.interactable) { Console.WriteLine(words[0] + " is not interactable"); return; }
            var parameters = method.GetParameters();
            object[] values = parameters.Length == 0 ? new object[0]
                : new[] { Convert.ChangeType(argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
            try { method.Invoke(component, values); }
            catch (TargetInvocationException e) { Console.WriteLine("Exception: " + e.InnerException); }
            return;
        }
        Console.WriteLine(found ? "no button calls " + words[0] + " " + words[1] : "no method " + words[1] + " on " + words[0]);
    }

    // The handlers that the scenes' buttons call, by component: nothing else can be pressed.
    static readonly Dictionary<string, string[]> buttons = new Dictionary<string, string[]>
    {
        { "title", new[] { "startNormalGame", "startChalengeMode", "howToPlay" } },
        { "howToPlay", new[] { "goBackToTitle", "startGamePlay" } },
        { "menuManager", new[] { "showMenu", "hideMenu", "hideAction", "useItem", "equipItem", "equipAcc", "takeoffEquipment",
            "throwItem", "discardItem", "showShortcutAction", "registerItemToShortcut", "buyItem", "showCraftList",
            "showMaterialList", "DoCraft" } },
        { "itemButton", new[] { "showActionCanvas" } },
        { "storeItemButton", new[] { "showActionCanvas" } },
        { "craftMenuButton", new[] { "showActionCanvas" } },
        { "craftItemButton", new[] { "setBaseItem", "setMaterialItem" } },
        { "shortcutButton", new[] { "useItem" } },
        { "closeButton", new[] { "deactivateUI" } },
        { "menuController", new[] { "showMenu", "hideMenuPanel" } },
        { "soundPlayer", new[] { "playSound" } },
        { "bgmPlayer", new[] { "playBgm" } },
        { "floorSlider", new[] { "changeSliderValue" } },
        { "speedButton", new[] { "toggleSpeed" } },
        { "kakinManager", new[] { "purchaseItem120", "purchaseItem1140", "purchaseItem5400", "purchaseItem10200",
            "showIabCanvas", "hideIabCanvas" } },
        { "gameManager", new[] { "gotoTitle", "howToPlay", "lvUpWeapon", "lvUpShield", "goldenEggReward", "reviewReward",
            "zeroGoldStone", "getEggAndBook", "getAllRareItem", "manyStone", "resetBestFloor", "descardAllItem",
            "getFloorLvExp", "getMaxMaterial", "messageBoxTest", "deletePlayerPrefs", "doNotLoadMode" } },
        { "heroManager", new[] { "changeRestartFloorNum", "noDamage", "rich", "suicide" } },
    };

    static GameObject FindObject(string name)
    {
        bool prefix = name.EndsWith("*");
        string key = name.TrimEnd('*');
        return Engine.ActiveObjects().FirstOrDefault(go => prefix ? go.name.StartsWith(key) : go.name == key);
    }
}

// Prints each visible Text whose text changed (with its object's path; a log shows its new lines
// only), toggles and sliders that changed, and the OnGUI labels.
public class ScreenPrinter
{
    readonly TextWriter output;
    Dictionary<object, string> shown = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
    List<string> labels = new List<string>();

    public ScreenPrinter(TextWriter output) { this.output = output; }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    public void Print()
    {
        var now = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
        foreach (var go in Engine.ActiveObjects())
        {
            string path = PathOf(go.transform);
            foreach (var c in go.GetComponents<Component>())
            {
                string state = c is Text t ? t.text
                    : c is Toggle toggle ? (toggle.isOn ? "[x]" : "[ ]")
                    : c is Slider slider ? slider.value.ToString("0.##", CultureInfo.InvariantCulture) + " / " + slider.maxValue.ToString("0.##", CultureInfo.InvariantCulture)
                    : null;
                if (state == null) continue;
                now[c] = state;
                shown.TryGetValue(c, out var old);
                if (old == state || (old == null && state.Length == 0)) continue;
                if (go.GetComponent<logText>() != null) foreach (var line in NewLines(old ?? "", state)) output.WriteLine(path + ": " + line);
                else output.WriteLine(path + ": " + state.Replace("\n", " | "));
            }
        }
        shown = now;
        var gui = Engine.guiLabels.ToList();
        if (!gui.SequenceEqual(labels)) foreach (var label in gui) output.WriteLine("[GUI] " + label);
        labels = gui;
    }

    // The lines of a log after those already shown; its start may have been cut off.
    static IEnumerable<string> NewLines(string before, string after)
    {
        var old = before.Split('\n');
        var now = after.Split('\n');
        for (int k = Math.Min(old.Length, now.Length); k > 0; k--)
        {
            bool match = old[old.Length - k].EndsWith(now[0]);
            for (int j = 1; match && j < k; j++) match = old[old.Length - k + j] == now[j];
            if (match) return now.Skip(k).Where(l => l.Length > 0);
        }
        return now.Where(l => l.Length > 0);
    }
}
