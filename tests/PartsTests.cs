// Parts: Sound_Manager, TimerHandler, FadeInOut, PageAnimHandler, ButtonClickEffect, RotateObject, quality, TypeWriter, Gradient, Test_Script.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    [Fact]
    public void SoundManager_StopAllAndToggle()
    {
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
        StaticVariables.iSoundStatus = -1;
        Play.Ok("call Sound_Manager ChangeSoundState");
        Assert.Equal((1, 1f), (StaticVariables.iSoundStatus, AudioListener.volume));
    }

    /// <summary>A fresh TimerHandler with its Text, set up, run for 1 s and removed; the text and the handler.</summary>
    static (string, TimerHandler) Timer(TimerHandler.e_TimeFormat format, float start, bool up = false)
    {
        Play.Ok("add TimerHandler");
        var t = Find<TimerHandler>();
        t.Text_Timer = t.gameObject.AddComponent<Text>();
        (t.m_TimeType, t.m_TimeFormat, t.TimeInSec, t.TimerCanRun) = (up ? TimerHandler.e_TimeType.Increment : TimerHandler.e_TimeType.Decrement, format, start, true);
        Assert.Equal(up && start == 0, Play.Ok("wait 1").Contains("---- Call Revive"));
        string s = t.Text_Timer.text;
        Object.Destroy(t.gameObject);
        Play.Ok("wait 0.04");
        return (s, t);
    }

    [Fact]
    public void TimerHandler_Formats()
    {
        Play.Start();
        // 65.7255 - 1 s = 64.7255: ceil 65 s, milliseconds 64726 % 100.
        Assert.Equal("05", Timer(TimerHandler.e_TimeFormat.SS, 65.7255f).Item1);
        Assert.Equal("05:26s", Timer(TimerHandler.e_TimeFormat.SS_MS, 65.7255f).Item1);
        Assert.Equal("01:05", Timer(TimerHandler.e_TimeFormat.MM_SS, 65.7255f).Item1);
        Assert.Equal("01:05:26s", Timer(TimerHandler.e_TimeFormat.MM_SS_MS, 65.7255f).Item1);
        Assert.Equal("01:05:26s", Timer(TimerHandler.e_TimeFormat.Auto, 65.7255f).Item1);
        Assert.Equal("45:26s", Timer(TimerHandler.e_TimeFormat.Auto, 45.7255f).Item1);
        // Counting up: 10.2055 + 1 s = 11.2055, ceil 12 s; 11206 % 100 = 6, unpadded.
        Assert.Equal("12:6s", Timer(TimerHandler.e_TimeFormat.SS_MS, 10.2055f, true).Item1);
        Assert.Equal("01:00", Timer(TimerHandler.e_TimeFormat.MM_SS, 58.5f, true).Item1);
    }

    [Fact]
    public void TimerHandler_StopsAtZero()
    {
        Play.Start();
        var (s, t) = Timer(TimerHandler.e_TimeFormat.SS, 0.5f);
        Assert.Equal(("00", false), (s, t.TimerCanRun));
        Assert.InRange(t.TimeInSec, -0.04f, 0f);
        // An incrementing timer from zero never runs.
        (s, t) = Timer(TimerHandler.e_TimeFormat.SS, 0f, true);
        Assert.Equal(("", false, 0f), (s, t.TimerCanRun, t.TimeInSec));
    }

    [Fact]
    public void FadeInOut_FadesInThenOutAndHides()
    {
        Play.Start();
        Play.Ok("add FadeInOut");
        var img = new GameObject("Fade").AddComponent<Image>();
        img.color = new Color(0.2f, 0.3f, 0.4f, 0f);
        img.gameObject.SetActive(false);
        Find<FadeInOut>().FadeImage = img.gameObject;
        Play.Ok("call FadeInOut Call_Fade 0.1 0.5", "wait 0.35");
        Assert.True(img.gameObject.activeSelf && img.color.a > 0.3f && img.color.a < 0.7f);
        Play.Ok("wait 0.3");
        Assert.Equal((1f, 0.2f), (img.color.a, img.color.r));
        Play.Ok("wait 0.5");
        Assert.True(img.gameObject.activeSelf && img.color.a > 0.05f && img.color.a < 0.95f);
        Play.Ok("wait 0.3");
        Assert.Equal((0f, false), (img.color.a, img.gameObject.activeSelf));
    }

    [Fact]
    public void PageAnimHandler_TweensItsChildren()
    {
        const string P = "call PageAnimHandler@MainMenu Call_Tween";
        Play.Start();
        Play.Ok("wait 0.6");
        var page = Kit.Mh.mg_UIObjs[0].GetComponent<PageAnimHandler>();
        Assert.Equal(5, page.Tween_Objs.Length);
        Play.Ok(P + "Out", "wait 0.3");
        Assert.All(page.Tween_Objs, t => Assert.Equal(Vector3.zero, t.transform.localScale));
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
        Assert.Equal((y + 30f) % 360f, r.transform.eulerAngles.y, 2);
        r.RoteationSpeed = -90;
        Play.Ok("wait 0.5");
        Assert.Equal((y - 15f + 360f) % 360f, r.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void QualitySettings_ByGraphicsMemory()
    {
        Play.Start();
        try
        {
            foreach (var (mem, level) in new[] { (512, 0), (513, 2), (1024, 2), (1025, 3), (2048, 3) })
            {
                SystemInfo.graphicsMemorySize = mem;
                QualitySettings.SetQualityLevel(5);
                Play.Ok("add QualitySettingsInGame", "wait 0.04");
                Assert.Equal(level, QualitySettings.GetQualityLevel());
            }
        }
        finally { SystemInfo.graphicsMemorySize = 2048; }
    }

    [Fact]
    public void TypeWriter_TypesTheObjectiveLetterByLetter()
    {
        Play.Start();
        Kit.Upgrade(4);
        Play.Ok("call UpgradeManager OnBtnClick Btn_Play", "wait 0.2");
        var tw = Find<TypeWriter_CS>();
        Assert.Equal(LevelManager._instance.ms_LvlObjmsgs[3], tw.Word);
        string seen = tw.Text_Show.text;
        Assert.StartsWith(seen, tw.Word);
        Assert.InRange(seen.Length, 1, tw.Word.Length - 2);
        Play.Ok("wait 0.04");
        Assert.Equal(tw.Word.Substring(0, seen.Length + 1), tw.Text_Show.text);
        Play.Ok("wait 3");
        Assert.Equal(tw.Word, tw.Text_Show.text);
    }

    [Fact]
    public void Gradient_VerticalAndHorizontalWithOffset()
    {
        Play.Start();
        Play.Ok("add Gradient");
        var g = Find<Gradient>();
        byte[] Run(Gradient.Type type, float offset)
        {
            var vh = new VertexHelper();
            foreach (var p in new[] { new Vector3(0, 0), new Vector3(0, 100), new Vector3(200, 100), new Vector3(200, 0), new Vector3(100, 50) })
                vh.AddVert(p, new Color32(9, 9, 9, 9), Vector2.zero);
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
            (g.GradientType, g.Offset) = (type, offset);
            g.ModifyMesh(vh);
            var r = new byte[5];
            var v = new UIVertex();
            for (int i = 0; i < 5; i++) { vh.PopulateUIVertex(ref v, i); r[i] = v.color.r; Assert.Equal(255, v.color.a); }
            return r;
        }
        // White at the top (or right), black at the bottom (or left); the offset shifts the blend down.
        Assert.Equal(new byte[] { 0, 255, 255, 0, 127 }, Run(Gradient.Type.Vertical, 0));
        Assert.Equal(new byte[] { 0, 127, 127, 0, 0 }, Run(Gradient.Type.Vertical, 0.5f));
        Assert.Equal(new byte[] { 0, 0, 255, 255, 127 }, Run(Gradient.Type.Horizontal, 0));
        Assert.Equal(new byte[] { 255, 255, 255, 255, 255 }, Run(Gradient.Type.Horizontal, -1f));
    }

    [Fact]
    public void TestScript_ClassesLog()
    {
        Play.Start();
        string o = Play.Ok("add Test_Int", "wait 0.04", "add MyPartialClass", "call MyPartialClass Test1 7", "call MyPartialClass Test2 8");
        foreach (string s in new[] { "**** INT :::: 40", "**** STR :::: how", "---- Multiplication Res :::: 40",
            "---- Addition Res :::: hai hello", "---- P1 ::::7", "---- P2 ::::8" })
            Assert.Contains(s, o);
    }
}
