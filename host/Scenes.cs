// The scenes the game loads by name ("title", "howto", "main"), built from the real components of
// src/ with their inspector fields and prefabs set as the scripts read them. Engine scenes are not
// written: this is the host's part, with no art (blank placeholders) and no sound.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Engine.LoadScene while its loading flag is set, so no Awake, OnEnable
/// or Start runs while fields are being wired. Awake and OnEnable follow once the builder returns,
/// and only for objects that are active by then.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These layer numbers go on the enemy and hero objects, and the controllers get them as bit
    /// masks: 1 &lt;&lt; 8 = 256 for enemies and 1 &lt;&lt; 9 = 512 for the hero.
    /// </summary>
    public const int EnemyLayer = 8, HeroLayer = 9;

    public static void Register()
    {
        Engine.RegisterScene("title", Title);
        Engine.RegisterScene("howto", HowTo);
        Engine.RegisterScene("main", MainScene);
    }

    /// <summary>
    /// An object built inactive keeps its scripts waiting, because Engine.RefreshActive runs their
    /// Awake and OnEnable only once it becomes active in the hierarchy.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Obj(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static T With<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Only the effect, remover and thrown-item boxes are built as triggers; the ground, exit,
    /// hero, enemy, pick-up and box objects get solid ones.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The object leaves the scene's roots, and it is marked together with the children it has at
    /// this moment, so its scripts never run. A child added after this call would not be marked,
    /// which is why the builders below attach every part first and call Prefab last. Only copies
    /// made by Instantiate run scripts, and their fields that pointed inside the prefab are
    /// redirected to the copy's own objects.
    /// </summary>
    static GameObject Prefab(GameObject go) { return Engine.MakePrefab(go); }

    /// <summary>
    /// Each call makes a new prefab, so the title and howto scenes each hold their own.
    /// </summary>
    static GameObject Loading()
    {
        var loading = Obj("loading");
        Label("text", loading, "Now Loading...");
        return Prefab(loading);
    }

    static void Title()
    {
        var canvas = Obj("mainCanvas");
        var title = With<title>("title", canvas);
        title.mainCanvas = canvas.transform;
        title.LoadingPrefab = Loading();
        Obj("tapToStart", canvas).AddComponent<Image>().gameObject.AddComponent<uiBlinker>();
    }

    static void HowTo()
    {
        var canvas = Obj("mainCanvas");
        var howto = With<howToPlay>("howto", canvas);
        howto.mainCanvas = canvas.transform;
        howto.LoadingPrefab = Loading();
    }

    /// <summary>
    /// lifeTime is a field on the prefab, so Instantiate copies it into every message box it makes;
    /// the three boxes differ only in name and in this value (3 or 5).
    /// </summary>
    static GameObject MessageBoxPrefab(string name, float lifeTime)
    {
        var box = Obj(name);
        box.AddComponent<messageBox>().lifeTime = lifeTime;
        Label("text", box);
        return Prefab(box);
    }

    static GameObject DamageNumberPrefab()
    {
        var number = Obj("damageNumber");
        number.AddComponent<Text>();
        number.AddComponent<Rigidbody2D>();
        number.AddComponent<damageNumber>();
        return Prefab(number);
    }

    /// <summary>
    /// This returns the object before Prefab so callers can set fields or add children first;
    /// ItemFxPrefab and the attack effects each call Prefab themselves.
    /// </summary>
    static GameObject EffectPrefab<T>(string name, float width, float height) where T : Component
    {
        var fx = Obj(name);
        Box(fx, width, height, true);
        fx.AddComponent<T>();
        return fx;
    }

    static GameObject ItemFxPrefab(string name, float lifetime)
    {
        var fx = EffectPrefab<damageItemFx>(name, 0.4f, 1f);
        fx.GetComponent<damageItemFx>().lifetime = lifetime;
        With<SpriteRenderer>("sprite", fx);
        return Prefab(fx);
    }

    static GameObject PickUpPrefab<T>(string name) where T : Component
    {
        var pickUp = Obj(name);
        pickUp.AddComponent<Rigidbody2D>();
        Box(pickUp, 0.3f, 0.3f);
        pickUp.AddComponent<T>();
        return Prefab(pickUp);
    }

    /// <summary>
    /// The child order is fixed: image is child 0 and name is child 1, then equipIcon is 2 and
    /// shortcutIcon is 3 when icons is true. MainScene and CraftButtonPrefab find these children by
    /// index, so adding or reordering a child here shifts their wiring. The object is returned
    /// unmarked so the caller can add more children before Prefab.
    /// </summary>
    static GameObject ListButtonPrefab<T>(string name, bool icons) where T : Component
    {
        var button = Obj(name);
        button.AddComponent<T>();
        With<SpriteRenderer>("image", button);
        Label("name", button);
        if (icons)
        {
            Label("equipIcon", button, "[装備中]", false);
            Label("shortcutIcon", button, "[ショートカット]", false);
        }
        return button;
    }

    /// <summary>
    /// The image and name start inactive and the default shows "---", so until a script changes
    /// them only "---" is visible. The buttons get the names shortcut1 to shortcut5, which are the
    /// names a press uses.
    /// </summary>
    static shortcutButton Shortcut(int number, GameObject parent)
    {
        var button = With<shortcutButton>("shortcut" + number, parent);
        button.itemImage = With<Image>("image", button.gameObject, false);
        button.itemName = Label("name", button.gameObject, "", false);
        button.defaultText = Label("default", button.gameObject, "---");
        return button;
    }

    /// <summary>
    /// A craft slot has the same layout as a shortcut slot, plus an inactive background image;
    /// empty is the text shown while the image and name are hidden.
    /// </summary>
    static craftMenuButton CraftSlot(string name, GameObject parent, string empty)
    {
        var slot = With<craftMenuButton>(name, parent);
        slot.itemImage = With<Image>("image", slot.gameObject, false);
        slot.itemName = Label("name", slot.gameObject, "", false);
        slot.defaultText = Label("default", slot.gameObject, empty);
        slot.background = With<Image>("background", slot.gameObject, false);
        return slot;
    }

    /// <summary>
    /// This returns the inner list, not the scroll object, and names it by replacing Scroll:
    /// "itemScroll" gives "itemList" and "craftScroll" gives "craftList". A manager's scroll-view
    /// field therefore holds the object with sort, which sits under the one with ScrollRect and
    /// scrollViewController.
    /// </summary>
    static GameObject ListView(string name, GameObject parent)
    {
        var scroll = Obj(name, parent);
        scroll.AddComponent<ScrollRect>();
        scroll.AddComponent<scrollViewController>();
        var list = Obj(name.Replace("Scroll", "List"), scroll);
        list.AddComponent<sort>();
        return list;
    }

    /// <summary>
    /// The close button sits inside the panel it targets, and presses only find active objects, so
    /// it can be pressed only while that panel is active.
    /// </summary>
    static void Closer(GameObject panel)
    {
        With<closeButton>("close", panel).targetUI = panel;
    }

    /// <summary>
    /// Engine.StartPending walks its behaviours list in the order the scripts were added, so the
    /// order of the With lines below is the order of their Start calls. Moving a line moves that
    /// script's turn.
    /// </summary>
    static void MainScene()
    {
        // Managers first: heroManager, itemManager, equipManager and the sound players start
        // before gameManager, and gameManager before battleManager and storeManager.
        var hm = With<heroManager>("heroManager");
        var im = With<itemManager>("itemManager");
        var em = With<equipManager>("equipManager");
        var soundObject = Obj("soundPlayer");
        soundObject.AddComponent<AudioSource>();
        var sp = soundObject.AddComponent<soundPlayer>();
        var bgmObject = Obj("bgmPlayer");
        bgmObject.AddComponent<AudioSource>();
        var bp = bgmObject.AddComponent<bgmPlayer>();
        var gm = With<gameManager>("gameManager");
        var bm = With<battleManager>("battleManager");
        var sm = With<storeManager>("storeManager");
        var mm = With<menuManager>("menuManager");
        var materializer = With<itemMaterializer>("itemMaterializer");
        // adManager lives on the itemMaterializer object; the two scripts are linked to each other
        // at the end of this method.
        var ads = materializer.gameObject.AddComponent<adManager>();
        im.materializer = materializer;
        var kakin = With<kakinManager>("kakinManager");

        // The screen.
        var canvas = Obj("mainCanvas");
        var hud = Obj("hud", canvas);
        gm.lvText = Label("lvText", hud);
        gm.hpText = Label("hpText", hud);
        gm.stomachText = Label("stomachText", hud);
        gm.hpBar = With<heroHpBar>("hpBar", hud);
        // Each bar's Slider is on the bar's own object; the stub Slider starts with min 0, max 1
        // and value 0.
        gm.hpBar.heroHpSlider = gm.hpBar.gameObject.AddComponent<Slider>();
        gm.stomachBar = With<heroHpBar>("stomachBar", hud);
        gm.stomachBar.heroHpSlider = gm.stomachBar.gameObject.AddComponent<Slider>();
        gm.coinText = Label("coinText", hud, "0 G");
        gm.expText = Label("expText", hud);
        gm.stoneText = Label("stoneText", hud, "0");
        gm.floorText = Label("floorText", hud);
        gm.bestFloorText = Label("bestFloorText", hud);
        var log = Label("log", hud);
        // ScreenPrinter checks for logText to print only the lines added since its last print,
        // instead of the whole log.
        var logger = log.gameObject.AddComponent<logText>();
        logger.typewriterMode = true;
        logger.textSpeed = 100;
        logger.maxTextLength = 600;
        bm.logText = log;
        // Only the x1 label starts active; x2 and x3 are built inactive.
        var speed = With<speedButton>("speedButton", hud);
        speed.speed1Image = Label("speed1", speed.gameObject, "x1").gameObject;
        speed.speed2Image = Label("speed2", speed.gameObject, "x2", false).gameObject;
        speed.speed3Image = Label("speed3", speed.gameObject, "x3", false).gameObject;
        im.button1 = Shortcut(1, hud);
        im.button2 = Shortcut(2, hud);
        im.button3 = Shortcut(3, hud);
        im.button4 = Shortcut(4, hud);
        im.button5 = Shortcut(5, hud);
        var view = Obj("battleView", canvas);
        ((RectTransform)view.transform).sizeDelta = new Vector2(750, 1000);
        view.AddComponent<uiAspectController>();

        // Bottom menus (menuManager) and the item action panels.
        var itemMenu = Obj("itemMenu", canvas, false);
        // The equipment, atk and def labels live in the item menu, so they print only while that
        // menu is active.
        im.itemScrollView = ListView("itemScroll", itemMenu);
        im.itemTotalText = Label("itemTotal", itemMenu);
        em.equipedWeaponText = Label("weapon", itemMenu, "---");
        em.equipedShieldText = Label("shield", itemMenu, "---");
        em.equipedAcc1Text = Label("acc1", itemMenu, "---");
        em.equipedAcc2Text = Label("acc2", itemMenu, "---");
        em.equipedAcc3Text = Label("acc3", itemMenu, "---");
        hm.atkNumText = Label("atk", itemMenu);
        hm.defNumText = Label("def", itemMenu);
        var storeMenu = Obj("storeMenu", canvas, false);
        sm.storeScrollView = ListView("storeScroll", storeMenu);
        sm.storeItemTotalText = Label("storeLv", storeMenu);
        var craftMenu = Obj("craftMenu", canvas, false);
        craftMenu.AddComponent<craftCanvas>();
        mm.craftBaseButton = CraftSlot("craftBase", craftMenu, "合成元").gameObject;
        mm.craftMaterialButton = CraftSlot("craftMaterial", craftMenu, "素材").gameObject;
        mm.craftResultButton = CraftSlot("craftResult", craftMenu, "結果").gameObject;
        mm.crystalNumText = Label("crystalNum", craftMenu, "x0");
        var optionMenu = Obj("optionMenu", canvas, false);
        // The four bottom menus, all built inactive, go to menuManager in this order: items,
        // store, craft, options.
        mm.menu1 = itemMenu;
        mm.menu2 = storeMenu;
        mm.menu3 = craftMenu;
        mm.menu4 = optionMenu;
        // The array is sized 6 so that the indexes match the names action1 to action5; action2 and
        // action4 get no description Text.
        GameObject[] actions = new GameObject[6];
        for (int i = 1; i <= 5; i++)
        {
            actions[i] = Obj("action" + i, canvas, false);
            if (i != 2 && i != 4) Label("description", actions[i]).gameObject.AddComponent<descriptionText>();
        }
        mm.action1 = actions[1];
        mm.action2 = actions[2];
        mm.action3 = actions[3];
        mm.action4 = actions[4];
        mm.action5 = actions[5];
        mm.store1 = Obj("store1", canvas, false);
        Label("description", mm.store1).gameObject.AddComponent<descriptionText>();
        mm.craft1 = Obj("craft1", canvas, false);
        // craftScrollView gets the list object from ListView, so destroyOnDisable goes on
        // craftList, not on the scroll object.
        mm.craftScrollView = ListView("craftScroll", mm.craft1);
        mm.craftScrollView.AddComponent<destroyOnDisable>();
        Closer(mm.craft1);

        // The option menu's tabs (menuController) and the panel inside it that holds their contents.
        var options = With<menuController>("options", optionMenu);
        // The panel starts inactive, and so does each of menu1 to menu5 inside it: the sound
        // toggles, the restart floor controls, the purchase panel, the title menu and the debug
        // menu, in that order.
        var optionPanel = options.menuPanel = Obj("optionPanel", optionMenu, false);
        options.menu1 = Obj("soundMenu", optionPanel, false);
        sp.soundToggle = With<Toggle>("soundToggle", options.menu1);
        bp.soundToggle = With<Toggle>("bgmToggle", options.menu1);
        var restart = Obj("restartCanvas", optionPanel, false);
        // This one object is both the option tab menu2 and heroManager's restartCanvas.
        options.menu2 = hm.restartCanvas = restart;
        hm.restartFloorText = Label("restartFloorText", restart);
        var slider = With<Slider>("floorSlider", restart);
        // The floorSlider script sits on the Slider's object and is given the same
        // restartFloorText label that heroManager holds.
        hm.fs = slider.gameObject.AddComponent<floorSlider>();
        hm.fs.restartFloorText = hm.restartFloorText;
        // kakinManager's iabCanvas doubles as the option tab menu3, and its close button sits
        // inside it.
        options.menu3 = kakin.iabCanvas = Obj("iabCanvas", optionPanel, false);
        Label("packs", kakin.iabCanvas, "10000G+50 / 100000G+500 / 500000G+2500 / 1000000G+5000");
        Closer(kakin.iabCanvas);
        options.menu4 = Obj("titleMenu", optionPanel, false);
        options.menu5 = Obj("debugMenu", optionPanel, false);
        options.menu5.AddComponent<getUnixTimeStamp>();

        // With alpha 0 the fade panel starts fully transparent; gameManager and battleManager
        // share this one object.
        var fade = With<Image>("fadePanel", canvas);
        fade.color = new Color(0, 0, 0, 0);
        gm.fadePanel = bm.fadePanel = fade.gameObject;
        var active = Obj("activeCanvas", canvas);
        gm.activeCanvas = active;

        // Prefabs.
        gm.messageBoxPrefab = MessageBoxPrefab("messageBox", 3f);
        gm.afgMessageBoxPrefab = MessageBoxPrefab("afgMessageBox", 5f);
        gm.iabMessageBoxPrefab = MessageBoxPrefab("iabMessageBox", 5f);
        im.itemButtonPrefab = Prefab(ListButtonPrefab<itemButton>("itemButton", true));
        var itemButton = im.itemButtonPrefab.GetComponent<itemButton>();
        itemButton.itemImage = im.itemButtonPrefab.GetComponentInChildren<SpriteRenderer>();
        itemButton.itemName = im.itemButtonPrefab.transform.GetChild(1).GetComponent<Text>();
        itemButton.equipIcon = im.itemButtonPrefab.transform.GetChild(2).gameObject;
        itemButton.shortcutIcon = im.itemButtonPrefab.transform.GetChild(3).gameObject;
        // The store button has no icons, so its children are image 0 and name 1, and the price
        // label added below becomes child 2 before Prefab marks them.
        var storeButton = ListButtonPrefab<storeItemButton>("storeItemButton", false);
        storeButton.GetComponent<storeItemButton>().itemImage = storeButton.GetComponentInChildren<SpriteRenderer>();
        storeButton.GetComponent<storeItemButton>().itemName = storeButton.transform.GetChild(1).GetComponent<Text>();
        storeButton.GetComponent<storeItemButton>().itemPrice = Label("price", storeButton);
        sm.storeItemButtonPrefab = Prefab(storeButton);
        mm.craftItemButton = CraftButtonPrefab("craftItemButton");
        mm.materialItemButton = CraftButtonPrefab("materialItemButton");
        // Only the material prefab gets a Button, so only copies of it carry an interactable flag
        // for Program.Press to check.
        mm.materialItemButton.AddComponent<Button>();

        // The battle: the hero between the entrance and the exit, enemies under battleManager.
        var field = Obj("field");
        // The battle objects are children of field and are set by localPosition, so their places
        // are given relative to this object.
        field.transform.position = new Vector3(0, 2.75f, 0);
        var ground = Obj("ground", field);
        ground.tag = "ground";
        Box(ground, 10, 3);
        var enterance = Obj("enterance", field);
        enterance.transform.localPosition = new Vector3(-2.8f, 0, -1);
        var exit = Obj("exit", field);
        exit.transform.localPosition = new Vector3(3.2f, 0, 0);
        // The exit is a solid 0.4 by 4 box, 6 units right of the entrance (3.2 - (-2.8)).
        Box(exit, 0.4f, 4);
        // These are trigger strips at x -6 and +6, outside the 10-wide ground box.
        Box(Obj("removerLeft", field), 1, 10, true).gameObject.AddComponent<remover>().transform.localPosition = new Vector3(-6, 0, 0);
        Box(Obj("removerRight", field), 1, 10, true).gameObject.AddComponent<remover>().transform.localPosition = new Vector3(6, 0, 0);

        var damageNumber = DamageNumberPrefab();
        var heroObject = Obj("hero", field);
        heroObject.tag = "player";
        heroObject.layer = HeroLayer;
        // Both objects are children of field, so copying the entrance's local position puts the
        // hero on it, z of -1 included.
        heroObject.transform.localPosition = enterance.transform.localPosition;
        Box(heroObject, 0.5f, 2);
        heroObject.AddComponent<Rigidbody2D>();
        var hero = heroObject.AddComponent<heroController>();
        hero.enterance = enterance;
        hero.exit = exit;
        hero.enemyLayer = 1 << EnemyLayer;
        // These are four separate prefabs with the same 1.6 by 2 trigger and heroWeaponAttack;
        // they differ only in name.
        hero.blowFX = Prefab(EffectPrefab<heroWeaponAttack>("blowFX", 1.6f, 2));
        hero.swordFX = Prefab(EffectPrefab<heroWeaponAttack>("swordFX", 1.6f, 2));
        hero.wswordFX = Prefab(EffectPrefab<heroWeaponAttack>("wswordFX", 1.6f, 2));
        hero.jswordFX = Prefab(EffectPrefab<heroWeaponAttack>("jswordFX", 1.6f, 2));
        hero.damageNumPrefab = damageNumber;
        hero.canvasParent = active;
        hm.hero = hero;
        hm.heroAliveSprite = With<SpriteRenderer>("alive", heroObject).gameObject;
        // This is built inactive, so at the start only the alive sprite is shown.
        hm.heroDeadSprite = Label("dead", heroObject, "(倒れている)", false).gameObject;
        // The length is read from numOfAbility during loading, before any of heroManager's Awake
        // or Start has run, so it is the value the field had at construction.
        hm.AA = new heroManager.AccAbility[hm.numOfAbility];
        materializer.hero = heroObject;

        // The enemy template is a root that becomes a prefab only after all its parts are set.
        // bossStatus is a separate prefab that the enemy refers to, not a child of it, so
        // Instantiate does not copy it with each enemy; each copy's field still points at that
        // same prefab.
        var enemy = Obj("enemy");
        enemy.tag = "enemy";
        enemy.layer = EnemyLayer;
        enemy.AddComponent<Animator>();
        Box(enemy, 0.5f, 2);
        var ec = enemy.AddComponent<enemyController>();
        ec.heroLayer = 1 << HeroLayer;
        ec.damageNumPrefab = damageNumber;
        var attack = EffectPrefab<enemyAttack>("enemyAttack", 1, 1);
        // Because dir and speed are set on the template, Instantiate copies them into each attack.
        attack.GetComponent<enemyAttack>().dir = Vector3.left;
        attack.GetComponent<enemyAttack>().speed = 1;
        ec.attackFX = Prefab(attack);
        var boss = Obj("bossStatus");
        var status = boss.AddComponent<bossStatus>();
        status.bossNameText = Label("name", boss);
        status.bossHpSlider = With<Slider>("hp", boss);
        ec.bossStatusPanel = Prefab(boss);
        bm.enemyPrefab = Prefab(enemy);
        // Coins and stones share one shape, a Rigidbody2D with a solid 0.3 box, and differ only in
        // their script.
        bm.coinPrefab = PickUpPrefab<coinController>("coin");
        bm.stonePrefab = PickUpPrefab<stoneController>("stone");
        var box = Obj("box");
        box.AddComponent<SpriteRenderer>();
        box.AddComponent<Rigidbody2D>();
        Box(box, 0.3f, 0.3f);
        var boxController = box.AddComponent<boxController>();
        boxController.boxClosed = new Sprite { name = "boxClosed" };
        boxController.boxOpened = new Sprite { name = "boxOpened" };
        bm.boxPrefab = Prefab(box);

        var thrown = Obj("itemCollider");
        thrown.AddComponent<SpriteRenderer>();
        Box(thrown, 0.3f, 0.3f, true);
        thrown.AddComponent<itemCollider>();
        materializer.itemCollider = Prefab(thrown);
        materializer.wandFx = ItemFxPrefab("wandFx", 0.5f);
        materializer.wandFireFx = ItemFxPrefab("wandFireFx", 0);
        materializer.wandThunderFx = ItemFxPrefab("wandThunderFx", 1.5f);
        materializer.wandIceFx = ItemFxPrefab("wandIceFx", 0);
        materializer.arrowFx = ItemFxPrefab("arrowFx", 0);
        // The two scripts on the itemMaterializer object are given references to each other.
        materializer.am = ads;
        ads.imt = materializer;
    }

    /// <summary>
    /// ListButtonPrefab gives craft buttons no icon children, so the equipIcon added here becomes
    /// child 2; it is wired before Prefab marks the whole tree.
    /// </summary>
    static GameObject CraftButtonPrefab(string name)
    {
        var button = ListButtonPrefab<craftItemButton>(name, false);
        var craft = button.GetComponent<craftItemButton>();
        craft.itemImage = button.GetComponentInChildren<SpriteRenderer>();
        craft.itemName = button.transform.GetChild(1).GetComponent<Text>();
        craft.equipIcon = Label("equipIcon", button, "[装備中]", false).gameObject;
        return Prefab(button);
    }
}
