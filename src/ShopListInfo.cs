/*
 * Wraps a GameConfigShopList and exposes its fields read-only, with prefPath reading the config's
 * prefabPath.
 */
using hawk;
using UnityEngine;

public class ShopListInfo
{
	private GameConfigShopList config;
	public ShopListInfo(GameConfigShopList shopListConfig)
	{
		config = shopListConfig;
	}

	public int typeId { get { return config.typeId; } }
	public int goodsId { get { return config.goodsId; } }
	public string description { get { return config.description; } }
	public string price { get { return config.price; } }
	public string prefPath { get { return config.prefabPath; } }
}
