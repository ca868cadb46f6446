/*
 * Shared text helpers behind a static instance that survives scene loads: culture-independent
 * grouped numbers and a cycling run of loading dots.
 */
using UnityEngine;

public class ToolManager : MonoBehaviour
{
    public static ToolManager instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public string SetNumberFormat(int number)
    {
        return number.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
    }

    public string GetLoadingDots()
    {
        // At two steps per real second the count cycles 1, 2, 3; e.g. at 1.6 s, 3 % 3 + 1 gives
        // one dot.
        return new string('.', (int)(Time.unscaledTime * 2f) % 3 + 1);
    }
}
