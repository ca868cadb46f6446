/*
 * Holds a tier button's label and its lock, upgrade and active overlays. Activate only shows or
 * hides the active overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class TierButton : MonoBehaviour
{
    public Text text;
    public GameObject lockObj;
    public GameObject upgradeObj;
    public GameObject activeObj;

    public void Activate(bool active)
    {
        activeObj.SetActive(active);
    }
}
