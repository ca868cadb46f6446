/*
 * Exposes the most recently woken input manager through instance; unlike some managers it is not
 * kept across scene loads.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public static InputManager instance;

    void Awake()
    {
        instance = this;
    }
}
