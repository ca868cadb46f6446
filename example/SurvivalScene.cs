/*
 * Builds the survival scene. It adds a SurvivalManager, an InputManager, and a game-over popup
 * with a dressed showcase and three labelled panels, linked back to the manager. It finishes with
 * the shared reward popup.
 */
using Spine.Unity;
using UnityEngine;

public static partial class Scenes
{
    // 3: survival. The fight is not in the project: SURVIVAL_SOULS stands for the souls it gained.
    public static void Survival()
    {
        SurvivalManager survival = Add<SurvivalManager>("SurvivalManager");
        // An unset variable means zero. A value that is not an integer makes int.Parse throw while
        // the scene is built.
        survival.soulsGained = int.Parse(System.Environment.GetEnvironmentVariable("SURVIVAL_SOULS") ?? "0");
        Add<InputManager>("InputManager");

        GameOverPopup gameOver = Popup<GameOverPopup>("GameOverPopup");
        gameOver.playerShowcase = Obj("PlayerShowcase", gameOver.gameObject);
        gameOver.dresser = Add<Dresser>("Player", gameOver.playerShowcase);
        gameOver.dresser.skeletonAnimation = gameOver.dresser.gameObject.AddComponent<SkeletonAnimation>();
        gameOver.offerWallPanel = Obj("OfferWallPanel", gameOver.gameObject);
        Text("Text", gameOver.offerWallPanel, "Free jades");
        gameOver.reviewPanel = Obj("ReviewPanel", gameOver.gameObject);
        Text("Text", gameOver.reviewPanel, "Rate us");
        gameOver.videoPanel = Obj("VideoPanel", gameOver.gameObject);
        Text("Text", gameOver.videoPanel, "Double souls");
        // Links the popup to the manager created at the top, which holds soulsGained.
        gameOver.survivalManager = survival;

        RewardPopup();
    }
}
