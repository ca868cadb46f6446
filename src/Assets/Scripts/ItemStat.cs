/*
 * Clicking the stat button opens the shared description popup with this id.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class ItemStat : MonoBehaviour
{
    public Image icon;
    public Text value;

    public string id;
    public StatDescriptionPopup pop;

    public void OnButtonClick()
    {
        pop.Open(id);
    }
}
