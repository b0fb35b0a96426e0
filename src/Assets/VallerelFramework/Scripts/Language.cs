/*
 * Parses Json/Language once in Init. Each call returns the entry keyed by the player's saved
 * language.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 多语言文本表
/// </summary>
public class Language : IManager
{
    private JsonData _languages;

    public void Init()
    {
        _languages = JsonMapper.ToObject(Resources.Load<TextAsset>("Json/Language").text);
    }

    public void Terminate()
    {
    }

    public JsonData GetLanguageJson()
    {
        return _languages[Manager.Get<ConfigManager>().Get<UserConfig>().GetData().language];
    }
}
