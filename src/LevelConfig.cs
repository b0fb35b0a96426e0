/*
 * Loads Json/LevelConfig and reads level numbers by index from its levelConfig array.
 */
using UnityEngine;
using LitJson;

public class LevelConfig : IConfig
{
    private JsonData levelConfig;
    private int level;

    private string levelInfo = string.Empty;

    public void Load()
    {
        levelInfo = "Json/LevelConfig";
        levelConfig = JsonMapper.ToObject(Resources.Load<TextAsset>(levelInfo).text);
    }

    public int GetLoadLevelJson(int levelIndex)
    {
        // An index equal to the array length, or any other index outside the array, leaves level
        // unchanged, so the previous result (0 at first) is returned; with 3 entries, index 3
        // returns the last value read.
        if (levelIndex != levelConfig["levelConfig"].Count)
        {
            for (int i = 0; i < levelConfig["levelConfig"].Count; i++)
            {
                if (i == levelIndex)
                {
                    level = int.Parse(levelConfig["levelConfig"][i].ToJson());
                }
            }
        }
        return level;
    }

    public int GetLevelCount()
    {
        return levelConfig["levelConfig"].Count;
    }

    public int GetLevel(int levelID)
    {
        return int.Parse(levelConfig["levelConfig"][levelID].ToJson());
    }

}
