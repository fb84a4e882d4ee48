/*
 * Dispatches string-keyed events to Action callbacks kept in a lazily created process-wide
 * instance. Listeners register a key and a callback. sendEvent invokes every callback registered
 * under that key in registration order, and drops any whose call throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton which record all events to distribute them to all who registred
/// </summary>
public class EventsManager
{
    private static EventsManager instance;
    /// <summary>
    /// Several registrations may share one key, and each is called separately.
    /// </summary>
    private List<EventRegistration> eventRegistredList = new List<EventRegistration>();

    public static EventsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EventsManager();
            }
            return instance;
        }
    }

    public EventsManager()
    {
    }

    public void registerEvent(string key, Action action)
    {
        this.eventRegistredList.Add(new EventRegistration(key, action));
    }

    public void removeEvent(string key)
    {
        this.eventRegistredList.Remove(new EventRegistration(key, null));
    }

    /// <summary>
    /// A throwing callback is logged and removed, whatever the cause of the exception. Removal is
    /// deferred until after the loop, because changing the list during the foreach would throw.
    /// </summary>
    public void sendEvent(string key)
    {
        List<EventRegistration> registrationToRemove = new List<EventRegistration>();
        foreach (EventRegistration eventRegistred in this.eventRegistredList)
        {
            if (eventRegistred.key.Equals(key))
            {
                try
                {
                    eventRegistred.eventRegistred();
                }
                catch (Exception e)
                {
                    Debug.Log("one listener of " + key + " has been destroyed : " + e.Message);
                    registrationToRemove.Add(eventRegistred);
                }
            }
        }

        foreach (EventRegistration toRemove in registrationToRemove)
        {
            this.eventRegistredList.Remove(toRemove);
        }
    }
}
