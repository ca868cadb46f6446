/*
 * Keeps itself reachable through the static instance and alive across scene loads. ShowAchievement
 * only writes the given title and description into its two Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementManager : MonoBehaviour
{
    public static AchievementManager instance;

    public Text titleText;
    public Text descriptionText;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowAchievement(string title, string description)
    {
        titleText.text = title;
        descriptionText.text = description;
    }
}
