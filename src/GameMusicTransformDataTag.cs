/// <summary>
/// Tags for two music contexts: Menu and Level.
/// </summary>
public enum GameMusicTransformDataTag
{
    Menu,
    Level,
}
