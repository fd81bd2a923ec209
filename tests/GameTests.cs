// Game scene tests: objective, environment, levels, dinos, level complete/fail, pause, x-ray, slow motion, waves, tutorials.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the game scene through text commands and then reads the singletons directly. Load starts
/// from the main menu and walks level selection and the upgrade page to the objective page. Enter
/// also presses Begin and waits a second so the player exists, and Shoot aims at a named child and
/// fires. Coins, unlocked levels and PlayerPrefs persist between calls within one test, so later
/// asserts build on earlier ones (1600, 3200, then 4800 coins). Each helper returns the command
/// output, which tests search for log lines such as a level-fail reason.
/// </summary>
public class GameTests
{
    // ---- helpers shared with ShootingTests ----
    /// <summary>From the main menu: level lv picked and loaded on its objective page.</summary>
    internal static string Pick(int lv, params string[] beforePlay)
    {
        // Levels are unlocked in bulk only when lv is above 1, because UnlockAllLvls raises
        // mi_UnlockedLevels to 20 and the level 1 checks count unlocks. The beforePlay commands
        // run between selecting the level and pressing Play on the upgrade page, which is where
        // gun flags or upgrades must be set.
        return Kit.Upgrade(lv, lv > 1) + Play.Ok(beforePlay) + Play.Ok("call UpgradeManager OnBtnClick Btn_Play", "wait 0.3");
    }

    /// <summary>
    /// Play.Start runs first and its output is dropped. Only Pick's output is returned, so log
    /// searches see the level flow and not the start-up.
    /// </summary>
    internal static string Load(int lv, params string[] beforePlay) { Play.Start(); return Pick(lv, beforePlay); }

    internal static string Enter(int lv, params string[] beforePlay)
    {
        // The one-second wait after Begin is what
        // Begin_SpawnsPlayerAndActivatesOnlyTheCurrentLevel relies on: by then the state is
        // GamePlay and the player instance exists.
        return Load(lv, beforePlay) + Play.Ok("call InGameUIHandler OnBtnClick Btn_Begin", "wait 1");
    }

    internal static string Shoot(string target, bool assault = false)
    {
        // An assault shot holds fire for 0.2 s and then releases it. In
        // Assault_MagazineReload_AndWaves that costs three rounds, 30 to 27. A sniper shot is a
        // single press with no release.
        return assault ? Play.Ok("aim " + target, "call GameManager CheckFire true", "wait 0.2", "call GameManager CheckFire false")
            : Play.Ok("aim " + target, "call GameManager CheckFire true");
    }

    internal static DinoBehaviourHandler Dino(int n)
    {
        // Matches the whole name, so Dino(1) never picks Dino_10. Gives null when no such dino is
        // in the scene.
        return Object.FindObjectsOfType<DinoBehaviourHandler>().FirstOrDefault(d => d.name == "Dino_" + n);
    }

    internal static GameManager GM => GameManager._instance;
    internal static InGameUIHandler UI => InGameUIHandler._instance;
    static GameManager.e_GameState State => GameManager._instance.m_GameState;
    static string Btn(string b) { return "call InGameUIHandler OnBtnClick " + b; }
    /// <summary>
    /// Counts non-overlapping occurrences from the length lost by removing them: "ab ab" without
    /// "ab" is " ", so (5 - 1) / 2 = 2. part must not be empty, since its length is the divisor.
    /// </summary>
    static int Count(string s, string part) { return (s.Length - s.Replace(part, "").Length) / part.Length; }

    // ---- flows ----

    [Fact]
    public void Objective_ShowsLevelTextTypedLetterByLetter()
    {
        Load(7);
        // The objective list is zero-based, so level 7 reads entry 6.
        string goal = LevelManager._instance.ms_LvlObjmsgs[6];
        Assert.Equal(GameManager.e_GameState.Objective, State);
        Assert.True(GM.mlist_LevelObjectives[6].activeSelf);
        Assert.True(UI.mg_Objective.gameObject.activeSelf);
        // The argument order makes this check that the full goal starts with what is shown so far,
        // and the next line checks the typing is not yet finished.
        Assert.StartsWith(UI.Text_Objective.text, goal);
        Assert.True(UI.Text_Objective.text.Length < goal.Length);
        Play.Ok("wait 2");
        Assert.Equal(goal, UI.Text_Objective.text);
    }

