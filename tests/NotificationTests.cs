/*
 * Drives device-token registration and local notification scheduling against an in-process game
 * server. Each test starts with a reset host, a fresh temp folder for persistent data, and a
 * server on a free port holding one account, user-1, that matches the local user. Registration
 * tests boot the clock and user data first, then enable the service and step frames until a token
 * is stored or the expected log lines appear. The local notification tests call the queue methods
 * directly and read what was scheduled.
 */
using System;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class NotificationTests : IDisposable
{
    public NotificationTests()
    {
        Host.Reset();
        // A new GUID per test stops stored preferences, such as the device token, from carrying
        // over between tests.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "notification-tests-" + Guid.NewGuid().ToString("N"));
        GameServer.Start(GameServer.FreePort());
        GameGlobals.WebServerAddr = GameServer.Address;
        GameGlobals.Region = ReleaseRegion.US;
        GoogleCloudMessagingManager.RemoveAllListeners();
        EtceteraAndroid.Scheduled.Clear();
        PersistentDataController.Instance.User.MongoId = "user-1";
        // The server account shares the local user's id, so a registration lands on this account
        // and its DeviceToken and DeviceType can be read back.
        GameServer.Accounts["user-1"] = new ServerAccount { User = new UserData { MongoId = "user-1" } };
    }

    public void Dispose()
    {
        GameServer.Stop();
    }

    static int Registrations()
    {
        // Counts every registration request the server has logged since it started. The log
        // survives Host.Reset, which is what lets the restart check expect exactly 1.
        return GameServer.Requests.Count(r => r.Php == "notificationRegistration.php");
    }

    // The boot has the clock and the user data before it turns on the notification service.
    static void Boot()
    {
        GeneralService.Instance.enabled = true;
        UserDataService.Instance.PullDataFromServer();
        Assert.True(Host.RunUntil(() => GeneralService.Instance.IsServerClockLoaded && UserDataService.Instance.IsUserDataPulled));
    }

    [Fact]
    public void NewDeviceTokenReachesServerEncryptedAndIsStored()
    {
        Boot();
        NotificationService.Instance.enabled = true;
        Assert.True(Host.RunUntil(() => PersistentDataController.Instance.UserPref.DeviceToken != null));
        Assert.Equal(GoogleCloudMessaging.RegistrationId, PersistentDataController.Instance.UserPref.DeviceToken);
        Assert.Equal(GoogleCloudMessaging.RegistrationId, GameServer.Accounts["user-1"].DeviceToken);
        Assert.Equal((int)DeviceTypeEnum.Android, GameServer.Accounts["user-1"].DeviceType);
        var request = GameServer.Requests.Single(r => r.Php == "notificationRegistration.php");
        Assert.Contains(GoogleCloudMessaging.RegistrationId, request.Json);
        // The token shows up in the request as the server decoded it but not in the raw body, so
        // the body must be encoded in transit.
        Assert.DoesNotContain(GoogleCloudMessaging.RegistrationId, request.Data);

        // The next start of the app with the same token sends nothing.
        Host.EndRun();
        Host.Reset();
        GoogleCloudMessagingManager.RemoveAllListeners();
        Boot();
        NotificationService.Instance.enabled = true;
        // Ten frames give the service time to send if it were going to, and the count staying at 1
        // proves it didn't.
        Host.Frames(10);
        Assert.Equal(1, Registrations());
    }

    [Fact]
    public void ErrorReplyStoresNothing()
    {
        Boot();
        // The account is gone from the server by the time the device registers.
        GameServer.Accounts.Clear();
        NotificationService.Instance.enabled = true;
        // Waiting for both the request and the server's error text makes sure the reply was
        // handled before checking that nothing was kept. The ten frames after it show an error
        // reply is not retried.
        Assert.True(Host.RunUntil(() => Registrations() == 1 && Debug.Logged.Any(l => l.Contains("error: unknown user"))));
        Host.Frames(10);
        Assert.Null(PersistentDataController.Instance.UserPref.DeviceToken);
        Assert.Equal(1, Registrations());
    }

    [Fact]
    public void TransportErrorRetriesUntilTheServerAnswers()
    {
        Boot();
        GameServer.Stop();
        NotificationService.Instance.enabled = true;
        // Two logged failures show the service tries again after a failed connection.
        Assert.True(Host.RunUntil(() => Debug.Logged.Count(l => l.Contains("notificationRegistration.php] resulted in error")) >= 2));
        // The port is read back from the configured address, so the client reaches the restarted
        // server unchanged.
        GameServer.Start(new Uri(GameGlobals.WebServerAddr).Port);
        GameServer.Accounts["user-1"] = new ServerAccount { User = new UserData { MongoId = "user-1" } };
        Assert.True(Host.RunUntil(() => PersistentDataController.Instance.UserPref.DeviceToken != null));
        Assert.Equal(GoogleCloudMessaging.RegistrationId, GameServer.Accounts["user-1"].DeviceToken);
    }

    [Fact]
    public void StaminaAndArenaNotificationsCarryTheChinaText()
    {
        // In the theory below, the same language under World keeps the Battle Spheres title, so
        // the title here follows the region while the subtitle follows the language.
        GameGlobals.Region = ReleaseRegion.China;
        PersistentDataController.Instance.User.PreferredLanguage = Language.ChineseSimplified;
        SolvaraLocalNotification.QueueLivesFullLocalNotification(3600);
        SolvaraLocalNotification.QueueArenaLivesFullLocalNotification(1800);
        // Scheduled is read by id: with only two entries, 2 and 3 can't be positions, so they are
        // the ids the stamina and arena notifications use.
        Assert.Equal("街机弹珠", EtceteraAndroid.Scheduled[2].Title);
        Assert.Equal("体力恢复了!", EtceteraAndroid.Scheduled[2].Subtitle);
        // The delay passed to the queue method arrives unchanged as SecondsFromNow.
        Assert.Equal(3600, EtceteraAndroid.Scheduled[2].SecondsFromNow);
        Assert.Equal("竞技场票恢复!来战斗吧!", EtceteraAndroid.Scheduled[3].Subtitle);
        Assert.Equal(1800, EtceteraAndroid.Scheduled[3].SecondsFromNow);
    }

    [Theory]
    [InlineData(Language.Arabic, ReleaseRegion.MiddleEast, "لقد إستعدت كل قوتك البدنية! لنذهب إلى المعركة الان!")]
    [InlineData(Language.ChineseSimplified, ReleaseRegion.World, "体力恢复了!")]
    [InlineData(Language.Vietnamese, ReleaseRegion.World, "Thể lực đã được phục hồi! Tiếp tục chiến!")]
    [InlineData(Language.English, ReleaseRegion.US, "Stamina restored!")]
    public void StaminaNotificationTextFollowsLanguageAndRegion(Language language, ReleaseRegion region, string subtitle)
    {
        GameGlobals.Region = region;
        PersistentDataController.Instance.User.PreferredLanguage = language;
        SolvaraLocalNotification.QueueLivesFullLocalNotification(60);
        Assert.Equal("Battle Spheres", EtceteraAndroid.Scheduled[2].Title);
        Assert.Equal(subtitle, EtceteraAndroid.Scheduled[2].Subtitle);
    }

    [Fact]
    public void NotificationsOffCancelsTheQueuedOneAndSchedulesNone()
    {
        SolvaraLocalNotification.QueueLivesFullLocalNotification(60);
        SolvaraLocalNotification.QueueArenaLivesFullLocalNotification(60);
        Assert.Equal(2, EtceteraAndroid.Scheduled.Count);
        // With notifications off, queuing again removes the entry already held under each id and
        // schedules nothing in its place.
        PersistentDataController.Instance.UserPref.NotificationOn = false;
        SolvaraLocalNotification.QueueLivesFullLocalNotification(60);
        SolvaraLocalNotification.QueueArenaLivesFullLocalNotification(60);
        Assert.Empty(EtceteraAndroid.Scheduled);
    }
}
