using System;

/// <summary>
/// The game's ads. No ad network is built in here, so no ad is ever loaded and every show reports
/// failure to its caller, but the first-page ad, which a user who bought no ads is not shown.
/// </summary>
public class ADManager : MonoBehaviourSingleton<ADManager>
{
    private const string TAG = "AD";

    public bool isInitd = false;

    private int requests;

    public void Init()
    {
        isInitd = true;
        GameUtil.Log(TAG, "ad init: no ad network, no ad loaded");
    }

    public void ShowADByEnv(AD_ENV env, Action<bool> onFinish)
    {
        // A user who bought no ads gets no first-page ad, and nothing is reported back.
        if (env == AD_ENV.firstPage && BaseObserver.GetSingleton<GameUser>().HasNoAd())
        {
            return;
        }
        requests++;
        GameUtil.Log(TAG, "no ad to show for " + env);
        if (onFinish != null)
        {
            onFinish(false);
        }
    }

    public string GetDebugInfo()
    {
        return "AD inited:" + isInitd + " requests:" + requests + " shown:0";
    }
}
