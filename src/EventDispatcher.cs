/*
 * A lazily created shared dispatcher keeps two registries keyed by event type: one for
 * parameterless handlers and one for handlers that take an object. Subscribe ignores a handler
 * that is already listed for that type. FireEvent calls the handlers of the matching kind from
 * last to first. ClearAll and ClearAllExcept drop registrations and raise EventTypes.ClearAll to
 * parameterless handlers.
 */
using System.Collections.Generic;
using UnityEngine;

internal class EventDispatcher
{
    #region EventDispatcher members

    private static EventDispatcher _instance;

    /// <summary>
    /// The instance is created on the first read, and every later read returns that same object.
    /// </summary>
    public static EventDispatcher instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EventDispatcher();
            }

            return _instance;
        }
    }

    #endregion

    #region Delegated functions

    public delegate void EventDelegate();

    public delegate void ParamEventDelegate(object par);

    #endregion

    private readonly Dictionary<EventTypes, List<EventDelegate>> events = new Dictionary<EventTypes, List<EventDelegate>>();

    private readonly Dictionary<EventTypes, List<ParamEventDelegate>> paramEvents = new Dictionary<EventTypes, List<ParamEventDelegate>>();

    public void Subscribe(EventTypes type, EventDelegate handler)
    {
        if (!events.ContainsKey(type))
        {
            events.Add(type, new List<EventDelegate> {handler});
            return;
        }

        // Delegate equality treats the same method on the same target as a duplicate, so
        // registering it twice leaves a single entry.
        foreach (var del in events[type])
        {
            if (del.Equals(handler))
                return;
        }

        events[type].Add(handler);
    }

    /// <summary>
    /// Removing a handler from a type that was never subscribed, or one that is absent, does
    /// nothing.
    /// </summary>
    public void Unsubscribe(EventTypes type, EventDelegate handler)
    {
		if (!events.ContainsKey(type))
			return;
        events[type].Remove(handler);
    }

    public void Subscribe(EventTypes type, ParamEventDelegate handler)
    {
        if (!paramEvents.ContainsKey(type))
        {
            paramEvents.Add(type, new List<ParamEventDelegate> {handler});
            return;
        }

        foreach (var del in paramEvents[type])
        {
            if (del.Equals(handler))
                return;
        }

        paramEvents[type].Add(handler);
    }

    public void Unsubscribe(EventTypes type, ParamEventDelegate handler)
    {
        if (!paramEvents.ContainsKey(type))
            return;

        paramEvents[type].Remove(handler);
    }

    public void FireEvent(EventTypes type)
    {
        Debug.Log("FireEvent: " + type + " ---------------------------------------------");
        if (!events.ContainsKey(type))
            return;
        // Walking backward lets a handler unsubscribe itself during the call without skipping the
        // handlers still to run. Handlers added during firing go past the start index and are not
        // called this round.
        for (var i = events[type].Count - 1; i >= 0; i--)
        {
            // Null entries stay in the list but are skipped.
            if (events[type][i] != null)
            {
                events[type][i]();
            }
        }
    }

    public void FireEvent(EventTypes type, object par)
    {
        Debug.Log("FireEvent par: " + type + " ---------------------------------------------");
        if (!paramEvents.ContainsKey(type))
            return;
        for (var i = paramEvents[type].Count - 1; i >= 0; i--)
        {
            if (paramEvents[type][i] != null)
            {
                paramEvents[type][i](par);
            }
        }
    }

    /// <summary>
    /// ClearAll is raised while the registrations still exist, so current parameterless subscribers
    /// get it before everything is dropped.
    /// </summary>
    public void ClearAll()
    {
		FireEvent(EventTypes.ClearAll);
        events.Clear();
        paramEvents.Clear();
    }

    /// <summary>
    /// Only the list for exceptEventType survives in each dictionary, and the same list object is
    /// put back. ClearAll is raised after clearing, so it reaches handlers only when
    /// exceptEventType is ClearAll.
    /// </summary>
    public void ClearAllExcept(EventTypes exceptEventType)
    {
		var hasExceptEvent = events.ContainsKey (exceptEventType);
        Debug.Log("ClearAllExcept");
        if (  hasExceptEvent )
        {
            var tmp = events[exceptEventType];
            events.Clear();
            events.Add(exceptEventType, tmp);
            Debug.Log("SAVED");
        }
        else
        {
            events.Clear();
        }

		var hasExceptParamEvent = paramEvents.ContainsKey (exceptEventType);
        if (hasExceptParamEvent)
        {
            var tmp = paramEvents[exceptEventType];
            paramEvents.Clear();
            paramEvents.Add(exceptEventType, tmp);
            Debug.Log("SAVED");
        }
        else
        {
            paramEvents.Clear();
        }
		FireEvent (EventTypes.ClearAll);
    }
}
