/*
 * Holds one currency's type, amount and config entry, and builds from or converts to the protobuf
 * UserCurrencyInfo.
 */
using System;
using ProtoBuf;
using hawk;

public class UserCurrency : InfoBase
{
	public UserCurrency(int typeId, int value)
	{
		this.SetInfo(typeId, value);
	}

	public UserCurrency(UserCurrencyInfo netInfo) : this(netInfo.typeId, netInfo.value)
	{
	}

	public void SetInfo(int typeId, int value)
	{
		// Negative amounts are stored as 0. The config is fetched again only when the type changes
		// or none is cached yet.
		value = Math.Max(0, value);
		if (this.typeId != typeId || this.config == null)
		{
			this.config = MonoBehaviourSingleton<GameConfig>.GetSingleton().getCurrency(typeId);
		}
		this.typeId = typeId;
		this.value = value;
	}

	public override IExtensible ConvertData()
	{
		return new UserCurrencyInfo
		{
			typeId = this.typeId,
			value = this.value
		};
	}

	public int typeId;

	public int value;

	public GameConfigCurrency config;
}
