/*
 * Drives the items screen end to end: each test starts the world, opens the items panel from the
 * main menu, then calls panel methods by name through World.Tap and checks widgets, the player
 * showcase and the SetupManager and EconomyManager state. The helpers share the static panel field
 * that Items() fills, so Items() must run first in every test. Reward credits currency through the
 * reward popup, Stone reads a pack item by index, and Item reads an item by id. The purchase and
 * upgrade tests start with no currency and add exactly the amount each step needs, so every
 * refusal and every success can be checked by reading back zero balances.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ItemsTests
{
    /// <summary>
    /// Set by the most recent Items() call and null before it; every assertion on panel widgets
    /// reads through it.
    /// </summary>
    static ItemsPanel panel;

    static void Items()
    {
        World.Start();
        World.Tap("MainMenuPanel", "ItemsClicked");
        // Four frames of 0.1 give the scene switch started by the tap time to finish before the
        // panel is looked up.
        World.Frames(4, 0.1f);
        panel = World.Find<ItemsPanel>("ItemsPanel");
    }

    static void Do(string method, params string[] args)
    {
        World.Tap("ItemsPanel", method, args);
    }

    static void Reward(string type, int amount)
    {
        // The first argument is always "false". The tests use type "0" for souls and "1" for
        // jades, so Reward("0", 18000) adds 18000 souls.
        World.Tap("GotRewardPopup", "SetReward", "false", type, amount.ToString());
    }

    static int Souls()
    {
        return EconomyManager.GetInstance().souls;
    }

    static SetupManager.Item Item(string id)
    {
        return SetupManager.items[id];
    }

    static SetupManager.PackItem Stone(int index)
    {
        return SetupManager.data.packItems[index];
    }

    [Fact]
    public void BrowsingCategoriesAndItemsShowsTheItemAndDressesThePlayer()
    {
        Items();
        // The test keeps this reference and reads it after later taps, so it relies on the
        // skeleton updating this same dictionary.
        Dictionary<string, string> look = panel.playerShowcaseAnim.skeleton.attachments;
        Assert.Equal("weaponsS", panel.categoryObjects[0].icon.sprite.name);

        // One step back from the starting fists shows an unowned, level 1 dagger with its buy
        // button. One step forward returns to the fists, which fill the left hand.
        Do("ChangeItem", "-1");
        Assert.Equal("LVL 1 <COLOR=#B84E00FF>Rusty Dagger</COLOR>", panel.itemNameText.text);
        Assert.Equal("A worn blade with a little extra reach.", panel.itemDescriptionText.text);
        Assert.Equal("12", panel.itemStatContainers[0].value.text);
        Assert.True(panel.buyButton.activeSelf && !panel.upgradePanels[0].activeSelf);
        Assert.False(look.ContainsKey("leftHand"));
        Do("ChangeItem", "1");
        Assert.Equal("Fists1", look["leftHand"]);
        Assert.True(panel.playButtons.activeSelf);

        // After switching to category 2, the first category's icon changes from "weaponsS" to
        // "weapons". The bracelet shows one reward-chance stat and a 0.2 multiplier.
        panel.categoryObjects[2].OnClick();
        Do("ChangeItem", "1");
        Assert.Equal("weapons", panel.categoryObjects[0].icon.sprite.name);
        Assert.Equal("rewardChance", panel.itemStatContainers[0].icon.sprite.name);
        Assert.False(panel.itemStatContainers[1].gameObject.activeSelf);
        Assert.Equal("x 0.2", panel.scoreMultiplierText.text);
        Assert.Equal("Bracelet2", look["bracelet"]);

        Do("ChangeCategory", "3");
        Do("ChangeItem", "1");
        Assert.Equal("<COLOR=#B84E00FF>Azure Cape</COLOR>", panel.itemNameText.text);
        Assert.Equal("Cape2", look["cape"]);
        // Category 5 plays a victory pose on track 0 and clears the right-hand attachment.
        Do("ChangeCategory", "5");
        Assert.Equal("VictoryPose1", panel.playerShowcaseAnim.state.tracks[0]);
        Assert.False(look.ContainsKey("rightHand"));
    }

    [Fact]
    public void LockedTierRefusesUntilATierStoneUnlocksIt()
    {
        Items();
        TierButton[] tiers = panel.tierButtons;
        // Tier 1 is still locked, so the upgrade press and the upgrade are both refused: the name
        // stays Bare Fists and the button stays disabled.
        Do("ChangeTier", "1");
        Do("TierUpgradeButtonPressed");
        Do("TierUpgrade");
        Assert.Contains("Bare Fists", panel.itemNameText.text);
        Assert.False(panel.tierUpgradeButton.interactable);
        Assert.True(tiers[0].activeObj.activeSelf && tiers[1].upgradeObj.activeSelf && tiers[2].lockObj.activeSelf);
        Assert.False(tiers[3].gameObject.activeSelf);

        // One stone at index 9 is all the tier upgrade needs here. It is spent by the upgrade,
        // which then shows Iron Knuckles.
        Stone(9).Gain(1);
        Do("TierUpgradeButtonPressed");
        Assert.True(panel.tierUpgradeButton.interactable);
        Assert.Equal("T2 拳头", panel.tierUpgradePopup.title.text);
        Do("TierUpgrade");
        Assert.Contains("Iron Knuckles", panel.itemNameText.text);
        Assert.True(!tiers[0].activeObj.activeSelf && tiers[1].activeObj.activeSelf && tiers[1].text.gameObject.activeSelf);
        Assert.Equal(0, Stone(9).amount);
        // After the unlock, the lock table entry [1, 1] reads true.
        Assert.True(SetupManager.data.itemCategories[0].categoryTierLocks[1, 1]);
    }

    // Each path refused first (souls lacking at full price, else the discount item), then bought.
    [Fact]
    public void BuyingWithSoulsAtFullPriceAndWithEachDiscountItem()
    {
        Items();
        // These four arrays are read together by the index d. For example, d = 2 buys Bracelet2
        // for 56000 souls together with the stone at index 6.
        string[] items = { "Dagger1", "Hat2", "Bracelet2", "Dagger2" };
        int[] paid = { 5000, 51000, 56000, 25000 };
        int[] discounts = { 0, 3, 6, 7 };
        // This stone is for the tier upgrade at d = 3, which reaches Dagger2 in category 0 instead
        // of stepping to a new item.
        Stone(9).Gain(1);
        for (int d = 0; d < 4; d++)
        {
            Do("ChangeCategory", d < 3 ? d.ToString() : "0");
            Do(d < 3 ? "ChangeItem" : "TierUpgrade", d < 3 ? new string[] { "1" } : new string[0]);
            // When d is 0, no souls are given, so the full-price buy lacks souls. For any other d,
            // the full price is given but the discount stone is still missing.
            Reward("0", d == 0 ? 0 : paid[d]);
            Do("OpenBuyPopup");
            Assert.False(panel.buyPopup.buttons[d].interactable);
            Assert.Equal(ToolManager.instance.SetNumberFormat(paid[d]), panel.buyPopup.amounts[d].text);
            Do("BuyWithSoul", d.ToString());
            // A refused buy leaves the purchase state unchanged and the souls unspent, so their
            // sum still equals what was granted.
            Assert.Equal(d == 0 ? 0 : paid[d], Souls() + Item(items[d]).purchaseState);

            // For the second try, d = 0 gets the full price in souls. Each other d gets its
            // discount stone, and the souls from the first try are enough.
            Reward("0", d == 0 ? paid[0] : 0);
            Stone(discounts[d]).Gain(d == 0 ? 0 : 1);
            Do("BuyWithSoul", d.ToString());
            Assert.Equal(0, Souls());
            Assert.Equal(0, Stone(discounts[d]).amount);
            // A successful buy equips the item in its category: category d for the first three,
            // and category 0 for the tier-2 dagger.
            Assert.Equal(Item(items[d]), SetupManager.data.itemCategories[d < 3 ? d : 0].equippedItem);
            Assert.True(panel.playButtons.activeSelf && !panel.buyButton.activeSelf);
        }
        Assert.Equal("Buy a tier 2 weapon.", AchievementManager.instance.descriptionText.text);
    }

    [Fact]
    public void BuyingWithJadesThenEquippingAnotherItem()
    {
        Items();
        // 149 jades is one short of the cape's price of 150, so the first BuyWithJade only opens
        // the jade popup with a disabled buy button.
        Reward("1", 149);
        Do("ChangeCategory", "3");
        Do("ChangeItem", "1");
        Do("OpenBuyPopup");
        Do("BuyWithJade");
        Assert.True(panel.buyWithJadePopup.isOpen && !panel.jadeBuyButton.interactable && Item("Cape2").purchaseState == 0);
        Assert.Equal("150", panel.jadePopupPriceAmount.text);

        Reward("1", 1);
        Do("BuyWithJade");
        Assert.Equal(0, (int)EconomyManager.GetInstance().jades);
        Assert.Equal(Item("Cape2"), SetupManager.data.itemCategories[3].equippedItem);

        // Cape1 is owned but not equipped, so the equip button shows. Equipping it replaces Cape2
        // in category 3.
        Do("ChangeItem", "-1");
        Assert.True(panel.equipButton.activeSelf);
        Do("EquipItem");
        Assert.Equal("Cape1", (string)SetupManager.data.itemCategories[3].equippedItemId);
        Assert.True(panel.playButtons.activeSelf && !panel.equipButton.activeSelf);
    }

    // Souls to level 3, then a stone a level, each refused first; level 4 unlocks the next tier.
    [Fact]
    public void UpgradingWithSoulsThenEachStoneUpToTheMaxLevel()
    {
        Items();
        // With no souls, this first upgrade is refused. The 18000 souls then pay for exactly two
        // upgrades, from level 1 to level 3, which leaves 0 souls.
        Do("UpgradeItem", "0");
        Reward("0", 18000);
        Do("UpgradeItem", "0");
        Do("UpgradeItem", "0");
        Assert.Equal(0, Souls());
        // These are the stone indexes used at levels 3, 4 and 5. Each stone is gained only after a
        // refused try, so the level stays at 3 + s until it is spent.
        int[] stones = { 5, 8, 10 };
        for (int s = 0; s < 3; s++)
        {
            Do("UpgradeButtonPressed");
            // The popup shows buttons 0 and 1 only at the first stone step and button 2 only at
            // the second, while button s + 1 is disabled until its stone exists.
            Assert.Equal(s == 0, panel.upgradePopup.buttons[0].gameObject.activeSelf && panel.upgradePopup.buttons[1].gameObject.activeSelf);
            Assert.Equal(s == 1, panel.upgradePopup.buttons[2].gameObject.activeSelf);
            Assert.False(panel.upgradePopup.buttons[s + 1].interactable);
            Do("UpgradeItem", (s + 1).ToString());
            Assert.Equal(3 + s, (int)Item("Fists1").level);
            Stone(stones[s]).Gain(1);
            Do("UpgradeItem", (s + 1).ToString());
            Assert.Equal(0, Stone(stones[s]).amount);
        }
        Assert.Equal("LVL 6 <COLOR=#B84E00FF>Bare Fists</COLOR>", panel.itemNameText.text);
        Assert.Equal("20", panel.itemStatContainers[0].value.text);
        Assert.Equal("x 1.5", panel.scoreMultiplierText.text);
        Assert.True(panel.upgradePanels[2].activeSelf && !panel.upgradePanels[1].activeSelf);
        Assert.Equal("Masterwork", AchievementManager.instance.titleText.text);
        // Reaching the top level clears lock entry [0, 1] and shows tier 1's text, while tier 2
        // offers its upgrade.
        Assert.False(SetupManager.data.itemCategories[0].categoryTierLocks[0, 1]);
        Assert.True(panel.tierButtons[1].text.gameObject.activeSelf && panel.tierButtons[2].upgradeObj.activeSelf);
    }

    [Fact]
    public void UpgradePriceGrowsWithLevelAndTierAndStopsAtLevelFour()
    {
        Items();
        // Clearing this lock entry lets the test move to tier 1 without buying it.
        SetupManager.data.itemCategories[0].categoryTierLocks[0, 1] = false;
        Do("ChangeTier", "1");
        Item("Fists2").level = 3;
        // At tier 1 and level 3 the expected price is 40000 + 3 * 4 * 6000 = 112000.
        Assert.Equal(40000 + 3 * 4 * 6000, panel.GetUpgradePrice());

        Do("ChangeCategory", "1");
        Item("Hat1").level = 3;
        Assert.Equal(300000, panel.GetUpgradePrice());
        Item("Hat1").level = 4;
        // The same hat costs 300000 at level 3 and 0 at level 4.
        Assert.Equal(0, panel.GetUpgradePrice());
    }

    [Fact]
    public void StatButtonOpensItsDescriptionAndRankingsSignsIn()
    {
        Items();
        World.Tap("Stat1", "OnButtonClick");
        StatDescriptionPopup popup = World.Find<StatDescriptionPopup>("StatDescriptionPopup");
        Assert.True(popup.isOpen && popup.title.text == "Speed");
        Assert.Equal("How quickly you strike.", popup.description.text);

        // With "true", the rankings tap signs in as player1 and, after two frames, reaches scene
        // 6.
        Do("RankingsClicked", "true");
        World.Frames(2);
        Assert.Equal("player1", (string)SetupManager.socialId);
        Assert.Equal(6, Engine.sceneIndex);
    }
}
