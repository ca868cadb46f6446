/*
 * A plain store listener for Unity IAP. The constructor registers one consumable product, with
 * per-store IDs for Google Play and the Mac App Store, and starts asynchronous initialization with
 * itself as the listener. OnInitialized keeps the controller and extensions. ProcessPurchase
 * reports every purchase as Complete without granting anything, and both failure callbacks are
 * empty.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class IAPManager : IStoreListener
{
    private IStoreController controller;
    private IExtensionProvider extensions;//扩展功能

    public IAPManager()
    {//构造函数……
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());//初始化
        builder.AddProduct("100_gold_coins", ProductType.Consumable, new IDs
        {
            { "100_gold_coins_google", "GooglePlay" },
            { "100_gold_coins_mac","MacAppStore" }
        });
        UnityPurchasing.Initialize(this, builder);//初始化
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
    }
}
