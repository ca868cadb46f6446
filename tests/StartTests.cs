/*
 * Checks what a fresh start leaves behind, and that a second start that keeps player prefs
 * restores an item that was bought and equipped. Both tests go through World.Start, which resets
 * the engine and the shared statics first.
 */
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

        // Passing true keeps the prefs file that Buy and Equip wrote to, so the second load reads
        // that saved state.
        World.Start(true);

        Assert.Equal(1, (int)SetupManager.items["Dagger1"].purchaseState);
        Assert.Equal("Dagger1", (string)SetupManager.data.itemCategories[0].equippedItemId);
        Assert.Same(SetupManager.items["Dagger1"], SetupManager.data.itemCategories[0].equippedItem);
        // Dagger2 stays unbought, so the restore marks only the item that was actually bought.
        Assert.Equal(0, (int)SetupManager.items["Dagger2"].purchaseState);
    }
}
