// Parts: Sound_Manager, TimerHandler, FadeInOut, PageAnimHandler, ButtonClickEffect, RotateObject, quality, Gradient, Test_Script.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// These tests drive the game through Play's typed host commands. Play.Ok fails a test when any
/// command prints a host error or an exception, so each step also checks that the command ran.
/// </summary>
public class PartsTests
{
    /// <summary>
    /// Returns the first active object of type T in the loaded scenes, or null if there is none.
    /// </summary>
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    [Fact]
    public void SoundManager_StopAllAndToggle()
    {
        // Start clears PlayerPrefs, resets the static run state and loads the menu, so each test
        // begins from launch state.
        Play.Start();
        var sm = Sound_Manager._instance;
        Assert.Equal(14, sm.mlist_Sounds.Count);
        Assert.True(sm.Sound_Menu.isPlaying);
        Play.Ok("call MenuHandler OnBtnClick Btn_Play", "call Sound_Manager Stop_AllSounds");
        Assert.All(sm.mlist_Sounds, s => Assert.False(s.isPlaying));
        Play.Ok("call Sound_Manager ChangeSoundState");
        Assert.Equal((0, 0f), (StaticVariables.iSoundStatus, AudioListener.volume));
        Play.Ok("call Sound_Manager ChangeSoundState");
        Assert.Equal((1, 1f), (StaticVariables.iSoundStatus, AudioListener.volume));
        // An out-of-range status is set here. The expected result shows that toggling from it
        // lands on sound on (1, volume 1), the same as toggling from 0.
        StaticVariables.iSoundStatus = -1;
        Play.Ok("call Sound_Manager ChangeSoundState");
        Assert.Equal((1, 1f), (StaticVariables.iSoundStatus, AudioListener.volume));
        // The menu scene holds a sound manager; loading it again keeps the first one only.
        Kit.Menu();
        // Assert.Single fails unless exactly one Sound_Manager exists, and Assert.Same checks that
        // it is the original instance and not the copy from the reload.
        Assert.Same(sm, Assert.Single(Object.FindObjectsOfType<Sound_Manager>()));
    }

    /// <summary>The level's timer, given a type, a format and a start through `set`, after 1 s: the text, and what was printed.</summary>
    static (string, string) Timer(string type, string format, string start)
    {
        // The fields are set through the host before the timer is allowed to run, and then one
        // second passes. Item2 is the combined output, kept so a caller can check what was logged.
        string o = Play.Ok("set TimerHandler m_TimeType " + type, "set TimerHandler m_TimeFormat " + format,
            "set TimerHandler TimeInSec " + start, "set TimerHandler TimerCanRun true", "wait 1");
        return (TimerHandler._instance.Text_Timer.text, o);
    }

    [Fact]
    public void TimerHandler_FormatsCountsAndStops()
    {
        GameTests.Enter(1);
        // 65.7255 - 1 s = 64.7255: ceil 65 s, hundredths 6473 % 100.
        Assert.Equal("05", Timer("Decrement", "SS", "65.7255").Item1);
        // The value is the same 64.7255 as above, so the seconds read 05 and the hundredths 73.
        Assert.Equal("05:73s", Timer("Decrement", "SS_MS", "65.7255").Item1);
        // The 65 whole seconds split into 1 minute and 5 seconds.
        Assert.Equal("01:05", Timer("Decrement", "MM_SS", "65.7255").Item1);
        Assert.Equal("01:05:73s", Timer("Decrement", "MM_SS_MS", "65.7255").Item1);
        // At 65 s, Auto gives the same result as MM_SS_MS.
        Assert.Equal("01:05:73s", Timer("Decrement", "Auto", "65.7255").Item1);
        // Here 45.7255 - 1 = 44.7255, which rounds up to 45 s. Under a minute, Auto drops the
        // minutes and reads like SS_MS.
        Assert.Equal("45:73s", Timer("Decrement", "Auto", "45.7255").Item1);
        // Counting up: 10.2155 + 1 s = 11.2155, ceil 12 s; 1122 % 100 = 22.
        Assert.Equal("12:22s", Timer("Increment", "SS_MS", "10.2155").Item1);
        // A countdown ends on 00:0 and stops; counting up from zero runs.
        Assert.Equal("00:0s", Timer("Decrement", "SS_MS", "0.5").Item1);
        Assert.False(TimerHandler._instance.TimerCanRun);
        // The countdown may overshoot zero by at most one frame's time before stopping, hence the
        // small negative range.
        Assert.InRange(TimerHandler._instance.TimeInSec, -0.04f, 0f);
        // A count up from zero must not print the revive message that the countdown path can
        // print.
        Assert.DoesNotContain("---- Call Revive", Timer("Increment", "SS", "0").Item2);
        Assert.True(TimerHandler._instance.TimerCanRun);
        // The check is to 2 decimal places, so one second of frame-time drift is tolerated.
        Assert.Equal(1f, TimerHandler._instance.TimeInSec, 2);
    }

