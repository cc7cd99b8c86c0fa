/// <summary>
/// Analytics parameter names, sent by name before their values.
/// </summary>
public enum AnalyticsSubEvent
{
    UserId,
    SceneName,
    BuyGoods
}
