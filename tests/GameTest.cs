using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a first launch of the example's UI_Scene, drives the game with the
/// example's own clicks and frames, and fails if any script threw.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        Launch();
    }

    public void Dispose()
    {
        Assert.Empty(EngineHost.Exceptions);
    }

    protected string Said => output.ToString();

    protected static UIManager UI => UIManager.SharedInstance;

    protected static void Launch()
    {
        EngineHost.Reset();
        Scenes.Register();
        SceneManager.LoadScene("UI_Scene");
        EngineHost.Run(0);
    }

    protected static void Click(params string[] names)
    {
        foreach (var name in names)
        {
            Assert.True(Program.Click(name), "no active button named " + name);
        }
    }

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static int Pref(string key) => PlayerPrefs.GetInt(key);

    protected static int[] Prefs(string key) => Enumerable.Range(0, 5).Select(n => PlayerPrefs.GetInt(key + n)).ToArray();

    /// <summary>The zombies of the current level, newest last.</summary>
    protected static ZombieAI[] Zombies()
    {
        var level = GameObject.FindWithTag("CurrentLevel").transform;
        return Enumerable.Range(0, level.childCount).Select(i => level.GetChild(i).GetComponent<ZombieAI>()).Where(z => z != null).ToArray();
    }

    /// <summary>Runs frames until the level holds that many zombies; returns the frames it took.</summary>
    protected static int RunUntilZombies(int count)
    {
        int frames = 0;
        while (Zombies().Count(z => z.GetComponent<BoxCollider>().enabled) < count)
        {
            Assert.True(++frames < 600, "no zombie came");
            EngineHost.Run(0);
        }
        return frames;
    }
}