    [Fact]
    public void FadeInOut_FadesInThenOutAndHides()
    {
        GameTests.Load(1);
        Image img = GameTests.UI.im_FadeObj;
        Play.Ok("call InGameUIHandler OnBtnClick Btn_Begin", "wait 0.3");
        // At 0.3 s the fade-in is midway, with alpha strictly between 0.3 and 0.7.
        Assert.True(img.gameObject.activeSelf && img.color.a > 0.3f && img.color.a < 0.7f);
        Play.Ok("wait 0.3");
        // Only alpha changes: the fade image keeps its clear colour's black.
        Assert.Equal((1f, 0f), (img.color.a, img.color.r));
        // Waiting another 0.5 s puts the image in its fade-out, still visible.
        Play.Ok("wait 0.5");
        Assert.True(img.gameObject.activeSelf && img.color.a > 0.05f && img.color.a < 0.95f);
        Play.Ok("wait 0.3");
        // Once alpha reaches 0, the fade object is deactivated.
        Assert.Equal((0f, false), (img.color.a, img.gameObject.activeSelf));
    }

    [Fact]
    public void PageAnimHandler_TweensItsChildren()
    {
        // The In/Out suffix and an optional index are appended, giving "Call_TweenOut" and
        // "Call_TweenIn 2". "@MainMenu" picks the PageAnimHandler on that object.
        const string P = "call PageAnimHandler@MainMenu Call_Tween";
        Play.Start();
        Play.Ok("wait 0.6");
        var page = Kit.Mh.mg_UIObjs[0].GetComponent<PageAnimHandler>();
        Assert.Equal(5, page.Tween_Objs.Length);
        Play.Ok(P + "Out", "wait 0.3");
        Assert.All(page.Tween_Objs, t => Assert.Equal(Vector3.zero, t.transform.localScale));
        // With index 2, only the third child scales back to one while the others stay at zero.
        Play.Ok(P + "In 2", "wait 0.5");
        for (int i = 0; i < 5; i++)
            Assert.Equal(i == 2 ? Vector3.one : Vector3.zero, page.Tween_Objs[i].transform.localScale);
        Play.Ok(P + "In", "wait 0.5");
        Assert.All(page.Tween_Objs, t => Assert.Equal(Vector3.one, t.transform.localScale));
    }

    [Fact]
    public void ButtonClickEffect_PressShrinksTheParentAndBack()
    {
        Play.Start();
        // Pressing the Effect child scales its parent button, so the scale is read from
        // Btn_Settings.
        Play.Ok("wait 0.6", "press Btn_Settings/Effect", "wait 0.1");
        Transform b = Kit.Mh.mg_UIObjs[0].transform.Find("Btn_Settings");
        Assert.Equal(0.85f, b.localScale.x, 2);
        Play.Ok("wait 0.15");
        Assert.Equal(Vector3.one, b.localScale);
    }

    [Fact]
    public void RotateObject_TurnsBySpeedTimesTime()
    {
        Play.Start();
        var r = Find<RotateObject>();
        float y = r.transform.eulerAngles.y;
        Play.Ok("wait 1");
        // The default speed gives a 30-degree turn per second. The modulo keeps the expected angle
        // in 0 to 360, where Unity's eulerAngles lies.
        Assert.Equal((y + 30f) % 360f, r.transform.eulerAngles.y, 2);
        Play.Ok("set RotateObject RoteationSpeed -90", "wait 0.5");
        // The angle is y + 30 - 90 * 0.5 = y - 15. Adding 360 before the modulo keeps a negative
        // result in range.
        Assert.Equal((y - 15f + 360f) % 360f, r.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void QualitySettings_ByGraphicsMemory()
    {
        Play.Start();
        // The menu's quality object picks the level when the menu loads; 2048 last, as at launch.
        foreach (var (mem, level) in new[] { (512, 0), (1024, 2), (2048, 3) })
        {
            // The memory size is set before the reload, because the level is chosen only when the
            // menu loads. Sizes of 512, 1024 and 2048 give levels 0, 2 and 3.
            Play.Ok("set SystemInfo graphicsMemorySize " + mem);
            Kit.Menu();
            Assert.Equal(level, QualitySettings.GetQualityLevel());
        }
    }

    [Fact]
    public void Gradient_ColoursTheMenuTitle()
    {
        Play.Start();
        // This reads the red byte of each of the title's vertex colours, in quad corner order.
        byte[] Reds() => Kit.Mh.mg_UIObjs[0].transform.Find("Title").GetComponent<Text>().vertexColors.Select(c => c.r).ToArray();
        Play.Ok("wait 0.2");
        // The quad's corners: bottom left, top left, top right, bottom right. Vertical: black at the bottom, white at the top.
        Assert.Equal(new byte[] { 0, 255, 255, 0 }, Reds());
        // Horizontal with the blend shifted by half: the page is built again when it reopens.
        Play.Ok("set Gradient GradientType Horizontal", "set Gradient Offset 0.5", "call MenuHandler OnBtnClick Btn_Settings", "wait 0.2",
            "call MenuHandler OnBtnClick Btn_SetBack", "wait 0.2");
        // Horizontal with offset 0.5: the left corners stay black and the right corners reach half
        // intensity, 127.
        Assert.Equal(new byte[] { 0, 0, 127, 127 }, Reds());
    }

    [Fact]
    public void TestScript_ClassesLog()
    {
        Play.Start();
        // Each expected line comes from the added components' own logging. Test1 and Test2 echo
        // their arguments 7 and 8.
        string o = Play.Ok("add Test_Int", "wait 0.04", "add MyPartialClass", "call MyPartialClass Test1 7", "call MyPartialClass Test2 8");
        foreach (string s in new[] { "**** INT :::: 40", "**** STR :::: how", "---- Multiplication Res :::: 40",
            "---- Addition Res :::: hai hello", "---- P1 ::::7", "---- P2 ::::8" })
            Assert.Contains(s, o);
    }
}
