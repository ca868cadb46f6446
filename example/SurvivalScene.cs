using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // 3: survival.
    public static void Survival()
    {
    }
}
