/*
 * Covers the packs screen: buying a pack when none is owned, crediting what an opened pack shows,
 * and the rules for which items a pack can drop. Packs() opens the screen and returns its panel.
 * OpenFirstPack gains the given number of first packs, opens each one, then runs one frame.
 */
using UnityEngine;
using Xunit;

public class PacksTests
{
    static PacksPanel Packs()
    {
        World.Start();
        World.Tap("MainMenuPanel", "PacksClicked");
        World.Frames(2);
        return World.Find<PacksPanel>("PacksPanel");
    }

    static void OpenFirstPack(int times)
    {
        SetupManager.data.packs[0].Gain(times);
        for (int i = 0; i < times; i++)
        {
            World.Tap("PackButton1", "OnOpen");
        }
        World.Frames(1);
    }

    [Fact]
    public void WithNoPackOpenOffersItsPriceAndBuyingGivesIt()
    {
        PacksPanel panel = Packs();

        // Only three pack buttons exist. Opening the second pack with none owned offers it for 80
        // jades.
        Assert.Null(GameObject.Find("PackButton4"));
        World.Tap("PackButton2", "OnOpen");
        Assert.True(panel.buyPackPopup.isOpen);
        Assert.Equal("Buy for 80 jades", panel.buyPackPopup.title.text);

        World.Tap("PacksPanel", "PackBought");
        World.Frames(1);
        Assert.Contains("edu.Ka.showKds(interstitial, 8)", Engine.log);
        Assert.Equal(1, SetupManager.data.packs[1].amount);
        Assert.Equal("1", panel.packButtons[1].amountText.text);
    }

    [Fact]
    public void OpeningAPackCreditsWhatItShowsAndBackReturnsToTheMenu()
    {
        PacksPanel panel = Packs();
        int jades = 0;
        int[] stones = new int[11];
        SetupManager.data.packs[0].Gain(40);
        for (int i = 0; i < 40; i++)
        {
            World.Tap("PackButton1", "OnOpen");
            // Slot 0 shows jades, and slots 1 to 11 show stones 0 to 10. Only the slots that are
            // shown add to the running totals.
            jades += int.Parse(panel.packItems[0].amount.text);
            for (int k = 0; k < 11; k++)
            {
                if (panel.packItems[k + 1].gameObject.activeSelf)
                {
                    stones[k] += int.Parse(panel.packItems[k + 1].amount.text);
                }
            }
        }
        World.Frames(1);

        Assert.Equal(jades, (int)EconomyManager.GetInstance().jades);
        Assert.Equal("0", panel.packButtons[0].amountText.text);
        for (int k = 0; k < 11; k++)
        {
            Assert.Equal(stones[k], SetupManager.data.packItems[k].amount);
            // Across the 40 openings, only stones 0, 1 and 3 come out of the first pack. Amount
            // text 2 is not compared.
            Assert.Equal(k == 0 || k == 1 || k == 3, stones[k] > 0);
            if (k != 2)
            {
                Assert.Equal(stones[k].ToString(), panel.packItemAmounts[k].text);
            }
        }

        World.Tap("PacksPanel", "BackButtonPressed");
        World.Frames(2);
        Assert.Equal(1, Engine.sceneIndex);
    }

    [Fact]
    public void ItemDropRespectsCapeLengthSpecialSkinsAndOwnedItems()
    {
        PacksPanel panel = Packs();
        SetupManager.Pack pack = SetupManager.data.packs[0];
        // A drop chance of 1 makes every opening drop an item into slot 12. Its icon index is 0
        // for skins, 1 for capes and 2 for anything else.
        pack.itemDropChance = 1f;
        PackItemObject dropped = panel.packItems[12];

        for (int i = 0; i < 4; i++)
        {
            OpenFirstPack(1);
            string id = dropped.itemId;
            int type = id.StartsWith("Skin") ? 0 : id.StartsWith("Cape") ? 1 : 2;
            Assert.Equal(1, (int)SetupManager.items[id].purchaseState);
            for (int t = 0; t < 3; t++)
            {
                Assert.Equal(t == type, dropped.itemIcons[t].activeSelf);
            }
        }
        foreach (string id in new string[] { "Cape2", "Skin2", "VictoryPose2", "VictoryPose5" })
        {
            Assert.Equal(1, (int)SetupManager.items[id].purchaseState);
        }
        // Once the four items are owned, the next opening shows no dropped item.
        OpenFirstPack(1);
        Assert.False(dropped.gameObject.activeSelf);

        // A longer cape length and special skins let two more openings drop Cape3 and Skin3.
        pack.capeLength = 3;
        pack.specialSkin = true;
        OpenFirstPack(2);
        Assert.Equal(1, (int)SetupManager.items["Cape3"].purchaseState);
        Assert.Equal(1, (int)SetupManager.items["Skin3"].purchaseState);
    }
}
