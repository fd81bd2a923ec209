// The menu scenes as the Unity editor holds them, built in code: "0_Menu", "Upgrade" (the menu opened on its upgrade object) and "LoadingScene".
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class MenuScenes
{
    public static void Register()
    {
        // Both scenes are built by Menu; "Upgrade" opens with UpgradeObj active and MenuObj off.
        EngineHost.RegisterScene("0_Menu", () => Menu("0_Menu", false));
        EngineHost.RegisterScene("Upgrade", () => Menu("Upgrade", true));
        EngineHost.RegisterScene("LoadingScene", () =>
        {
            GameObject root = Root("LoadingScene");
            Build.Obj<LoadingHandler>("Loading", root);
            Txt("Text_Loading", root, "LOADING...");
            root.SetActive(true);
        });
    }

    // ---------- small builders ----------

    static GameObject Root(string name)
    {
        // Objects are created under an inactive root so their components' Awake waits for the
        // final SetActive(true).
        var root = new GameObject(name);
        root.SetActive(false);
        return root;
    }

    static GameObject O(string name, GameObject parent, bool active = true) { return Build.Obj(name, parent, active); }

    static Text Txt(string name, GameObject parent, string text, bool active = true)
    {
        Text t = Build.Obj<Text>(name, parent, active);
        t.text = text;
        return t;
    }

    static Image Img(string name, GameObject parent) { return Build.Obj<Image>(name, parent); }

    /// <summary>Image + Button, an optional "Label" Text and an optional "Effect" child with ButtonClickEffect.</summary>
    static GameObject Btn(string name, GameObject parent, string label = null, bool active = true, bool effect = false)
    {
        GameObject b = Build.Obj(name, parent, active);
        b.AddComponent<Image>();
        b.AddComponent<Button>();
        if (label != null) Txt("Label", b, label);
        if (effect) Build.Obj<ButtonClickEffect>("Effect", b);
        return b;
    }

    static GameObject Tw(GameObject go) { go.AddComponent<TweenHandler>(); return go; }

    static GameObject Page(string name, GameObject parent)
    {
        GameObject p = O(name, parent, false);
        p.AddComponent<PageAnimHandler>();
        return p;
    }

    /// <summary>Store and packs tabs: [store panel, packs panel, store tab, packs tab, unlock levels, unlock guns, unlock all, coins pack].</summary>
    static GameObject[] Shop(GameObject page, bool storeShown)
    {
        Tw(Txt("Title", page, "STORE").gameObject);
        GameObject tabStore = Tw(Btn("Btn_Store", page, "STORE")), tabPacks = Tw(Btn("Btn_Packs", page, "PACKS"));
        GameObject store = O("StorePanel", page, storeShown), packs = O("PacksPanel", page, false);
        // The panel's alpha follows its active state. The packs panel always starts hidden at
        // alpha 0.
        store.AddComponent<CanvasGroup>().alpha = storeShown ? 1 : 0;
        packs.AddComponent<CanvasGroup>().alpha = 0;
        Txt("Offer", packs, "MEGA PACK: ALL GUNS + ALL LEVELS");
        var items = new[] { "Btn_UALevels:ALL LEVELS $1.99", "Btn_StoreUnlockUp:ALL GUNS $2.99", "Btn_UnlockAll:EVERYTHING $3.99", "Btn_CoinsPack:50000 COINS $0.99" }
            .Select(s => Btn(s.Split(':')[0], store, s.Split(':')[1], effect: true));
        // Callers depend on these indices: 4 levels, 5 guns, 6 everything, 7 coins.
        return new[] { store, packs, tabStore, tabPacks }.Concat(items).ToArray();
    }

    /// <summary>Sound_Manager (one child AudioSource per sound), a scene object of each menu scene that keeps itself
    /// across scenes, and AdManager, kept across scenes, built once.</summary>
    public static void Keepers()
    {
        GameObject sound = Root("Sound_Manager");
        var sm = sound.AddComponent<Sound_Manager>();
        // Every public AudioSource field gets a child AudioSource named after that field.
        foreach (FieldInfo f in typeof(Sound_Manager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            f.SetValue(sm, Build.Obj<AudioSource>(f.Name, sound));
        sound.SetActive(true);
        // AdManager is created only when none exists yet, while Sound_Manager is built on every
        // menu load.
        if (AdManager.instance == null)
        {
            GameObject go = Root("AdManager");
            go.AddComponent<AdManager>();
            go.SetActive(true);
        }
    }

    // ---------- the menu scene ----------

    static void Menu(string sceneName, bool onUpgrade)
    {
        Keepers();
        GameObject root = Root(sceneName);
        Camera cam = Build.Obj<Camera>("Main Camera", root);
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 1, -10);
        Build.Obj<EventSystem>("EventSystem", root);
        Build.Obj<QualitySettingsInGame>("Quality", root);
        GameObject env = O("Environment", root, false);
        Build.Obj<RotateObject>("GunDisplay", env).RoteationSpeed = 30;
        // MenuHandler sits on MenuObj, whose activation re-reads the page flags; "Upgrade" opens with MenuObj off, so it keeps its own object there.
        GameObject own = onUpgrade ? O("MenuHandler", root) : null;
        // Exactly one of MenuObj and UpgradeObj starts active, depending on the scene.
        GameObject menu = O("MenuObj", root, !onUpgrade), up = O("UpgradeObj", root, onUpgrade);
        var mh = (own ?? menu).AddComponent<MenuHandler>();

        // Pages: 0 main menu, 1 settings, 2 store.
        GameObject main = Page("MainMenu", menu);
        Tw(Txt("Title", main, "MAIN MENU").gameObject).AddComponent<Gradient>();
        foreach (string s in new[] { "Btn_Play:PLAY", "Btn_Settings:SETTINGS", "Btn_StoreM:STORE", "Btn_FreeCash:FREE CASH" })
            Tw(Btn(s.Split(':')[0], main, s.Split(':')[1], effect: true));
        GameObject settings = Page("Settings", menu);
        GameObject sound = Tw(Btn("Btn_Sound", settings, effect: true));
        mh.Text_SoundOn = Txt("Text_SoundOn", sound, "SOUND ON").gameObject;
        mh.Text_SoundOff = Txt("Text_SoundOff", sound, "SOUND OFF", false).gameObject;
        mh.Btn_Rate = Tw(Btn("Btn_Rate", settings, "RATE US"));
        mh.spr_SignIn = Btn("Btn_SignIn", settings, "SIGN IN");
        mh.spr_SignOut = Btn("Btn_SignOut", settings, "SIGN OUT", false);
        Tw(Btn("Btn_SetBack", settings, "BACK", effect: true));
        GameObject storePage = Page("Store", menu);
        GameObject[] shop = Shop(storePage, false);
        Tw(Btn("Btn_StoreBack", storePage, "BACK", effect: true));

        // Level selection: 20 buttons (child 2 number, 3 lock, 6 image, 7 LevelDetails tile) and one mission panel.
        GameObject lvl = O("LevelSel", menu, false);
        var ls = lvl.AddComponent<LevelSelectionHandler>();
        var content = new GameObject("Content", typeof(RectTransform));
        content.transform.SetParent(lvl.transform, false);
        ls._scrRect = lvl.AddComponent<ScrollRect>();
        ls._content = content.transform;
        ls._contentRect = (RectTransform)content.transform;
        ls._horzBar = Build.Obj<Scrollbar>("Scrollbar", lvl);
        GameObject panel = Img("MissionPanel", lvl).gameObject;
        panel.AddComponent<CanvasGroup>().alpha = 0;
        // These four texts are shared by every level tile.
        Text[] texts = new[] { "Mission", "FireRate", "Difficulty", "Rewards" }.Select(n => Txt(n, panel, "")).ToArray();
        Sprite locked = Build.Sprite("Level_Locked"), unlocked = Build.Sprite("Level_Unlocked");
        var animators = new List<Animator>();
        for (int i = 1; i <= StaticVariables.mi_TotalLevels; i++)
        {
            GameObject b = Btn("Level_" + i, content);
            // Creation order fixes the child indices named above (Bg 0, Frame 1, Num 2, Lock 3 …
            // Icon 6, Tile 7). A label or effect on this Btn would shift them.
            Img("Bg", b);
            Img("Frame", b);
            Txt("Num", b, "");
            foreach (string n in new[] { "Lock", "Stars", "Gun", "Icon" }) Img(n, b);
            GameObject tile = O("Tile", b);
            // Each tile's animator starts disabled and is collected for MenuHandler.animators.
            Animator anim = tile.AddComponent<Animator>();
            anim.enabled = false;
            animators.Add(anim);
            var d = tile.AddComponent<LevelDetails>();
            d.mi_LevelNum = i;
            d.spr_Locked = locked;
            d.spr_Unlocked = unlocked;
            d.mg_MissionPanel = panel;
            d.Text_LevelNum = texts[0];
            d.Text_ReqFireRate = texts[1];
            d.Text_Difficulty = texts[2];
            d.Text_Rewards = texts[3];
            // Fire rate is 33 at level 1 and 90 at level 20; rewards are 15 and 110.
            d.mi_FireRate = 30 + 3 * i;
            d.mi_Rewards = 10 + 5 * i;
            // Levels 1-7 are Basic, 8-14 Medium and 15-20 Hard.
            d.ms_Difficulty = i <= 7 ? "Basic" : i <= 14 ? "Medium" : "Hard";
            d.clr_Sniper = new Color(0.2f, 0.5f, 1f, 1f);
            d.clr_Assault = new Color(1f, 0.5f, 0.2f, 1f);
        }
        GameObject lsUnlockLevels = Btn("Btn_UALevels", lvl, "UNLOCK ALL LEVELS", effect: true);
        ls.mg_BtnUnlockAll = Btn("Btn_UnlockAll", lvl, "UNLOCK ALL", effect: true);
        ls.mg_BtnStoreUnlockUp = shop[5];
        ls.UpgradeObj = up;
        Btn("Btn_Next", lvl, "NEXT", effect: true);
        Btn("Btn_LSBack", lvl, "BACK", effect: true);
        GameObject popup = O("UALPopup", menu, false);
        Txt("Msg", popup, "UNLOCK ALL LEVELS?");

        mh.mg_UIObjs = new[] { main, settings, storePage };
        mh.mg_LvlSel = lvl;
        mh.mg_Store = shop[0];
        mh.mg_Packs = shop[1];
        mh.mg_BtnStore = shop[2];
        mh.mg_BtnPacks = shop[3];
        mh.spr_Sel = Build.Sprite("Tab_Sel");
        mh.spr_Desel = Build.Sprite("Tab_Desel");
        // Labels of the four store items, in the order levels, guns, everything, coins.
        mh.Text_InappText = shop.Skip(4).Select(g => g.GetComponentInChildren<Text>()).ToArray();
        mh.mg_UALPopup = popup;
        // The store's unlock-levels button and this page's button are handled as a pair.
        mh.mg_BtnUAlvls = new[] { shop[4], lsUnlockLevels };
        mh.animators = animators;
        mh.mg_BtnCoinsPack = shop[7];
        mh.MenuObj = menu;
        mh.UpgradeObj = up;
        mh.IsShowWatchToUnlockPage = !onUpgrade;
        Build.Set(mh, "_environment", env);

        Upgrade(up, mh);
        root.SetActive(true);
    }

    // ---------- the upgrade object ----------

    static void Upgrade(GameObject up, MenuHandler mh)
    {
        var um = up.AddComponent<UpgradeManager>();
        GameObject guns = O("Guns", up);
        um.mg_SniperGuns = Enumerable.Range(1, 5).Select(i => O("Sniper_" + i, guns, false)).ToArray();
        um.mg_AssaultGuns = Enumerable.Range(1, 5).Select(i => O("Assault_" + i, guns, false)).ToArray();
        // Each array holds one value per gun, in the order of the names. The leading float literal
        // makes the whole array float[].
        GameObject sniper = GunPage(um, up, "Sniper", "S", "ms_SniperGunNames", new[] { "RANGER", "FALCON", "PREDATOR", "TITAN", "REAPER" },
            new[] { 55f, 65, 75, 85, 95 }, new[] { 30f, 40, 50, 60, 70 }, new[] { 5f, 4.5f, 4, 3.5f, 3 }, new[] { 1f, 2, 3, 4, 5 },
            new[] { 0, 2000, 4000, 6000, 8000 });
        GameObject assault = GunPage(um, up, "Assault", "A", "ms_Assault_GunNames", new[] { "STRIKER", "VIPER", "COBRA", "STORM", "HAVOC" },
            new[] { 50f, 60, 70, 80, 90 }, new[] { 60f, 68, 76, 84, 92 }, new[] { 4f, 3.5f, 3, 2.5f, 2 }, new[] { 2f, 2.5f, 3, 4, 5 },
            new[] { 0, 2500, 5000, 7500, 10000 });
        um.mg_XRay = Txt("XRay", sniper, "X-RAY SCOPE").gameObject;
        um.im_Glow_S = Img("Glow", sniper);
        um.im_Glow_A = Img("Glow", assault);
        // Index 0 is the sniper page's button and index 1 the assault page's.
        um.mg_BtnUnlockAllUpgrades = new[] { sniper, assault }.Select(p => Btn("Btn_UnlockAll", p, "UNLOCK ALL GUNS", effect: true)).ToArray();

        GameObject storePage = Page("StorePage", up);
        GameObject[] shop = Shop(storePage, true);
        Tw(Btn("Btn_BackStore", storePage, "BACK", effect: true));
        // Page order: 0 sniper, 1 assault, 2 store.
        um.mg_UIObjs = new[] { sniper, assault, storePage };
        um.mg_Store = shop[0];
        um.mg_Packs = shop[1];
        um.mg_BtnStore = shop[2];
        um.mg_BtnPacks = shop[3];
        um.mg_BtnStoreUnlockLvl = shop[4];
        um.mg_BtnStoreUnlockUp = shop[5];
        um.mg_BtnUnlockAll = shop[6];
        um.mg_BtnStoreCoinsPack = shop[7];
        um.spr_Sel = mh.spr_Sel;
        um.spr_Desel = mh.spr_Desel;

        um.GunChangeEffect = Build.Obj<ParticleSystem>("GunChangeEffect", up);
        um.mg_WarnPanel = O("WarnPanel", up, false);
        um.Text_Warnmsg = Txt("Text_Warnmsg", um.mg_WarnPanel, "");
        um.mg_BtnNoads = Btn("Btn_NoAds", up, "NO ADS", effect: true);
        Btn("Btn_StoreM", up, "STORE", effect: true);
        Btn("Btn_Back", up, "BACK", effect: true);
        GameObject watch = O("WatchVideoPage", up);
        um.WatchVideoPageRef = watch.AddComponent<WatchVideoPage>();
        Txt("Msg", watch, "WATCH A VIDEO TO UNLOCK THIS GUN");
        Btn("Btn_WatchVideo", watch, "WATCH", effect: true);
        Btn("Btn_Close", watch, "CLOSE", effect: true);
    }

    /// <summary>One gun page (k = Sniper/Assault, s = S/A): name, four stats with bars, play/buy/youtube/next/prev, and the data.</summary>
    static GameObject GunPage(UpgradeManager um, GameObject up, string k, string s, string namesField, string[] names,
        float[] accuracy, float[] fireRate, float[] reload, float[] magazine, int[] cost)
    {
        GameObject page = Page(k + "Page", up);
        Text name = Txt("GunName", page, "");
        Tw(name.gameObject);
        // Field names are composed, e.g. "Text_SniperAccuracy", "im_AssaultFireRate",
        // "mg_BtnPlay_S" and "mg_BtnNextA". Renaming k, s or a stat requires matching
        // UpgradeManager fields.
        Build.Set(um, "Text_" + k + "GunName", name);
        Build.Set(um, namesField, names);
        string[] stats = { "Accuracy", "FireRate", "ReloadTime", "Magazine" };
        float[][] values = { accuracy, fireRate, reload, magazine };
        for (int i = 0; i < 4; i++)
        {
            GameObject row = Tw(O(stats[i], page));
            Build.Set(um, "Text_" + k + stats[i], Txt("Value", row, ""));
            Build.Set(um, "im_" + k + stats[i], Img("Bar", row));
            Build.Set(um, "mf_" + k + stats[i], values[i]);
        }
        Build.Set(um, "mg_BtnPlay_" + s, Tw(Btn("Btn_Play", page, "PLAY", effect: true)));
        // The buy and subscribe buttons start hidden.
        GameObject buy = Btn("Btn_Buy", page, "BUY", false, true);
        Build.Set(um, "mg_BtnBuy_" + s, buy);
        Build.Set(um, "Text_" + k + "Cost", Txt("Cost", buy, ""));
        Build.Set(um, "mi_" + k + "Cost", cost);
        Build.Set(um, "mg_BtnYoutube_" + s, Btn("Btn_Youtube", page, "SUBSCRIBE TO UNLOCK", false, true));
        Build.Set(um, "mg_BtnNext" + s, Btn("Btn_Next", page, ">", effect: true));
        Build.Set(um, "mg_BtnPrev" + s, Btn("Btn_Prev", page, "<", effect: true));
        return page;
    }
}
