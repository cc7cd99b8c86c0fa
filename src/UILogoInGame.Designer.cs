// The other half of UILogoInGame: the children of its view (UI/UI_LogoInGame) that Install looks up.
public partial class UILogoInGame
{
    private enum TAG_LIST
    {
        Image_Logo,
    }
}
