using System;
using System.Collections.Generic;

/// <summary>
/// Named events between the level scripts and the game's screens: a listener takes the event's data.
/// </summary>
public class EventManager
{
    private static EventManager _instance;
    public static EventManager GetInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EventManager();
            }
            return _instance;
        }
    }
    private Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();

    public void AddEventListener(string name, Action<object> listener)
    {
        if (!listeners.ContainsKey(name))
        {
            listeners.Add(name, new List<Action<object>>());
        }
        listeners[name].Add(listener);
    }
    public void RemoveEventListener(string name, Action<object> listener)
    {
        if (listeners.ContainsKey(name))
        {
            listeners[name].Remove(listener);
        }
    }
    public void DispatchEvent(string name, object data)
    {
        if (!listeners.ContainsKey(name))
        {
            return;
        }
        // A copy, since a listener may remove itself while it is called (MoveScript.GameOver does).
        foreach (Action<object> listener in listeners[name].ToArray())
        {
            listener(data);
        }
    }
}
