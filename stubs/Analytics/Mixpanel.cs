// Stands in for the Mixpanel SDK: keeps the token, the distinct id, the events and the profile
// updates it was told; nothing is sent.
using System.Collections.Generic;

public static class Mixpanel
{
    public static string Token;
    public static string DistinctID;

    public static List<string> Events = new List<string>();
    public static List<KeyValuePair<string, Dictionary<string, object>>> Profiles = new List<KeyValuePair<string, Dictionary<string, object>>>();

    public static void SendEvent(string eventName, string[] keys, params object[] values)
    {
        Events.Add(eventName);
    }

    public static void SendProfile(string operation, string[] keys, params object[] values)
    {
        var properties = new Dictionary<string, object>();
        for (int i = 0; i < keys.Length && i < values.Length; i++)
            properties[keys[i]] = values[i];
        SendProfile(operation, properties);
    }

    public static void SendProfile(string operation, Dictionary<string, object> properties)
    {
        Profiles.Add(new KeyValuePair<string, Dictionary<string, object>>(operation, properties));
    }
}
