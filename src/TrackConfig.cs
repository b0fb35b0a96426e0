/*
 * Load parses Json/TrackConfig into a list of type and prefab path entries, which GetTrackJson
 * returns.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class TrackJsonObject
{
    public string type { get; set; }
    public string prefab_path { get; set; }
}

/// <summary>
/// 轨道表，类型 none 没有平台
/// </summary>
public class TrackConfig : IConfig
{
    private List<TrackJsonObject> trackData;

    public void Load()
    {
        trackData = JsonMapper.ToObject<List<TrackJsonObject>>(Resources.Load<TextAsset>("Json/TrackConfig").text);
    }

    public List<TrackJsonObject> GetTrackJson()
    {
        return trackData;
    }
}
