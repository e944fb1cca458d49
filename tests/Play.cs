using System;
using System.IO;
using System.Linq;
using UnityEngine;

// The engine stand-in and GameData keep static state, as in Unity: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, from saved data that each test sets itself, and plays it.
static class Play
{
    public static string PrefsFile;

    // A fresh start of the program; prefs is the saved data as "key=value key=value".
    public static Host Start(string prefs = "", int seed = 1)
    {
        PrefsFile = Path.GetTempFileName();
        // One key=value per line in the file, so a value can hold no space.
        File.WriteAllText(PrefsFile, prefs.Replace(' ', '\n'));
        Environment.SetEnvironmentVariable("PLAYERPREFS", PrefsFile);
        // Prints are dropped unless Output captures them.
        Console.SetOut(TextWriter.Null);
        Engine.Reset();
        GameData.Persistent = new PersistentDataPrefs();
        GameData.Statistics = new GameStatistics(GameData.Persistent);
        GameData.SessionData = new GameSessionData();
        GameData.Skins = new Skins(GameData.Persistent);
        GameData.Achievements = new Achievements(GameData.Persistent);
        UnityEngine.Random.InitState(seed);
        return new Host();
    }

    // What the run prints, then what it returns (the host's screen).
    public static string Output(Func<object> run)
    {
        var old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            string result = run().ToString();
            return output + result;
        }
        finally { Console.SetOut(old); }
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>
    /// Distance from the origin in the x-z plane; height is ignored.
    /// </summary>
    static float Distance(GameObject box) => new Vector2(box.transform.position.x, box.transform.position.z).magnitude;

    public static GameObject Next() => GameObject.FindGameObjectsWithTag("box").OrderBy(Distance).FirstOrDefault();

    // Taps in time to land on the next box about `offset` from the centre (below zero: after it has come to rest).
    public static GameObject Land(Host host, float offset)
    {
        int stacked = Find<Game>().StackSize;
        for (int frame = 0; frame < 600; frame++)
        {
            var box = Next();
            float before = box ? Distance(box) : 0;
            Host.Frame();
            // A new nearest box in this frame would mix two boxes into one speed.
            if (!box || Next() != box) continue;
            float speed = (before - Distance(box)) / Host.FrameTime;
            // Tap once the box is within offset plus 0.54 s of travel: at 4 units/s and offset
            // -0.3, that is 1.86 units.
            if (speed <= 0 || Distance(box) > offset + 0.54f * speed) continue;
            host.Run("tap");
            // Up to 60 frames for the landing to grow the stack, then one more.
            for (int i = 0; i < 60 && Find<Game>().StackSize == stacked; i++) Host.Frame();
            Host.Frame();
            return box;
        }
        throw new Exception("no box came");
    }
}
