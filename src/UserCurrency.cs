using System;
using ProtoBuf;
using hawk;

// Token: 0x02000F6F RID: 3951
public class UserCurrency : InfoBase
{
	// Token: 0x0600AF22 RID: 44834 RVA: 0x00774B00 File Offset: 0x00772D00
	public UserCurrency(int typeId, int value)
	{
		this.SetInfo(typeId, value);
	}

	// Token: 0x0600AF23 RID: 44835 RVA: 0x00774B17 File Offset: 0x00772D17
	public UserCurrency(UserCurrencyInfo netInfo) : this(netInfo.typeId, netInfo.value)
	{
	}

	// Token: 0x0600AF24 RID: 44836 RVA: 0x00774B34 File Offset: 0x00772D34
	public void SetInfo(int typeId, int value)
	{
		// Negative values are stored as 0.
		value = Math.Max(0, value);
		// The config is looked up again only when the type changes or none is cached yet.
		bool flag = this.typeId != typeId || this.config == null;
		if (flag)
		{
			this.config = MonoBehaviourSingleton<GameConfig>.GetSingleton().getCurrency(typeId);
		}
		this.typeId = typeId;
		this.value = value;
	}

	// Token: 0x0600AF25 RID: 44837 RVA: 0x00774B88 File Offset: 0x00772D88
	public override IExtensible ConvertData()
	{
		// Only typeId and value are persisted. The config is restored through the constructor on
		// load.
		return new UserCurrencyInfo
		{
			typeId = this.typeId,
			value = this.value
		};
	}

	// Token: 0x04A28D RID: 41613
	public int typeId;

	// Token: 0x04A28E RID: 41614
	public int value;

	// Token: 0x04A28F RID: 41615
	public GameConfigCurrency config;
}
