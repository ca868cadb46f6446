/*
 * Kept across scene loads and reached through instance. LoadScene adds one to the index it
 * receives, so LoadScene(0) asks SceneManager for build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public static SceneLoader instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LoadScene(int index)
    {
        SceneManager.LoadScene(index + 1);
    }
}
