// Menu tests: start pages by the flags, pages, sound, free cash, level selection, tiles, GotoUpgrade.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Shared by the menu, upgrade and parts tests: the usual ways in.</summary>
static class Kit
{
    /// <summary>activeSelf of each, as "1"/"0".</summary>
    public static string On(params GameObject[] gs) => string.Concat(gs.Select(g => g.activeSelf ? "1" : "0"));

    public static MenuHandler Mh => MenuHandler._instance;
    public static UpgradeManager Um => UpgradeManager._instance;

    /// <summary>Level selection, then level n picked: the upgrade page opens.</summary>
    public static string Upgrade(int n, bool unlockAll = true) => Play.Ok("call MenuHandler OnBtnClick Btn_Play", "wait 1",
        unlockAll ? LS + "UnlockAllLvls" : "wait 0", LS + "Select_Level " + n, "wait 1");

    /// <summary>
    /// Same path as Upgrade, then Play on the upgrade page, with a one-second wait for the level
    /// load.
    /// </summary>
    public static string Level(int n) => Upgrade(n) + Play.Ok("call UpgradeManager OnBtnClick Btn_Play", "wait 1");

    /// <summary>Loads the menu again through the loading scene's script, as the game does after a level.</summary>
    public static string Menu()
    {
        // The scene name is set before LoadingHandler is added, since the loading script is what
        // loads the menu.
        StaticVariables._sSceneToLoad = "0_Menu";
        return Play.Ok("add LoadingHandler", "wait 0.3");
    }

    /// <summary>
    /// The trailing space lets a method name and its arguments be appended directly.
    /// </summary>
    public const string LS = "call LevelSelectionHandler ";
    public static string Scene => SceneManager.GetActiveScene().name;
}

public class MenuTests
{
    static MenuHandler Mh => Kit.Mh;
    static GameObject Page(int i) => Mh.mg_UIObjs[i];
    static string M(string b) => "call MenuHandler OnBtnClick " + b;

    [Fact]
    public void MainMenu_OpensByTheFlags()
    {
        // The main menu page shows and neither level selection nor the upgrade page does ("1100"),
        // with no watch page.
        Assert.Contains("--- MenuHandler ShowMenu", Play.Start());
        Play.Ok("wait 0.2");
        Assert.Equal(("1100", false), (Kit.On(Mh.MenuObj, Page(0), Mh.mg_LvlSel, Mh.UpgradeObj), Mh.IsShowWatchToUnlockPage));

        // Both flags: level selection wins; coming from level complete with every gun owned, no watch page.
        StaticVariables.mb_ShowLevelsel = StaticVariables.mb_ShowUpgrade = StaticVariables.IsCameFromLC = true;
        StaticVariables.strUnlockedSnipers = StaticVariables.strUnlockedAssaults = "11111";
        Assert.Matches("ShowLevelSel(.|\n)*RunActions LvlSelection", Kit.Menu());
        Assert.Equal(("1010", false, 1), (Kit.On(Mh.MenuObj, Page(0), Mh.mg_LvlSel, Mh.UpgradeObj), Mh.IsShowWatchToUnlockPage, PlayerPrefs.GetInt("FromLCCount")));

        // With an assault gun missing, the watch page shows and the count reaches 2, one more per
        // return from a completed level.
        StaticVariables.strUnlockedAssaults = "10000";
        Kit.Menu();
        Assert.Equal((true, 2), (Mh.IsShowWatchToUnlockPage, PlayerPrefs.GetInt("FromLCCount")));

        // With only the upgrade flag left, the upgrade page opens alone.
        StaticVariables.mb_ShowLevelsel = false;
        Assert.Contains("ShowUpgrade", Kit.Menu());
        Assert.Equal("01", Kit.On(Mh.MenuObj, Mh.UpgradeObj));
    }

