/*
 * Holds the player's save data: progress, keys, gold, owned and selected weapons, skins and
 * scenes, skill count and settings. Init fills the private fields from parsed JSON by reflection.
 * Every property setter and every Add method calls UserConfig.SaveByJson immediately. The list
 * getters hand out the live lists, so changes made directly on them do not call save.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 存储用户数据存档
/// </summary>
[System.Serializable]
public class SaveJson {
    //用户数据

    //当前关卡进度
    private int _levelIndex = 0;
    //当前拥有钥匙数
    private int _keys = 0;
    //当前拥有金币数
    private int _gold = 0;
    //正在使用的武器
    private int _usingWeapon = 0;
    //获得钥匙nextLevelID
    private int _getKeysLevelID = 0;

    //是否购买去广告
    private bool _noAds;

    //当前版本号
    private double _version = 1.0f;

    //当前拥有武器
    private List<int> _weapon = new List<int> ();
    //当前拥有皮肤
    private List<int> _skins = new List<int>();
    //当前拥有场景
    private List<int> _scenes = new List<int>();

    //正在使用的皮肤
    private int _usingSkin = 100;
    //正在使用的场景
    private int _usingScenes = 1000;
    //剩余技能数量
    private int _skillCount = 2;

    //系统设置数据
    private string _language = "cn";
    private bool _audioSwitch = true;
    private bool _vibrateSwitch = true;
    private bool _musicSwitch = true;

    public void Init(JsonData userData){
        System.Type type = typeof(SaveJson);
        // Only private instance fields are read, so every save field declared in this class takes
        // part.
        var fields = type.GetFields(System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance);
        foreach (var f in fields) {
            // The JSON key is the field name without its leading underscore: _levelIndex reads
            // levelIndex, and _audioSwitch reads audioSwitch.
            var jsonKey = f.Name.Substring(1, f.Name.Length-1);
            // A key absent from userData leaves its field at the initializer value, such as 100
            // for usingSkin.
            if(!((System.Collections.IDictionary)userData).Contains(jsonKey))
                continue;
            if (f.FieldType == typeof(int)) {
                // Numbers are parsed from their JSON text, so 5 parses, while a quoted "5" keeps
                // its quotes and makes int.Parse throw.
                f.SetValue(this, int.Parse(userData[jsonKey].ToJson()));
            } else if (f.FieldType == typeof(double)) {
                // The invariant culture means a value such as 1.5 parses with a dot as the decimal
                // separator, whatever the device's locale.
                f.SetValue(this, double.Parse(userData[jsonKey].ToJson(), System.Globalization.CultureInfo.InvariantCulture));
            } else if (f.FieldType == typeof(bool)) {
                f.SetValue(this, bool.Parse(userData[jsonKey].ToJson()));
            } else if (f.FieldType == typeof(string)) {
                // Strings are cast straight from JsonData instead of being parsed from JSON text.
                f.SetValue(this, (string)userData[jsonKey]);
            }else if(f.FieldType == typeof(List<int>)){
                // List values are appended, not replaced, so calling Init twice on the same object
                // duplicates every entry; fields of any other type are skipped.
                for (int i = 0; i < userData[jsonKey].Count; i++) {
                    if (f.Name == "_skins")
                        _skins.Add(int.Parse(userData[jsonKey][i].ToJson()));
                    else if (f.Name == "_weapon")
                        _weapon.Add(int.Parse(userData[jsonKey][i].ToJson()));
                    else if (f.Name == "_scenes")
                        _scenes.Add(int.Parse(userData[jsonKey][i].ToJson()));
                }
            }
        }
    } 

    //存储数据
    private void save(){
        // Each setter and Add call triggers a save right away, so setting three properties saves
        // three times, even when a value is unchanged.
        Manager.Get<ConfigManager>().Get<UserConfig>().SaveByJson();
    }

    //是否购买去广告
    public bool noAds {
        get {
            return _noAds;
        }

        set {
            _noAds = value;
            save();
        }
    }

    //当前版本号
    public double version {
        get {
            return _version;
        }

        set {
            _version = value;
            save();
        }
    }

    //当前关卡进度
    public int levelIndex {
        get {
            return _levelIndex;
        }

        set
        {
            _levelIndex = value;
            save();
        }
    }

    //当前拥有钥匙数
    public int keys {
        get {
            return _keys;
        }

        set
        {
            _keys = value;
            save();
        }
    }

    //当前拥有金币数
    public int gold{
        get
        {
            return _gold;
        }

        set
        {
            _gold = value;
            save();
        }
    }

    //剩余技能数
    public int skillCount
    {
        get
        {
            return _skillCount;
        }

        set
        {
            _skillCount = value;
            save();
        }
    }

    //当前拥有武器
    public List<int> weapon
    {
        // Returns the live list; adding to it directly skips save, unlike WeaponAdd.
        get
        {
            return _weapon;
        }
    }

    /// <summary>
    /// Duplicates are not checked, so adding an owned id twice stores it twice.
    /// </summary>
    public void WeaponAdd(int id)
    {
        _weapon.Add(id);
        save();
    }

    //当前拥有皮肤
    public List<int> skins
    {
        get
        {
            return _skins;
        }
    }

    public void SkinsAdd(int id)
    {
        _skins.Add(id);
        save();
    }


    //当前拥有场景
    public List<int> scenes
    {
        get
        {
            return _scenes;
        }
    }
    public void ScenesAdd(int id)
    {
        _scenes.Add(id);
        save();
    }

    //正在使用的武器
    public int usingWeapon
    {
        get
        {
            return _usingWeapon;
        }

        set {
            _usingWeapon = value;
            save();
        }
    }

    //正在使用的皮肤
    public int usingSkin
    {
        get
        {
            return _usingSkin;
        }

        set
        {
            _usingSkin = value;
            save();
        }
    }


    //正在使用的场景
    public int usingScenes
    {
        get
        {
            return _usingScenes;
        }

        set
        {
            _usingScenes = value;
            save();
        }
    }

    //获得钥匙nextLevelID
    public int getKeysLevelID
    {
        get
        {
            return _getKeysLevelID;
        }

        set
        {
            _getKeysLevelID = value;
            save();
        }
    }

    public bool audioSwitch
    {
        get
        {
            return _audioSwitch;
        }

        set
        {
            _audioSwitch = value;
            save();
        }
    }


    public bool musicSwitch
    {
        get
        {
            return _musicSwitch;
        }

        set
        {
            _musicSwitch = value;
            save();
        }
    }

    public bool vibrateSwitch
    {
        get
        {
            return _vibrateSwitch;
        }

        set
        {
            _vibrateSwitch = value;
            save();
        }
    }

    public string language
    {
        get
        {
            return _language;
        }

        set
        {
            _language = value;
            save();
        }
    }
}
