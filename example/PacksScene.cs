/*
 * Builds the packs screen. It adds four pack buttons, buy and shop popups, and eleven pack-item
 * amount texts named from SetupManager.data. It then adds an audio source with a named clip and a
 * hidden grid of thirteen pack item objects. Because it reads SetupManager.data.packItems, that
 * data must be loaded and hold at least eleven entries before this runs.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // 5: the packs screen.
    public static void Packs()
    {
        Obj("BgContainer");
        PacksPanel panel = Add<PacksPanel>("PacksPanel");
        panel.packButtons = new PackButton[4];
        for (int i = 0; i < 4; i++)
        {
            PackButton button = Add<PackButton>("PackButton" + (i + 1), panel.gameObject);
            button.priceText = Text("Price", button.gameObject);
            button.amountText = Text("Amount", button.gameObject);
            panel.packButtons[i] = button;
        }
        panel.buyPackPopup = Popup<PopUp>("BuyPackPopup");
        panel.shopPopUp = Popup<PopUp>("ShopPopup");
        panel.packItemAmounts = new Text[11];
        for (int i = 0; i < 11; i++)
        {
            // Each text is named after the data entry's id plus "Amount".
            panel.packItemAmounts[i] = Text(SetupManager.data.packItems[i].id + "Amount", panel.gameObject);
        }
        panel.audioSource = panel.gameObject.AddComponent<AudioSource>();
        panel.packOpenedClip = new AudioClip();
        panel.packOpenedClip.name = "PackOpened";

        panel.packItemsCanvas = Add<CanvasGroup>("PackItemsCanvas");
        GameObject container = Obj("PackItemsContainer", panel.packItemsCanvas.gameObject);
        container.AddComponent<GridLayoutGroup>();
        panel.packItems = new PackItemObject[13];
        for (int i = 0; i < 13; i++)
        {
            // Slot 0 is jades and slot 12 the dropped item. Slots 1 to 11 map to packItems[0] to
            // packItems[10], e.g. i = 1 takes packItems[0].id.
            string name = i == 0 ? "jades" : i == 12 ? "droppedItem" : SetupManager.data.packItems[i - 1].id;
            PackItemObject item = Add<PackItemObject>(name, container);
            // id is the slot index 0 to 12, not the data entry's id string.
            item.id = i;
            item.amount = Text("Amount", item.gameObject);
            item.itemIcons = new GameObject[] { Obj("SkinIcon", item.gameObject), Obj("CapeIcon", item.gameObject), Obj("PoseIcon", item.gameObject) };
            item.gameObject.SetActive(false);
            panel.packItems[i] = item;
        }
    }
}
