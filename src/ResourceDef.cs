/*
 * Holds the game's shared constants: resource paths under folders such as UI/, Effects/ and
 * Materials/, scene names, text keys, a few numeric IDs, and enums for tags, layers and quality
 * levels. Callers read these values to locate assets and to look up text. The CACHE_ arrays group
 * paths that can be preloaded together. BaseSize is the only member that can change at run time.
 */
using UnityEngine;
using DG.Tweening;
public class ResourceDef
{
	/// <summary>
	/// Each member's number is set explicitly, so reordering the declarations does not change what
	/// an int cast yields.
	/// </summary>
	public enum TAG_ENUM
	{
		NONE = 0,
		Road = 1,
		WayPoints = 2,
		Player = 3,
		CameraPath = 4,
	}
	public enum Layer_ENUM
	{
		runMan = 0,
		Invisible = 1,
		MainUI = 2,
		DialogUI = 3,
		runManTail = 4,
		RoadLayer = 5,
		UIRenderTexture = 6,
		UIModel = 7,
	}
	/// <summary>
	/// Every UI_ path below already starts with this prefix, so prepending it again would double
	/// it.
	/// </summary>
	public const string UI_ROOT_FOLDER = "UI/";
	public const string UI_FULLSCREEN_BG = "UI/UI_FullScreenBg";
	public const string UI_YES = "UI/UIYES";
	public const string UI_YESNO = "UI/UIYesNo";
	public const string UI_MAIN = "UI/UI_Main";
	public const string UI_MAIN_TOP = "UI/UI_MainTop";
	public const string UI_MAIN_BOTTOM = "UI/UI_MainBottom";
	public const string UI_LIGHT = "UI/UILight";
	public const string UI_FADE_EFFECT = "UI/UI_FadeEffect";
	public const string UI_LOADING_HINT = "UI/UI_LoadingHint";
	public const string UI_LOADING = "UI/UI_Loading";
	public const string UI_SELECT_LEVEL = "UI/UI_SelectLevel";
	public const string UI_SELECT_SCENE = "UI/UI_SelectScene";
	public const string UI_SCENEITEM = "UI/UI_SceneItem";
	public const string UI_IMAGE_LOCK = "UI/UI_ImageLock";
	public const string UI_UNLOCK_LEVEL = "UI/UI_UnlockLevel";
	public const string UI_LEVEL_ITEM_GROUP = "UI/LevelItemGroup";
	public const string UI_FINISH_ITEM_GROUP = "UI/FinishItemGroup";
	public const string UI_SHOP = "UI/UI_Shop";
	public const string UI_SHOP_SKINITEM = "UI/Shop/UIShop_SkinItem";
	public const string UI_PAYING = "UI/Shop/UI_Paying";
	public const string UI_POPUP_SHOP = "UI/Shop/PopupShop";
	public const string UI_AD_ICON_IN_SHOP = "UI/Shop/GoodsPriceIconAD";
	public const string UI_SETTING = "UI/UI_Setting";
	public const string UI_SELECT_LANGUAGE = "UI/UI_Language";
	public const string UI_GAME_MAIN = "UI/UI_GameMain";
	public const string UI_LOGO_IN_GAME = "UI/UI_LogoInGame";
	public const string UI_GAME_START = "UI/UI_GameStart";
	public const string UI_TUTORIAL_VIDEO = "UI/UI_TutorialVideo";
	public const string UI_GAME_OVER = "UI/UI_GameOver";
	public const string UI_GAME_FINISH = "UI/UI_GameFinish";
	/// <summary>
	/// Despite its UI_ prefix, this path points into Effects/ rather than UI/.
	/// </summary>
	public const string UI_GAME_FINISH_CROWN_EFFECT = "Effects/tuowei11";
	public const string UI_ACTION_LONG_PRESS = "UI/UI_LongPressAction";
	public const string UI_ACTION_QUICK_PRESS = "UI/UI_ActionQuickPress";
	public const string UI_GUIDEOPERATION = "UI/UI_GuideOperation";
	public const string UI_GUIDEHINT = "UI/UI_GuideHint";
	public const string RES_SHOW_QUICK_PRESS_HINT = "RoadUtil/RoadQuickPressHint";
	public const string RES_PRESS_EFFECT = "Effects/LianDian";
	public const string EFFECT_ROLE_DEAD = "Effects/Dead";
	public const string EFFECT_PROCESS = "Effects/lihuadan";
	/// <summary>
	/// The MATERIAL_ paths below already include this prefix.
	/// </summary>
	public const string FOLDER_MATERIAL = "Materials/";
	public const string MATERIAL_UI_GRAY = "Materials/UIGray";
	public const string MATERIAL_UI_BLUR = "Materials/UIBlur";
	public const string SCENE_SPLASH = "Splash";
	public const string SCENE_MAIN = "Main";
	public const string SCENE_LEVEL_TEST = "MRTest";
	public const int VATILITY_ID = 10001;
	public const int NOTE_ID = 2000;
	/// <summary>
	/// This field is static but neither const nor readonly, so any caller can overwrite it and
	/// every later reader sees the new value. Vector2 is a struct, so changing a copy read from it
	/// leaves the field unchanged.
	/// </summary>
	public static Vector2 BaseSize = new Vector2(2f, 2f);
	public enum TAG_QUALITY
	{
		LB_QUATILY_LOW = 0,
		LB_QUATILY_NORMAL = 1,
		LB_QUATILY_HIGH = 2,
	}
	/// <summary>
	/// Fifteen paths mixing UI prefabs, shop items and effects. The readonly modifier fixes only
	/// the array reference, so its elements can still be replaced.
	/// </summary>
	public static readonly string[] CACHE_PREFAB = new string[]
	{
		UI_GAME_MAIN,
		UI_GAME_START,
		UI_GAME_OVER,
		UI_ACTION_LONG_PRESS,
		UI_ACTION_QUICK_PRESS,
		UI_SHOP,
		UI_SHOP_SKINITEM,
		UI_SELECT_SCENE,
		UI_SETTING,
		UI_LOGO_IN_GAME,
		RES_PRESS_EFFECT,
		RES_SHOW_QUICK_PRESS_HINT,
		EFFECT_ROLE_DEAD,
		UI_LOADING_HINT,
		UI_IMAGE_LOCK
	};
	/// <summary>
	/// Nine entries, each also in CACHE_PREFAB. This is the in-game subset, without the shop, scene
	/// select, settings, loading hint or lock image.
	/// </summary>
	public static readonly string[] CACHE_SCENE_PREFAB = new string[]
	{
		UI_GAME_MAIN,
		UI_GAME_START,
		UI_GAME_OVER,
		UI_ACTION_LONG_PRESS,
		UI_ACTION_QUICK_PRESS,
		UI_LOGO_IN_GAME,
		RES_PRESS_EFFECT,
		RES_SHOW_QUICK_PRESS_HINT,
		EFFECT_ROLE_DEAD
	};
	/// <summary>
	/// This is an empty array rather than null, so looping over it does nothing and needs no null
	/// check.
	/// </summary>
	public static readonly string[] CACHE_MATERIAL = new string[0];
	/// <summary>
	/// These are text keys, not display strings. The skin keys carry a SKIN_ prefix, while the LB_
	/// keys repeat their constant's name.
	/// </summary>
	public const string UNEQUIPPED = "SKIN_UNEQUIPPED";
	public const string EQUIPPED = "SKIN_EQUIPPED";
	public const string EQUIP = "SKIN_EQUIP";
	public const string LB_COMINGSOON = "LB_COMINGSOON";
	public const string LB_FREE = "LB_FREE";
	public const string LB_BUY_SUCCESS = "LB_BUY_SUCCESS";
	public const string LB_LACK_NOTE = "LB_LACK_NOTE";
	public const string LB_NEWRECORD = "LB_NEWRECORD";
	public const string LB_PRESSUP = "LB_PRESSUP";
	public const string LB_LONGPRESS = "LB_LONGPRESS";
	public const string LB_QUICKPRESS = "LB_QUICKPRESS";
	public const string LB_OPENHINT = "LB_OPENHINT";
	public const int iPhoneXWidth = 1125;
}
