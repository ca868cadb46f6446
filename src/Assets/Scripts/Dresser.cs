using UnityEngine;
using Spine.Unity;

public class Dresser : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;

    public void DressAll()
    {
    }

    public void DressWithJSON(string itemsString)
    {
    }

    public void UndressAll()
    {
    }

    public void DressItem(string slot, string id, int level)
    {
    }

    public void ToggleCloak(bool on, SetupManager.Item item)
    {
    }

    public void ToggleSkin(bool on, SetupManager.Item item)
    {
    }

    public void UndressWeapon()
    {
    }

    public void UndressHat()
    {
    }

    public void UndressBracelet()
    {
    }

    public void SetWeaponVisible(bool visible)
    {
    }
}
