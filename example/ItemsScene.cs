/*
 * Builds the items screen around one ItemsPanel. It adds four tier buttons, item texts and action
 * buttons, and three stat slots sharing one description popup. It also adds a dressed player
 * showcase, jade and tier popups, two four-button buy popups, a hidden loading object and a hidden
 * category button stored on the panel. Labelled adds a container with a text label, and BuyPopup
 * adds a popup with four buttons and their amount texts.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Returns the container, not the label; the label sits on a child named "Text". For example,
    /// Labelled("Lock", tier, "locked") gives Lock/Text reading "locked".
    /// </summary>
    static GameObject Labelled(string name, GameObject parent, string label)
    {
        GameObject go = Obj(name, parent);
        Text("Text", go, label);
        return go;
    }

    static BuyPopup BuyPopup(string name, string[] buttons, string amount)
    {
        BuyPopup popup = Popup<BuyPopup>(name);
        popup.buttons = new Button[4];
        popup.amounts = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            // buttons must hold at least four names. buttons[i] and amounts[i] stay paired by
            // index.
            popup.buttons[i] = Add<Button>(buttons[i], popup.gameObject);
            // The first button's amount text is blank and the other three get amount. The upgrade
            // popup therefore shows "x1" on its three stone buttons, while the buy popup passes ""
            // and shows nothing.
            popup.amounts[i] = Text("Amount", popup.buttons[i].gameObject, i == 0 ? "" : amount);
        }
        return popup;
    }

    // 2: the items screen.
    public static void Items()
    {
        ItemsPanel panel = Add<ItemsPanel>("ItemsPanel");
        GameObject items = panel.gameObject;
        panel.tierButtons = new TierButton[4];
        for (int i = 0; i < 4; i++)
        {
            TierButton tier = Add<TierButton>("Tier" + (i + 1), items);
            tier.text = Text("Text", tier.gameObject, "T" + (i + 1));
            tier.lockObj = Labelled("Lock", tier.gameObject, "locked");
            tier.upgradeObj = Labelled("Unlock", tier.gameObject, "unlock");
            tier.activeObj = Labelled("Active", tier.gameObject, "selected");
            panel.tierButtons[i] = tier;
        }
        panel.itemNameText = Text("ItemName", items);
        panel.itemDescriptionText = Text("ItemDescription", items);
        panel.scoreMultiplierText = Text("Multiplier", items);
        panel.equipButton = Labelled("EquipButton", items, "Equip");
        panel.playButtons = Labelled("PlayButtons", items, "Play");
        panel.buyButton = Labelled("BuyButton", items, "Buy");
        GameObject upgrade = Obj("UpgradePanel", items);
        // Index 0 is the UpgradePanel itself; indexes 1 and 2 are its Upgrade and Max level
        // children.
        panel.upgradePanels = new GameObject[] { upgrade, Labelled("UpgradeButton", upgrade, "Upgrade"), Labelled("MaxLevel", upgrade, "Max level") };

        StatDescriptionPopup statPopup = Popup<StatDescriptionPopup>("StatDescriptionPopup");
        panel.itemStatContainers = new ItemStat[3];
        for (int i = 0; i < 3; i++)
        {
            ItemStat stat = Add<ItemStat>("Stat" + i, items);
            stat.gameObject.AddComponent<Button>();
            stat.icon = Add<Image>("Icon", stat.gameObject);
            stat.value = Text("Value", stat.gameObject);
            // All three stats share the same description popup, and each gets a Button component.
            stat.pop = statPopup;
            panel.itemStatContainers[i] = stat;
        }

        panel.playerDresser = Add<Dresser>("Player", items);
        panel.playerShowcaseAnim = panel.playerDresser.gameObject.AddComponent<SkeletonAnimation>();
        panel.playerDresser.skeletonAnimation = panel.playerShowcaseAnim;
        panel.playerDresser.gameObject.AddComponent<Text>();

        panel.buyWithJadePopup = Popup<PopUp>("BuyWithJadePopup");
        panel.jadePopupPriceAmount = Text("Price", panel.buyWithJadePopup.gameObject);
        panel.jadeBuyButton = Add<Button>("JadeBuyButton", panel.buyWithJadePopup.gameObject);
        panel.tierUpgradePopup = Popup<PopUp>("TierUpgradePopup");
        panel.tierUpgradeButton = Add<Button>("TierUpgradeButton", panel.tierUpgradePopup.gameObject);
        panel.buyPopup = BuyPopup("BuyPopup", new string[] { "Souls", "Discount15", "Discount30", "Discount50" }, "");
        panel.upgradePopup = BuyPopup("UpgradePopup", new string[] { "Souls", "UpgradeStone", "GreaterUpgradeStone", "SupremeUpgradeStone" }, "x1");

        panel.loadingObject = Obj("LoadingObject");
        panel.loadingObject.AddComponent<LoadingObject>();
        panel.loadingObject.SetActive(false);

        CategoryButton category = Add<CategoryButton>("CategoryButton", Obj("CategoryRow", items));
        category.icon = Add<Image>("Icon", category.gameObject);
        category.bg = Add<Image>("Bg", category.gameObject);
        category.normalBg = Sprite("CategoryBg");
        category.activatedBg = Sprite("CategoryBgActive");
        category.panel = panel;
        // The category button is hidden and stored in categoryButtonPrefab. Its panel is set, so
        // OnClick reaches ChangeCategory; its id stays at the default 0.
        category.gameObject.SetActive(false);
        panel.categoryButtonPrefab = category;

        RewardPopup();
        // JadesText gets a Text component on its own object.
        Add<JadesText>("JadesText").gameObject.AddComponent<Text>();
    }
}
