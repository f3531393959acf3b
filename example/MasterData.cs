// The master data the GameManager prefab holds: the CatcherGame ScriptableObjects filled from src/Resources/Data/*.json.
using System.Collections.Generic;
using System.Text.Json;
using CatcherGame;
using UnityEngine;

public static class MasterData
{
    /// <summary>
    /// IncludeFields lets public fields be filled, not only properties.
    /// </summary>
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public static List<T> Read<T>(string name)
    {
        // Loads the TextAsset at Resources/Data/<name>. Its JSON must be an array at the top
        // level.
        return JsonSerializer.Deserialize<List<T>>(Resources.Load<TextAsset>("Data/" + name).text, options);
    }

    public static void Fill(GameManager gm)
    {
        // Each master is a new ScriptableObject created at run time and replaces whatever the
        // GameManager held before.
        gm.dollDataList = ScriptableObject.CreateInstance<PrizeItemMaster>();
        gm.dollDataList.prizeitems = Read<PrizeItem>("PrizeItems");
        gm.typeDataList = ScriptableObject.CreateInstance<PrizeTypeMaster>();
        gm.typeDataList.prizetypes = Read<PrizeTypeData>("PrizeTypes");
        gm.prizeSetList = ScriptableObject.CreateInstance<PrizeSetMaster>();
        gm.prizeSetList.prize = Read<PrizeSetData>("PrizeSets");
        gm.seriesList = ScriptableObject.CreateInstance<PrizeSeriesMaster>();
        gm.seriesList.prizeseries = Read<PrizeSeriesData>("PrizeSeries");
    }
}
