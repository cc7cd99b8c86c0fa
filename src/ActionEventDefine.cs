/// <summary>
/// Names integer ids for game action events and payment commands as constants; both groups draw
/// from one range starting at 10000, so each value must stay unique across the whole class.
/// </summary>
public class ActionEventDefine
{
	// 动作事件
	public const int EVENT_ID_SCENE_LOAD = 10000;					// 场景开始加载
	public const int EVENT_ID_SCENE_LOAD_FINISH = 10001;			// 场景加载完毕
	public const int EVENT_ID_PLAYER_ACTION = 10002;				// 角色动作

	public const int EVENT_ID_GAME_FINISH = 10003;							// 游戏场景结束
	public const int EVENT_ID_SHOW_REWARD = 10004;							// 显示奖励类型
	public const int EVENT_ID_GET_MORE_CURRENCY = 10005;					// 获得更多金币		

	public const int EVENT_ID_GAME_START = 10006;							// 开始游戏
	public const int EVENT_ID_BUY_GOODS = 10007;							// 购买商品
	public const int EVENT_ID_UNLOCK_LEVEL = 10008;                         // 解锁关卡
	public const int EVENT_ID_OPEN_UI = 10009;                              // 打开界面
	public const int EVENT_ID_ROLE_ACTION_TURN = 10010;						// 角色转身
    public const int EVENT_ID_OPEN_SHOPLIST = 10011;						// 打开商品列表界面
	public const int EVENT_ID_UPDATE_SKININFO = 10012;						// 解锁装扮
	public const int EVENT_ID_BUY_VITALITY_INFINITY = 10013;				//精力产品购买
	/// <summary>
	/// This takes 10017 rather than 10014 because 10014 to 10016 are already used by the payment
	/// commands below.
	/// </summary>
	public const int EVENT_ID_PAUSE_ANIMATOR = 10017;						//暂停主动化测试的actor;

	//lobi支付相关事件
	public const int CMD_PURCHASE = 10014;							// 购买...
	public const int CMD_INIT_PURCHASE = 10015;		    			// 初始化支付...
	public const int CMD_PURCHASE_INITED = 10016;		    		// 初始化支付完成消息
}
