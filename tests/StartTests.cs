using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartLoadsDataActivatesSignInAndOpensTheMenu()
    {
        World.Start();

        Assert.Equal(1, Engine.sceneIndex);
        Assert.Equal(6, SetupManager.data.itemCategories.Count);
        Assert.Equal("Nameless Warrior", (string)SetupManager.playerName);
        Assert.IsType<GooglePlayGames.PlayGamesPlatform>(Social.Active);
        Assert.Contains("edu.Ka.showKds(banner, 2)", Engine.log);
    }

    [Fact]
    public void SecondStartRestoresBoughtAndEquippedItem()
    {
        World.Start();
        SetupManager.Item dagger = SetupManager.items["Dagger1"];
        dagger.Buy();
        dagger.Equip();

        World.Start(true);

        Assert.Equal(1, (int)SetupManager.items["Dagger1"].purchaseState);
        Assert.Equal("Dagger1", (string)SetupManager.data.itemCategories[0].equippedItemId);
        Assert.Same(SetupManager.items["Dagger1"], SetupManager.data.itemCategories[0].equippedItem);
        Assert.Equal(0, (int)SetupManager.items["Dagger2"].purchaseState);
    }

    [Fact]
    public void TranslatorFallsBackToTheKey()
    {
        World.Start();

        Assert.Equal("LVL ", Translator.TranslateText("lvl"));
        Assert.Equal("noSuchKey", Translator.TranslateText("noSuchKey"));
    }

    [Fact]
    public void ObscuredPrefsRoundTripAndStayObscured()
    {
        World.Start();
        ObscuredPrefs.SetInt("souls", 1234);
        ObscuredPrefs.SetString("name", "Lin Chong");
        ObscuredPrefs.SetBool("flag", true);

        Assert.Equal(1234, ObscuredPrefs.GetInt("souls", 0));
        Assert.Equal("Lin Chong", ObscuredPrefs.GetString("name", null));
        Assert.True(ObscuredPrefs.GetBool("flag", false));
        Assert.Equal(7, ObscuredPrefs.GetInt("missing", 7));
        Assert.DoesNotContain("1234", PlayerPrefs.GetString("souls"));
        Assert.DoesNotContain("Lin", PlayerPrefs.GetString("name"));
    }
}
