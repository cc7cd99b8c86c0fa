using ProtoBuf;
using hawk;

/// <summary>
/// An item the user owns (skin, level item, no-ads ...) and how many.
/// </summary>
public class UserItem : InfoBase
{
    public UserItem(int typeId, int itemNum)
    {
        this.typeId = typeId;
        this.itemNum = itemNum;
    }

    public UserItem(UserItemInfo netInfo) : this(netInfo.typeId, netInfo.itemNum)
    {
    }

    public override IExtensible ConvertData()
    {
        return new UserItemInfo
        {
            typeId = this.typeId,
            itemNum = this.itemNum
        };
    }

    public int typeId;

    public int itemNum;
}
