/*
 * Builds the duel screen around a DuelHud with paired per-player texts and a countdown. It adds an
 * end-game popup holding names, scores, rank images, named sprites and two dressed player
 * showcases, then a hidden loading object, an InputManager and the shared reward popup. Every
 * object the HUD refers to is created here and assigned to its field.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Makes two Text children named name+"1" and name+"2" under parent, e.g. Pair("Score", end)
    /// gives Score1 and Score2. Index 0 holds the "1" object.
    /// </summary>
    static Text[] Pair(string name, GameObject parent)
    {
        return new Text[] { Text(name + "1", parent), Text(name + "2", parent) };
    }

    // 4: the duel (its DuelManager comes from PhotonNetwork.InstantiateSceneObject).
    public static void Duel()
    {
        DuelHud hud = Add<DuelHud>("DuelHud");
        hud.canvasGroup = hud.gameObject.AddComponent<CanvasGroup>();
        hud.names = Pair("Name", hud.gameObject);
        hud.scores = Pair("Score", hud.gameObject);
        hud.ratings = Pair("Rating", hud.gameObject);
        hud.multipliers = Pair("Multiplier", hud.gameObject);
        hud.countdownText = Text("Countdown", hud.gameObject);

        PopUp end = Popup<PopUp>("EndGamePopup");
        hud.endgamePopup = end;
        // These Name and Score children repeat names already used under DuelHud; only their parent
        // tells them apart, as in Commands.Show's paths.
        hud.endGameName = Pair("Name", end.gameObject);
        hud.endGameScore = Pair("Score", end.gameObject);
        hud.endGameJade = Pair("Jade", end.gameObject);
        hud.endGameWinOrLose = Text("WinOrLose", end.gameObject);
        hud.endGameRating = Text("Rating", end.gameObject);
        hud.soulsCollectedText = Text("SoulsCollected", end.gameObject);
        hud.rankContainerImage = Add<Image>("RankContainer", end.gameObject);
        hud.rankArrowImage = Add<Image>("RankArrow", end.gameObject);
        hud.playerScoreContainerImages = new Image[] { Add<Image>("ScoreContainer1", end.gameObject), Add<Image>("ScoreContainer2", end.gameObject) };
        hud.offerWallPanel = Obj("OfferWallPanel", end.gameObject);
        hud.videoPanel = Obj("VideoPanel", end.gameObject);
        hud.rankContainerWin = Sprite("RankContainerWin");
        hud.rankContainerLose = Sprite("RankContainerLose");
        hud.rankContainerDraw = Sprite("RankContainerDraw");
        hud.scoreContainerWin = Sprite("ScoreContainerWin");
        hud.scoreContainerLose = Sprite("ScoreContainerLose");
        hud.arrowWin = Sprite("ArrowWin");
        hud.arrowLose = Sprite("ArrowLose");

        hud.dressers = new Dresser[2];
        hud.playerShowcaseAnimations = new SkeletonAnimation[2];
        for (int i = 0; i < 2; i++)
        {
            // Each showcase Dresser gets its own SkeletonAnimation and is linked to it, since
            // Dresser draws through that field. The same component is also kept in
            // playerShowcaseAnimations.
            hud.dressers[i] = Add<Dresser>("Player" + (i + 1), end.gameObject);
            hud.playerShowcaseAnimations[i] = hud.dressers[i].gameObject.AddComponent<SkeletonAnimation>();
            hud.dressers[i].skeletonAnimation = hud.playerShowcaseAnimations[i];
        }

        hud.loadingObject = Obj("LoadingObject");
        hud.loadingObject.AddComponent<LoadingObject>();
        // The loading object starts hidden.
        hud.loadingObject.SetActive(false);
        Add<InputManager>("InputManager");
        RewardPopup();
    }
}
