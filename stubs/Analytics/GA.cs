// Stands in for the GameAnalytics SDK: keeps the events and user data it was told; nothing is sent.
using System.Collections.Generic;

public class GA
{
    public static GA_API API = new GA_API();
    public static GA_Settings SettingsGA = new GA_Settings();
}

public class GA_API
{
    public GA_Design Design = new GA_Design();
    public GA_User User = new GA_User();
    public GA_GenericInfo GenericInfo = new GA_GenericInfo();
}

public class GA_Design
{
    public List<string> Events = new List<string>();

    public void NewEvent(string eventName)
    {
        Events.Add(eventName);
    }
}

public class GA_User
{
    public enum Gender
    {
        Unknown,
    }

    public List<string> NewUserIds = new List<string>();

    public void NewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os_major, string os_minor, string install_publisher, string android_advertising_id)
    {
        // Keeps only android_id and drops the other arguments, which the SDK's NewUser reports
        // with the new user event.
        NewUserIds.Add(android_id);
    }
}

public class GA_GenericInfo
{
    public string SessionUUID;

    public void SetSessionUUID(string sessionID)
    {
        SessionUUID = sessionID;
    }
}

public class GA_Settings
{
    public string AdvertisingIDAndroid = "stand-in-advertising-id";

    public string GetAdvertisingIDAndroid()
    {
        return AdvertisingIDAndroid;
    }
}
