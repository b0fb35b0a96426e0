/*
 * Places the tracks for a level. For each track definition, it scans every platform entry whose
 * trackType equals that definition's type. For each match, it asks GameManager to create one track
 * there, passing the entry index, whether the type is "none" (static) and isCircle.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class CreateGameLevel
{
    public static void LoadTrack(JsonData levelPlatform, List<TrackJsonObject> trackData)
    {
        bool staticState = false;

        for (int i = 0; i < trackData.Count; i++)
        {
            for (int j = 0; j < levelPlatform.Count; j++)
            {
                int size = levelPlatform[j]["trackPos"].Count;
                float[] arr = new float[size];

                if(trackData[i].type == (string)levelPlatform[j]["trackType"])
                {
                    for (int x = 0; x < size; x++)
                    {
                        // ToJson returns the number's text, which is parsed with invariant culture
                        // so '.' stays the decimal point under any device locale; the first three
                        // values are x, y and z.
                        arr[x] = float.Parse(levelPlatform[j]["trackPos"][x].ToJson(), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    Vector3 TrackBoxPos = new Vector3(arr[0], arr[1], arr[2]);
                    bool isCircle = (bool)levelPlatform[j]["isCircle"];

                    if (trackData[i].type == "none")
                    {
                        staticState = true;
                    }
                    else
                    {
                        staticState = false;
                    }
                        
                    Manager.Get<GameManager>().CreateTrack(trackData[i].prefab_path, TrackBoxPos, j, staticState, isCircle);
                }
            }
        }
    }

    
}
