/*
 * Holds one manager per concrete type. Get gives null for a type that was never registered. Init
 * calls Init on each manager, and Tick passes the frame time to those that are Tickable.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 管理器注册表
/// </summary>
public class Manager
{
    private static Dictionary<Type, IManager> _managers = new Dictionary<Type, IManager>();

    public static void Register(IManager manager)
    {
        // Managers are keyed by their runtime type, so Get<T> must name that exact class.
        // Registering the same type again replaces the old manager.
        _managers[manager.GetType()] = manager;
    }

    public static T Get<T>() where T : class, IManager
    {
        IManager manager;
        _managers.TryGetValue(typeof(T), out manager);
        return manager as T;
    }

    public static void Init()
    {
        foreach (IManager manager in _managers.Values)
        {
            manager.Init();
        }
    }

    public static void Tick(float dt)
    {
        foreach (IManager manager in _managers.Values)
        {
            if (manager is Tickable)
            {
                ((Tickable)manager).Tick(dt);
            }
        }
    }
}
