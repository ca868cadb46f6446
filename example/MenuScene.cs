using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // 1: the main menu.
    public static void Menu()
    {
    }
}
