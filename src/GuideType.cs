/// <summary>
/// Operation guide kinds of a GuideAction and UIGuideOperation.
/// </summary>
public enum GuideType
{
    NONE,
    ROTATE,
    LONGPRESS,
    PRESSUP,
    QUICKPRESS,
    PASS
}
