/*
 * Loads and serves the game config tables. getConfig deserializes the protobuf TextAsset
 * "GameConfig" on the first call, and every lookup goes through it, so the tables are read once
 * unless LoadData replaces them. Each lookup returns the first row that matches, or null if none
 * does. GetLevelItemByScene returns every matching row, or an empty list.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using hawk;

/// <summary>
/// Owner of the game config tables (hawk.GameConfigAll), read from the TextAsset "GameConfig" at
/// first use or from LoadData.
/// </summary>
public class GameConfig : MonoBehaviourSingleton<GameConfig>
{
    public static float GRAVITY = 9.81f;

    private GameConfigAll config;

    public static GameConfigAll ConfigAll { get { return getConfig(); } }

    public static GameConfigAll getConfig()
    {
        GameConfig self = GetSingleton();
        // Only the first call loads. Resources.Load gives null for a missing asset, and LoadData
        // would then fail on data.bytes.
        if (self.config == null)
        {
            self.LoadData(Resources.Load<TextAsset>("GameConfig"));
        }
        return self.config;
    }

    public void LoadData(TextAsset data)
    {
        using (MemoryStream stream = new MemoryStream(data.bytes))
        {
            // This replaces the whole table set, so every later lookup sees the new data.
            config = ProtoBuf.Serializer.Deserialize<GameConfigAll>(stream);
        }
    }

    /// <summary>
    /// Start-up work that nothing else does: the language table and the shop containers.
    /// </summary>
    public void InitOthers()
    {
        // Parsing the "Lang" table also sets LangProxy.isInited.
        MonoBehaviourSingleton<LangProxy>.GetSingleton().LoadText(Resources.Load<TextAsset>("Lang"));
        BaseObserver.GetSingleton<ShopManager>().InitContainer();
    }

    public GameConfigActorSound getActorSound(string key)
    {
        return getConfig().actorSounds.Find(c => c.key == key);
    }

    public GameConfigCurrency getCurrency(int typeId)
    {
        return getConfig().currencys.Find(c => c.typeId == typeId);
    }

    public GameConfigSetting getSetting(string name)
    {
        return getConfig().settings.Find(c => c.name == name);
    }

    public GameConfigScene GetSceneInfo(int typeId, int difficulty)
    {
        // A scene row is matched by its type id and difficulty together, so the same type id can
        // have one row per difficulty.
        return getConfig().scenes.Find(c => c.typeId == typeId && c.difficulty == difficulty);
    }

    public GameConfigLevelInfo GetLevelInfo(int typeId)
    {
        return getConfig().levelInfos.Find(c => c.typeId == typeId);
    }

    public List<GameConfigLevelItem> GetLevelItemByScene(int sceneTypeId, int difficulty)
    {
        return getConfig().levelItems.FindAll(c => c.sceneId == sceneTypeId && c.difficulty == difficulty);
    }
}
