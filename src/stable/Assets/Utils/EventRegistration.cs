/*
 * Pairs a string key with an Action; equality and hashing use only the key, so two registrations
 * with the same key match whatever action they hold.
 */
using System;

public class EventRegistration
{
    public string key;
    public Action eventRegistred;

    public EventRegistration(string key, Action eventRegistred)
    {
        this.key = key;
        this.eventRegistred = eventRegistred;
    }

    public override bool Equals(object obj)
    {
        var event1 = obj as EventRegistration;

        if (event1 == null)
        {
            return false;
        }

        return key == event1.key;
    }

    public override int GetHashCode()
    {
        return key.GetHashCode();
    }
}
