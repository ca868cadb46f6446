/*
 * Builds the main menu. It adds a shop manager with its popup, a hidden loading object, the menu
 * panel with its ranking texts and a pulsing duel button. It also adds a name popup and a
 * multiplayer popup that point at each other. RewardPopup is shared with the other scenes and adds
 * the reward popup with its image, texts and six named sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static GotRewardPopup RewardPopup()
    {
        GotRewardPopup reward = Popup<GotRewardPopup>("GotRewardPopup");
        reward.rewardImage = Add<Image>("RewardImage", reward.gameObject);
        reward.amountText = Text("Amount", reward.gameObject);
        reward.descText = Text("Desc", reward.gameObject);
        // The order sets each sprite's index: 0 is Souls, 1 is Jades, and 2 to 5 are Pack1 to
        // Pack4.
        reward.sprites = new Sprite[] { Sprite("Souls"), Sprite("Jades"), Sprite("Pack1"), Sprite("Pack2"), Sprite("Pack3"), Sprite("Pack4") };
        return reward;
    }

    // 1: the main menu.
    public static void Menu()
    {
        ShopManager shop = Add<ShopManager>("ShopManager");
        shop.popup = Popup<PopUp>("ShopPopup");
        // This one loading object is shared by MainMenuPanel and MultiplayerInfoPopup, and it
        // starts hidden.
        GameObject loading = Obj("LoadingObject");
        loading.AddComponent<LoadingObject>();
        loading.SetActive(false);

        MainMenuPanel menu = Add<MainMenuPanel>("MainMenuPanel");
        menu.singleRanking = Text("SingleRanking", menu.gameObject);
        menu.multiRanking = Text("MultiRanking", menu.gameObject);
        menu.storePop = shop.popup;
        menu.loadingObject = loading;

        PingPongEffect duelButton = Add<PingPongEffect>("DuelButton");
        duelButton.speed = 5f;
        duelButton.strength = 1f;
        Text("Text", duelButton.gameObject, "Duel");

        NameSetPopup namePopup = Popup<NameSetPopup>("NameSetPopup");
        namePopup.nameText = Text("NameText", namePopup.gameObject);
        MultiplayerInfoPopup duelPopup = Popup<MultiplayerInfoPopup>("MultiplayerInfoPopup");
        duelPopup.infoText = Text("InfoText", duelPopup.gameObject);
        duelPopup.namePopup = namePopup;
        duelPopup.loadingObject = loading;
        // Set after both popups exist, closing the two-way link between them.
        namePopup.duelPopup = duelPopup;

        RewardPopup();
        Add<JadesText>("JadesText").gameObject.AddComponent<Text>();
    }
}
