/*
 * Config tables are built lazily: the first Get for a type creates it, stores it and then calls
 * Load. Later calls return that same instance.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 配置表接口
/// </summary>
public interface IConfig
{
    void Load();
}

/// <summary>
/// 配置表管理器，第一次使用时加载
/// </summary>
public class ConfigManager : IManager
{
    private Dictionary<Type, IConfig> _configs = new Dictionary<Type, IConfig>();

    public void Init()
    {
    }

    public void Terminate()
    {
    }

    public T Get<T>() where T : IConfig, new()
    {
        IConfig config;
        if (!_configs.TryGetValue(typeof(T), out config))
        {
            config = new T();
            // The table is stored before Load runs, so a Load that asks for its own type gets this
            // instance instead of building another.
            _configs.Add(typeof(T), config);
            config.Load();
        }
        return (T)config;
    }
}
