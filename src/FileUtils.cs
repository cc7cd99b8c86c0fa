/*
 * Saves and loads protobuf messages as files under Unity's persistentDataPath, joined to the given
 * name with a slash; loading opens an existing file and deserializes it as the requested type.
 */
using UnityEngine;
using System.IO;


public class FileUtils
{
    public static void SaveProtoFile(string fileName, ProtoBuf.IExtensible protoData)
    {
        FileStream fi = File.Create(string.Format("{0}/{1}", UnityEngine.Application.persistentDataPath, fileName));
        ProtoBuf.Serializer.NonGeneric.Serialize(fi, protoData);
        fi.Close();
    }

    public static T LoadProtoFile<T>(string fileName) where T : ProtoBuf.IExtensible
    {
        using (FileStream fi = File.Open(string.Format("{0}/{1}", UnityEngine.Application.persistentDataPath, fileName), FileMode.Open))
        {
            T data = ProtoBuf.Serializer.Deserialize<T>(fi);
            return data;
        }
    }
}
