using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // 5: the packs screen.
    public static void Packs()
    {
    }
}
