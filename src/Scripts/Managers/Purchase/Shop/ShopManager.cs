/*
 * Publishes itself as instance on Awake and creates a new IAPManager then. popup is assigned by
 * the scene builder.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    public static ShopManager instance;

    public PopUp popup;
    public IAPManager iapManager;

    void Awake()
    {
        instance = this;
        iapManager = new IAPManager();
    }
}