    [Fact]
    public void Pages_PlaySettingsStorePacksBack()
    {
        Play.Start();
        // After 0.6 s in level selection, the last tile (index 19) has reached full scale.
        Play.Ok("wait 0.2", M("Btn_Play"), "wait 0.6");
        Assert.True(Mh.mg_LvlSel.activeInHierarchy);
        Assert.Equal(Vector3.one, LevelSelectionHandler._instance.mlist_Levels[19].transform.localScale);
        Play.Ok(M("Btn_LSBack"), "wait 0.2");
        Assert.Equal("1000", Kit.On(Page(0), Page(1), Page(2), Mh.mg_LvlSel));
        Play.Ok(M("Btn_Settings"), "wait 0.2");
        // The menu has three pages, and Settings shows only the second.
        Assert.Equal("010", Kit.On(Mh.mg_UIObjs));
        Play.Ok(M("Btn_SetBack"), "wait 0.2");
        Assert.Equal("100", Kit.On(Mh.mg_UIObjs));

        // Store over level selection: the store fades in, level selection goes after 1 s.
        Play.Ok(M("Btn_Play"), "wait 0.2", M("Btn_StoreM"), "wait 0.4");
        Assert.Equal("011", Kit.On(Page(0), Page(2), Mh.mg_LvlSel));
        Play.Ok("wait 0.7");
        Assert.Equal("101", Kit.On(Page(2), Mh.mg_LvlSel, Mh.mg_Store));
        Assert.Equal(1f, Mh.mg_Store.GetComponent<CanvasGroup>().alpha, 3);

        // Packs gives its button the selected sprite and the store button the deselected one.
        // After 0.6 s packs is opaque and the store is hidden and transparent.
        Play.Ok(M("Btn_Packs"));
        Assert.Same(Mh.spr_Sel, Mh.mg_BtnPacks.GetComponent<Image>().sprite);
        Assert.Same(Mh.spr_Desel, Mh.mg_BtnStore.GetComponent<Image>().sprite);
        Play.Ok("wait 0.6");
        Assert.Equal(("10", 1f, 0f), (Kit.On(Mh.mg_Packs, Mh.mg_Store), Mh.mg_Packs.GetComponent<CanvasGroup>().alpha, Mh.mg_Store.GetComponent<CanvasGroup>().alpha));

        // Store back returns to level selection because the store was opened from there.
        Play.Ok(M("Btn_StoreBack"));
        Assert.Equal("01", Kit.On(Page(2), Mh.mg_LvlSel));
    }

    [Fact]
    public void SoundToggle_SwitchesVolumeAndLabels()
    {
        Play.Start();
        Play.Ok(M("Btn_Settings"), "wait 0.2");
        Assert.True(Mh.Text_SoundOn.activeInHierarchy);
        Play.Ok(M("Btn_Sound"), "wait 0.2");
        // Muting sets the status to 0, the listener volume to 0 and swaps the labels. The button
        // sound is still reported as playing.
        Assert.Equal((0, 0f, "01"), (StaticVariables.iSoundStatus, AudioListener.volume, Kit.On(Mh.Text_SoundOn, Mh.Text_SoundOff)));
        Assert.True(Sound_Manager._instance.Sound_Button.isPlaying);
        // From a status that is neither 0 nor 1 the toggle turns the sound on.
        StaticVariables.iSoundStatus = 3;
        Play.Ok(M("Btn_Sound"), "wait 0.2");
        Assert.Equal((1, 1f, "10"), (StaticVariables.iSoundStatus, AudioListener.volume, Kit.On(Mh.Text_SoundOn, Mh.Text_SoundOff)));
    }

    [Fact]
    public void FreeCash_RewardedVideoAddsCoins()
    {
        // The rewarded video adds 1000: 250 becomes 1250, and the output reports the amount.
        Play.Start();
        StaticVariables.mi_TotalCoins = 250;
        Assert.Contains("Reward Video watched Coins 1000", Play.Ok(M("Btn_FreeCash")));
        Assert.Equal(1250, StaticVariables.mi_TotalCoins);
    }

