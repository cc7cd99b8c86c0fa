/// <summary>
/// The game's analytics calls. There is no analytics service here, so each event goes to the log.
/// </summary>
public class AnalyticsObserver
{
    private const string TAG = "Analytics";

    public static void Login(long uid)
    {
        GameUtil.Log(TAG, "Login uid=" + uid);
    }

    /// <summary>
    /// args are name/value pairs.
    /// </summary>
    public static void SendRichEvent(string eventName, string[] args)
    {
        GameUtil.Log(TAG, eventName + " " + string.Join(",", args));
    }

    public static void SendShopInfo(string goodsId, int amount, float price)
    {
        GameUtil.Log(TAG, string.Format("Shop goods={0} amount={1} price={2}", goodsId, amount, price));
    }

    public static void SendRewardInfo(int typeId, int value, string reason)
    {
        GameUtil.Log(TAG, string.Format("Reward type={0} value={1} reason={2}", typeId, value, reason));
    }

    public static void SendLevelInfo(bool isFinish, string sceneName, string info)
    {
        GameUtil.Log(TAG, string.Format("Level {0} finish={1} {2}", sceneName, isFinish, info));
    }
}
