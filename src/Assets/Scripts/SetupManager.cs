/*
 * Loads the game's configuration and saved progress once at startup and keeps them in static
 * fields that other code reads. Setup deserializes a translation table and a config JSON. It then
 * links each item, achievement, pack and purchase entry to its list position and restores its
 * saved state from prefs. UpdateTotalMultiplier runs last so that the multiplier reflects owned
 * and equipped items. The item, pack and achievement classes save each change straight to prefs
 * under keys built from category id, item id or list position, so the config order must stay
 * stable. Purchases, upgrades and duel results complete achievements chosen by fixed category and
 * achievement indices.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A single instance survives scene loads, and Awake uses the static data field as the marker for
/// that. Almost everything else is static and stays shared after the instance is gone.
/// </summary>
public class SetupManager : MonoBehaviour
{
	string configString;
	
	/// <summary>
	/// Filled once by Setup. Every Item, ItemCategory and Achievement method below reads it, so
	/// none of them may run before Setup.
	/// </summary>
	public static ConfigRoot data;
	/// <summary>
	/// Keys are compared case-insensitively because Setup rebuilds this dictionary with an
	/// ignore-case comparer.
	/// </summary>
	public static Dictionary<string, string> languageData;
	public static System.DateTime timeWhenStarted;

	public static ObscuredString playerName = null;
	public static ObscuredInt rating;
	/// <summary>
	/// Setup first loads this from a saved int. UpdateTotalMultiplier then recomputes it at the end
	/// of Setup, so the saved value does not survive startup.
	/// </summary>
	public static ObscuredFloat multiplier;
	/// <summary>
	/// Every item from every category, keyed by item id. Setup adds items with Add, so two
	/// categories must not share an item id or startup throws.
	/// </summary>
	public static Dictionary<string, Item> items;
	public static Color bgColor = Color.black;
	public static int backgroundId;
	public static Dictionary<string, Iaps> iapsById;
	public static ObscuredInt mastery;

	public static bool isBloodRed = false;
	public static bool isRangeMarkersOn;

	public GameObject TextAdd;
	[System.Serializable]
	public class Pack
	{
		
		/// <summary>
		/// Setup overwrites this with the pack's position in ConfigRoot.packs. That position is
		/// what the saved key "packAmount" + id uses.
		/// </summary>
		public int id;
		public int amount;

		public int price{ get; set;}
		public int stoneLevel{ get; set;}
		public int minStone{ get; set;}
		public int maxStone{ get; set;}
		public int lowMinJade{ get; set;}
		public int highMaxJade{ get; set;}
		public float highJadeChance{ get; set;}
		public bool specialSkin{ get; set;}
		public float itemDropChance{ get; set;}
		public int capeLength{ get; set;}

		public void Gain(int amt)
		{
			amount += amt;
			ObscuredPrefs.SetInt("packAmount" + id, amount);
		}
		
		/// <summary>
		/// Spends one pack only when the count is positive and reports whether it did. With amount
		/// 0 it returns false and saves nothing.
		/// </summary>
		public bool Open()
		{
			if (amount > 0)
			{
				amount--;
				ObscuredPrefs.SetInt("packAmount" + id, amount);
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	[System.Serializable]
	public class PackItem
	{
		/// <summary>
		/// Setup sets this from the list position, and the saved key "packItem" + index depends on
		/// it. Reordering packItems in the config moves saved counts onto other entries.
		/// </summary>
		public int index;
		public int amount;

		public string id{ get; set;}

		public void Gain(int amt)
		{
			amount += amt;
			ObscuredPrefs.SetInt("packItem" + index, amount);
		}
		
		/// <summary>
		/// Subtracts amt and writes the result whatever its sign.
		/// </summary>
		public void Use(int amt)
		{
			amount -= amt;
			ObscuredPrefs.SetInt("packItem" + index, amount);
		}
	}

	[System.Serializable]
	public class Item
	{
		public string categoryId;
		public int categoryIndex;

		public int tier{ get; set;}
		public int subCategory{ get; set;}
		public int coinPrice{ get; set;}
		public int jadePrice{ get; set;}
		/// <summary>
		/// Treated as 1 for owned and 0 for not owned. Setup forces the first item of each category
		/// to 1.
		/// </summary>
		public ObscuredInt purchaseState;
		public string id{ get; set;}
		/// <summary>
		/// Starts at 1, or at the saved value. GetStat and GetMultiplier both use it as a 1-based
		/// level.
		/// </summary>
		public ObscuredInt level;
		public List<int> baseStats{ get; set;}
		public List<int> statUpgradeAmounts{ get; set;}
		public int maxLevel;
		public float reach{ get; set;}
		public List<string> wieldSlots{ get; set;}
		public List<string> colors{ get; set;}
		public float trailLength{ get; set;}
		public string trailColor{ get; set;}
		public int length{ get; set;}
		public bool isSpecial{ get; set;}

		/// <summary>
		/// For category 0 only, subCategory values 0 to 4 map to fixed localized labels. Any other
		/// category or subCategory falls back to categoryId.
		/// </summary>
		public string getSubCategory()
		{
			if (categoryIndex == 0)
			{
				if (subCategory == 0)
				{
					return "拳头";
				}
				if (subCategory == 1)
				{
					return "匕首";
				}
				if (subCategory == 2)
				{
					return "剑";
				}
				if (subCategory == 3)
				{
					return "斧子";
				};
				if (subCategory == 4)
				{
					return "长柄";
				}
			}
			return categoryId;
		}

		/// <summary>
		/// Grows linearly with level: base plus (level − 1) steps. For example, base 10, step 2 and
		/// level 4 give 10 + 3·2 = 16. Only baseStats is null-checked, so a non-null baseStats
		/// needs a matching statUpgradeAmounts list.
		/// </summary>
		public int GetStat(int statId)
		{
			if (baseStats != null)
			{
				return baseStats[statId] + (level - 1) * statUpgradeAmounts[statId];
			}
			return 0;
		}

		/// <summary>
		/// Adds the category's multiplier for this tier to the one for this level, both 1-based.
		/// For example, tier 2 at level 3 gives tierStatMultipliers[1] + upgradeStatMultipliers[2].
		/// Returns 0 when the category has no tier multipliers.
		/// </summary>
		public float GetMultiplier()
		{
			if (data.itemCategories[categoryIndex].tierStatMultipliers != null)
			{
				return data.itemCategories[categoryIndex].tierStatMultipliers[tier - 1] + data.itemCategories[categoryIndex].upgradeStatMultipliers[level - 1];
			}
			return 0;
		}

		/// <summary>
		/// Has an effect only on owned items. The multiplier is recomputed even when the level is
		/// already at maxLevel.
		/// </summary>
		public void Upgrade()
		{
			if (purchaseState == 1)
			{
				if (level < maxLevel)
				{
					level++;
					ObscuredPrefs.SetInt("itemLevel" + categoryId + id, level);
					// Categories 0, 1 and 2 report to achievement categories 2, 3 and 4. The
					// equality checks complete the level 3, 5 and 6 achievements only at the
					// upgrade that reaches that level. Complete ignores repeats.
					if (categoryIndex == 0)
					{
						data.achievementCategories[2].achievements[1].Complete();
						if (level == 6)
						{
							data.achievementCategories[2].achievements[4].Complete();
						}
						if (level == 5)
						{
							data.achievementCategories[2].achievements[3].Complete();
						}
						if (level == 3)
						{
							data.achievementCategories[2].achievements[2].Complete();
						}
						if (data.itemCategories[categoryIndex].CheckIfAllUpgradedTo(6))
						{
							data.achievementCategories[2].achievements[12].Complete();
						}
						if (data.itemCategories[categoryIndex].CheckIfAllUpgradedTo(5))
						{
							data.achievementCategories[2].achievements[11].Complete();
						}
						if (data.itemCategories[categoryIndex].CheckIfAllUpgradedTo(3))
						{
							data.achievementCategories[2].achievements[10].Complete();
						}
					}
					else if (categoryIndex == 1)
					{
						data.achievementCategories[3].achievements[0].Complete();
						if (level == 6)
						{
							data.achievementCategories[3].achievements[3].Complete();
						}
						if (level == 5)
						{
							data.achievementCategories[3].achievements[2].Complete();
						}
						if (level == 3)
						{
							data.achievementCategories[3].achievements[1].Complete();
						}
						if (data.itemCategories[categoryIndex].CheckIfAllUpgradedTo(6))
						{
							data.achievementCategories[3].achievements[5].Complete();
						}
					}
					else if (categoryIndex == 2)
					{
						data.achievementCategories[4].achievements[0].Complete();
						if (level == 6)
						{
							data.achievementCategories[4].achievements[3].Complete();
						}
						if (level == 5)
						{
							data.achievementCategories[4].achievements[2].Complete();
						}
						if (level == 3)
						{
							data.achievementCategories[4].achievements[1].Complete();
						}
						if (data.itemCategories[categoryIndex].CheckIfAllUpgradedTo(6))
						{
							data.achievementCategories[4].achievements[5].Complete();
						}
					}
				}

				SetupManager.UpdateTotalMultiplier();
			}
		}

		/// <summary>
		/// Marks the item owned, saves it, recomputes the multiplier and then completes the
		/// purchase achievements for its category.
		/// </summary>
		public void Buy()
		{
			purchaseState = 1;
			ObscuredPrefs.SetInt("itemPurchaseState" + categoryId + id, 1);

			SetupManager.UpdateTotalMultiplier();

			if (categoryIndex == 0)
			{
				data.achievementCategories[2].achievements[0].Complete();
				if (tier == 3)
				{
					data.achievementCategories[2].achievements[6].Complete();
				}
				if (tier == 2)
				{
					data.achievementCategories[2].achievements[5].Complete();
				}
				if (data.itemCategories[categoryIndex].CheckIfBoughtAllOfTier(3))
				{
					data.achievementCategories[2].achievements[9].Complete();
				}
				if (data.itemCategories[categoryIndex].CheckIfBoughtAllOfTier(2))
				{
					data.achievementCategories[2].achievements[8].Complete();
				}
				if (data.itemCategories[categoryIndex].CheckIfBoughtAllOfTier(1))
				{
					data.achievementCategories[2].achievements[7].Complete();
				}
			}
			else if (categoryIndex == 1)
			{
				data.achievementCategories[3].achievements[0].Complete();
				if (data.itemCategories[categoryIndex].CheckIfBoughtAll())
				{
					data.achievementCategories[3].achievements[4].Complete();
				}
			}
			else if (categoryIndex == 2)
			{
				data.achievementCategories[4].achievements[0].Complete();
				if (data.itemCategories[categoryIndex].CheckIfBoughtAll())
				{
					data.achievementCategories[4].achievements[4].Complete();
				}
			}
			else if (categoryIndex == 3)
			{
				// Only the first branch that matches fires. Buying the last item completes only
				// achievement 2, and from 5 to 9 owned items only achievement 0 fires.
				if (data.itemCategories[categoryIndex].CheckIfBoughtAll())
				{
					data.achievementCategories[5].achievements[2].Complete();
				}
				else if (data.itemCategories[categoryIndex].GetBoughtItemsCount() >= 10)
				{
					data.achievementCategories[5].achievements[1].Complete();
				}
				else if (data.itemCategories[categoryIndex].GetBoughtItemsCount() >= 5)
				{
					data.achievementCategories[5].achievements[0].Complete();
				}
			}
			else if (categoryIndex == 5)
			{
				data.achievementCategories[5].achievements[3].Complete();
				if (data.itemCategories[categoryIndex].CheckIfBoughtAll())
				{
					data.achievementCategories[5].achievements[4].Complete();
				}
			}
		}
		
		/// <summary>
		/// Keeps the id, the object reference and the saved id together. UpdateTotalMultiplier
		/// compares by id, while GetItemsJsonString and DidWinReward use the reference.
		/// </summary>
		public void Equip()
		{
			data.itemCategories[categoryIndex].equippedItemId = id;
			data.itemCategories[categoryIndex].equippedItem = this;

			ObscuredPrefs.SetString("equipped" + categoryId, id);

			SetupManager.UpdateTotalMultiplier();
		}

		/// <summary>
		/// Unlocks whatever tier GetLockedTier returns and saves that cell under a key made of
		/// category id, subcategory and tier index.
		/// </summary>
		public void UnlockTier()
		{
			int lockedTier = GetLockedTier();
			data.itemCategories[categoryIndex].categoryTierLocks[subCategory, lockedTier] = false;
			ObscuredPrefs.SetBool("categoryTierLock" + categoryId + subCategory + "-" + lockedTier, false);
		}

		/// <summary>
		/// The item's 1-based tier, used as a 0-based index, points to the next tier up. The loop
		/// checks that tier and the ones above it up to index 2. A tier-1 item checks indices 1 and
		/// 2. Returns 0 when none is locked.
		/// </summary>
		public int GetLockedTier()
		{
			for (int i = tier; i < 3; i++)
			{
				if (data.itemCategories[categoryIndex].categoryTierLocks[subCategory, i])
				{
					return i;
				}
			}
			return 0;
		}
	}

	[System.Serializable]
	public class ItemCategory
	{
		public string id{ get; set;}
		public List<string> stats{ get; set;}
		public int numberOfTiers{ get; set;}
		public int numberOfSubCategories{ get; set;}
		public List<Item> items{ get; set;}

		/// <summary>
		/// Filled by Setup with the same objects as items, keyed by item id.
		/// </summary>
		public Dictionary<string, Item> itemsByName;
		/// <summary>
		/// Setup creates seven lists here. Index tier − 1 holds the items of that tier, so item
		/// tiers must fall between 1 and 7.
		/// </summary>
		public List<List<Item>> tier;
		public int maxLevel{ get; set;}
		public List<float> tierStatMultipliers{ get; set;}
		public List<float> upgradeStatMultipliers{ get; set;}

		/// <summary>
		/// Indexed [subCategory, tierIndex]. Setup loads only tier indices 1 and up, defaulting to
		/// locked. Tier index 0 keeps the array default of false, meaning unlocked.
		/// </summary>
		public bool[,] categoryTierLocks;

		public ObscuredString equippedItemId;
		public Item equippedItem;

		public int GetBoughtItemsCount()
		{
			int count = 0;
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i].purchaseState == 1)
				{
					count++;
				}
			}
			return count;
		}

		public bool CheckIfBoughtAll()
		{
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i].purchaseState == 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// t is 1-based and converted to the index into tier. For example, t = 3 checks tier[2].
		/// </summary>
		public bool CheckIfBoughtAllOfTier(int t)
		{
			t--;
			for (int i = 0; i < tier[t].Count; i++)
			{
				if (tier[t][i].purchaseState == 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// True only when every item in the category has at least level amt, owned or not.
		/// </summary>
		public bool CheckIfAllUpgradedTo(int amt)
		{
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i].level < amt)
				{
					return false;
				}
			}
			return true;
		}
	}

	[System.Serializable]
	public class Iaps
	{
		public string id{ get; set;}
		public int discountAmount{ get; set;}
		public bool isActive{ get; set;}
		public int jadeAmount{ get; set;}
	}

	[System.Serializable]
	public class Achievement
	{

		public string id{ get; set;}
		public int amount{ get; set;}
		public int rewardType{ get; set;}
		public int rewardIndex{ get; set;}
		public int rewardAmount{ get; set;}
		public bool achieved;

		public int categoryIndex;
		public int index;

		/// <summary>
		/// Runs once per achievement. Later calls do nothing because achieved is already set, so
		/// the callers can call it again without checking.
		/// </summary>
		public void Complete()
		{
			if (!achieved)
			{
				achieved = true;
				ObscuredPrefs.SetBool("achievement" + categoryIndex + "-" + index + "completed", true);
				// Achievement categories 0 and 1 share one description per category and fill its
				// placeholder with amount. Later categories use a title and description for each
				// achievement.
				if (categoryIndex < 2)
				{
					AchievementManager.instance.ShowAchievement(Translator.TranslateText("achievement" + SetupManager.data.achievementCategories[categoryIndex].id + id + "Title"), string.Format(Translator.TranslateText("achievement" + SetupManager.data.achievementCategories[categoryIndex].id + "Description"), amount.ToString()));
				}
				else
				{
					AchievementManager.instance.ShowAchievement(Translator.TranslateText("achievement" + SetupManager.data.achievementCategories[categoryIndex].id + id + "Title"), Translator.TranslateText("achievement" + SetupManager.data.achievementCategories[categoryIndex].id + id + "Description"));
				}
			}
		}
	}

	[System.Serializable]
	public class AchievementCategory
	{
		public string id{ get; set;}
		public List<Achievement> achievements{ get; set;}
	}

	[System.Serializable]
	public class ConfigRoot
	{
		public int version{ get; set;}
		public bool force{ get; set;}
		public List<Pack> packs{ get; set;}
		
		public List<PackItem> packItems{ get; set;}
		
		public List<ItemCategory> itemCategories{ get; set;}
		
		public List<AchievementCategory> achievementCategories{ get; set;}
		
		public List<Iaps> iaps{ get; set;}
		
		public int duelWinMinJade{ get; set;}
		public int duelDrawMinJade{ get; set;}
		public int duelWinMaxJade{ get; set;}
		public int duelDrawMaxJade{ get; set;}
	}

	public class PlayerData
	{
		public int dailyHighScore{ get; set;}
		public string dailyReward{ get; set;}
		public string weeklyReward{ get; set;}
		public int rating{ get; set;}
		public string duelIp{ get; set;}
	}

	/// <summary>
	/// A second copy of this object finds data already set and destroys itself. The first copy
	/// persists across scenes and runs Setup.
	/// </summary>
	void Awake ()
	{
		if (data != null)
		{
			Destroy (gameObject);
		} else
		{
			
			DontDestroyOnLoad (gameObject);
			
			Setup ();
		}
        // The two keys are written just above, so the banner check below passes on every Awake,
        // including on a copy that is being destroyed.
        PlayerPrefs.SetString("GAMETYPE", "AD");
		PlayerPrefs.SetString("PHONE", "XIAOMI");
		if (PlayerPrefs.GetString("GAMETYPE") == "AD" && PlayerPrefs.GetString("PHONE") != "233")
		{
			AndroidJavaClass jc = new AndroidJavaClass("edu.Ka");
			jc.CallStatic("showKds", "banner", 2);
		}
	}

	public static void ToggleBlood()
	{
		// Setup does not read the bloodRed key back, because it sets isBloodRed to false at every
		// start.
		isBloodRed = !isBloodRed;
		if (isBloodRed)
		{
			PlayerPrefs.SetInt("bloodRed", 1);
		} else
		{
			PlayerPrefs.SetInt("bloodRed", 0);
		}
	}
	
	public static void ToggleRangeMarkers()
	{
		isRangeMarkersOn = !isRangeMarkersOn;
		if (isRangeMarkersOn)
		{
			PlayerPrefs.SetInt("rangeMarkers", 1);
		} else
		{
			PlayerPrefs.SetInt("rangeMarkers", 0);
		}
	}

	public static string dailyRewardString;
	public static string weeklyRewardString;
	public static string duelIp = "203.0.113.10";
    /// <summary>
    /// Only non-empty strings replace the stored reward strings and duel address, so a missing
    /// field keeps the previous value. CheckForRewards runs before dailyHighScore and rating are
    /// assigned from the same payload.
    /// </summary>
    public static void OnPlayerData(string pData)
    {
        PlayerData p = JsonConvert.DeserializeObject<PlayerData>(pData);
        if (p.dailyReward != null && p.dailyReward != string.Empty)
        {
            dailyRewardString = p.dailyReward;
        }
        if (p.weeklyReward != null && p.weeklyReward != string.Empty)
        {
            weeklyRewardString = p.weeklyReward;
        }
        if (p.duelIp != null && p.duelIp != string.Empty)
        {
            duelIp = p.duelIp;
        }

        CheckForRewards();
        dailyHighScore = p.dailyHighScore;
        // Assigned only in memory. The value is saved only when SaveRating is called.
        rating = p.rating;
    }

    /// <summary>
    /// Shows at most one popup per call, in this order of priority: the review reward, then the
    /// weekly reward, then the daily reward. A reward left waiting is shown on a later call.
    /// </summary>
    public static void CheckForRewards()
    {
        if (reviewState == 1)
        {
            reviewState = 2;
            PlayerPrefs.SetInt("reviewState", 2);

            GotRewardPopup.instance.SetReward(false, 100, 1);
            GotRewardPopup.instance.Open();
        }
        else if (weeklyRewardString != null && weeklyRewardString != string.Empty)
        {
			// Reward strings hold coins and jade separated by ';'. For example, "200;5" gives 200
			// coins and 5 jade. Clearing the string afterwards stops the same reward from showing
			// twice.
			string[] split = weeklyRewardString.Split(';');
			int coinAmount = int.Parse(split[0]);
			int jadeAmount = int.Parse(split[1]);
            GotRewardPopup.instance.SetReward(false, coinAmount, jadeAmount);
            GotRewardPopup.instance.Open();
            weeklyRewardString = null;
        }
        else if (dailyRewardString != null && dailyRewardString != string.Empty)
        {
			string[] split = dailyRewardString.Split(';');
			int coinAmount = int.Parse(split[0]);
			int jadeAmount = int.Parse(split[1]);
            GotRewardPopup.instance.SetReward(true, coinAmount, jadeAmount);
            GotRewardPopup.instance.Open();
            dailyRewardString = null;
        }
    }

    void Setup()
	{
		// The translation table loads before anything else, ahead of the TranslateText call that
		// supplies the default player name further down.
		languageData = JsonConvert.DeserializeObject<Dictionary<string, string>>(Resources.Load<TextAsset>("Data/Translations/English").text);
		languageData = new Dictionary<string, string>(languageData, System.StringComparer.OrdinalIgnoreCase);

		reviewState = PlayerPrefs.GetInt("reviewState", 0);

		if (reviewState == 0)
		{
			reviewShowCount = PlayerPrefs.GetInt("reviewShowCount", 0);
		}

		socialId = ObscuredPrefs.GetString("socialId", null);

		duelWinCount = PlayerPrefs.GetInt("duelWinCount", 0);
		consecutiveDuelWins = PlayerPrefs.GetInt("consecutiveDuelWins", 0);
		consecutiveDuelLosses = PlayerPrefs.GetInt("consecutiveDuelLosses", 0);

		tutorial1Played = PlayerPrefs.GetInt("tutorial1Played", 0) == 1;
		tutorial2Played = PlayerPrefs.GetInt("tutorial2Played", 0) == 1;
		tutorial3Played = PlayerPrefs.GetInt("tutorial3Played", 0) == 1;
		tutorial2ReplayState = PlayerPrefs.GetInt("tutorial2ReplayState", 0);
		tutorial3ReplayState = PlayerPrefs.GetInt("tutorial3ReplayState", 0);

		Debug.Log("====改血");
		isBloodRed = false;
		isRangeMarkersOn = PlayerPrefs.GetInt("rangeMarkers", 1) == 1;

		mastery = ObscuredPrefs.GetInt("mastery", 0);

		// Random.Range with int bounds excludes the upper bound, so the background starts at 0, 1
		// or 2. This matches the cycle in ChangeBackground.
		backgroundId = Random.Range(0, 3);

		items = new Dictionary<string, Item>();
		playerName = ObscuredPrefs.GetString("name", Translator.TranslateText("namelessWarrior")); 
		rating = ObscuredPrefs.GetInt("rating", 1000); 
		multiplier = ObscuredPrefs.GetInt("multiplier", 1); 

		data = JsonConvert.DeserializeObject<ConfigRoot>(Resources.Load<TextAsset>("Data/Config").text); 
		
		for (int i = 0; i < data.itemCategories.Count; i++)
		{
			data.itemCategories[i].categoryTierLocks = new bool[data.itemCategories[i].numberOfSubCategories, data.itemCategories[i].numberOfTiers];
			data.itemCategories[i].itemsByName = new Dictionary<string, Item>();
			data.itemCategories[i].tier = new List<List<Item>>();
			for (var c = 0; c < 7; c++)
			{
				data.itemCategories[i].tier.Add(new List<Item>());
			}

			for (int l = 0; l < data.itemCategories[i].items.Count; l++)
			{
				data.itemCategories[i].items[l].categoryId = data.itemCategories[i].id;
				data.itemCategories[i].items[l].categoryIndex = i;
				data.itemCategories[i].items[l].maxLevel = data.itemCategories[i].maxLevel;

				// The first item of every category counts as owned no matter what is saved, so
				// each category always has something that can be equipped.
				if (l == 0)
				{
					data.itemCategories[i].items[l].purchaseState = 1;
				} else
				{
					data.itemCategories[i].items[l].purchaseState = ObscuredPrefs.GetInt("itemPurchaseState" + data.itemCategories[i].id + data.itemCategories[i].items[l].id, 0);
				}
				data.itemCategories[i].items[l].level = ObscuredPrefs.GetInt("itemLevel" + data.itemCategories[i].id + data.itemCategories[i].items[l].id, 1);

				data.itemCategories[i].tier[data.itemCategories[i].items[l].tier - 1].Add(data.itemCategories[i].items[l]);

				items.Add(data.itemCategories[i].items[l].id, data.itemCategories[i].items[l]);
				Item newItem = data.itemCategories[i].items[l];
				data.itemCategories[i].itemsByName.Add(newItem.id, newItem);
			}

			ItemCategory currentCategory = data.itemCategories[i];
			for (int c = 0; c < currentCategory.numberOfSubCategories; c++)
			{
				// Starts at d = 1, so tier 0 of each subcategory is never read from prefs and
				// stays unlocked.
				for (int d = 1; d < currentCategory.numberOfTiers; d++)
				{
					currentCategory.categoryTierLocks[c, d] = ObscuredPrefs.GetBool("categoryTierLock" + currentCategory.id + c + "-" + d, true);
				}
			}

			// When no saved id matches an item in the loop below, equippedItem stays null.
			data.itemCategories[i].equippedItemId = ObscuredPrefs.GetString("equipped" + data.itemCategories[i].id, data.itemCategories[i].items[0].id);

			for (int j = 0; j < data.itemCategories[i].items.Count; j++)
			{
				if (data.itemCategories[i].items[j].id == data.itemCategories[i].equippedItemId)
				{
					data.itemCategories[i].equippedItem = data.itemCategories[i].items[j];
					break;
				}
			}
		}

		for (int m = 0; m < data.achievementCategories.Count; m++)
		{
			for (int k = 0; k < data.achievementCategories[m].achievements.Count; k++)
			{
				// The position in the config becomes part of the saved completion key, so
				// reordering achievements changes which saved flags they read.
				data.achievementCategories[m].achievements[k].index = k;
				data.achievementCategories[m].achievements[k].categoryIndex = m;
				data.achievementCategories[m].achievements[k].achieved = ObscuredPrefs.GetBool("achievement" + m + "-" + k + "completed", false);
			}
		}

		for (int i = 0; i < data.packs.Count; i++)
		{
			data.packs[i].id = i;
			data.packs[i].amount = ObscuredPrefs.GetInt("packAmount" + i, 0);
		}
		
		for (int i = 0; i < data.packItems.Count; i++)
		{
			data.packItems[i].index = i;
			data.packItems[i].amount = ObscuredPrefs.GetInt("packItem" + i, 0);
		}
		
		iapsById = new Dictionary <string, Iaps>();
		
		for (int i = 0; i < data.iaps.Count; i++)
		{
			// Add throws on duplicate purchase ids in the config.
			iapsById.Add(data.iaps[i].id, data.iaps[i]);
		}

		// Runs last because it needs every category's purchase states, levels and equipped ids to
		// be restored first.
		UpdateTotalMultiplier();
	}

	/// <summary>
	/// result 1 counts as a win and -1 as a loss. Any other value counts as a draw and resets both
	/// streaks.
	/// </summary>
	public static void DuelResult(int result)
	{
		if (result == 1)
		{
			data.achievementCategories[6].achievements[0].Complete();
			
			duelWinCount += 1;
			// Only the highest threshold reached fires on each win. The 50th win completes
			// achievement 4, and lower ones were completed on earlier wins.
			if (duelWinCount >= 100)
			{
				data.achievementCategories[6].achievements[5].Complete();
			}
			else if (duelWinCount >= 50)
			{
				data.achievementCategories[6].achievements[4].Complete();
			}
			else if (duelWinCount >= 25)
			{
				data.achievementCategories[6].achievements[3].Complete();
			}
			else if (duelWinCount >= 10)
			{
				data.achievementCategories[6].achievements[2].Complete();
			}
			else if (duelWinCount >= 5)
			{
				data.achievementCategories[6].achievements[1].Complete();
			}
			// Checked before the loss streak is reset below, so a win that ends a run of three or
			// more losses completes this achievement.
			if (consecutiveDuelLosses >= 3)
			{
				data.achievementCategories[6].achievements[6].Complete();
			}
			
			consecutiveDuelWins += 1;
			if (consecutiveDuelWins >= 10)
			{
				data.achievementCategories[6].achievements[9].Complete();
			}
			else if (consecutiveDuelWins >= 5)
			{
				data.achievementCategories[6].achievements[8].Complete();
			}
			else if (consecutiveDuelWins >= 3)
			{
				data.achievementCategories[6].achievements[7].Complete();
			}
			
			consecutiveDuelLosses = 0;

			PlayerPrefs.SetInt("duelWinCount", duelWinCount);
			PlayerPrefs.SetInt("consecutiveDuelWins", consecutiveDuelWins);
			PlayerPrefs.SetInt("consecutiveDuelLosses", consecutiveDuelLosses);
		}
		else if (result == -1)
		{
			consecutiveDuelWins = 0;
			consecutiveDuelLosses += 1;

			PlayerPrefs.SetInt("consecutiveDuelWins", consecutiveDuelWins);
			PlayerPrefs.SetInt("consecutiveDuelLosses", consecutiveDuelLosses);
		}
		else
		{
			consecutiveDuelWins = 0;
			consecutiveDuelLosses = 0;

			PlayerPrefs.SetInt("consecutiveDuelWins", consecutiveDuelWins);
			PlayerPrefs.SetInt("consecutiveDuelLosses", consecutiveDuelLosses);
		}
	}

	/// <summary>
	/// Compares the finished level, minus one, with the current mastery. With mastery 4: lastLevel
	/// 6 gives 5 &lt; 6, so mastery drops to 3. lastLevel 10 gives 9 &gt; 8, so it rises to 5.
	/// lastLevel 8 gives 7, which is in range, so nothing changes. It saves only when the value
	/// changes.
	/// </summary>
	public static void UpdateMastery(int lastLevel)
	{
		int mastery = SetupManager.mastery;
		if (lastLevel - 1 < SetupManager.mastery * 1.5f)
		{
			mastery--;
		}
		else if (lastLevel - 1 > SetupManager.mastery * 2)
		{
			mastery++;
		}

		if (mastery != SetupManager.mastery)
		{
			SetupManager.mastery = mastery;
			ObscuredPrefs.SetInt("mastery", SetupManager.mastery);
		}
	}
	
	public static void ChangeBackground()
	{
		backgroundId++;
		if (backgroundId > 2)
		{
			backgroundId = 0;
		}
	}

	/// <summary>
	/// Covers only the first four categories. An owned item adds its full multiplier if it is
	/// equipped and a tenth of it otherwise. For example, an equipped item at 1.5 plus two
	/// unequipped items at 1.0 give 1.5 + 0.1 + 0.1 = 1.7.
	/// </summary>
	public static void UpdateTotalMultiplier()
	{
		float totalMultiplier = 0.0f;
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < data.itemCategories[i].items.Count; j++)
			{
				Item item = data.itemCategories[i].items[j];
				if (item.purchaseState == 1)
				{
					if (data.itemCategories[i].equippedItemId == item.id)
					{
						totalMultiplier += item.GetMultiplier();
					} else
					{
						totalMultiplier += (item.GetMultiplier() / 10);
					}
				}
			}
		}

		multiplier = totalMultiplier;
	}

	public static void SaveRating()
	{
		ObscuredPrefs.SetInt("rating", rating);
	}

	/// <summary>
	/// Uses the first stat of the item equipped in category 2. winCheck ranges from 0 to 99, and
	/// the check is inclusive, so chance + 1 of the 100 values win. A stat of 0 gives 6 in 100.
	/// </summary>
	public static bool DidWinReward()
	{
		Item hat = data.itemCategories[2].equippedItem;
		int chance = 5 + hat.GetStat(0);
		
		int winCheck = Random.Range(0, 100);
		if (winCheck <= chance)
		{
			return true;
		}
		return false;
	}
	
	public static void UpdateSocialId(string id)
	{
		socialId = id; 

		ObscuredPrefs.SetString("socialId", socialId);
	}

	/// <summary>
	/// Starts with the level of the equipped item in category 0, then adds one ";"-prefixed value
	/// for each dictionary entry. The first three categories are keyed by their first wield slot,
	/// or by category id with an empty value. Capes and skins are keyed by fixed names. Add throws
	/// if two of those keys collide.
	/// </summary>
	public static string GetItemsJsonString()
	{
		string itemString = "";
		itemString += data.itemCategories[0].equippedItem.level;

		Dictionary<string, string> equippedItemsDict = new Dictionary<string, string>();
		for (int i = 0; i < 5; i++)
		{
			Item item = data.itemCategories[i].equippedItem;
			if (i < 3)
			{
				if (item.wieldSlots.Count > 0)
				{
					equippedItemsDict.Add(item.wieldSlots[0], item.id);
				}
				else
				{
					equippedItemsDict.Add(item.categoryId, string.Empty);
				}
			}
			else if (i == 3)
			{
				equippedItemsDict.Add("cape", data.itemCategories[i].equippedItemId);
			}
			else if (i == 4)
			{
				equippedItemsDict.Add("skin", data.itemCategories[i].equippedItemId);
			}
		}

		foreach (KeyValuePair<string, string> kvp in equippedItemsDict)
		{
			itemString += ";";
			itemString += kvp.Value;
		}
		return itemString;
	}

	public static int doubledSoulAmount = 0;

	public static int reviewState = 0;
	public static int reviewShowCount = 0;

	public static void PressedReviewButton()
	{
		reviewState = 1;
		PlayerPrefs.SetInt("reviewState", 1);
	}

	/// <summary>
	/// While no review has been pressed, every tenth call returns true and restarts the count. Once
	/// reviewState is non-zero it always returns false.
	/// </summary>
	public static bool CheckReviewRewardWin()
	{
		bool didWin = false;
		if (reviewState == 0)
		{
			reviewShowCount++;
			if (reviewShowCount >= 10)
			{
				didWin = true;
				reviewShowCount = 0;
			}
			PlayerPrefs.SetInt("reviewShowCount", reviewShowCount);
		}
		return didWin;
	}

	public static int duelWinCount;
	public static int consecutiveDuelWins;
	public static int consecutiveDuelLosses;

	public static bool tutorial1Played = false;
	public static bool tutorial2Played = false;
	public static bool tutorial3Played = false;

	public static int tempHighScore;
	public static int dailyHighScore;

	public static int lastScore;
	public static int lastEnemyKilled;

	public static ObscuredString socialId = null;
	public static System.TimeSpan timeDiff;
	
	/// <summary>
	/// Update calls this every frame. It does nothing until an object exists at that hierarchy
	/// path. The font and text changes apply only when the stored PHONE value equals the checked
	/// string.
	/// </summary>
	public void SetDuelButton()
	{
		if (GameObject.Find("DuelButton/Text") == null)
		{
			return;
		}
		GameObject.Find("DuelButton/Text").GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
		GameObject.Find("DuelButton/Text").GetComponent<Text>().verticalOverflow = VerticalWrapMode.Overflow;
		GameObject.Find("DuelButton/Text").GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		if (PlayerPrefs.GetString("PHONE") == "OPPO")
		{
			Debug.Log("====>fontsize" + GameObject.Find("DuelButton/Text").GetComponent<Text>().fontSize);

			GameObject.Find("DuelButton/Text").GetComponent<Text>().resizeTextForBestFit = false;
			GameObject.Find("DuelButton/Text").GetComponent<Text>().fontSize = 60;
			GameObject.Find("DuelButton/Text").GetComponent<Text>().text = "更多精彩\n客服邮箱：support@studio.example";
		}
	}

	public void Update()
	{
		SetDuelButton();
	}
	
	public static int tutorial2ReplayState;
	public static int tutorial3ReplayState;
}
