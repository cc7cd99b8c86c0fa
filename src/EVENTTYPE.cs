/// <summary>
/// Purchase event ids. PURCHASE_INIT is the "store initialised" message that carries the products,
/// not the init command CMD_INIT_PURCHASE that UILoading sends.
/// </summary>
public static class EVENTTYPE
{
    public const int PURCHASE = ActionEventDefine.CMD_PURCHASE;

    public const int PURCHASE_INIT = ActionEventDefine.CMD_PURCHASE_INITED;
}
