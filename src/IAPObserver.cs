using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases. No store is built in here: the init command finds none, so the observer never
/// initialises and every purchase request fails.
/// </summary>
public class IAPObserver : BaseObserver
{
    private const string TAG = "IAP";

    private ProductCollection products;

    private void Awake()
    {
        SubscribeEvent(ActionEventDefine.CMD_INIT_PURCHASE, OnInitPurchase);
        SubscribeEvent(EVENTTYPE.PURCHASE, OnPurchase);
    }

    public bool IsInitialized()
    {
        return products != null;
    }

    private bool OnInitPurchase(IEvent evt)
    {
        GameUtil.Log(TAG, "purchase init: no store, waiting for it");
        return true;
    }

    private bool OnPurchase(IEvent evt)
    {
        SimpleEventArgs arg = evt.Args as SimpleEventArgs;
        GameUtil.LogWarning(TAG, "purchase failed, store not initialised: " + (arg != null ? arg.StringArg : string.Empty));
        return true;
    }
}
