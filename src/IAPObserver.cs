/*
 * Connects game events to Unity IAP. The init command registers every config SKU as a consumable
 * and starts store initialisation. On success the controller is kept and the products are
 * announced through PURCHASE_INIT. A purchase event carries its SKU in SimpleEventArgs and is
 * passed to the controller only after initialisation; before that it is logged and dropped.
 * Completed purchases credit the shop and are confirmed to the store at once.
 */
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases through Unity IAP: the init command initialises the store with the config's SKUs,
/// purchase requests go to the store once it is initialised, and completed purchases are delivered by the shop.
/// </summary>
public class IAPObserver : BaseObserver, IStoreListener
{
    private const string TAG = "IAP";

    /// <summary>
    /// Stays null until OnInitialized runs, and IsInitialized tests exactly that.
    /// </summary>
    private IStoreController controller;

    private void Awake()
    {
        SubscribeEvent(ActionEventDefine.CMD_INIT_PURCHASE, OnInitPurchase);
        SubscribeEvent(EVENTTYPE.PURCHASE, OnPurchase);
    }

    public bool IsInitialized()
    {
        return controller != null;
    }

    private bool OnInitPurchase(IEvent evt)
    {
        GameUtil.Log(TAG, "purchase init");
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var iap in GameConfig.getConfig().iAPs)
        {
            // Registering every SKU as consumable means the store allows each one to be bought
            // again.
            builder.AddProduct(iap.an_sku, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
        return true;
    }

    private bool OnPurchase(IEvent evt)
    {
        SimpleEventArgs arg = evt.Args as SimpleEventArgs;
        // A missing payload gives an empty SKU, which is still sent on to the store.
        string sku = arg != null ? arg.StringArg : string.Empty;
        if (!IsInitialized())
        {
            GameUtil.LogWarning(TAG, "purchase failed, store not initialised: " + sku);
            return true;
        }
        GameUtil.Log(TAG, "purchase requested: " + sku);
        controller.InitiatePurchase(sku);
        return true;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        new PurchaseInitEventArgs(controller.products).SendEvent(EVENTTYPE.PURCHASE_INIT);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        GameUtil.LogWarning(TAG, "purchase init failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        GetSingleton<ShopManager>().AddIAPBuyAmount(e.purchasedProduct.definition.id);
        // Complete tells the store the purchase is finished, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        GameUtil.LogWarning(TAG, "purchase failed: " + i.definition.id + " " + p);
    }
}
