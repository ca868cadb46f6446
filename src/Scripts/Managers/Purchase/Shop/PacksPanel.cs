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
		if (GameObject.Find("BgContainer"))
		{
			RectTransform rectTransform = GameObject.Find("BgContainer").transform as RectTransform;
			rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, -320f, rectTransform.localPosition.z);
		}
		if (GameObject.Find("PackItemsContainer"))
		{
			RectTransform rectTransform2 = GameObject.Find("PackItemsContainer").transform as RectTransform;
			rectTransform2.localPosition = new Vector3(rectTransform2.localPosition.x, -180f, rectTransform2.localPosition.z);
			GameObject.Find("PackItemsContainer").GetComponent<GridLayoutGroup>().cellSize = new Vector2(140f, 140f);
			GameObject.Find("PackItemsContainer").GetComponent<GridLayoutGroup>().spacing = new Vector2(30f, 30f);
		}
		this.packItemsCanvas.alpha = 0f;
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
		this.packItemsCanvas.alpha = 0f;
		this.packOpened = true;
		this.audioSource.clip = this.packOpenedClip;
		this.audioSource.Play();
		int num = UnityEngine.Random.Range(SetupManager.data.packs[this.selectedPack].minStone, SetupManager.data.packs[this.selectedPack].maxStone + 1);
		int[] array = new int[SetupManager.data.packItems.Count];
		for (int i = 0; i < this.packItems.Length; i++)
		{
			this.packItems[i].gameObject.SetActive(false);
		}
		for (int j = 0; j < num; j++)
		{
			int num2 = UnityEngine.Random.Range(0, SetupManager.data.packs[this.selectedPack].stoneLevel);
			if (num2 == 2)
			{
				num2 = 1;
			}
			this.packItems[num2 + 1].gameObject.SetActive(true);
			array[num2]++;
		}
		for (int k = 0; k < array.Length; k++)
		{
			if (array[k] > 0)
			{
				this.packItems[k + 1].amount.text = array[k].ToString();
				this.packItems[k + 1].itemId = SetupManager.data.packItems[k].id;
				SetupManager.data.packItems[k].Gain(array[k]);
			}
		}
		this.packItems[0].gameObject.SetActive(true);
		int num3 = 0;
		float num4 = UnityEngine.Random.Range(0f, 1f);
		if (num4 < SetupManager.data.packs[this.selectedPack].highJadeChance)
		{
			num3 = UnityEngine.Random.Range(SetupManager.data.packs[this.selectedPack].lowMinJade, SetupManager.data.packs[this.selectedPack].highMaxJade);
		}
		else
		{
			num3 = UnityEngine.Random.Range(1, SetupManager.data.packs[this.selectedPack].lowMinJade);
		}
		this.packItems[0].amount.text = num3.ToString();
		EconomyManager.GetInstance().GainJade(num3);
		num4 = UnityEngine.Random.Range(0f, 1f);
		List<SetupManager.Item> list = new List<SetupManager.Item>();
		if (num4 <= SetupManager.data.packs[this.selectedPack].itemDropChance)
		{
			for (int l = 3; l < 6; l++)
			{
				for (int m = 0; m < SetupManager.data.itemCategories[l].tier[0].Count; m++)
				{
					SetupManager.Item item = SetupManager.data.itemCategories[l].tier[0][m];
					bool flag = true;
					if (item.purchaseState == 0)
					{
						if (item.categoryIndex == 3)
						{
							if (item.length > SetupManager.data.packs[this.selectedPack].capeLength)
							{
								flag = false;
							}
						}
						else if (item.categoryIndex == 4 && item.isSpecial && !SetupManager.data.packs[this.selectedPack].specialSkin)
						{
							flag = false;
						}
						if (flag)
						{
							list.Add(item);
						}
					}
				}
			}
			if (list.Count > 0)
			{
				int index = UnityEngine.Random.Range(0, list.Count);
				SetupManager.Item item2 = list[index];
				int type = 0;
				if (item2.categoryIndex == 4)
				{
					type = 0;
				}
				else if (item2.categoryIndex == 3)
				{
					type = 1;
				}
				else if (item2.categoryIndex == 5)
				{
					type = 2;
				}
				this.packItems[12].gameObject.SetActive(true);
				this.packItems[12].GotItem(type, item2.id);
				item2.Buy();
			}
		}
	}

	public void BuyPack(int index)
	{
		if (index != 3)
		{
			this.buyPackPopup.Open();
			this.buyPackPopup.title.text = Translator.TranslateText("buyFor") + " " + SetupManager.data.packs[index].price + " " + Translator.TranslateText("jades");
			this.buyPackPopup.description.text = "";
			this.selectedPack = index;
		}
	}

	public void PackBought()
	{
		if (PlayerPrefs.GetString("GAMETYPE") == "ONLINE" || PlayerPrefs.GetString("GAMETYPE") == "AD")
		{
                Debug.Log("====>广告8购买箱子");
                if (PlayerPrefs.GetString("GAMETYPE") == "AD" && PlayerPrefs.GetString("PHONE") != "233")
                {
                    string s = "native";
                    if (PlayerPrefs.GetString("PHONE") == "OPPO")
                    {
                        s = "native";
                    }
                    if (PlayerPrefs.GetString("PHONE") == "VIVO" || PlayerPrefs.GetString("PHONE") == "XIAOMI")
                    {
                        s = "interstitial";
                    }
                    AndroidJavaObject current = new AndroidJavaClass("edu.Ka");
                    current.CallStatic("showKds", new object[]
                    {
                      s,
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
			if (i != 2)
			{
				this.packItemAmounts[i].text = SetupManager.data.packItems[i].amount.ToString();
			}
		}
		for (int j = 0; j < this.packButtons.Length; j++)
		{
			this.packButtons[j].amountText.text = SetupManager.data.packs[j].amount.ToString();
		}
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
