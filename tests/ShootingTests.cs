// Shooting tests: head and body shots, x-ray organs, weak points; kills, shot counts and the level reward formula.
using System.Linq;
using UnityEngine;
using Xunit;
using static GameTests;

public class ShootingTests
{
    /// <summary>
    /// Gun is re-read from the static _instance on every access, so after each Enter it refers to
    /// that level's shooter and never to an earlier one.
    /// </summary>
    static raycastfire Gun => raycastfire._instance;
    /// <summary>
    /// The counters are ordered head, brain, heart, lung, which is the same order LCTexts uses, so
    /// the counters and the level-complete texts can be compared slot by slot.
    /// </summary>
    static int[] Shots => new[] { Gun.mi_HeadShots, Gun.mi_BrainShots, Gun.mi_HeartShots, Gun.mi_LungShots };
    static string[] LCTexts => new[] { UI.Text_Headshots, UI.Text_Brainshots, UI.Text_HeartShots, UI.Text_Lungshots }.Select(t => t.text).ToArray();

    [Fact]
    public void HeadKillsAtOnce_BodyTakesTheGunsDamage_Level1()
    {
        Enter(1);
        var d1 = Dino(1);
        var d2 = Dino(2);
        Shoot("Dino_1/Head");
        Assert.Equal((0f, DinoBehaviourHandler.e_DinoState.Died), (d1.mf_HealthVal, d1.m_DinoState));
        Assert.Equal("Head Shot", UI.Text_ShotName.text);
        Assert.Equal("1", UI.Text_CurrentTargets.text);
        Assert.DoesNotContain(d1, LevelInfo._instance.SniperInfo.mlist_Dinos);
        // One body shot leaves dino 2 at 60 health and alive, and two more bring it to zero below,
        // so a body hit does not kill outright the way a head hit does.
        Shoot("Dino_2/Mesh");
        Assert.Equal(60f, d2.mf_HealthVal);
        Assert.NotEqual(DinoBehaviourHandler.e_DinoState.Died, d2.m_DinoState);
        // The dead dino's colliders are only checked after a short wait, so they are expected to
        // be disabled on a later update rather than at the moment it dies.
        Play.Ok("wait 0.1");
        Assert.All(d1.m_Colliders, c => Assert.False(c.enabled));
        Shoot("Dino_2/Mesh");
        Shoot("Dino_2/Mesh");
        Assert.Equal((0f, DinoBehaviourHandler.e_DinoState.Died), (d2.mf_HealthVal, d2.m_DinoState));
        Assert.Equal("Body Shot", UI.Text_ShotName.text);
        // Only the head kill is counted: the body kill of dino 2 adds to the killed-target total
        // ("2") but to none of the four shot counters.
        Assert.Equal(new[] { 1, 0, 0, 0 }, Shots);
        Assert.Equal("2", UI.Text_CurrentTargets.text);
        Play.Ok("wait 3.5");
        // This uses Unity's overloaded == for objects, which also reports true once the dino has
        // been destroyed, here within 3.5 s of its death.
        Assert.True(d1 == null);
        Shoot("Dino_3/Head");
        // The third kill ends the level, so the state switches to LC right away, while the texts
        // and coins are only checked after the 5.5 s wait.
        Assert.Equal(GameManager.e_GameState.LC, GM.m_GameState);
        Play.Ok("wait 5.5");
        Assert.Equal(new[] { "2", "0", "0", "0" }, LCTexts);
        // Two head kills at 500 each plus 100 give 1100, the same figure the level rewards text
        // shows.
        Assert.Equal(2 * 500 + 100, StaticVariables.mi_TotalCoins);
        Assert.Equal("1100", UI.Text_LevelRewards.text);
    }

    [Fact]
    public void XRayOrgans_BrainHeartLung_KillAndCount_Level5()
    {
        Enter(5, "call UpgradeManager UnlockAllUpgrades");
        Assert.Equal("SniperPlayer_2(Clone)", GM.mg_PlayerIns.name);
        Shoot("Dino_1/Head");
        // At level 5 a head shot taken before the x-ray button is pressed leaves the dino at full
        // health, so kills here come only through the organs.
        Assert.Equal(100f, Dino(1).mf_HealthVal);
        Play.Ok("call InGameUIHandler OnBtnClick Btn_XRay");
        Shoot("Dino_1/Brain");
        Assert.Equal("Brain Shot", UI.Text_ShotName.text);
        Shoot("Dino_2/Heart");
        Assert.Equal("Heart Shot", UI.Text_ShotName.text);
        Shoot("Dino_3/Lungs");
        Assert.Equal("Lung Shot", UI.Text_ShotName.text);
        Assert.Equal(new[] { 0, 1, 1, 1 }, Shots);
        Assert.Equal(GameManager.e_GameState.LC, GM.m_GameState);
        Play.Ok("wait 5.5");
        Assert.Equal(new[] { "0", "1", "1", "1" }, LCTexts);
        // Brain pays 300, and heart and lung 150 each, with 500 more added, for 1100 in total.
        Assert.Equal(300 + 150 + 150 + 500, StaticVariables.mi_TotalCoins);
    }

    [Fact]
    public void WeakPoints_ShownOnAlert_KillAsHeartOrLung_Level10()
    {
        Enter(10);
        var dinos = LevelInfo._instance.SniperInfo.mlist_Dinos.ToArray();
        // Before any shot, no dino has an active weak point.
        Assert.All(dinos, d => Assert.DoesNotContain(d.mg_Wkpts, w => w.activeSelf));
        Shoot("Dino_1/Head");
        Assert.Equal(100f, Dino(1).mf_HealthVal);
        // After the first shot each dino shows exactly one weak point, and its tag decides which
        // counter the kill lands in.
        Assert.All(dinos, d => Assert.Single(d.mg_Wkpts, w => w.activeSelf));
        int heart = 0;
        foreach (var d in dinos)
        {
            var w = d.mg_Wkpts.First(x => x.activeSelf);
            // Points tagged "Heart" add to the heart count and every other one is expected in the
            // lung slot, so for example two hearts give {0, 0, 2, 1}.
            heart += w.tag == "Heart" ? 1 : 0;
            Shoot(d.name + "/" + w.name);
            Assert.Equal(DinoBehaviourHandler.e_DinoState.Died, d.m_DinoState);
        }
        Assert.Equal(new[] { 0, 0, heart, 3 - heart }, Shots);
        Play.Ok("wait 5.5");
        // Heart and lung each pay 150, so the total is 1450 however the three kills split between
        // them.
        Assert.Equal(3 * 150 + 1000, StaticVariables.mi_TotalCoins);
        Assert.Equal("1450", UI.Text_LevelRewards.text);
    }
}
