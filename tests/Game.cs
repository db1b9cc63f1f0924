/*
 * Plays the game from xunit tests by typed commands. Each Game redirects console output, resets
 * static game state and starts the host on its own temporary data folder. Run feeds commands and
 * returns only what was printed since the previous Run, and helpers walk from the menu into a
 * level, wait for spawned objects and collect them. Dispose restores the console, deletes the
 * folder and fails the test if the engine recorded errors. Parallel runs are off because
 * Console.Out and the static fields are shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example on a fresh data folder and plays it by typed commands.</summary>
public class Game : IDisposable
{
    /// <summary>
    /// A new GUID per test keeps saved data from one test out of the next.
    /// </summary>
    public readonly string data = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Game()
    {
        Console.SetOut(output);
        // Static fields keep their values across Host restarts in one process, so they are reset
        // before starting.
        MainMenuManager.LevelNum = 0;
        MainMenuManager.NextLevel = MainMenuManager.Home = false;
        GamePlayManager.adChecker = 0;
        PlayerMovement.rewardedSceneReloaded = false;
        Host.Start(data);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(data, true);
        Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
    }

    /// <summary>Runs the commands and returns what was printed since the last Run.</summary>
    public string Run(params string[] commands)
    {
        foreach (string c in commands) Host.Command(c);
        string printed = output.ToString();
        // Clearing the buffer makes the next Run return only its own output.
        output.GetStringBuilder().Clear();
        return printed;
    }

    public void Restart()
    {
        // The same data folder is reused, so saved progress survives as in a relaunch.
        Host.Quit();
        Host.Start(data);
    }

    public static GameObject Find(string name) { return Engine.All.First(g => g.name == name); }

    public static bool Shown(string name) { return GameObject.Find(name) != null; }

    public static string Text(string name) { return Find(name).GetComponent<Text>().text; }

    public float Gems
    {
        // Loads before reading so the total matches the last save.
        get { DataPersistanceGems.instance.LoadData(); return DataPersistanceGems.instance.GemsTotal; }
        set { DataPersistanceGems.instance.SaveData(value); }
    }

    public void Menu(bool ads = true)
    {
        Run("wait 3.1");
        if (!ads) DataPersistanceAds.instance.SaveData(1);
    }

    /// <summary>From the menu's tap screen into level n; the level scene has run a moment.</summary>
    public void Level(int n)
    {
        Run("click Tap", "wait 1");
        // Takes the zero-based group of eight levels: level 9 gives (9 - 1) / 8 = 1.
        MainMenuManager.instance.EnvironmentSelection((n - 1) / 8);
        Run("wait 0.5", "click Level" + n, "wait 1", "click ContinueBirdSelection", "wait 0.5", "click ContinueShop", "wait 3.1");
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>Runs frames until an active object's name starts with prefix, and returns that name.</summary>
    public string Spawned(string prefix)
    {
        // 600 tries of 0.05 seconds give up after about 30 seconds of game time.
        for (int i = 0; i < 600; i++)
        {
            GameObject g = Engine.All.FirstOrDefault(o => o.name.StartsWith(prefix) && o.activeInHierarchy);
            if (g != null) return g.name;
            Run("wait 0.05");
        }
        throw new Exception(prefix + " never spawned");
    }

    /// <summary>Collects items until the active level's goals are met.</summary>
    public void CollectAll(Action beforeLast = null)
    {
        ItemCountLevels goals = ItemCountLevels.instance;
        int missing;
        // Sums what is still missing over all slots: totals {3, 2, 0} against counts {1, 2, 0}
        // give 2.
        while ((missing = goals.totalItemsCount.Select((t, k) => t - goals.currentItemsCount[k]).Sum()) > 0)
        {
            // Picks the first of the three slots that is not yet full.
            int i = Enumerable.Range(0, 3).First(k => goals.currentItemsCount[k] < goals.totalItemsCount[k]);
            string item = Spawned(goals.totalItemsNames[i]);
            // Runs once, just before the hit that meets the last goal.
            if (missing == 1) beforeLast?.Invoke();
            Run("hit " + item);
        }
    }
}