    [Fact]
    public void LevelSelection_LocksTextsScrollSelectAndUnlockAll()
    {
        Play.Start();
        StaticVariables.mi_UnlockedLevels = 10;
        Play.Ok(M("Btn_Play"), "wait 0.5");
        var ls = LevelSelectionHandler._instance;
        for (int i = 0; i < StaticVariables.mi_TotalLevels; i++)
        {
            Assert.Equal("LEVEL " + (i + 1), ls.mlist_LevelNum[i].text);
            // With 10 unlocked, indices 0 to 9 show their image and 10 onward show the lock.
            Assert.Equal(i >= 10, ls.mlist_Locks[i].enabled);
            Assert.Equal(i < 10, ls.mlist_LvlImages[i].enabled);
        }
        // The scroll bar is placed at 0.42, to 4 decimals, for 10 unlocked levels.
        Assert.Equal(0.42f, ls._horzBar.value, 4);

        // A locked level offers the purchase, which answers unpaid: nothing opens, nothing unlocks.
        Assert.Contains("BuyItem 2 not bought", Play.Ok(Kit.LS + "Select_Level 11", "wait 0.2"));
        Assert.Equal((10, 10, true, "0"), (StaticVariables.mi_CurrentLevel, StaticVariables.mi_UnlockedLevels, ls.mlist_Locks[10].enabled, Kit.On(Mh.UpgradeObj)));

        Play.Ok(Kit.LS + "UnlockAllLvls");
        Assert.Equal(20, StaticVariables.mi_UnlockedLevels);
        Assert.All(ls.mlist_Locks, l => Assert.False(l.enabled));
        // After unlocking all levels, the unlock-all buttons are hidden and only the store unlock
        // and unlock-all buttons of level selection remain ("0011").
        Assert.Equal("0011", Kit.On(Mh.mg_BtnUAlvls.Append(ls.mg_BtnStoreUnlockUp).Append(ls.mg_BtnUnlockAll).ToArray()));

        Play.Ok(Kit.LS + "Select_Level 12", "wait 0.5");
        // Level 12 is an assault level (gun type 2) and opens the upgrade page in place of the
        // menu.
        Assert.Equal((12, 2, "01"), (StaticVariables.mi_CurrentLevel, StaticVariables.mi_Guntype, Kit.On(Mh.MenuObj, Mh.UpgradeObj)));
    }

    [Fact]
    public void Check_InappBtnVis_HidesOnlyWhatIsAllOwned()
    {
        Play.Start();
        StaticVariables.strUnlockedSnipers = StaticVariables.strUnlockedAssaults = "11111";
        Play.Ok(M("Btn_Play"), "wait 0.2");
        var ls = LevelSelectionHandler._instance;
        // With every gun owned the scroll bar starts at 0.
        Assert.Equal(0f, ls._horzBar.value);
        GameObject[] b = Mh.mg_BtnUAlvls.Append(ls.mg_BtnStoreUnlockUp).Append(ls.mg_BtnUnlockAll).ToArray();
        // Owning every gun hides only the store unlock button. Unlocking all levels then hides the
        // rest as well.
        Assert.Equal("1101", Kit.On(b));
        Play.Ok(Kit.LS + "UnlockAllLvls");
        Assert.Equal("0000", Kit.On(b));
    }

