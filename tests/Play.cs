// Test helpers: a fresh game from the start, and typed commands run through the host with their output captured.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>A new player: nothing saved, the run's state as at launch, the menu loaded.</summary>
    public static string Start()
    {
        UnityEngine.PlayerPrefs.DeleteAll();
        StaticVariables.mi_CurrentLevel = 1;
        StaticVariables.mi_Guntype = 1;
        StaticVariables._sSceneToLoad = null;
        StaticVariables.mb_ShowLevelsel = StaticVariables.mb_ShowUpgrade = StaticVariables.IsCameFromLC = false;
        StaticVariables._iSlowMotionCount = 0;
        return Capture(Host.Start);
    }

    /// <summary>Runs the commands, one a line, and returns what they printed.</summary>
    public static string Run(params string[] lines)
    {
        return Capture(() => { foreach (string l in lines) Host.Run(l); });
    }

    /// <summary>Runs the commands and checks that none printed a host error or an exception.</summary>
    public static string Ok(params string[] lines)
    {
        string o = Run(lines);
        Assert.DoesNotContain("\n! ", "\n" + o);
        Assert.DoesNotContain("Exception", o);
        return o;
    }

    static string Capture(Action a)
    {
        TextWriter old = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        try { a(); } finally { Console.SetOut(old); }
        return w.ToString();
    }
}
