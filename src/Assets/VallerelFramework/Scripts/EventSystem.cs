/*
 * Routes game events to registered callbacks, either at once or queued until the next Tick.
 * Listeners are kept per event in registration order. Dispatch either calls handleRequest directly
 * or appends to a request list that Tick drains and clears. Events that have no listeners are
 * dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventSystem : IManager, Tickable
{
    private struct EvtData
    {
        public GameEvent evt;
        public object data;
    }
    private Dictionary<GameEvent, List<Action<GameEvent, object>>> _cbMaps = new Dictionary<GameEvent, List<Action<GameEvent, object>>>();
    private List<EvtData> _requests = new List<EvtData>();

	public void Init () {
	}

    public void Terminate()
    {
    }

    public void Tick(float dt)
    {
        // Count is reread on each pass, so a request that a handler dispatches during this loop is
        // handled in the same Tick, before the Clear.
        for (int i = 0; i < _requests.Count; i++)
        {
            handleRequest(_requests[i]);
        }
        _requests.Clear();
    }

    private void handleRequest(EvtData request)
    {
        if (_cbMaps.ContainsKey(request.evt))
        {
            List<Action<GameEvent, object>> cbs = _cbMaps[request.evt];
            for (int i = 0; i < cbs.Count; i++)
            {
                cbs[i](request.evt, request.data);
            }
        }
    }

    public void AddListener(GameEvent evt, Action<GameEvent, object> func)
    {       
        if (!_cbMaps.ContainsKey(evt))
        {
            _cbMaps.Add(evt, new List<Action<GameEvent, object>>());
        }
        List<Action<GameEvent, object>> cbs = _cbMaps[evt];
        // The same delegate (same target and method) registered twice is refused with an error
        // log, so one dispatch never calls it twice.
        foreach (Action<GameEvent, object> item in cbs)
        {
            if (item == func)
            {
                Debug.LogError(evt + " has been already registered!");
                return;
            }
        }
        cbs.Add(func);        
    }

    public void RemoveListener(GameEvent evt, Action<GameEvent, object> func)
    {
        if (_cbMaps.ContainsKey(evt))
        {
            List<Action<GameEvent, object>> cbs = _cbMaps[evt];
            cbs.Remove(func);
        }
    }

    public void RemoveAllListeners(GameEvent evt)
    {
        if (_cbMaps.ContainsKey(evt))
        {
            _cbMaps.Remove(evt);
        }
    }

    /// <summary>
    /// data defaults to null. immediately skips the queue and runs the handlers inside the caller's
    /// stack.
    /// </summary>
    public void Dispatch(GameEvent evt, object data = null, bool immediately = false)
    {
        EvtData ed = new EvtData() { evt = evt, data = data };
        if (immediately)
        {
            handleRequest(ed);
        }
        else
        {
            _requests.Add(ed);
        }
    }
}
