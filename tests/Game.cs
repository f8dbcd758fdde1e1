using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The stand-ins are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the start's own Scenes and Host, as a fresh device would.
/// </summary>
public static class Game
{
    static Game()
    {
        SceneManager.sceneLoaded += Scenes.Build;
    }

    public static MachineConfiguration Configuration => Object.FindObjectOfType<MachineConfiguration>();

    /// <summary>
    /// Destroys what earlier tests left, loads the scene and runs frames until it settles;
    /// beforeStart runs once the scene is built, before its Start.
    /// </summary>
    public static void Open(string scene, Action beforeStart = null)
    {
        foreach (var transform in Object.FindObjectsOfType<Transform>())
        {
            if (transform.parent == null) Object.Destroy(transform.gameObject);
        }
        SceneManager.LoadScene(scene);
        Player.Frame();
        beforeStart?.Invoke();
        Host.Settle();
    }

    public static void Boot(string player, int width = 1080, int height = 1920)
    {
        PlayerPrefs.DeleteAll();
        PlayGamesPlatform.PlayerName = player;
        Advertisement.isInitialized = false;
        Screen.SetResolution(width, height, true);
        Open("Init");
    }

    public static Machine OpenMachine(Action<Machine> beforeStart = null)
    {
        Boot("Ann");
        Object.FindObjectOfType<Menu>().PlayButton();
        Player.Frame();
        var machine = Object.FindObjectOfType<Machine>();
        beforeStart?.Invoke(machine);
        Host.Settle();
        return machine;
    }

    public static void Press(string command)
    {
        Assert.Null(Host.Press(command));
    }

    public static int Number(UnityEngine.UI.Text text)
    {
        return int.Parse(text.text);
    }

    /// <summary>
    /// Puts these lines (figure1, figure2, figure3, category) in place of the paytable's, in the
    /// array that the machine reads; the rest never match. Answers the lines it replaced.
    /// </summary>
    public static Price[] Pin(params int[][] lines)
    {
        var prices = Configuration.prices;
        var saved = (Price[])prices.Clone();
        for (var i = 0; i < prices.Length; i++)
        {
            var line = i < lines.Length ? lines[i] : new[] { 9, 9, 9, 0 };
            prices[i] = new Price { figure1 = line[0], figure2 = line[1], figure3 = line[2], price = line[3] };
        }
        return saved;
    }

    public static void Restore(Price[] saved)
    {
        Array.Copy(saved, Configuration.prices, saved.Length);
    }

    /// <summary>
    /// One spin that wins the category, through to its cash options.
    /// </summary>
    public static void Spin(int category)
    {
        var saved = Pin(new[] { -1, -1, -1, category });
        Press("Play");
        Restore(saved);
    }

    public static void FramesUntil(Func<bool> condition)
    {
        for (var i = 0; i < 2000 && !condition(); i++) Player.Frame();
        Assert.True(condition());
    }

    /// <summary>
    /// Tries a random outcome afresh until it shows.
    /// </summary>
    public static void Retry(Func<bool> attempt)
    {
        for (var i = 0; i < 30; i++)
        {
            if (attempt()) return;
        }
        Assert.Fail("The outcome never showed");
    }

    public static void Report(string player, long score)
    {
        PlayGamesPlatform.PlayerName = player;
        Social.localUser.Authenticate((success, message) => { });
        Social.ReportScore(score, "YOUR_LEADERBOARD_ID", success => { });
    }

    public static string[] Rows(ScoreTable table)
    {
        return table.transform.Cast<Transform>().Select(t => t.GetComponent<ScoreLine>().text.text).ToArray();
    }
}
