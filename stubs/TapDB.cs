// Stand-in for the TapDB analytics SDK (a service that can't be had here): logs each event with its properties.
using System.Collections.Generic;
using UnityEngine;

public class TapDB
{
    public static void onEvent(string eventName, Dictionary<string, object> properties)
    {
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, object> p in properties)
        {
            pairs.Add(p.Key + "=" + p.Value);
        }
        Debug.Log("(TapDB) " + eventName + " " + string.Join(", ", pairs));
    }
}
