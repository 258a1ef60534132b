using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game as the example does: CoreManager started on the scenes the example builds,
// the player's taps through the example's host. A logged error fails the test.
public abstract class GameTest : IDisposable
{
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), "casebattle-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("CASEBATTLE_PREFS", prefs);
        UnityWebRequest.Responses.Clear();
        Engine.Output = null;
        Host.Start();
    }

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.Empty(Engine.Errors);
    }

    protected static void Restart() { Host.Start(); }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
    }

    protected static List<string> Show() { return Host.Show(); }
    protected static string Text(string name) { return Show().Where(t => t.StartsWith(name + ": ")).Select(t => t.Substring(name.Length + 2)).FirstOrDefault(); }
    protected static bool Printed(string line) { return Engine.Lines.Contains(line); }
    protected static GlobalControl Game { get { return GlobalControl.Instance; } }
    protected static CoreManager Core { get { return CoreManager.Instance; } }
    protected static double Money { get { return Game.Player.money; } }
    protected static T On<T>() { return Host.OnScreen<T>().First(); }
    protected static CaseData Case(string name) { return Game.cases.Find(c => c.caseName == name); }
    protected static int CaseIndex(string name) { return Host.OnScreen<CaseItem>().ToList().FindIndex(c => c.CaseName.text == name); }
    protected static string Dollars(double value) { return "<color=#7bd16c>$</color>" + value.ToString("0.00"); }

    // A tap before the last one's animations end: as in Unity, it reaches the handler only while its button is active.
    protected static void QuickTap(GameObject button, Action handler)
    {
        if (button.activeInHierarchy) Engine.Invoke(handler);
    }
}
