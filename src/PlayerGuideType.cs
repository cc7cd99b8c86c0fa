// Guide ids kept in UserInfo.passedGuideIds (GuideManager uses 0 and 1; the first-play tutorial, UITutorialFirstEnter, is 2).
public static class PlayerGuideType
{
    public const int Load = 2;
    public const int RealName = 3;
}
