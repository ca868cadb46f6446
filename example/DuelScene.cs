using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // 4: the duel.
    public static void Duel()
    {
    }
}