    [Fact]
    public void Environment_AndMusic_FollowTheLevel()
    {
        // A null fog means the per-level entry fogColors[lv - 1], an empty fog means a fixed pale
        // colour, and any other value names a GameManager Color field, read by reflection.
        var cases = new (int lv, string sky, string fog, string theme)[] {
            (1, "Sky_Forest", "clr_ForestFog", "Sound_ForestTheme"), (3, "Sky_Rainy", "clr_RainFog", "Sound_ForestTheme"),
            (2, "Sky_Level_2", null, "Sound_ForestTheme"), (9, "Sky_Desert", "clr_DesertFog", "Sound_DesertTheme"),
            (15, "Sky_Snow", "", "Sound_Snow") };
        foreach (var k in cases)
        {
            // Fog, skybox and fog colour are cleared before each load so that a value left over
            // from the previous case cannot satisfy the checks.
            RenderSettings.fog = false;
            RenderSettings.skybox = null;
            RenderSettings.fogColor = Color.black;
            Load(k.lv);
            // Every case loads the Forest_19 scene except level 15, which loads Snow_19.
            Assert.Equal(k.lv == 15 ? "Snow_19" : "Forest_19", SceneManager.GetActiveScene().name);
            Assert.Equal(k.sky, RenderSettings.skybox?.name);
            Color fog = k.fog == null ? GM.fogColors[k.lv - 1] : k.fog == "" ? new Color(0.85f, 0.9f, 0.95f) : (Color)typeof(GameManager).GetField(k.fog).GetValue(GM);
            // Fog colour and fog enabled are compared as one tuple, so a failure shows both
            // values.
            Assert.Equal((fog, true), (RenderSettings.fogColor, RenderSettings.fog));
            // Exactly one of the three themes may be playing: the expected one must play and the
            // other two must be silent.
            foreach (string s in new[] { "Sound_ForestTheme", "Sound_DesertTheme", "Sound_Snow" })
                Assert.Equal(s == k.theme, ((AudioSource)typeof(Sound_Manager).GetField(s).GetValue(Sound_Manager._instance)).isPlaying);
        }
    }

    [Fact]
    public void Begin_SpawnsPlayerAndActivatesOnlyTheCurrentLevel()
    {
        Load(1);
        // No player exists before Begin; it is created on Begin at the level's first position.
        Assert.Null(GM.mg_PlayerIns);
        Play.Ok(Btn("Btn_Begin"), "wait 1");
        Assert.Equal(GameManager.e_GameState.GamePlay, State);
        Assert.Equal("SniperPlayer_1(Clone)", GM.mg_PlayerIns.name);
        Assert.Equal(GM.mt_LevelPos[0].position, GM.mg_PlayerIns.transform.position);
        // Twenty level roots, with only index 0 active for level 1.
        Assert.Equal(new[] { true }.Concat(Enumerable.Repeat(false, 19)), LevelManager._instance.mg_Levels.Select(l => l.activeSelf));
        Assert.False(GM.mlist_LevelObjectives[0].activeSelf);
        Assert.False(UI.mg_Objective.gameObject.activeSelf);
        Assert.True(UI.mg_PlayArea.gameObject.activeSelf);
        Assert.True(UI.mg_Tuto[0].activeSelf);
        Assert.False(UI.mg_Slider.activeSelf);
        Assert.True(UI.mg_Joystick.activeSelf);
        Assert.Equal("3", UI.Text_TtlTargets.text);
        // A dino that is still idle holds a reference to the spawned player instance.
        Assert.Same(GM.mg_PlayerIns, Dino(2).mg_Player);
    }

    [Fact]
    public void Dinos_RoamUntilAShotAlertsThemAll()
    {
        Enter(1);
        Vector3 start = Dino(1).transform.position;
        Play.Ok("wait 0.5");
        // The dino has moved within half a second, but only horizontally, since its height is
        // unchanged.
        Assert.NotEqual(start, Dino(1).transform.position);
        Assert.Equal(start.y, Dino(1).transform.position.y);
        Assert.Equal(DinoBehaviourHandler.e_DinoState.Walk, Dino(1).m_DinoState);
        Assert.False(Dino(2).mb_CanMove);
        Assert.False(LevelInfo._instance.mb_DinosAlert);
        // A body hit is enough: any shot sets the alert flag and frees the dinos that were held in
        // place.
        Shoot("Dino_3/Mesh");
        Assert.True(LevelInfo._instance.mb_DinosAlert);
        Assert.True(Dino(2).mb_CanMove);
        Play.Ok("wait 0.7");
        Assert.All(new[] { 1, 2, 3 }, n => Assert.Equal(DinoBehaviourHandler.e_DinoState.Run, Dino(n).m_DinoState));
        // After the alert every dino runs, and the run speed is 6, against 2 for walking as
        // checked in the slow-motion test.
        Assert.Equal(6f, Dino(2).m_Agent.speed);
    }

