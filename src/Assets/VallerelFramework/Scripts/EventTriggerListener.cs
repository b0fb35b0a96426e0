/*
 * Gives a GameObject a single click callback. Get reuses the listener or adds one, and a click
 * calls onClick with that object when it is set. Assigning onClick replaces the earlier callback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 对象的点击监听
/// </summary>
public class EventTriggerListener : EventTrigger
{
    public Action<GameObject> onClick;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
