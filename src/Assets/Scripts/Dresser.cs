/*
 * Dresses a Spine skeleton with game items by setting attachments and slot colors through
 * skeletonAnimation, which must be assigned before any call. DressAll wears the equipped item of
 * the first five categories, and DressWithJSON wears ids from a level;id;id string. Both reset the
 * skeleton to its setup pose first. Dress sends category 3 to the recolored cape slot, category 4
 * to the recolored skin slot, and other items to their wield slots. The Undress methods and
 * SetWeaponVisible clear or fade the slots of a whole category.
 */
using Spine.Unity;
using UnityEngine;

public class Dresser : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;

    public void DressAll()
    {
        UndressAll();
        // The weapon category's equipped level is passed for all five items.
        int level = SetupManager.data.itemCategories[0].equippedItem.level;
        for (int i = 0; i < 5; i++)
        {
            Dress(SetupManager.data.itemCategories[i].equippedItem, level);
        }
    }

    public void DressWithJSON(string itemsString)
    {
        UndressAll();
        string[] split = itemsString.Split(';');
        // Entry 0 is the level and the rest are item ids; "3;Fists3;Hat1" wears Fists3 and Hat1 at
        // level 3. Ids missing from SetupManager.items are skipped. A non-numeric level makes
        // int.Parse throw once a known id is reached.
        for (int i = 1; i < split.Length; i++)
        {
            SetupManager.Item item;
            if (SetupManager.items.TryGetValue(split[i], out item))
            {
                Dress(item, int.Parse(split[0]));
            }
        }
    }

    void Dress(SetupManager.Item item, int level)
    {
        if (item.categoryIndex == 3)
        {
            ToggleCloak(true, item);
        }
        else if (item.categoryIndex == 4)
        {
            ToggleSkin(true, item);
        }
        else
        {
            for (int i = 0; i < item.wieldSlots.Count; i++)
            {
                // Each wield slot gets the attachment named by the item id.
                DressItem(item.wieldSlots[i], item.id, level);
            }
        }
    }

    public void UndressAll()
    {
        skeletonAnimation.skeleton.SetSlotsToSetupPose();
    }

    public void DressItem(string slot, string id, int level)
    {
        skeletonAnimation.skeleton.SetAttachment(slot, id);
    }

    public void ToggleCloak(bool on, SetupManager.Item item)
    {
        ToggleColored("cape", on, item);
    }

    public void ToggleSkin(bool on, SetupManager.Item item)
    {
        ToggleColored("skin", on, item);
    }

    void ToggleColored(string slot, bool on, SetupManager.Item item)
    {
        // Turning off clears the attachment. Color is applied only when turning on and the item
        // lists at least one color.
        skeletonAnimation.skeleton.SetAttachment(slot, on ? item.id : null);
        if (on && item.colors != null && item.colors.Count > 0)
        {
            // The first color is read as hex after dropping its first character. For example,
            // "#FF8000" gives 0xFF8000: red 255/255 = 1, green 128/255 ≈ 0.50 and blue 0.
            int rgb = System.Convert.ToInt32(item.colors[0].Substring(1), 16);
            skeletonAnimation.skeleton.FindSlot(slot).SetColor(new Color((rgb >> 16) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f));
        }
    }

    void Undress(int categoryIndex)
    {
        foreach (SetupManager.Item item in SetupManager.data.itemCategories[categoryIndex].items)
        {
            for (int i = 0; i < item.wieldSlots.Count; i++)
            {
                // Clears every slot that any item of the category can use, not just the equipped
                // item's slots.
                skeletonAnimation.skeleton.SetAttachment(item.wieldSlots[i], null);
            }
        }
    }

    public void UndressWeapon()
    {
        Undress(0);
    }

    public void UndressHat()
    {
        Undress(1);
    }

    public void UndressBracelet()
    {
        Undress(2);
    }

    public void SetWeaponVisible(bool visible)
    {
        foreach (SetupManager.Item item in SetupManager.data.itemCategories[0].items)
        {
            for (int i = 0; i < item.wieldSlots.Count; i++)
            {
                // Only alpha changes, 1 to show and 0 to hide, with the RGB channels set to white.
                skeletonAnimation.skeleton.FindSlot(item.wieldSlots[i]).SetColor(new Color(1f, 1f, 1f, visible ? 1f : 0f));
            }
        }
    }
}
