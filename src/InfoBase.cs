/*
 * Base for data objects that turn themselves into a protobuf message for saving.
 */
using ProtoBuf;

public abstract class InfoBase
{
	public abstract IExtensible ConvertData();
}
