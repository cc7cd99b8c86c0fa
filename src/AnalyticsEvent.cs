/// <summary>
/// Analytics event names, sent by name.
/// </summary>
public enum AnalyticsEvent
{
    LevelUnlock,
    ShopBuy
}
