using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One prize. kind is a GameManager.PRIZE_KIND; prizeNo is its number within its type.
/// </summary>
[System.Serializable]
public class PrizeItem
{
    public int id;
    public int seriesNo;
    public int kind;
    public int type;
    public int prizeNo;
    public string name;
    public string nameEn;
}

/// <summary>
/// A prize type; desc is put before the prize name.
/// </summary>
[System.Serializable]
public class PrizeTypeData
{
    public int type;
    public string desc;
    public string descEn;
}

/// <summary>
/// A set of prize ids offered together on a machine for a day.
/// </summary>
[System.Serializable]
public class PrizeSetData
{
    public int no;
    public int seriesNo;
    public string name;
    public string nameEn;
    public int[] prizeIds;
}

[System.Serializable]
public class PrizeSeriesData
{
    public int seriesNo;
    public string name;
    public string nameEn;
    public string company;
    public string companyEn;
    public string url;
    public string goods;
    public string goodsEn;
    public string goodsUrl;
}

namespace CatcherGame
{
    public class PrizeItemMaster : ScriptableObject
    {
        public List<PrizeItem> prizeitems = new List<PrizeItem>();
    }

    public class PrizeTypeMaster : ScriptableObject
    {
        public List<PrizeTypeData> prizetypes = new List<PrizeTypeData>();
    }

    public class PrizeSetMaster : ScriptableObject
    {
        public List<PrizeSetData> prize = new List<PrizeSetData>();
    }

    public class PrizeSeriesMaster : ScriptableObject
    {
        public List<PrizeSeriesData> prizeseries = new List<PrizeSeriesData>();
    }
}
