using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // 6: the leaderboards.
    public static void Leaderboards()
    {
    }
}
