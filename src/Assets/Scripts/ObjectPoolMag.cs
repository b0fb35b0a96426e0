/*
 * Keeps each prefab loaded from Resources by path and returns a new instance on every Get, so
 * instances are never reused. InitObjectPool empties the cache.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池：缓存加载过的预制体，每次给出一个实例
/// </summary>
public class ObjectPoolMag
{
    private static Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

    public static void InitObjectPool()
    {
        _prefabs = new Dictionary<string, GameObject>();
    }

    public static GameObject Get(string path)
    {
        GameObject prefab;
        if (!_prefabs.TryGetValue(path, out prefab))
        {
            prefab = Resources.Load<GameObject>(path);
            _prefabs.Add(path, prefab);
        }
        return GameObject.Instantiate<GameObject>(prefab);
    }
}
