using UnityEngine;
/// <summary>
/// 广告类型
/// </summary>
public enum AD_TYPE
{
    /// <summary>
    /// Value zero, so an unassigned AD_TYPE reads as None.
    /// </summary>
    None,
    Banner,
    Interstitial,
    Video,
    RichMedia
};
/// <summary>
///  广告状态
/// </summary>
public enum AD_STATUS
{
    Loaded,
    Showing,
    Success,
    Faild
}
/// <summary>
/// 广告ENV
/// </summary>
public enum AD_ENV
{
    free,
    firstPage,
    levelContinue,
    levelTry
};
