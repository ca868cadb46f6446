/*
 * Provides the object-building helpers every scene builder uses, and builds the opening scene. Obj
 * makes a named GameObject under an optional parent, and Add puts one component on a fresh object.
 * Text adds a Text with its string. Popup adds a PopUp subclass with the Animator, Title and
 * Description that PopUp and its subclasses use. Sprite makes a named empty sprite.
 */
using UnityEngine;
using UnityEngine.UI;

// Each scene's objects, built and wired as the scene file would hold them.
public static partial class Scenes
{
    public static GameObject Obj(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        // Each call makes a new object, so components added through Add never share one.
        return Obj(name, parent).AddComponent<T>();
    }

    public static Text Text(string name, GameObject parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static T Popup<T>(string name, GameObject parent = null) where T : PopUp
    {
        T popup = Add<T>(name, parent);
        // Open and Close play states on this Animator, and StatDescriptionPopup writes into title
        // and description, so every popup gets all three.
        popup.animator = popup.gameObject.AddComponent<Animator>();
        popup.title = Text("Title", popup.gameObject);
        popup.description = Text("Description", popup.gameObject);
        return popup;
    }

    public static Sprite Sprite(string name)
    {
        Sprite sprite = new Sprite();
        sprite.name = name;
        return sprite;
    }

    // 0: the opening scene and the managers that live on.
    public static void Opening()
    {
        // The managers whose Awake calls DontDestroyOnLoad, namely SceneLoader, AdManager and
        // AchievementManager, stay after later scenes load.
        Add<SetupManager>("SetupManager");
        Add<OpeningSceneManager>("OpeningSceneManager");
        Add<HttpManager>("HttpManager");
        Add<ToolManager>("ToolManager");
        Add<SceneLoader>("SceneLoader");
        Add<AdManager>("AdManager");
        Add<MatchmakingManager>("MatchmakingManager");
        AchievementManager achievements = Add<AchievementManager>("AchievementManager");
        achievements.titleText = Text("Title", achievements.gameObject);
        achievements.descriptionText = Text("Description", achievements.gameObject);
    }
}
