/*
 * Load reads save.json from the persistent folder. Without that file it starts a fresh SaveJson
 * that owns the weapon, skin and scene in use. GetData hands out the data and SaveByJson writes it
 * back, so SetLevelIndex changes memory only until then.
 */
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// 玩家存档，保存在 persistentDataPath 的 JSON 文件中
/// </summary>
public class UserConfig : IConfig
{
    private SaveJson _data;
    private string _path;

    public void Load()
    {
        _path = Path.Combine(Application.persistentDataPath, "save.json");
        _data = new SaveJson();
        if (File.Exists(_path))
        {
            _data.Init(JsonMapper.ToObject(File.ReadAllText(_path)));
        }
        else
        {
            //  新存档拥有正在使用的武器、皮肤和场景
            _data.WeaponAdd(_data.usingWeapon);
            _data.SkinsAdd(_data.usingSkin);
            _data.ScenesAdd(_data.usingScenes);
        }
    }

    public SaveJson GetData()
    {
        return _data;
    }

    public void SaveByJson()
    {
        File.WriteAllText(_path, JsonMapper.ToJson(_data));
    }

    /// <summary>
    /// 关卡从头开始
    /// </summary>
    public void SetLevelIndex()
    {
        _data.levelIndex = 0;
    }
}
