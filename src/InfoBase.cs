using ProtoBuf;

// Token: 0x02000F6D RID: 3949
public abstract class InfoBase
{
	// Token: 0x0600AF1A RID: 44826
	public abstract IExtensible ConvertData();
}
