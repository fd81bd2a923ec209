// Upgrade tests: gun and stats, paging, buying, YouTube, warnings, play, the watch-video page, unlock all, store.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests
{
    /// <summary>
    /// The manager is fetched through Kit on every access.
    /// </summary>
    static UpgradeManager Um => Kit.Um;
    static string Btn(string b) => "call UpgradeManager OnBtnClick " + b;
    const string Next = "call UpgradeManager OnBtnClick Btn_NextUpgrade", Prev = "call UpgradeManager OnBtnClick Btn_PrevUpgrade";
    /// <summary>
    /// Reopen leaves the upgrade page, runs the optional before command (by default a zero wait
    /// that does nothing), selects level n and waits for the page to open. Because it goes through
    /// Play.Ok, any host error fails the test.
    /// </summary>
    static string Reopen(int n, string before = "wait 0") =>
        Play.Ok(Btn("Btn_Back"), "wait 0.2", before, Kit.LS + "Select_Level " + n, "wait 0.5");

    [Fact]
    public void Gun_ShownWithItsStats()
    {
        Play.Start();
        Kit.Upgrade(1, false);
        Assert.Equal("10000", Kit.On(Um.mg_SniperGuns));
        // The bars follow the stats: 55 % and 30 % fill 0.55 and 0.3, a 5 s reload fills 1 and a
        // magazine of 1 fills 0.2.
        Assert.Equal(new[] { "RANGER", "55 %", "30 %", "5s", "1" }, new[] { Um.Text_SniperGunName.text,
            Um.Text_SniperAccuracy.text, Um.Text_SniperFireRate.text, Um.Text_SniperReloadTime.text, Um.Text_SniperMagazine.text });
        Assert.Equal(new[] { 0.55f, 0.3f, 1f, 0.2f }, new[] { Um.im_SniperAccuracy.fillAmount, Um.im_SniperFireRate.fillAmount,
            Um.im_SniperReloadTime.fillAmount, Um.im_SniperMagazine.fillAmount });
        Assert.Equal("1001", Kit.On(Um.mg_UIObjs[0], Um.mg_XRay, Um.mg_BtnBuy_S, Um.mg_BtnPlay_S));

        // Level 5 (x-ray) always shows sniper gun 2, locked here: x-ray scope and its price.
        Reopen(5, Kit.LS + "UnlockAllLvls");
        Assert.Equal(("01000", "11", "2000"), (Kit.On(Um.mg_SniperGuns), Kit.On(Um.mg_XRay, Um.mg_BtnBuy_S), Um.Text_SniperCost.text));
    }

    [Fact]
    public void NextPrevious_StayWithinTheGuns()
    {
        Play.Start();
        Kit.Upgrade(2);
        Assert.Equal(("STRIKER", "110"), (Um.Text_AssaultGunName.text, Kit.On(Um.mg_UIObjs[1], Um.mg_BtnNextA, Um.mg_BtnPrevA)));
        // Six presses are one more than the four steps from gun 1 to gun 5, so the extra press
        // checks that paging stops at the last gun, where Next is hidden and Buy is shown for the
        // locked gun.
        for (int i = 0; i < 6; i++) Play.Ok(Next, "wait 0.1");
        Assert.Equal((5, "00001"), (Um.mi_GunID, Kit.On(Um.mg_AssaultGuns)));
        Assert.Equal(("HAVOC", "10000"), (Um.Text_AssaultGunName.text, Um.Text_AssaultCost.text));
        Assert.Equal("011", Kit.On(Um.mg_BtnNextA, Um.mg_BtnPrevA, Um.mg_BtnBuy_A));
        // Six presses back likewise stop at gun 1, where Prev is hidden and Buy is hidden too,
        // since gun 1 is owned.
        for (int i = 0; i < 6; i++) Play.Ok(Prev, "wait 0.1");
        Assert.Equal((1, "STRIKER"), (Um.mi_GunID, Um.Text_AssaultGunName.text));
        Assert.Equal("100", Kit.On(Um.mg_BtnNextA, Um.mg_BtnPrevA, Um.mg_BtnBuy_A));
    }

    [Fact]
    public void Buy_WithCoinsOrPurchaseOffer()
    {
        Play.Start();
        Kit.Upgrade(1);
        // 2000 coins is exactly the price of sniper gun 2, so buying it leaves 0 coins and sets
        // the second flag in the unlocked string.
        StaticVariables.mi_TotalCoins = 2000;
        Play.Ok(Next, "wait 0.1", Btn("Btn_Buy"));
        Assert.Equal((0, "11000", "0"), (StaticVariables.mi_TotalCoins, StaticVariables.strUnlockedSnipers, Kit.On(Um.mg_BtnBuy_S)));
        Assert.True(Sound_Manager._instance.Sound_GunUnlocked.isPlaying);

        // One coin short: the in-app offer answers unpaid, nothing unlocked, coins kept.
        StaticVariables.mi_TotalCoins = 3999;
        // Gun 3 costs 4000, so 3999 coins send the purchase to the in-app offer instead of
        // spending coins.
        string o = Play.Ok(Next, "wait 0.1", Btn("Btn_Buy"));
        Assert.Contains("BuyItem 1 not bought", o);
        Assert.Equal((3999, "11000", "1"), (StaticVariables.mi_TotalCoins, StaticVariables.strUnlockedSnipers, Kit.On(Um.mg_BtnBuy_S)));
        Assert.Equal("4000", Um.Text_SniperCost.text);
    }

    [Fact]
    public void YouTube_UnlocksGun2OfTheType()
    {
        Play.Start();
        Kit.Upgrade(2);
        // The subscribe message prints at once, but the gun unlocks only later: still locked after
        // 0.5 s, then owned after 0.6 s more.
        string o = Play.Ok(Next, "wait 0.1", Btn("Btn_Play"), "wait 0.5");
        Assert.Contains("---- YOUTUBE SUBSCRIBE", o);
        Assert.Equal("10000", StaticVariables.strUnlockedAssaults);
        Play.Ok("wait 0.6");
        Assert.Equal("11000", StaticVariables.strUnlockedAssaults);
        Assert.False(Um.mg_BtnBuy_A.activeSelf);

        // On the sniper page it grants gun 2 too, whichever gun is shown.
        Reopen(1);
        // The sniper page is paged to gun 4 first, and the YouTube button still unlocks gun 2
        // without changing the gun shown.
        for (int i = 0; i < 3; i++) Play.Ok(Next, "wait 0.1");
        Play.Ok(Btn("Btn_Youtube"), "wait 1.1");
        Assert.Equal(("11000", 4), (StaticVariables.strUnlockedSnipers, Um.mi_GunID));
    }

    [Fact]
    public void Warnings_AtLevelMilestones()
    {
        Play.Start();
        StaticVariables.mi_UnlockedLevels = 5;
        // Level 5 without sniper gun 2 raises the x-ray warning, and buying that gun for its 2000
        // coins clears the warning at once.
        Kit.Upgrade(5, false);
        Assert.Equal(("1", "Upgrade you'r Gun, X-Ray Scope recommended"), (Kit.On(Um.mg_WarnPanel), Um.Text_Warnmsg.text));
        StaticVariables.mi_TotalCoins = 2000;
        Play.Ok(Btn("Btn_Buy"));
        Assert.False(Um.mg_WarnPanel.activeSelf);

        // Gun 3 owned overrides the x-ray warning.
        StaticVariables.strUnlockedSnipers = "10100";
        Reopen(5);
        Assert.False(Um.mg_WarnPanel.activeSelf);

        Reopen(9, Kit.LS + "UnlockAllLvls");
        Assert.Equal(("1", "Assault Gun Upgrade recommended."), (Kit.On(Um.mg_WarnPanel), Um.Text_Warnmsg.text));
        StaticVariables.strUnlockedSnipers = "11000";
        Reopen(10);
        Assert.Equal("Sniper Gun Upgrade recommended", Um.Text_Warnmsg.text);
        // Owning sniper gun 5 clears the sniper warning at level 10, while owning gun 2 alone did
        // not.
        StaticVariables.strUnlockedSnipers = "10001";
        Reopen(10);
        Assert.False(Um.mg_WarnPanel.activeSelf);
    }

    [Fact]
    public void PlayLockedGun_GoesToBuy()
    {
        Play.Start();
        Kit.Upgrade(1);
        // Sniper gun 3 is locked and there are no coins, so Play falls back to the in-app offer
        // and the menu scene stays loaded.
        string o = Play.Ok(Next, "wait 0.1", Next, "wait 0.1", Btn("Btn_Play"), "wait 0.5");
        Assert.Contains("BuyItem 1 not bought", o);
        Assert.Equal(("0_Menu", "10000"), (Kit.Scene, StaticVariables.strUnlockedSnipers));

        // Assault gun 3 (not the YouTube one) with enough coins: bought, middle of the string.
        StaticVariables.mi_TotalCoins = 6000;
        Reopen(2);
        Play.Ok(Next, "wait 0.1", Next, "wait 0.1");
        Assert.Contains("This is Locked :::: Call INAPP", Play.Ok(Btn("Btn_Play"), "wait 0.2"));
        // Coins drop from 6000 to 1000, so assault gun 3 costs 5000 and its flag is the third
        // character.
        Assert.Equal(("10100", 1000, "0_Menu"), (StaticVariables.strUnlockedAssaults, StaticVariables.mi_TotalCoins, Kit.Scene));
    }

    [Fact]
    public void PlayUnlockedGun_LoadsTheLevelScene()
    {
        Play.Start();
        Kit.Upgrade(9);
        // After 0.04 s only the loading scene is up; the level scene replaces it within a further
        // 0.5 s.
        Play.Ok(Btn("Btn_Play"), "wait 0.04");
        Assert.Equal("LoadingScene", Kit.Scene);
        string o = Play.Ok("wait 0.5");
        Assert.Contains("---- Loading :::: Forest_19", o);
        Assert.Contains("LevelManager currentLevel=9:::Guntype = 2", o);
        Assert.Equal("Forest_19", Kit.Scene);

        // Back to the menu; snow level 17 with sniper gun 3: Snow_19, the gun saved.
        Play.Ok("call InGameUIHandler OnBtnClick Btn_Menu", "wait 0.5", "call MenuHandler OnBtnClick Btn_Play", "wait 0.5",
            Kit.LS + "Select_Level 17", "wait 0.5", "call UpgradeManager UnlockAllUpgrades",
            Next, "wait 0.1", Next, "wait 0.1", Btn("Btn_Play"), "wait 0.5");
        Assert.Equal(("Snow_19", 3, 1), (Kit.Scene, StaticVariables.mi_Selected_Sniper, StaticVariables.mi_Selected_Assault));
    }

    [Fact]
    public void WatchVideoPage_AfterALevel()
    {
        Play.Start();
        GameTests.Enter(1);
        foreach (int n in new[] { 1, 2, 3 }) GameTests.Shoot("Dino_" + n + "/Head");
        Play.Ok("wait 4", "call InGameUIHandler OnBtnClick Btn_NextLevel", "wait 1.5");
        Assert.True(Kit.Mh.mg_LvlSel.activeInHierarchy && Kit.Mh.IsShowWatchToUnlockPage);

        // Both types tie at one gun: assault gun 2 is offered, paging and play hidden.
        Assert.Contains("---- Watch Video Page", Play.Ok(Kit.LS + "UnlockAllLvls", Kit.LS + "Select_Level 3", "wait 0.5"));
        Assert.True(Um.WatchVideoPageRef.gameObject.activeInHierarchy);
        Assert.Equal((2, 2), (StaticVariables.mi_Guntype, Um.mi_GunID));
        Assert.Equal("01000", Kit.On(Um.mg_AssaultGuns));
        Assert.Equal("0000", Kit.On(Um.mg_BtnNextA, Um.mg_BtnPrevA, Um.mg_BtnPlay_S, Um.mg_BtnPlay_A));

        // Watching unlocks only the offered assault gun 2, clears both flags and turns to the
        // sniper page on gun 1 with its play button shown.
        string o = Play.Ok("call UpgradeManager WatchVideoUnlockClick", "wait 0.5");
        Assert.Contains("New Gun Unlocked", o);
        Assert.Equal(("10000", "11000"), (StaticVariables.strUnlockedSnipers, StaticVariables.strUnlockedAssaults));
        Assert.False(StaticVariables.IsCameFromLC || Kit.Mh.IsShowWatchToUnlockPage);
        Assert.Equal((1, 1), (StaticVariables.mi_Guntype, Um.mi_GunID));
        Assert.Equal("011", Kit.On(Um.WatchVideoPageRef.gameObject, Um.mg_UIObjs[0], Um.mg_BtnPlay_S));

        // Level fail, retry: the upgrade page opens on the watch page (snipers now fewer); close goes to the menu.
        Play.Ok(Btn("Btn_Play"), "wait 0.5", "call InGameUIHandler OnBtnClick Btn_LFRetry", "wait 0.5");
        Assert.True(Um.WatchVideoPageRef.gameObject.activeInHierarchy);
        // The assault type now owns two guns against the sniper type's one, so the page offers
        // sniper gun 2 instead.
        Assert.Equal((1, 2), (StaticVariables.mi_Guntype, Um.mi_GunID));
        Play.Ok("call UpgradeManager WatchVideoCloseClick");
        // Closing the page unlocks nothing and clears both menu flags.
        Assert.False(StaticVariables.mb_ShowLevelsel || StaticVariables.mb_ShowUpgrade);
        Assert.Equal(("10", "10000"), (Kit.On(Kit.Mh.MenuObj, Kit.Mh.UpgradeObj), StaticVariables.strUnlockedSnipers));
    }

    [Fact]
    public void UnlockAllUpgrades_HidesTheButtons()
    {
        Play.Start();
        // The last sniper bought with coins: snipers alone all owned, only their unlock-all button goes.
        Play.Ok("set StaticVariables strUnlockedSnipers 11110", "set StaticVariables mi_TotalCoins 8000");
        Kit.Upgrade(1, false);
        // Four presses reach gun 5, and its 8000 price uses up every coin.
        Play.Ok(Next, "wait 0.1", Next, "wait 0.1", Next, "wait 0.1", Next, "wait 0.2", Btn("Btn_Buy"));
        Assert.Equal(("11111", 0), (StaticVariables.strUnlockedSnipers, StaticVariables.mi_TotalCoins));
        // Only the sniper unlock-all button is hidden, because the assault guns are still locked.
        Assert.Equal("0110", Kit.On(Um.mg_BtnUnlockAllUpgrades[0], Um.mg_BtnUnlockAllUpgrades[1], Um.mg_BtnStoreUnlockUp, Um.mg_BtnNoads));

        Play.Ok("call UpgradeManager UnlockAllUpgrades");
        Assert.Equal(("11111", "11111"), (StaticVariables.strUnlockedSnipers, StaticVariables.strUnlockedAssaults));
        Assert.Equal("0011", Kit.On(Um.mg_BtnUnlockAllUpgrades[1], Um.mg_BtnStoreUnlockUp, Um.mg_BtnUnlockAll, Um.mg_BtnStoreUnlockLvl));
        // The level unlock buttons stay visible until every level is unlocked, and the next call
        // then hides them.
        StaticVariables.mi_UnlockedLevels = StaticVariables.mi_TotalLevels;
        Play.Ok("call UpgradeManager UnlockAllUpgrades");
        Assert.Equal("00", Kit.On(Um.mg_BtnUnlockAll, Um.mg_BtnStoreUnlockLvl));
    }

    [Fact]
    public void StorePacksBack()
    {
        Play.Start();
        Kit.Upgrade(1);
        Play.Ok(Next, "wait 0.1", Next, "wait 0.1", Btn("Btn_StoreM"));
        // The sniper gun models are all hidden as soon as the store opens, while the store itself
        // takes about 0.9 s to fade in to full.
        Assert.Equal("00000", Kit.On(Um.mg_SniperGuns));
        Play.Ok("wait 0.9");
        Assert.Equal(("001", 1f), (Kit.On(Um.mg_UIObjs), Um.mg_Store.GetComponent<CanvasGroup>().alpha));

        Play.Ok(Btn("Btn_Packs"));
        // The tab sprites swap at once, before the fade between the store and the packs finishes.
        Assert.Same(Um.spr_Sel, Um.mg_BtnPacks.GetComponent<Image>().sprite);
        Assert.Same(Um.spr_Desel, Um.mg_BtnStore.GetComponent<Image>().sprite);
        Play.Ok("wait 0.6");
        Assert.Equal(1f, Um.mg_Packs.GetComponent<CanvasGroup>().alpha, 3);
        Assert.Equal(0f, Um.mg_Store.GetComponent<CanvasGroup>().alpha, 3);
        Assert.False(Um.mg_Store.activeSelf);
        // The store tab fades the store back in.
        Play.Ok(Btn("Btn_Store"), "wait 0.6");
        Assert.Equal((true, 1f), (Um.mg_Store.activeSelf, Um.mg_Store.GetComponent<CanvasGroup>().alpha));

        // Back from the store: the saved gun again, the browsed one dropped.
        Play.Ok(Btn("Btn_BackStore"), "wait 0.5");
        // Leaving the store shows the saved gun 1 again, not gun 3, which was only being browsed.
        Assert.Equal(("100", 1, "10000"), (Kit.On(Um.mg_UIObjs), Um.mi_GunID, Kit.On(Um.mg_SniperGuns)));

        Play.Ok(Btn("Btn_Back"));
        Assert.Equal((true, "10"), (StaticVariables.mb_ShowLevelsel, Kit.On(Kit.Mh.MenuObj, Kit.Mh.UpgradeObj)));
    }
}
