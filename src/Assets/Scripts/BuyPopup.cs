/*
 * A popup with four buy buttons and their amount texts, paired by index as Scenes.BuyPopup builds
 * them.
 */
using UnityEngine.UI;

public class BuyPopup : PopUp
{
    public Button[] buttons;
    public Text[] amounts;
}