    [Fact]
    public void Dinos_RunAway_FailTheLevel()
    {
        Enter(7);
        Assert.False(UI.mg_Tuto[0].activeSelf);
        // Level 7 has no tutorial. Within 8 s the dinos escape on their own and the output carries
        // the run-away log line.
        string o = Play.Ok("wait 8");
        Assert.Contains("---- LF Due to Dino RanAway", o);
        Assert.Equal(GameManager.e_GameState.LF, State);
        Assert.True(UI.mg_LF.gameObject.activeSelf);
        Assert.False(UI.mg_PlayArea.gameObject.activeSelf);
        Assert.Equal("Target RanAway", UI.Text_LFReason.text);
        // A failed level pays 50 coins, shown on the panel and added to the total.
        Assert.Equal("50", UI.Text_LFRewards.text);
        Assert.Equal(50, StaticVariables.mi_TotalCoins);
    }

    [Fact]
    public void Dinos_AttackingTheHerd_DrainItsHealthToLevelFail()
    {
        Enter(11);
        var bar = Object.FindObjectOfType<HealthChecker>().im_HealthBar;
        // After 20 s the herd's bar has dropped but not run out and play continues. After 42 s
        // more it is at most 0.05 and the level has failed.
        Play.Ok("wait 20");
        Assert.Equal(DinoBehaviourHandler.e_DinoState.Attack, Dino(1).m_DinoState);
        Assert.InRange(bar.fillAmount, 0.3f, 0.99f);
        Assert.Equal(GameManager.e_GameState.GamePlay, State);
        Play.Ok("wait 42");
        Assert.True(bar.fillAmount <= 0.05f);
        Assert.Equal(GameManager.e_GameState.LF, State);
        Assert.True(UI.mg_LF.gameObject.activeSelf);
        Assert.Equal(50, StaticVariables.mi_TotalCoins);
    }

    [Fact]
    public void LevelComplete_UnlocksNextLevel_RewardsCountUp_DoubleRewardOnce()
    {
        Enter(1);
        // Three headshots on level 1 switch the state to LC at once. The panel appears only after
        // the 4.3 s wait.
        foreach (int n in new[] { 1, 2, 3 }) Shoot("Dino_" + n + "/Head");
        Assert.Equal(GameManager.e_GameState.LC, State);
        Play.Ok("wait 4.3");
        Assert.True(UI.mg_LC.gameObject.activeSelf);
        Assert.Equal(2, StaticVariables.mi_UnlockedLevels);
        // The 1600 coins are credited at once, while the label is still counting up toward them,
        // so it shows a value from 1 to 1599.
        Assert.Equal(1600, StaticVariables.mi_TotalCoins);
        Assert.InRange(int.Parse(UI.Text_LevelRewards.text), 1, 1599);
        Play.Ok("wait 1.5");
        Assert.Equal("3", UI.Text_Headshots.text);
        Assert.Equal("1600", UI.Text_LevelRewards.text);
        Assert.Equal("1600", UI.Text_TotalRewards.text);
        // Double reward adds another 1600 (3200 in all) and hides its button, so it can be taken
        // only once.
        Play.Ok(Btn("Btn_DbleReward"), "wait 1.5");
        Assert.Equal(3200, StaticVariables.mi_TotalCoins);
        Assert.False(UI.mg_BtnDbleReward.activeSelf);
        Assert.Equal("3200", UI.Text_LevelRewards.text);
        Assert.Equal("3200", UI.Text_TotalRewards.text);
        // replaying level 1 (no longer the newest) unlocks nothing more
        Play.Ok(Btn("Btn_Menu"), "wait 1");
        // Pick without a new start goes back to level 1 with the saved progress. Completing it
        // again adds 1600 (4800) but leaves the unlocked count at 2.
        Pick(1);
        Play.Ok(Btn("Btn_Begin"), "wait 1");
        foreach (int n in new[] { 1, 2, 3 }) Shoot("Dino_" + n + "/Head");
        Play.Ok("wait 5.5");
        Assert.Equal(2, StaticVariables.mi_UnlockedLevels);
        Assert.Equal(4800, StaticVariables.mi_TotalCoins);
    }

