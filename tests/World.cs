/*
 * Rebuilds the game from scratch for each test and gives tests ways to advance frames, wait in
 * real time, find objects and tap commands. Start resets the engine, points player prefs at a temp
 * file, clears shared static state and signs in a fixed account. It then starts the host, loads
 * scene 0 and runs three frames. The clears come before Host.Start, so the host begins from nulls
 * and zeros.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The one world the tests share: a fresh start of the game as the example makes it.
public static class World
{
    public static void Start(bool keepPrefs = false)
    {
        Engine.Reset();
        Engine.output = TextWriter.Null;
        // Every test uses this one file, so tests must not run in parallel, which the assembly
        // attribute turns off.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.json");
        if (!keepPrefs)
        {
            PlayerPrefs.DeleteAll();
        }
        PlayGamesPlatform.accountId = "player1";
        PlayGamesPlatform.accountName = "Player One";
        SetupManager.data = null;
        SetupManager.dailyRewardString = null;
        SetupManager.weeklyRewardString = null;
        SetupManager.tempHighScore = 0;
        SetupManager.doubledSoulAmount = 0;
        EconomyManager.instance = null;
        PhotonNetwork.Disconnect();
        PhotonNetwork.player = new PhotonPlayer();
        Host.Start();
        Engine.LoadScene(0);
        Frames(3);
    }

    /// <summary>
    /// Each frame advances a fixed 1/60 s by default, so Frames(3) steps 0.05 s of game time.
    /// </summary>
    public static void Frames(int count, float seconds = 1f / 60f)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(seconds);
        }
    }

    // Runs frames in real time until the condition holds; false when it never did.
    public static bool Until(Func<bool> condition, float seconds = 10f)
    {
        System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.Elapsed.TotalSeconds > seconds)
            {
                return false;
            }
            // Polls every 0.02 s, and the limit is wall-clock time from the stopwatch, not game
            // time.
            Engine.Wait(0.02f);
        }
        return true;
    }

    public static T Find<T>(string objectName)
    {
        return GameObject.Find(objectName).GetComponent<T>();
    }

    public static void Tap(string objectName, string methodName, params string[] args)
    {
        // An empty return means the tap succeeded, and any other text fails the test and shows
        // that text.
        Assert.Equal("", Commands.Tap(objectName, methodName, args));
    }
}