    [Fact]
    public void LevelDetails_SpritePreselectMissionPanel()
    {
        Play.Start();
        // With 4 unlocked, tiles 1 to 4 get the unlocked sprite, and only tile 4, the newest, has
        // its animator running.
        StaticVariables.mi_UnlockedLevels = 4;
        Play.Ok(M("Btn_Play"), "wait 1.1");
        var ls = LevelSelectionHandler._instance;
        LevelDetails Tile(int n) => ls.mlist_Levels[n - 1].GetComponentInChildren<LevelDetails>();
        // Panel reads the text children of tile 1's mission panel. The later checks show those
        // texts follow whichever tile is selected.
        Text Panel(int i) => Tile(1).mg_MissionPanel.transform.GetChild(i).GetComponent<Text>();
        for (int n = 1; n <= StaticVariables.mi_TotalLevels; n++)
        {
            Assert.Equal(n <= 4 ? "Level_Unlocked" : "Level_Locked", ls.mlist_Levels[n - 1].GetComponent<Image>().sprite.name);
            Assert.Equal(n == 4, Tile(n).GetComponent<Animator>().enabled);
        }
        // Level 4 shows its number, two percentages and the Basic difficulty in green, on a panel
        // in the assault colour that is fully opaque.
        Assert.Equal(new[] { "Mission 4", "42 %", "Basic", "30 %" }, new[] { Panel(0).text, Panel(1).text, Panel(2).text, Panel(3).text });
        GameObject mp = Tile(4).mg_MissionPanel;
        Assert.Equal((Color.green, Tile(4).clr_Assault, 1f), (Panel(2).color, mp.GetComponent<Image>().color, mp.GetComponent<CanvasGroup>().alpha));
        // Level 4 is preselected, with gun type 2.
        Assert.Equal((4, 2), (StaticVariables.mi_CurrentLevel, StaticVariables.mi_Guntype));

        // Selecting tile 3 moves the animator there and switches to gun type 1 with the sniper
        // panel colour.
        Play.Ok("call LevelDetails@Level_3/Tile SelectLevel");
        Assert.Equal(("Mission 3", Tile(3).clr_Sniper), (Panel(0).text, Tile(3).mg_MissionPanel.GetComponent<Image>().color));
        Assert.Equal((true, false, 3, 1), (Tile(3).GetComponent<Animator>().enabled, Tile(4).GetComponent<Animator>().enabled,
            StaticVariables.mi_CurrentLevel, StaticVariables.mi_Guntype));

        // A locked assault tile changes neither the level nor the gun type.
        Assert.Contains("---- Call Inapp", Play.Ok("call LevelDetails@Level_9/Tile SelectLevel"));
        Assert.Equal(("Mission 3", 3, 1), (Panel(0).text, StaticVariables.mi_CurrentLevel, StaticVariables.mi_Guntype));

        // Difficulty grows with the level: level 9 is Medium in yellow and level 15 is Hard in
        // red.
        Play.Ok(Kit.LS + "UnlockAllLvls", "call LevelDetails@Level_9/Tile SelectLevel");
        Assert.Equal(("Mission 9", "Medium", Color.yellow), (Panel(0).text, Panel(2).text, Panel(2).color));
        Play.Ok("call LevelDetails@Level_15/Tile SelectLevel");
        Assert.Equal(("Mission 15", "Hard", Color.red), (Panel(0).text, Panel(2).text, Panel(2).color));
    }

    [Fact]
    public void GotoUpgrade_ThroughTheLoadingScene_OnTheLevelsGun_PlayLoadsTheLevel()
    {
        Play.Start();
        Kit.Upgrade(7);
        // GotoUpgrade from level selection switches to LoadingScene within 0.04 s, and the loading
        // log names the Upgrade scene.
        Play.Ok("call UpgradeManager OnBtnClick Btn_Back", "wait 0.2", Kit.LS + "GotoUpgrade", "wait 0.04");
        Assert.Equal("LoadingScene", Kit.Scene);
        Assert.Contains("---- Loading :::: Upgrade", Play.Ok("wait 0.5"));
        Play.Ok("call MenuHandler GotoUpgrade", "wait 0.6");
        // In the Upgrade scene only the first page shows, with no watch-video page, and the scene
        // to load is still Upgrade.
        Assert.Equal(("Upgrade", "Upgrade", "100", false), (Kit.Scene, StaticVariables._sSceneToLoad, Kit.On(Kit.Um.mg_UIObjs), Kit.Um.WatchVideoPageRef.gameObject.activeSelf));
        Play.Ok("call UpgradeManager OnBtnClick Btn_Play", "wait 0.04");
        Assert.Equal("LoadingScene", Kit.Scene);
        Play.Ok("wait 0.5");
        // Play on the upgrade page goes through the loading scene to Forest_19, with level 7
        // selected and gun type 1.
        Assert.Equal(("Forest_19", 7, 1), (Kit.Scene, StaticVariables.mi_CurrentLevel, StaticVariables.mi_Guntype));
    }
}
