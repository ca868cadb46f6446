// The engine's part: starts the servers, builds the scenes, runs frames and passes a user's commands to the scripts.
using System;
using GooglePlayGames;
using UnityEngine;

public static class Program
{
    static string Setting(string name, string defaultValue)
    {
        // A variable set to an empty string counts as set; only an absent one falls back to the
        // default.
        string value = Environment.GetEnvironmentVariable(name);
        return value == null ? defaultValue : value;
    }

    public static void Main()
    {
        PlayerPrefs.path = Setting("PREFS_FILE", "playerprefs.json");
        PlayGamesPlatform.accountId = Setting("ACCOUNT_ID", "player1");
        PlayGamesPlatform.accountName = Setting("ACCOUNT_NAME", "Player One");
        Host.Start();
        // Host.Start must run first because it creates gameServer. The true call gets DAILY_REWARD
        // and the false call gets WEEKLY_REWARD, both for the same account.
        Host.gameServer.SetReward(PlayGamesPlatform.accountId, true, Setting("DAILY_REWARD", "0;500"));
        Host.gameServer.SetReward(PlayGamesPlatform.accountId, false, Setting("WEEKLY_REWARD", "1;20"));
        Engine.LoadScene(0);
        Engine.Wait(0.2f);
        string line;
        // Ends at end of input or on a line that trims to "quit"; that word is checked here and
        // never reaches Commands.Run.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string result = Commands.Run(line);
            if (result.Length > 0)
            {
                Console.WriteLine(result);
            }
            // One 1/60 s frame runs after each command, whether or not it printed anything.
            Engine.Frame(1f / 60f);
        }
    }
}
