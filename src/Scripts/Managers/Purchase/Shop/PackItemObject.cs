/*
 * Result slot in the pack-opening display. GotItem records the dropped item's id and shows only
 * the icon whose index equals type, hiding every other one. A type outside the array hides them
 * all.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackItemObject : MonoBehaviour
{
	public int id;

	public Text amount;

	public string itemId;

	public GameObject[] itemIcons;

	public bool isItem;

	public PopUp itemPopup;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void OnClick()
	{
	}

	public void GotItem(int type, string itemId)
	{
		this.itemId = itemId;
		for (int i = 0; i < this.itemIcons.Length; i++)
		{
			if (i == type)
			{
				this.itemIcons[i].SetActive(true);
			}
			else
			{
				this.itemIcons[i].SetActive(false);
			}
		}
	}
}
