/*
 * Runs an item inventory screen: it builds one button per category from
 * SetupManager.data.itemCategories, and the selected item is always read as
 * categories[currentCategoryId].tier[currentTier][currentItemId]. ChangeCategory, ChangeItem and
 * ChangeTier move these three indices and all end in UpdateItem, which refreshes the buy, equip
 * and play buttons, the upgrade panels, the texts, the showcase dresser, the stats and the tier
 * buttons. Buying and upgrading spend souls or jades through EconomyManager, or use up pack items,
 * and then re-equip and refresh. Initialize runs 0.1 s after Start, and the handlers need it to
 * have run first because categories stays null until then.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Spine.Unity;

public class ItemsPanel : MonoBehaviour
{
    /// <summary>
    /// One button per tier. UpdateTierButtons shows only as many as the category's numberOfTiers,
    /// and only when that is above one. ChangeTier expects at least four entries.
    /// </summary>
    public TierButton[] tierButtons;

    public Text itemNameText;
    public Text itemDescriptionText;

    public GameObject equipButton;
    public GameObject playButtons;
    public GameObject buyButton;
    /// <summary>
    /// Index 0 is the whole upgrade area. Index 1 is shown while the item is below its max level,
    /// and index 2 once it reaches it (see UpdateUpgradeButtons).
    /// </summary>
    public GameObject[] upgradePanels;

    public ItemStat[] itemStatContainers;
    public Text scoreMultiplierText;

    public Dresser playerDresser;

    /// <summary>
    /// Filled by UpdateCategoryButtons in the same order as categories, so a button's list index
    /// equals its category index.
    /// </summary>
    public List<CategoryButton> categoryObjects;

    public PopUp buyWithJadePopup;
    public PopUp tierUpgradePopup;

    public BuyPopup buyPopup;
    public BuyPopup upgradePopup;

    public Text jadePopupPriceAmount;

    public Button jadeBuyButton;
    public Button tierUpgradeButton;

    public GameObject loadingObject;

    /// <summary>
    /// Assigned in Initialize; null before that.
    /// </summary>
    private List<SetupManager.ItemCategory> categories;

    public SkeletonAnimation playerShowcaseAnim;

    public CategoryButton categoryButtonPrefab;

    /// <summary>
    /// Together with currentTier and currentItemId this picks the selected item. Every method
    /// indexes through all three, so they must stay in range for the current category and tier.
    /// </summary>
    private int currentCategoryId = 0;
    private int currentItemId = 0;
    private int currentTier = 0;
    /// <summary>
    /// Copy of the selected item's purchaseState taken in UpdateItem; 0 means not bought, as
    /// UpdateItemButtons reads it.
    /// </summary>
    private int currentItemState = 0;

    /// <summary>
    /// Nothing in this class changes it, so ChangeCategory dresses the player rather than
    /// undressing.
    /// </summary>
    bool itemsToggled = true;

    void Start()
    {
        // Replaces any list assigned in the inspector before the category buttons are
        // instantiated.
        categoryObjects = new List<CategoryButton>();

        // Invoked by name after 0.1 s, so renaming Initialize would stop it from running without a
        // compile error.
        Invoke("Initialize", 0.1f);

        // Startup data is only requested once a social id is known; SetupManager.OnPlayerData
        // handles the reply.
        if (SetupManager.socialId != null)
        {
            HttpManager.instance.GetStartupData(SetupManager.OnPlayerData);
        }
    }

	void Initialize()
    {
        categories = SetupManager.data.itemCategories;

        // The buttons must exist before ChangeCategory(0), which indexes categoryObjects by the
        // current and new category ids.
        UpdateCategoryButtons();

        ChangeCategory(0);
        UpdateTierButtons();
    }

    public void Dress()
    {
        playerDresser.DressAll();
    }

    /// <summary>
    /// Slot i is shown only when the current category has a stat i, and its icon is loaded from
    /// Resources by that stat's id. Extra slots are hidden.
    /// </summary>
    void UpdateStatBar()
    {
        for (int i = 0; i < itemStatContainers.Length; i++)
        {
            if (categories[currentCategoryId].stats != null && i < categories[currentCategoryId].stats.Count)
            {
                itemStatContainers[i].gameObject.SetActive(true);
                itemStatContainers[i].id = categories[currentCategoryId].stats[i];
                itemStatContainers[i].icon.sprite = Resources.Load<Sprite>("Graphics/Menu/StatIcons/" + categories[currentCategoryId].stats[i]);
                itemStatContainers[i].icon.SetNativeSize();
            }
            else
            {
                itemStatContainers[i].gameObject.SetActive(false);
            }
        }
    }

    void UpdateStats()
    {
        SetupManager.Item item = categories[currentCategoryId].tier[currentTier][currentItemId];

        if (categories[currentCategoryId].stats != null)
        {
            // Expects at least as many containers as the category has stats; the values come from
            // item.GetStat by slot index.
            for (int i = 0; i < categories[currentCategoryId].stats.Count; i++)
            {
                itemStatContainers[i].value.text = item.GetStat(i).ToString();
            }
        }

        scoreMultiplierText.text = "x " +  item.GetMultiplier();
    }

    /// <summary>
    /// A tier counts as open if it is not locked for the item's subCategory, or if the item at the
    /// same position one tier lower is above level 3. In that second case UnlockTier is called on
    /// the selected item. The first tier that is still closed shows the upgrade control, and later
    /// ones show a lock. Example: with three tiers, tier 1 locked and tier 0's item at level 2, the
    /// buttons show text, upgrade, lock.
    /// </summary>
    void UpdateTierButtons()
    {
        // Makes sure only the first closed tier gets the upgrade control.
        bool previousLocked = false;

        for (int i = 0; i < tierButtons.Length; i++)
        {
            // Categories with zero or one tier hide every tier button. Otherwise buttons past
            // numberOfTiers are hidden.
            if (categories[currentCategoryId].numberOfTiers > 1 && categories[currentCategoryId].numberOfTiers > i)
            {
                SetupManager.Item item = categories[currentCategoryId].tier[currentTier][currentItemId];

                if (!categories[currentCategoryId].categoryTierLocks[item.subCategory, i])
                {
                    tierButtons[i].text.gameObject.SetActive(true);
                    tierButtons[i].lockObj.gameObject.SetActive(false);
                    tierButtons[i].upgradeObj.SetActive(false);
                }
                else if(i > 0 && (int)categories[currentCategoryId].tier[i - 1][currentItemId].level > 3)
                {
                    item.UnlockTier();
                    tierButtons[i].text.gameObject.SetActive(true);
                    tierButtons[i].lockObj.SetActive(false);
                    tierButtons[i].upgradeObj.SetActive(false);
                }
                else if (!previousLocked)
                {
                    previousLocked = true;
                    tierButtons[i].text.gameObject.SetActive(false);
                    tierButtons[i].lockObj.SetActive(false);
                    tierButtons[i].upgradeObj.SetActive(true);
                }
                else
                {
                    tierButtons[i].text.gameObject.SetActive(false);
                    tierButtons[i].lockObj.SetActive(true);
                    tierButtons[i].upgradeObj.SetActive(false);
                }

                tierButtons[i].gameObject.SetActive(true);
            }
            else
            {
                tierButtons[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clones the prefab once per category under the prefab's own parent and gives each clone its
    /// index as id. Each clone gets a normal icon named after the category id and an activated icon
    /// with an "S" suffix.
    /// </summary>
    void UpdateCategoryButtons()
    {
        for (int i = 0; i < categories.Count; ++i)
        {
            CategoryButton obj = Instantiate(categoryButtonPrefab);
            obj.transform.SetParent(categoryButtonPrefab.transform.parent);
            obj.id = i;
            obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            obj.transform.localPosition = Vector3.zero;

            obj.normalIcon = Resources.Load<Sprite>("Graphics/Menu/InventoryCategories/" + categories[i].id);
            obj.activatedIcon = Resources.Load<Sprite>("Graphics/Menu/InventoryCategories/" + categories[i].id + "S");
            obj.icon.sprite = obj.normalIcon;
            obj.icon.SetNativeSize();

            categoryObjects.Add(obj);
            obj.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Category 5 is special: it skips the idle reset and hides the weapon, and UpdateItem later
    /// plays the item's id as an animation. The old category button is put back to its normal
    /// sprites before currentCategoryId changes, and the new one gets its activated sprites.
    /// </summary>
    public void ChangeCategory(int categoryId)
    {
        if (categoryId != 5)
        {
            playerShowcaseAnim.state.ClearTracks();
            playerShowcaseAnim.state.SetAnimation(0, "GeneralIdle", true);

            playerDresser.SetWeaponVisible(true);
        }
        else
            playerDresser.SetWeaponVisible(false);

        categoryObjects[currentCategoryId].bg.sprite = categoryObjects[currentCategoryId].normalBg;
        categoryObjects[currentCategoryId].icon.sprite = categoryObjects[currentCategoryId].normalIcon;

        currentCategoryId = categoryId;

        categoryObjects[currentCategoryId].bg.sprite = categoryObjects[currentCategoryId].activatedBg;
        categoryObjects[currentCategoryId].icon.sprite = categoryObjects[currentCategoryId].activatedIcon;

        // Dresses the whole figure again, so the preview left by the previous category is replaced
        // by the equipped outfit.
        if (categoryId >= 0)
        {
            if (itemsToggled)
                Dress();
            else
                playerDresser.UndressAll();
        }

        // If the equipped item is not found, the selection falls back to tier 0, item 0. If it
        // appears more than once, the last tier that holds it wins.
        currentTier = 0;
        currentItemId = 0;
        for (int i = 0; i < categories[currentCategoryId].tier.Count; i++)
        {
            for (int j = 0; j < categories[currentCategoryId].tier[i].Count; j++)
            {
                if (categories[currentCategoryId].tier[i][j].id == categories[currentCategoryId].equippedItemId)
                {
                    currentTier = i;
                }
            }
        }

        // ChangeTier runs while currentItemId is still 0, so it checks the locks against the first
        // item's subCategory. currentTier already holds the found tier whether or not ChangeTier
        // accepts it.
        if (categories[currentCategoryId].numberOfTiers > 1)
            ChangeTier(currentTier);

        // Finds the equipped item's position inside the chosen tier so that the preview opens on
        // it.
        for (int k = 0; k < categories[currentCategoryId].tier[currentTier].Count; k++)
        {
            if (categories[currentCategoryId].tier[currentTier][k].id == categories[currentCategoryId].equippedItemId)
            {
                currentItemId = k;
            }
        }

        UpdateStatBar();
        UpdateItem();
    }

    /// <summary>
    /// side steps the selection and wraps around at both ends. Example: with 5 items, index 4 plus
    /// 1 gives 0, and index 0 minus 1 gives 4.
    /// </summary>
    public void ChangeItem(int side)
    {
        Debug.Log("====>广告6");

        #region 广告
        // When the stored GAMETYPE is "AD" and PHONE is not the excluded value, picks the format
        // string "native" or "interstitial" from the PHONE preference. It then calls a static Java
        // method with that string and the number 6.
        if (PlayerPrefs.GetString("GAMETYPE") == "AD" && PlayerPrefs.GetString("PHONE") != "233")
        {
            string adString = "native";
            if (PlayerPrefs.GetString("PHONE") == "OPPO")
            {
                adString = "native";
            }
            else if (PlayerPrefs.GetString("PHONE") == "VIVO" || PlayerPrefs.GetString("PHONE") == "XIAOMI")
            {
                adString = "interstitial";
            }

            AndroidJavaClass jc = new AndroidJavaClass("edu.Ka");//获取对应java类  
            jc.CallStatic("showKds", new object[2] { adString, 6 });
            jc.Dispose();
        }
        #endregion


        int itemListCount = categories[currentCategoryId].tier[currentTier].Count;

        currentItemId += side;

        if (currentItemId < 0)
        {
            currentItemId = itemListCount - 1;
        }
        else if (currentItemId > itemListCount - 1)
        {
            currentItemId = 0;
        }
        
        SetupManager.Item item = categories[currentCategoryId].tier[currentTier][currentItemId];

        // Moves to the tier where tier[i][item.subCategory] is the equipped item. It falls back to
        // tier 0 if the tier below the item's tier is still locked and the same position there is
        // under level 4.
        if (categories[currentCategoryId].numberOfTiers > 1)
        {
            for (int i = 0; i < categories[currentCategoryId].numberOfTiers; i++)
            {
                if (categories[currentCategoryId].equippedItemId == categories[currentCategoryId].tier[i][item.subCategory].id)
                {
                    ChangeTier(i);
                }
            }

            if (currentTier > 0)
            {
                if (categories[currentCategoryId].categoryTierLocks[item.subCategory, item.tier - 1]
                && (int)categories[currentCategoryId].tier[currentTier - 1][currentItemId].level < 4)
                {
                    ChangeTier(0);
                }
            }
        }

        UpdateItem();
    }

	/// <summary>
	/// Refreshes everything shown for the selected item. The title gets a translated level prefix
	/// only when maxLevel is above 1, e.g. "LVL" + "3" + a space before the colored name. Items
	/// with categoryIndex above 2 also get a colored note that they can drop from packs.
	/// </summary>
	public void UpdateItem()
    {
        SetupManager.Item item = categories[currentCategoryId].tier[currentTier][currentItemId];

        currentItemState = item.purchaseState;

        UpdateItemButtons(currentItemState);

        itemNameText.text = Translator.TranslateText(item.id + "Name");
        
        if (item.maxLevel > 1)
        {
            itemNameText.text = Translator.TranslateText("LVL") + item.level + " <COLOR=#B84E00FF>" + itemNameText.text
            + "</COLOR>";
        }
        else
            itemNameText.text = "<COLOR=#B84E00FF>" + itemNameText.text + "</COLOR>";

        itemDescriptionText.text = Translator.TranslateText(item.id + "Description");
        if (item.categoryIndex > 2)
            itemDescriptionText.text += "\n<COLOR=#B84E00FF>" + Translator.TranslateText("ChanceToDropFromPacks") + "</COLOR>";

        // Categories 0 to 2 clear only their own slot (weapon, hat or bracelet) and then dress the
        // item into each of its wieldSlots. Categories 3 and 4 toggle the cloak or skin, and
        // category 5 plays the item id as the showcase animation.
        if (currentCategoryId == 0 || currentCategoryId == 1 || currentCategoryId == 2)
        {
            if (currentCategoryId == 0)
            {
                playerDresser.UndressWeapon();
            }
            else if (currentCategoryId == 1)
            {
                playerDresser.UndressHat();
            }
            else if (currentCategoryId == 2)
            {
                playerDresser.UndressBracelet();
            }

            if (item.wieldSlots != null)
            {
                for (int i = 0; i < item.wieldSlots.Count; i++)
                {
                    playerDresser.DressItem(item.wieldSlots[i], item.id, -1);
                }
            }
        }
        else if (currentCategoryId == 3)
        {
            playerDresser.ToggleCloak(true, item);
        }
        else if (currentCategoryId == 4)
        {
            playerDresser.ToggleSkin(true, item);
        }
        else if (currentCategoryId == 5)
        {
            playerDresser.UndressWeapon();
            playerShowcaseAnim.state.SetAnimation(0, categories[currentCategoryId].tier[currentTier][currentItemId].id, true);
        }

        UpdateStats();
        UpdateTierButtons();
    }

    /// <summary>
    /// First deselects tier buttons 0 to 3. It accepts newTier when that tier is unlocked for the
    /// item's subCategory, or when the same position one tier lower is above level 3. Otherwise
    /// currentTier stays the same and its button is selected again.
    /// </summary>
    public void ChangeTier(int newTier)
    {
        for (int i = 0; i < 4; i++)
        {
            tierButtons[i].Activate(false);
        }

        SetupManager.Item item = categories[currentCategoryId].tier[currentTier][currentItemId];

        if (!categories[currentCategoryId].categoryTierLocks[item.subCategory, newTier])
        {
            currentTier = newTier;
            UpdateItem();
        }
        else if (newTier > 0 && (int)categories[currentCategoryId].tier[newTier - 1][currentItemId].level > 3)
        {
            currentTier = newTier;
            UpdateItem();
        }

        tierButtons[currentTier].Activate(true);
    }

    /// <summary>
    /// Exactly one of buy, play or equip is shown: buy for state 0, play when the selected item is
    /// the equipped one, and equip otherwise. Callers pass 1 after buying or equipping so the owned
    /// branch is taken.
    /// </summary>
    public void UpdateItemButtons(int state)
    {
        UpdateUpgradeButtons(state);

        buyButton.SetActive(false);
        playButtons.SetActive(false);
        equipButton.SetActive(false);

        if (state == 0)
        {
            buyButton.SetActive(true);
        }
        else if (categories[currentCategoryId].equippedItemId == categories[currentCategoryId].tier[currentTier][currentItemId].id)
        {
            playButtons.SetActive(true);
        }
        else
        {
            equipButton.SetActive(true);
        }
    }

    public void UpdateUpgradeButtons(int state)
    {
        SetupManager.Item item = categories[currentCategoryId].tier[currentTier][currentItemId];

        // Upgrades are hidden for items not yet bought and for items with a single level.
        if (state == 0 || item.maxLevel <= 1)
        {
            upgradePanels[0].SetActive(false);
        }
        else
        {
            int currentLevel = item.level;
            if (currentLevel == item.maxLevel)
            {
                upgradePanels[1].SetActive(false);
                upgradePanels[2].SetActive(true);
            }
            else
            {
                upgradePanels[1].SetActive(true);
                upgradePanels[2].SetActive(false);
            }
            upgradePanels[0].SetActive(true);
        }
    }

    /// <summary>
    /// Passing 1 skips the buy button. Whether play or equip then shows depends on equippedItemId
    /// after Equip.
    /// </summary>
    public void EquipItem()
    {
        categories[currentCategoryId].tier[currentTier][currentItemId].Equip();
        UpdateItemButtons(1);
    }

    /// <summary>
    /// Charges nothing itself; BuyWithSoul and BuyWithJade only call it after a successful payment.
    /// </summary>
    public void BuyItem()
    {
        categories[currentCategoryId].tier[currentTier][currentItemId].Buy();
        categories[currentCategoryId].tier[currentTier][currentItemId].Equip();
        UpdateItemButtons(1);
    }

    public void OpenBuyPopup()
    {
        // Items with a jade price of 0 are bought with souls.
        if (categories[currentCategoryId].tier[currentTier][currentItemId].jadePrice == 0)
        {
            OpenBuyWithSoulPopup();
        }
        else
        {
            OpenBuyWithJadePopup();
        }
    }

    #region SOUL

    /// <summary>
    /// Offers four options: full price, and 85%, 70% or 50% of the price, each discount needing
    /// packItems 3, 6 or 7. The int cast drops the fraction, e.g. price 999 gives 849, 699 and 499.
    /// Button indices must match the cases in BuyWithSoul.
    /// </summary>
    public void OpenBuyWithSoulPopup()
    {
        int priceAmount = GetSoulPrice();

        buyPopup.title.text = Translator.TranslateText(categories[currentCategoryId].tier[currentTier][currentItemId].id + "Name");

        buyPopup.buttons[0].interactable =
            priceAmount <= (int)EconomyManager.GetInstance().souls;

        buyPopup.buttons[1].interactable =
            (int)EconomyManager.GetInstance().souls >= (int)(priceAmount * .85f)
            && SetupManager.data.packItems[3].amount > 0;

        buyPopup.buttons[2].interactable =
            (int)EconomyManager.GetInstance().souls >= (int)(priceAmount * .7f)
            && SetupManager.data.packItems[6].amount > 0;
        buyPopup.buttons[3].interactable =
            (int)EconomyManager.GetInstance().souls >= (int)(priceAmount * .5f)
            && SetupManager.data.packItems[7].amount > 0;

        buyPopup.amounts[0].text = ToolManager.instance.SetNumberFormat(priceAmount);
        buyPopup.amounts[1].text = ToolManager.instance.SetNumberFormat((int)(priceAmount * .85f));
        buyPopup.amounts[2].text = ToolManager.instance.SetNumberFormat((int)(priceAmount * .7f));
        buyPopup.amounts[3].text = ToolManager.instance.SetNumberFormat((int)(priceAmount * .5f));

        buyPopup.Open();
    }

    public void OpenUpgradePopup()
    {
        int priceAmount = GetUpgradePrice();

        SetupManager.Item item = categories[currentCategoryId].tier[currentTier][currentItemId];

        upgradePopup.title.text = Translator.TranslateText(item.id + "Name");

        // Button 0 pays souls and is shown only when GetUpgradePrice is above 0. Buttons 1, 2 and
        // 3 use packs 5, 8 and 10 for levels below 4, level 4 and level 5. These indices match the
        // types in UpgradeItem.
        upgradePopup.buttons[0].gameObject.SetActive(priceAmount > 0);
        upgradePopup.buttons[1].gameObject.SetActive((int)item.level < 4);
        upgradePopup.buttons[2].gameObject.SetActive((int)item.level == 4);
        upgradePopup.buttons[3].gameObject.SetActive((int)item.level == 5);

        upgradePopup.buttons[0].interactable =
            priceAmount <= (int)EconomyManager.GetInstance().souls;

        upgradePopup.buttons[1].interactable =
            SetupManager.data.packItems[5].amount > 0;

        upgradePopup.buttons[2].interactable =
            SetupManager.data.packItems[8].amount > 0;

        upgradePopup.buttons[3].interactable =
            SetupManager.data.packItems[10].amount > 0;

        upgradePopup.amounts[0].text = ToolManager.instance.SetNumberFormat(priceAmount);

        upgradePopup.Open();
    }

    #endregion

    #region JADE

    public void OpenBuyWithJadePopup()
    {
        int priceAmount = GetJadePrice();

        jadeBuyButton.interactable =
            priceAmount <= (int)EconomyManager.GetInstance().jades;

        jadePopupPriceAmount.text = priceAmount.ToString();

        buyWithJadePopup.Open();
    }

    #endregion

    #region BUYING_UPGRADING

    #region BUY
    /// <summary>
    /// discountNo matches the popup button index and applies the same factors, so the charge equals
    /// the amount shown. The pack count is checked before paying, but the pack is used only after
    /// the payment succeeds. Any other value does nothing.
    /// </summary>
    public void BuyWithSoul(int discountNo)
    {
        switch (discountNo)
        {
            case 0:
                if (EconomyManager.GetInstance().TryBuyWithSoul(GetSoulPrice()))
                {
                    BuyItem();
                }
                break;

            case 1:
                if (SetupManager.data.packItems[3].amount > 0 && EconomyManager.GetInstance().TryBuyWithSoul((int)(GetSoulPrice() * .85f)))
                {
                    BuyItem();
                    SetupManager.data.packItems[3].Use(1);
                }
                break;
            case 2:
                if (SetupManager.data.packItems[6].amount > 0 && EconomyManager.GetInstance().TryBuyWithSoul((int)(GetSoulPrice() * .7f)))
                {
                    BuyItem();
                    SetupManager.data.packItems[6].Use(1);
                }
                break;
            case 3:
                if (SetupManager.data.packItems[7].amount > 0 && EconomyManager.GetInstance().TryBuyWithSoul((int)(GetSoulPrice() * .5f)))
                {
                    BuyItem();
                    SetupManager.data.packItems[7].Use(1);
                }
                break;
        }
    }

    public void BuyWithJade()
    {
        int price = GetJadePrice();

        if (EconomyManager.GetInstance().TryBuyWithJade(price))
        {
            BuyItem();
        }
    }

    #endregion

    #region GET_PRICE
    public int GetSoulPrice()
    {
        SetupManager.Item item = categories[currentCategoryId].tier[currentTier][currentItemId];

        return item.coinPrice;
    }

    public int GetJadePrice()
    {
        SetupManager.Item item = categories[currentCategoryId].tier[currentTier][currentItemId];

        return item.jadePrice;
    }

    /// <summary>
    /// Only levels below 4 have a soul price. For categoryIndex 0 it is coinPrice + level × tier ×
    /// tier × 6000: coinPrice 5000, level 2 and tier 3 give 5000 + 108000 = 113000. For
    /// categoryIndex 1 or 2 it is 100000 × level. Everything else returns 0, which hides the soul
    /// upgrade button.
    /// </summary>
    public int GetUpgradePrice()
    {
        SetupManager.Item item = categories[currentCategoryId].tier[currentTier][currentItemId];

        if ((int)item.level < 4)
        {
            if (item.categoryIndex == 0)
            {
                return item.coinPrice + (((int)item.level * item.tier * item.tier) * 6000);
            }
            else if (item.categoryIndex == 1)
            {
                return 100000 * (int)item.level;
            }
            else if (item.categoryIndex == 2)
            {
                return 100000 * (int)item.level;
            }
        }

        return 0;
    }

    #endregion

    #region UPGRADE

    /// <summary>
    /// type matches the upgrade popup buttons. Type 0 pays the soul price, and types 1 to 3 each
    /// use one of pack 5, 8 or 10. Only a successful payment or pack use upgrades and equips the
    /// item and then refreshes the panel.
    /// </summary>
    public void UpgradeItem(int type)
    {
        SetupManager.Item item = categories[currentCategoryId].tier[currentTier][currentItemId];

        bool updated = false;

        switch (type)
        {
            case 0:
                if (EconomyManager.GetInstance().TryBuyWithSoul(GetUpgradePrice()))
                {
                    updated = true;
                }
                break;

            case 1:
                if (SetupManager.data.packItems[5].amount > 0)
                {
                    updated = true;
                    SetupManager.data.packItems[5].Use(1);
                }
                break;
            case 2:
                if (SetupManager.data.packItems[8].amount > 0)
                {
                    updated = true;
                    SetupManager.data.packItems[8].Use(1);
                }
                break;
            case 3:
                if (SetupManager.data.packItems[10].amount > 0)
                {
                    updated = true;
                    SetupManager.data.packItems[10].Use(1);
                }
                break;
        }

        if (updated)
        {
            item.Upgrade();
            item.Equip();
            UpdateItem();
            UpdateUpgradeButtons(1);
            UpdateTierButtons();
        }
    }

    /// <summary>
    /// Uses up one pack 9 and jumps to the item's locked tier. UnlockTier runs before ChangeTier,
    /// which rejects tiers still marked locked in categoryTierLocks. currentTier is set first, so
    /// ChangeTier reads the item from the new tier.
    /// </summary>
    public void TierUpgrade()
    {
        SetupManager.Item item = categories[currentCategoryId].tier[currentTier][currentItemId];

        if (SetupManager.data.packItems[9].amount > 0)
        {
            SetupManager.data.packItems[9].Use(1);
            currentTier = item.GetLockedTier();
            item.UnlockTier();
            UpdateTierButtons();
            ChangeTier(currentTier);
        }
    }

    #endregion

    public void OpenTierUpgradePopup()
    {
        SetupManager.Item item = categories[currentCategoryId].tier[currentTier][currentItemId];

        // Labels the tier being unlocked as one-based, e.g. locked tier 1 shows "T2" followed by
        // the sub-category text.
        tierUpgradePopup.title.text = "T" + (item.GetLockedTier() + 1) + " " + item.getSubCategory();

        if (SetupManager.data.packItems[9].amount > 0)
        {
            tierUpgradeButton.interactable = true;
        }
        else
        {
            tierUpgradeButton.interactable = false;
        }

        tierUpgradePopup.Open();
    }

    #endregion

    #region BUTTONS

    public void ShopClicked()
    {

    }

    public void PacksClicked()
    {
        SceneLoader.instance.LoadScene(4);
    }

    public void Back()
    {
        SceneLoader.instance.LoadScene(0);
    }

    public void UpgradeButtonPressed()
    {
        OpenUpgradePopup();
    }

    public void TierUpgradeButtonPressed()
    {
        OpenTierUpgradePopup();
    }

    public void SurvivalClicked()
    {
        SceneLoader.instance.LoadScene(2);
    }

    /// <summary>
    /// Shows the loading object while the social platform authenticates; the result arrives in
    /// OnAuthenticationComplete.
    /// </summary>
    public void RankingsClicked(bool showDaily)
    {
        loadingObject.SetActive(true);
        Social.localUser.Authenticate(OnAuthenticationComplete);
    }

    #endregion

    /// <summary>
    /// The loading object is hidden on both success and failure, and a failure leaves the player on
    /// this screen. On success it stores a changed social id and sends any pending high score once,
    /// then clears it so it is not sent again. After that it authenticates with the server and
    /// loads scene 5.
    /// </summary>
    void OnAuthenticationComplete(bool success)
    {
        loadingObject.SetActive(false);
        if (success)
        {
            if (SetupManager.socialId != Social.localUser.id)
            {
                SetupManager.UpdateSocialId(Social.localUser.id);
            }

            if (SetupManager.tempHighScore > 0)
            {
                HttpManager.instance.SendNewScore(SetupManager.tempHighScore);
                SetupManager.tempHighScore = 0;
            }

            HttpManager.instance.Authenticate();
            SceneLoader.instance.LoadScene(5);
        }
    }
}
