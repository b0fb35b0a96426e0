/*
 * Loads Json/LevelInfo as an array of level records and answers whether a given item type appears
 * in any box of a given level.
 */
using UnityEngine;
using LitJson;

public class LevelInfo : IConfig
{
    private JsonData levelData;
    private string levelInfo = string.Empty;

    public void Load()
    {
        levelInfo = "Json/LevelInfo";
        levelData = JsonMapper.ToObject(Resources.Load<TextAsset>(levelInfo).text);
    }

    public JsonData GetLoadLevelData()
    {
        return levelData;
    }

    /// <summary>
    /// 当前关是否存在某个物体
    /// </summary>
    /// <returns>当前关是否存在该物体</returns>
    public bool GetIsHaveGoodsType(ItemType _type,int level)
    {
        bool isHave = false;
        for (int i = 0;i < levelData.Count;i++)
        {
            // Every record whose level field matches is scanned, and the scan does not stop at the
            // first hit, so the result is false only when no box of a matching level lists the
            // type.
            if ((int)levelData[i]["level"] == level)
            {
                JsonData platformData = levelData[i]["platform"];
                for (int j = 0;j < platformData.Count;j++)
                {
                    JsonData boxCountData = platformData[j]["boxCount"];
                    for (int k = 0;k< boxCountData.Count; k++)
                    {
                        // Box keys are built as box1 to boxN from the number of entries in
                        // boxCount, so a boxCount holding three entries is read as box1, box2 and
                        // box3.
                        JsonData boxData = boxCountData["box" + (k + 1)]["goodsType"];
                        if (boxData.Count != 0)
                        {
                            for (int l = 0; l < boxData.Count; l++)
                            {
                                if ((int)_type == (int)boxData[l])
                                {
                                    isHave = true;
                                }
                            }
                        }
                    }
                }

            }
        }            

        return isHave;
    }
}
