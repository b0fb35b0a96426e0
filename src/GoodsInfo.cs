/*
 * Loads the goods table from the Json/GoodsInfo text resource into a list of entries, each holding
 * an id, a description and a prefab path, and answers lookups on that list. Load must run before
 * any query, because goodsData stays unset until then.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class GoodsJsonObjects
{
    public int id { get; set; }
    public string des { get; set; }
    public string prefab_path { get; set; }
}

public class GoodsInfo : IConfig
{
    private List<GoodsJsonObjects> goodsData;
    private ConfigManager conManager;
    private string goodsInfo = string.Empty;

    public void Load()
    {
        conManager = Manager.Get<ConfigManager>();
        goodsInfo = "Json/GoodsInfo";
        goodsData = JsonMapper.ToObject<List<GoodsJsonObjects>>(Resources.Load<TextAsset>(goodsInfo).text);
    }

    public List<GoodsJsonObjects> GetGoodsData()
    {
        return goodsData;
    }

    public int GetAttackPassGoodsCount()
    {
        int goodsCount = 0;
        for (int i = 0;i < goodsData.Count;i++)
        {
            // Counts entries whose id is 100 or less: ids 3, 100 and 101 give 2.
            if (goodsData[i].id <= 100)
            {
                goodsCount += 1;
            }
        }

        return goodsCount;
    }

    public string LoadGoodsJson(int type)
    {
        string goodsPath = string.Empty;
        foreach (GoodsJsonObjects goodsInfo in goodsData)
        {
            // The loop never breaks, so the last entry with this id wins; an unknown id returns an
            // empty string.
            if (goodsInfo.id == type)
            {
                goodsPath = goodsInfo.prefab_path;
            }
        }
        return goodsPath;
    }
}
