/// <summary>
/// Shop-list types for OpenPayListArg; UIObserver.OnOpenPayList opens the lists 4 and 5.
/// </summary>
public class PayType
{
    public const int VITALITY = 4;
}