    [Fact]
    public void LevelFail_FromPauseRetry_Pays50_ThenDinosNoLongerHuntOrTakeShots()
    {
        Enter(3);
        // Level 3 first shows the movement tutorial, which stops time, so Btn_MContinue must come
        // before Pause. Retry from the pause page ends in a level fail with time running again.
        Play.Ok("wait 0.2", Btn("Btn_MContinue"), Btn("Btn_Pause"), Btn("Btn_PauseRetry"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(UI.mg_Pause.activeSelf);
        Assert.Equal(GameManager.e_GameState.LF, State);
        Play.Ok("wait 1");
        Assert.True(UI.mg_LF.gameObject.activeSelf);
        Assert.Equal("50", UI.Text_LFRewards.text);
        Assert.Equal(50, StaticVariables.mi_TotalCoins);
        // After the fail, shots do no damage and count no headshots. Over 10 s no dino attacks and
        // the player keeps full health.
        Shoot("Dino_1/Head");
        Play.Ok("wait 10");
        Assert.Equal(100f, Dino(1).mf_HealthVal);
        Assert.Equal(0, raycastfire._instance.mi_HeadShots);
        Assert.Equal(100f, playercontroller._instance._fCurrentHealth);
        Assert.All(new[] { 1, 2, 3 }, n => Assert.NotEqual(DinoBehaviourHandler.e_DinoState.Attack, Dino(n).m_DinoState));
    }

    [Fact]
    public void Pause_FreezesTheGame_ResumeGoesOn()
    {
        Enter(1);
        Play.Ok(Btn("Btn_Pause"));
        // Pause sets the time scale to 0. Over the next 2 s neither the dino's position nor the
        // timer (value and text) changes.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(GameManager.e_GameState.Pause, State);
        Assert.True(UI.mg_Pause.activeSelf);
        Vector3 pos = Dino(1).transform.position;
        string timer = TimerHandler._instance.Text_Timer.text;
        float t = TimerHandler._instance.TimeInSec;
        Play.Ok("wait 2");
        Assert.Equal(pos, Dino(1).transform.position);
        Assert.Equal(t, TimerHandler._instance.TimeInSec);
        Assert.Equal(timer, TimerHandler._instance.Text_Timer.text);
        Play.Ok(Btn("Btn_Resume"), "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameManager.e_GameState.GamePlay, State);
        Assert.False(UI.mg_Pause.activeSelf);
        Assert.NotEqual(pos, Dino(1).transform.position);
        // The timer counts down, so after resuming it is below the paused value.
        Assert.True(TimerHandler._instance.TimeInSec < t);
    }

    [Fact]
    public void Retry_AndMenu_LoadTheMenuThroughLoadingSceneOnThePageTheFlagsSay()
    {
        // Every gun owned: Retry opens the upgrade page on the level's gun with no watch offer; Back shows level selection.
        Enter(1, "set StaticVariables strUnlockedSnipers 11111", "set StaticVariables strUnlockedAssaults 11111");
        foreach (int n in new[] { 1, 2, 3 }) Shoot("Dino_" + n + "/Head");
        // Retry goes through LoadingScene, which is already active 0.04 s later, and loads 0_Menu
        // within the next second.
        Play.Ok("wait 4", Btn("Btn_LCRetry"), "wait 0.04");
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
        Assert.Contains("---- Loading :::: 0_Menu", Play.Ok("wait 1"));
        // Retry leaves only the upgrade flag set and clears the came-from-level-complete flag, so
        // the menu opens on the upgrade page ("01") for gun 1, level 1's gun.
        Assert.Equal(("0_Menu", false, true, false), (SceneManager.GetActiveScene().name, StaticVariables.mb_ShowLevelsel, StaticVariables.mb_ShowUpgrade, StaticVariables.IsCameFromLC));
        Assert.Equal((false, 1, "01"), (Kit.Mh.IsShowWatchToUnlockPage, Kit.Um.mi_GunID, Kit.On(Kit.Mh.MenuObj, Kit.Mh.UpgradeObj)));
        Play.Ok("call UpgradeManager OnBtnClick Btn_Back", "wait 0.2");
        // Back from that upgrade page shows level selection, "110" being menu, level selection and
        // upgrade page.
        Assert.Equal("110", Kit.On(Kit.Mh.MenuObj, Kit.Mh.mg_LvlSel, Kit.Mh.UpgradeObj));

        // Pause, Menu: the main menu, time running again.
        Pick(1);
        // Menu from the pause page returns to the main menu with time scale 1 and both page flags
        // cleared, so the first menu page shows.
        Play.Ok(Btn("Btn_Begin"), "wait 1", Btn("Btn_Pause"), Btn("Btn_Menu"), "wait 1");
        Assert.Equal(("0_Menu", 1f, false, false), (SceneManager.GetActiveScene().name, Time.timeScale, StaticVariables.mb_ShowLevelsel, StaticVariables.mb_ShowUpgrade));
        Assert.True(Kit.Mh.mg_UIObjs[0].activeSelf);
    }

    [Fact]
    public void XRay_TogglesTheScope_AndDrainsItsGauge()
    {
        // Level 5 is entered with every upgrade unlocked so the X-ray button is available.
        Enter(5, "call UpgradeManager UnlockAllUpgrades");
        var fill = UI.im_XRayFill;
        Assert.True(GM.mg_BtnXRay.activeSelf);
        Assert.True(UI.mg_XRayTuto.activeSelf);
        Assert.False(Dino(1).mg_Brain.activeSelf);
        Play.Ok(Btn("Btn_XRay"));
        var filter = Camera.main.GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB>();
        Assert.True(GM.mb_XRayOn);
        Assert.True(filter.enabled);
        Assert.False(UI.mg_XRayTuto.activeSelf);
        // X-ray shows one organ per dino (brain, heart, lungs) and gives dino 2's mesh the
        // transparent material; turning it off restores Dino_Normal.
        Assert.True(Dino(1).mg_Brain.activeSelf && Dino(2).mg_Heart.activeSelf && Dino(3).mg_Lungs.activeSelf);
        Assert.Equal("Dino_Transparent", Dino(2).transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.name);
        Play.Ok("wait 5");
        // Five seconds of use leave the gauge between 0.75 and 0.85 of full.
        Assert.InRange(fill.fillAmount, 0.75f, 0.85f);
        Play.Ok(Btn("Btn_XRay"));
        Assert.False(GM.mb_XRayOn);
        Assert.False(filter.enabled);
        Assert.False(Dino(1).mg_Brain.activeSelf);
        Assert.Equal("Dino_Normal", Dino(2).transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.name);
    }

    [Fact]
    public void SlowMotion_UsesACharge_RestoresAfter10s_VideoAddsACharge()
    {
        Enter(1);
        var btn = UI.mg_BtnSlowMo.GetComponent<UnityEngine.UI.Button>();
        // Level 1 starts with one slow-motion charge.
        Assert.Equal(1, StaticVariables._iSlowMotionCount);
        Assert.True(UI.im_SlowMotion.gameObject.activeSelf);
        Play.Ok(Btn("Btn_SlowMotion"), "wait 0.1");
        Assert.Equal(0, StaticVariables._iSlowMotionCount);
        Assert.False(btn.interactable);
        // Slow motion halves animator speed and sets agent speed to 1 on all three dinos.
        Assert.All(new[] { 1, 2, 3 }, n => Assert.Equal((0.5f, 1f), (Dino(n).m_Animator.speed, Dino(n).m_Agent.speed)));
        Play.Ok("wait 9");
        Assert.False(btn.interactable);
        // The button stays disabled at 9.1 s, and the restore log appears before 10.3 s.
        Assert.Contains("---- Disabled SlowMO", Play.Ok("wait 1.2"));
        Assert.True(btn.interactable);
        Assert.False(UI.im_SlowMotion.gameObject.activeSelf);
        Assert.True(UI.mg_GetSlowmotion.activeSelf);
        Assert.Equal(1f, Dino(1).m_Animator.speed);
        // Restored agent speed depends on the dino's state: 6 when running, 2 when walking.
        Assert.Equal(Dino(1).m_DinoState == DinoBehaviourHandler.e_DinoState.Run ? 6f : 2f, Dino(1).m_Agent.speed);
        // With no charges left, the same button now adds a charge and fills the gauge without
        // slowing the dinos.
        Play.Ok(Btn("Btn_SlowMotion"));
        Assert.Equal(1, StaticVariables._iSlowMotionCount);
        Assert.Equal(1f, UI.im_SlowMotion.fillAmount);
        Assert.True(UI.im_SlowMotion.gameObject.activeSelf);
        Assert.False(UI.mg_GetSlowmotion.activeSelf);
        Assert.Equal(1f, Dino(1).m_Animator.speed);
    }

    [Fact]
    public void Assault_MagazineReload_AndWaves()
    {
        Enter(2);
        Assert.Equal("AssaultPlayer_1(Clone)", GM.mg_PlayerIns.name);
        Assert.True(GM.mg_BtnReload.activeSelf);
        Assert.True(UI.mg_Tuto[1].activeSelf);
        Assert.Equal("30", UI.Text_BulletCount.text);
        // Level 2 is an assault level with 4 targets and a 30-round magazine.
        Assert.Equal("4", UI.Text_TtlTargets.text);
        Shoot("Dino_1/Head", true);
        Assert.False(UI.mg_Tuto[1].activeSelf);
        Assert.Equal("27", UI.Text_BulletCount.text);
        Play.Ok(Btn("Btn_AssaultReload"));
        Assert.Equal("30", UI.Text_BulletCount.text);
        Shoot("Dino_2/Head", true);
        // With both wave-one dinos dead, the wave index is still 0; the switch to wave 1 comes
        // after the 3.5 s wait.
        Assert.Equal(0, LevelInfo._instance._iWavenum);
        Play.Ok("wait 3.5");
        var w2 = LevelInfo._instance.AssaultInfo.m_Waves[1];
        Assert.Equal(1, LevelInfo._instance._iWavenum);
        Assert.True(w2.mg_WaveObj.activeSelf);
        // Wave 2 holds Dino_3 and Dino_4, already linked to the player, and the alert flag is
        // cleared for the new wave.
        Assert.Equal(2, w2.mi_TargetsinWaves);
        Assert.Equal(new[] { "Dino_3", "Dino_4" }, w2.mlist_Dinos.Select(d => d.name));
        Assert.Same(GM.mg_PlayerIns, w2.mlist_Dinos[0].mg_Player);
        Assert.False(LevelInfo._instance.mb_DinosAlert);
        Play.Ok("wait 1");
        // One second later the player has finished moving to wave 2's position.
        Assert.True(AssaultMovement._instance.mb_Reached);
        Assert.Equal(w2.mt_PlayerPos.position, GM.mg_PlayerIns.transform.position);
        Assert.NotNull(GameObject.Find("nextWaveAlert"));
        Shoot("Dino_3/Head", true);
        Shoot("Dino_4/Head", true);
        // After the last two kills the counter reads 4 and the level is complete.
        Assert.Equal("4", UI.Text_CurrentTargets.text);
        Assert.Equal(GameManager.e_GameState.LC, State);
        Play.Ok("wait 5");
        Assert.True(UI.mg_LC.gameObject.activeSelf);
        // 4 kills at 500 coins each plus 200 gives 2200.
        Assert.Equal(4 * 500 + 200, StaticVariables.mi_TotalCoins);
    }

    [Fact]
    public void PlayerDamage_OpensResumePage_ContinueRestoresHealthAndDinos()
    {
        Enter(8);
        // On level 8 the dinos wear the player down within 16 s; the last health log shows 10
        // before health reaches 0 and the resume page opens.
        string o = Play.Ok("wait 16");
        Assert.Contains("---- Player Health :::: 10\n", o);
        Assert.Equal(GameManager.e_GameState.Resume, State);
        Assert.Equal(0f, playercontroller._instance._fCurrentHealth);
        Assert.True(UI.mg_Resume.gameObject.activeSelf);
        Assert.False(UI.mg_PlayArea.gameObject.activeSelf);
        var dinos = LevelInfo._instance.AssaultInfo.m_Waves[0].mlist_Dinos;
        // On the resume page every wave-one dino has its agent and animator disabled, and over the
        // next 2 s no more health logs appear.
        Assert.All(dinos, d => Assert.False(d.m_Agent.enabled || d.m_Animator.enabled));
        Assert.DoesNotContain("---- Player Health", Play.Ok("wait 2"));
        // Continue restores full health, empties the scratch overlay and re-enables the dinos. The
        // resume page closes within 1.1 s.
        Play.Ok("call GameManager Call_GamePlay");
        Assert.Equal(100f, playercontroller._instance._fCurrentHealth);
        Assert.Equal(1f, UI.im_PlayerHealthBar.fillAmount);
        Assert.Equal(0f, UI.im_Scratch.fillAmount);
        Assert.All(dinos, d => Assert.True(d.m_Agent.enabled && d.m_Animator.enabled));
        Assert.Equal(GameManager.e_GameState.GamePlay, State);
        Play.Ok("wait 1.1");
        Assert.False(UI.mg_Resume.gameObject.activeSelf);
        Assert.True(UI.mg_PlayArea.gameObject.activeSelf);
    }

    [Fact]
    public void Tutorials_CloseOnFirstShotOrButton()
    {
        Enter(1);
        Assert.True(UI.mg_Tuto[0].activeSelf);
        // The first shot closes level 1's tutorial, even when it is a body hit.
        Shoot("Dino_1/Mesh");
        Assert.False(UI.mg_Tuto[0].activeSelf);
        // Enter starts again from the menu; on level 2 only the assault tutorial shows, and the
        // reload button closes it.
        Enter(2);
        Assert.True(UI.mg_Tuto[1].activeSelf);
        Assert.False(UI.mg_Tuto[0].activeSelf);
        Play.Ok(Btn("Btn_AssaultReload"));
        Assert.False(UI.mg_Tuto[1].activeSelf);
    }

    [Fact]
    public void MovementTutorial_FreezesLevel3UntilContinue_ShownOnce()
    {
        Enter(3);
        Play.Ok("wait 0.2");
        Assert.True(UI.mg_MovementUI.activeSelf);
        // The movement tutorial on level 3 sets the time scale to 0, so the dino stays put through
        // the wait.
        Assert.Equal(0f, Time.timeScale);
        Vector3 pos = Dino(1).transform.position;
        Play.Ok("wait 1");
        Assert.Equal(pos, Dino(1).transform.position);
        Play.Ok(Btn("Btn_MContinue"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(UI.mg_MovementUI.activeSelf);
        // Continue records the tutorial as seen in PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("_iMovementTuto"));
        Play.Ok(Btn("Btn_Pause"), Btn("Btn_Menu"), "wait 1");
        // Pick without a new start keeps that record. On the second visit there is no tutorial and
        // time keeps running after 2 s.
        Pick(3);
        Play.Ok(Btn("Btn_Begin"), "wait 2");
        Assert.Equal(3, StaticVariables.mi_CurrentLevel);
        Assert.Equal(GameManager.e_GameState.GamePlay, State);
        Assert.False(UI.mg_MovementUI.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    // ---- rules ----

    [Fact]
    public void AfterLevelComplete_MoreKillsAndFailOrResumeCallsChangeNothing()
    {
        Load(1);
        // Fail and resume calls while the objective page is up leave the state unchanged.
        Play.Ok("call GameManager Call_LF", "call GameManager Call_Resume");
        Assert.Equal(GameManager.e_GameState.Objective, State);
        Play.Ok(Btn("Btn_Begin"), "wait 1");
        foreach (int n in new[] { 1, 2, 3 }) Shoot("Dino_" + n + "/Head");
        // The output covers only these extra calls and the 6 s wait. Exactly one RunActions LC
        // line in it means the complete actions ran once after the third kill, and the extra fire,
        // target check, fail and resume calls added none.
        string o = Play.Ok("call GameManager CheckFire true", "call LevelInfo Check_LevelTargets", "call GameManager Call_LF",
            "call GameManager Call_Resume", "wait 6");
        Assert.Equal(GameManager.e_GameState.LC, State);
        Assert.Equal(3, raycastfire._instance.mi_HeadShots);
        Assert.False(UI.mg_LF.gameObject.activeSelf || UI.mg_Resume.gameObject.activeSelf);
        Assert.True(UI.mg_LC.gameObject.activeSelf);
        Assert.Equal(1, Count(o, "RunActions LC"));
    }

    [Fact]
    public void AssaultWave_KillsBeyondZeroAreIgnored()
    {
        Enter(2);
        Shoot("Dino_1/Head", true);
        Assert.Equal(1, LevelInfo._instance.AssaultInfo.m_Waves[0].mi_TargetsinWaves);
        Shoot("Dino_2/Head", true);
        // the dead dino reports its death again before it is destroyed
        Play.Ok("call DinoBehaviourHandler@Dino_2 Apply_Damage 100 0");
        Assert.Equal(0, LevelInfo._instance.AssaultInfo.m_Waves[0].mi_TargetsinWaves);
        Assert.Equal("2", UI.Text_CurrentTargets.text);
        string o = Play.Ok("wait 5");
        // Wave 2 is activated only once, and play continues with its 2 targets.
        Assert.Equal(1, Count(o, "Activate Next Wave"));
        Assert.Equal(1, LevelInfo._instance._iWavenum);
        Assert.Equal(2, LevelInfo._instance.AssaultInfo.m_Waves[1].mi_TargetsinWaves);
        Assert.Equal(GameManager.e_GameState.GamePlay, State);
    }

    [Fact]
    public void XRayGauge_TogglesOnlyAboveHalf_RefillsOnlyWhenEmpty()
    {
        Enter(5, "call UpgradeManager UnlockAllUpgrades");
        var fill = UI.im_XRayFill;
        // The gauge is only partly used, and it stays where it was while off: it does not refill
        // until empty.
        Play.Ok(Btn("Btn_XRay"), "wait 3", Btn("Btn_XRay"));
        float kept = fill.fillAmount;
        Play.Ok("wait 3");
        Assert.Equal(kept, fill.fillAmount);
        // After 12 more seconds the gauge is below half, and a further press leaves X-ray on.
        Play.Ok(Btn("Btn_XRay"), "wait 12");
        Assert.True(fill.fillAmount < 0.5f);
        Play.Ok(Btn("Btn_XRay"));
        Assert.True(GM.mb_XRayOn);
        Play.Ok("wait 14");
        // X-ray turns itself off when the gauge runs out. The gauge is then refilling, at 0.01 to
        // 0.4.
        Assert.False(GM.mb_XRayOn);
        Assert.False(Camera.main.GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB>().enabled);
        Assert.InRange(fill.fillAmount, 0.01f, 0.4f);
        // A press below half does nothing. Ten seconds later the gauge is full again and the press
        // turns X-ray on.
        Play.Ok(Btn("Btn_XRay"));
        Assert.False(GM.mb_XRayOn);
        Play.Ok("wait 10");
        Assert.Equal(1f, fill.fillAmount);
        Play.Ok(Btn("Btn_XRay"));
        Assert.True(GM.mb_XRayOn);
    }

    [Fact]
    public void JeepLevel_RidesTheCar_StopPointPerWave_NoJoystick()
    {
        Enter(9);
        var car = Object.FindObjectOfType<AiCar>();
        // On level 9 the player rides the car: it is parented 2 units up with a 5-unit controller
        // height, the camera sits 1 unit down, and there is no joystick.
        Assert.Same(car.transform, GM.mg_PlayerIns.transform.parent);
        Assert.Equal(Vector3.up * 2f, GM.mg_PlayerIns.transform.localPosition);
        Assert.Equal(5f, GM.mg_PlayerIns.GetComponentInChildren<CharacterController>().height);
        Assert.Equal(Vector3.up * -1f, Camera.main.transform.localPosition);
        Assert.False(UI.mg_Joystick.activeSelf);
        Assert.Equal(0, car.stopPoint);
        Shoot("Dino_1/Head", true);
        Shoot("Dino_2/Head", true);
        Play.Ok("wait 4.5");
        // Clearing the first wave moves the car to its next stop point within 4.5 s and shows the
        // alert, with the player still on board.
        Assert.Equal(1, car.stopPoint);
        Assert.True(UI.mg_AlertMsg.activeSelf);
        Assert.Same(car.transform, GM.mg_PlayerIns.transform.parent);
    }

    [Fact]
    public void LevelWithoutPlayerControl_WidensPitchAndHidesJoystick()
    {
        Enter(6);
        // Level 6 lets the camera pitch down to -80 and hides the joystick; level 2 keeps 0 and
        // shows it.
        Assert.Equal(-80f, Object.FindObjectOfType<CameraControllesAssaults>()._minYAngle);
        Assert.False(UI.mg_Joystick.activeSelf);
        Enter(2);
        Assert.Equal(0f, Object.FindObjectOfType<CameraControllesAssaults>()._minYAngle);
        Assert.True(UI.mg_Joystick.activeSelf);
    }

    [Fact]
    public void FlyingDino_FallsWhenShot()
    {
        Enter(17);
        // Level 17 sets the camera far clip to 250.
        Assert.Equal(250f, Camera.main.farClipPlane);
        var d = Dino(1);
        float y = d.transform.position.y;
        Assert.True(d.GetComponent<hoMove>().enabled);
        Shoot("Dino_1/Head");
        Assert.Equal(DinoBehaviourHandler.e_DinoState.Died, d.m_DinoState);
        // A headshot kills the flying dino, stops its path mover and adds a Rigidbody, so it drops
        // more than 0.5 units in half a second.
        Assert.False(d.GetComponent<hoMove>().enabled);
        Assert.NotNull(d.GetComponent<Rigidbody>());
        Play.Ok("wait 0.5");
        Assert.True(d.transform.position.y < y - 0.5f);
        Assert.Equal(1, raycastfire._instance.mi_HeadShots);
    }
}
