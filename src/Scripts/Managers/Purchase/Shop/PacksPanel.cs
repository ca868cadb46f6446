/*
 * Packs screen: lays out the pack buttons from SetupManager.data.packs, opens owned packs or
 * offers to buy missing ones, and rolls and shows the contents. OpenPack consumes a pack and calls
 * PackOpened, which grants random stones, jade and possibly a cosmetic item, and fills the
 * packItems slots. BuyPack shows a price popup and stores selectedPack, which PackBought later
 * reads. Update refreshes all count labels every frame and fades the results in.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PacksPanel : MonoBehaviour
{
	public PackButton[] packButtons;

	public PopUp buyPackPopup;

	public PopUp shopPopUp;

	public Text[] packItemAmounts;

	public AudioSource audioSource;

	public AudioClip packOpenedClip;

	public PackItemObject[] packItems;

	public CanvasGroup packItemsCanvas;

	public bool packOpened;

	public int selectedPack;

	private void Start()
	{
		// Each container is moved only if it exists in the scene: the background to y −320, and
		// the item grid to y −180 with 140-pixel cells and 30-pixel spacing.
		if (GameObject.Find("BgContainer"))
		{
			RectTransform bgContainer = GameObject.Find("BgContainer").transform as RectTransform;
			bgContainer.localPosition = new Vector3(bgContainer.localPosition.x, -320f, bgContainer.localPosition.z);
		}
		if (GameObject.Find("PackItemsContainer"))
		{
			RectTransform packItemsContainer = GameObject.Find("PackItemsContainer").transform as RectTransform;
			packItemsContainer.localPosition = new Vector3(packItemsContainer.localPosition.x, -180f, packItemsContainer.localPosition.z);
			GameObject.Find("PackItemsContainer").GetComponent<GridLayoutGroup>().cellSize = new Vector2(140f, 140f);
			GameObject.Find("PackItemsContainer").GetComponent<GridLayoutGroup>().spacing = new Vector2(30f, 30f);
		}
		this.packItemsCanvas.alpha = 0f;
		// packs needs at least as many entries as there are buttons. A price of 0 leaves the price
		// label as it is in the scene.
		for (int i = 0; i < this.packButtons.Length; i++)
		{
			this.packButtons[i].amountText.text = SetupManager.data.packs[i].amount.ToString();
			this.packButtons[i].index = i;
			this.packButtons[i].panel = this;
			if (SetupManager.data.packs[i].price != 0)
			{
				this.packButtons[i].priceText.text = SetupManager.data.packs[i].price.ToString();
			}
		}
		
	}

	public void OpenPack(int index)
	{
		// With none owned, the click becomes a purchase prompt. Otherwise results appear only when
		// the pack's Open call returns true.
		if (SetupManager.data.packs[index].amount > 0)
		{
			this.selectedPack = index;
			if (SetupManager.data.packs[index].Open())
			{
				this.PackOpened();
			}
		}
		else
		{
			this.BuyPack(index);
		}
	}

	public void PackOpened()
	{
		// packItems[0] is the jade slot, slots 1 onward are stone slots (stone index + 1), and
		// slot 12 is the dropped-item slot.
		this.packItemsCanvas.alpha = 0f;
		this.packOpened = true;
		this.audioSource.clip = this.packOpenedClip;
		this.audioSource.Play();
		// The int Random.Range upper bound is exclusive, hence the +1. minStone 2 and maxStone 4
		// give 2, 3 or 4 stones.
		int stoneCount = UnityEngine.Random.Range(SetupManager.data.packs[this.selectedPack].minStone, SetupManager.data.packs[this.selectedPack].maxStone + 1);
		int[] stoneCounts = new int[SetupManager.data.packItems.Count];
		for (int i = 0; i < this.packItems.Length; i++)
		{
			this.packItems[i].gameObject.SetActive(false);
		}
		for (int j = 0; j < stoneCount; j++)
		{
			// Indices run from 0 to stoneLevel − 1, and 2 is folded into 1. With stoneLevel 3,
			// index 0 gets a third of the draws and index 1 two thirds, and slot 3 never shows.
			int stoneIndex = UnityEngine.Random.Range(0, SetupManager.data.packs[this.selectedPack].stoneLevel);
			if (stoneIndex == 2)
			{
				stoneIndex = 1;
			}
			this.packItems[stoneIndex + 1].gameObject.SetActive(true);
			stoneCounts[stoneIndex]++;
		}
		// Each stone type drawn at least once gets its count and id written to its slot and is
		// credited in a single Gain call.
		for (int k = 0; k < stoneCounts.Length; k++)
		{
			if (stoneCounts[k] > 0)
			{
				this.packItems[k + 1].amount.text = stoneCounts[k].ToString();
				this.packItems[k + 1].itemId = SetupManager.data.packItems[k].id;
				SetupManager.data.packItems[k].Gain(stoneCounts[k]);
			}
		}
		this.packItems[0].gameObject.SetActive(true);
		int jadeAmount = 0;
		// A roll below highJadeChance gives lowMinJade to highMaxJade − 1 jade, otherwise 1 to
		// lowMinJade − 1. For example, lowMinJade 10 and highMaxJade 50 give 10–49 or 1–9.
		float roll = UnityEngine.Random.Range(0f, 1f);
		if (roll < SetupManager.data.packs[this.selectedPack].highJadeChance)
		{
			jadeAmount = UnityEngine.Random.Range(SetupManager.data.packs[this.selectedPack].lowMinJade, SetupManager.data.packs[this.selectedPack].highMaxJade);
		}
		else
		{
			jadeAmount = UnityEngine.Random.Range(1, SetupManager.data.packs[this.selectedPack].lowMinJade);
		}
		this.packItems[0].amount.text = jadeAmount.ToString();
		EconomyManager.GetInstance().GainJade(jadeAmount);
		roll = UnityEngine.Random.Range(0f, 1f);
		List<SetupManager.Item> droppableItems = new List<SetupManager.Item>();
		// Candidates are tier-0 items of categories 3 to 5 with purchaseState 0. Capes longer than
		// the pack's capeLength are excluded, and so are special skins when the pack lacks
		// specialSkin.
		if (roll <= SetupManager.data.packs[this.selectedPack].itemDropChance)
		{
			for (int l = 3; l < 6; l++)
			{
				for (int m = 0; m < SetupManager.data.itemCategories[l].tier[0].Count; m++)
				{
					SetupManager.Item item = SetupManager.data.itemCategories[l].tier[0][m];
					bool canDrop = true;
					if (item.purchaseState == 0)
					{
						if (item.categoryIndex == 3)
						{
							if (item.length > SetupManager.data.packs[this.selectedPack].capeLength)
							{
								canDrop = false;
							}
						}
						else if (item.categoryIndex == 4 && item.isSpecial && !SetupManager.data.packs[this.selectedPack].specialSkin)
						{
							canDrop = false;
						}
						if (canDrop)
						{
							droppableItems.Add(item);
						}
					}
				}
			}
			if (droppableItems.Count > 0)
			{
				int index = UnityEngine.Random.Range(0, droppableItems.Count);
				SetupManager.Item droppedItem = droppableItems[index];
				int type = 0;
				// type picks the icon in PackItemObject.GotItem: skin 0, cape 1, victory pose 2.
				if (droppedItem.categoryIndex == 4)
				{
					type = 0;
				}
				else if (droppedItem.categoryIndex == 3)
				{
					type = 1;
				}
				else if (droppedItem.categoryIndex == 5)
				{
					type = 2;
				}
				this.packItems[12].gameObject.SetActive(true);
				this.packItems[12].GotItem(type, droppedItem.id);
				// The dropped item goes through its own Buy call, with no jade check in this
				// method.
				droppedItem.Buy();
			}
		}
	}

	public void BuyPack(int index)
	{
		// Index 3 never opens the purchase popup.
		if (index != 3)
		{
			this.buyPackPopup.Open();
			this.buyPackPopup.title.text = Translator.TranslateText("buyFor") + " " + SetupManager.data.packs[index].price + " " + Translator.TranslateText("jades");
			this.buyPackPopup.description.text = "";
			// PackBought charges and credits selectedPack, so it must be set here before
			// PackBought runs.
			this.selectedPack = index;
		}
	}

	public void PackBought()
	{
		// In ONLINE and AD modes a pack is credited without charging jade, after an optional ad in
		// AD mode. In any other mode, the pack is credited only if TryBuyWithJade succeeds for its
		// price.
		if (PlayerPrefs.GetString("GAMETYPE") == "ONLINE" || PlayerPrefs.GetString("GAMETYPE") == "AD")
		{
                Debug.Log("====>广告8购买箱子");
                if (PlayerPrefs.GetString("GAMETYPE") == "AD" && PlayerPrefs.GetString("PHONE") != "233")
                {
                    string adString = "native";
                    if (PlayerPrefs.GetString("PHONE") == "OPPO")
                    {
                        adString = "native";
                    }
                    if (PlayerPrefs.GetString("PHONE") == "VIVO" || PlayerPrefs.GetString("PHONE") == "XIAOMI")
                    {
                        adString = "interstitial";
                    }
                    AndroidJavaObject current = new AndroidJavaClass("edu.Ka");
                    current.CallStatic("showKds", new object[]
                    {
                      adString,
                      8
                    });
                }
                Debug.Log("====>selectedPack:" + selectedPack);
                SetupManager.data.packs[this.selectedPack].Gain(1);
                return;
		}
		if (EconomyManager.GetInstance().TryBuyWithJade(SetupManager.data.packs[this.selectedPack].price))
		{
			SetupManager.data.packs[this.selectedPack].Gain(1);
		}
	}

	public void Update()
	{
		for (int i = 0; i < this.packItemAmounts.Length; i++)
		{
			// Index 2 is skipped; PackOpened never fills stone index 2 either, since it folds 2
			// into 1.
			if (i != 2)
			{
				this.packItemAmounts[i].text = SetupManager.data.packItems[i].amount.ToString();
			}
		}
		for (int j = 0; j < this.packButtons.Length; j++)
		{
			this.packButtons[j].amountText.text = SetupManager.data.packs[j].amount.ToString();
		}
		// alpha grows by deltaTime each frame, so the results take about one second to fade in.
		if (this.packOpened && this.packItemsCanvas.alpha != 1f)
		{
			this.packItemsCanvas.alpha += Time.deltaTime;
		}
	}

	public void ShopClicked()
	{
	}

	public void BackButtonPressed()
	{
		SceneLoader.instance.LoadScene(0);
	}
}
