// Stands in for Prime31's Etcetera plug-in for Android: local notifications are kept by request
// code instead of being handed to the device, and immersive mode is a flag.
using System.Collections.Generic;

public class EtceteraNotification
{
    public long SecondsFromNow;
    public string Title;
    public string Subtitle;
    public string TickerText;
    public string ExtraData;
    public string SmallIcon;
    public string LargeIcon;
}

public class EtceteraAndroid
{
    public static Dictionary<int, EtceteraNotification> Scheduled = new Dictionary<int, EtceteraNotification>();
    public static bool ImmersiveMode;

    public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, string smallIcon, string largeIcon, int requestCode)
    {
        Scheduled[requestCode] = new EtceteraNotification { SecondsFromNow = secondsFromNow, Title = title, Subtitle = subtitle, TickerText = tickerText, ExtraData = extraData, SmallIcon = smallIcon, LargeIcon = largeIcon };
        return requestCode;
    }

    public static void cancelNotification(int requestCode)
    {
        Scheduled.Remove(requestCode);
    }

    public static void enableImmersiveMode(bool shouldEnable)
    {
        ImmersiveMode = shouldEnable;
    }
}
