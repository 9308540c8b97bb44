using UnityEngine;
using System.Collections;

#if UNITY_ANDROID || UNITY_WIP
#else
#if UNITY_IPHONE
using WithAllOfYourHeart.Notifications;
#endif
#endif

public class SolvaraLocalNotification 
{
	public static void ClearAllNotification()
	{
#if UNITY_ANDROID || UNITY_WIP
#else
#if UNITY_IPHONE
        NotificationCenter.Instance.CancelAllNotifications();
#endif
#endif
	}
	
	public static void QueueLivesFullLocalNotification(int fullLifeTimeInSecs)
	{
        if (Debug.isDebugBuild) Debug.Log("Queue lives notification in "+fullLifeTimeInSecs+"s");
#if UNITY_ANDROID || UNITY_WIP
        EtceteraAndroid.cancelNotification(2);
        if (PersistentDataController.Instance.UserPref != null && !PersistentDataController.Instance.UserPref.NotificationOn)
        {
            return;
        }
        switch (PersistentDataController.Instance.User.PreferredLanguage)
        {
            case Language.Arabic:
                EtceteraAndroid.scheduleNotification(fullLifeTimeInSecs, "Battle Spheres", "لقد إستعدت كل قوتك البدنية! لنذهب إلى المعركة الان!", "لقد إستعدت كل قوتك البدنية! لنذهب إلى المعركة الان!", string.Empty, "icon_small", "icon_big", 2);
                break;
            case Language.ChineseSimplified:
                if (GameGlobals.Region == ReleaseRegion.China)
                {
                    EtceteraAndroid.scheduleNotification(fullLifeTimeInSecs, "街机弹珠", "体力恢复了!", "你的体力已满！来战斗吧!", string.Empty, "icon_small", "icon_big", 2);
                }
                else
                {
                    EtceteraAndroid.scheduleNotification(fullLifeTimeInSecs, "Battle Spheres", "体力恢复了!", "你的体力已满！来战斗吧!", string.Empty, "icon_small", "icon_big", 2);
                }
                break;
            case Language.ChineseTraditional:
                if (GameGlobals.Region == ReleaseRegion.China)
                {
                    EtceteraAndroid.scheduleNotification(fullLifeTimeInSecs, "街机弹珠", "耐力已回復!", "你的體力已滿！來戰鬥吧!", string.Empty, "icon_small", "icon_big", 2);
                }
                else
                {
                    EtceteraAndroid.scheduleNotification(fullLifeTimeInSecs, "Battle Spheres", "耐力已回復!", "你的體力已滿！來戰鬥吧!", string.Empty, "icon_small", "icon_big", 2);
                }
                break;
            case Language.Vietnamese:
                EtceteraAndroid.scheduleNotification(fullLifeTimeInSecs, "Battle Spheres", "Thể lực đã được phục hồi! Tiếp tục chiến!", "Thể lực đã được phục hồi! Tiếp tục chiến!", string.Empty, "icon_small", "icon_big", 2);
                break;
            default:
                EtceteraAndroid.scheduleNotification(fullLifeTimeInSecs, "Battle Spheres", "Stamina restored!", "You have regained all your stamina! Let's battle now!", string.Empty, "icon_small", "icon_big", 2);
                break;
        }
#else
#if UNITY_IPHONE
        NotificationCenter.Instance.CancelAllNotifications();
        if (PersistentDataController.Instance.UserPref != null && !PersistentDataController.Instance.UserPref.NotificationOn)
            return;

        NotificationCenter.Instance.PostNotification(fullLifeTimeInSecs, GameKeys.Battle_Sphere, "Stamina restored!");
#endif
#endif
	}
	
	public static void EmptyLivesFullLocalNotification()
	{
        if (Debug.isDebugBuild) Debug.Log("Empty stamina notification");
	}
	
	
	public static void QueueArenaLivesFullLocalNotification(int fullLifeTimeInSecs)
	{
        if (Debug.isDebugBuild) Debug.Log("Queue arena lives notification in "+fullLifeTimeInSecs+"s");
#if UNITY_ANDROID || UNITY_WIP
        EtceteraAndroid.cancelNotification(3);
        if (PersistentDataController.Instance.UserPref != null && !PersistentDataController.Instance.UserPref.NotificationOn)
        {
            return;
        }
        switch (PersistentDataController.Instance.User.PreferredLanguage)
        {
            case Language.Arabic:
                EtceteraAndroid.scheduleNotification(fullLifeTimeInSecs, "Battle Spheres", "تم إستعادة تذاكر الحلبة! لنذهب إلى المعركة الان!", "تم إستعادة تذاكر الحلبة! لنذهب إلى المعركة الان!", string.Empty, "icon_small", "icon_big", 3);
                break;
            case Language.ChineseSimplified:
                if (GameGlobals.Region == ReleaseRegion.China)
                {
                    EtceteraAndroid.scheduleNotification(fullLifeTimeInSecs, "街机弹珠", "竞技场票恢复!来战斗吧!", "竞技场票恢复!来战斗吧!", string.Empty, "icon_small", "icon_big", 3);
                }
                else
                {
                    EtceteraAndroid.scheduleNotification(fullLifeTimeInSecs, "Battle Spheres", "竞技场票恢复!来战斗吧!", "竞技场票恢复!来战斗吧!", string.Empty, "icon_small", "icon_big", 3);
                }
                break;
            case Language.ChineseTraditional:
                if (GameGlobals.Region == ReleaseRegion.China)
                {
                    EtceteraAndroid.scheduleNotification(fullLifeTimeInSecs, "街机弹珠", "競技場票恢復!來戰鬥吧!", "競技場票恢復!來戰鬥吧!", string.Empty, "icon_small", "icon_big", 3);
                }
                else
                {
                    EtceteraAndroid.scheduleNotification(fullLifeTimeInSecs, "Battle Spheres", "競技場票恢復!來戰鬥吧!", "競技場票恢復!來戰鬥吧!", string.Empty, "icon_small", "icon_big", 3);
                }
                break;
            case Language.Vietnamese:
                EtceteraAndroid.scheduleNotification(fullLifeTimeInSecs, "Battle Spheres", "Thư khiêu chiến đã phục hồi。 Chiến thôi!", "Thư khiêu chiến đã phục hồi。 Chiến thôi!", string.Empty, "icon_small", "icon_big", 3);
                break;
            default:
                EtceteraAndroid.scheduleNotification(fullLifeTimeInSecs, "Battle Spheres", "Arena tickets restored!", "Your Arena tickets are maxed! Let's battle now!", string.Empty, "icon_small", "icon_big", 3);
                break;
        }
#else
#if UNITY_IPHONE
        if (PersistentDataController.Instance.UserPref != null && !PersistentDataController.Instance.UserPref.NotificationOn)
            return;

        NotificationCenter.Instance.PostNotification(fullLifeTimeInSecs, GameKeys.Battle_Sphere, "Arena tickets restored!");
#endif
#endif
	}
	
	public static void EmptyArenaLivesFullLocalNotification()
	{
        if (Debug.isDebugBuild) Debug.Log("Empty arena lives notification");
	}
}
