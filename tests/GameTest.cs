using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Each test starts the example's scene with a PlayerPrefs file of its own and plays it by the host's commands.</summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Console.SetOut(log);
        Start();
    }

    /// <summary>Loads the scene again, as a new start of the game would.</summary>
    protected void Start(bool testRoom = false)
    {
        Host.Reset();
        Scene.Build(testRoom);
    }

    public void Dispose()
    {
        Host.Reset();
        Console.SetOut(console);
        File.Delete(prefs);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Commands.Run(command);
    }

    protected static GameObject Find(string name) { return Commands.Find(name); }

    protected static bool Shown(string name) { return Find(name).activeInHierarchy; }

    /// <summary>The text of an object, or of "Parent/Child".</summary>
    protected static string Text(string path)
    {
        string[] names = path.Split(new[] { '/' }, 2);
        Transform t = Find(names[0]).transform;
        return (names.Length > 1 ? t.Find(names[1]) : t).GetComponent<Text>().text;
    }

    protected static Player Player { get { return GameManager.instance.player; } }

    protected static Account Account { get { return Account.instance; } }

    /// <summary>Plays the first campaign level: the player stands at its spawn, behind a jumpable cover with three guards ahead.</summary>
    protected static void Play()
    {
        Run("click MainMenu ShowLevelSelectionMenu", "click LevelSelectionMenu PlayGame", "wait 2");
    }

    protected static void Shoot(int shots)
    {
        for (int i = 0; i < shots; i++) Run("click FireButton Fire", "wait 0.5");
    }

    /// <summary>Into the cover, kills a guard, jumps the cover, kills the other two, walks out by the exit.</summary>
    protected static void ClearFirstLevel()
    {
        Play();
        Run("drag 0 100", "wait 2.4", "release");
        Shoot(3);
        Run("drag 0 100", "wait 2", "release");
        Shoot(6);
        Run("drag 0 100", "wait 6", "release");
    }
}
