/*
 * Keeps a soulsGained count behind the static instance that Awake assigns.
 */
using UnityEngine;

public class SurvivalManager : MonoBehaviour
{
    public static SurvivalManager instance;

    public int soulsGained;

    void Awake()
    {
        instance = this;
    }
}
