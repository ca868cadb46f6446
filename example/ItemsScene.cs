using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // 2: the items screen.
    public static void Items()
    {
    }
}
