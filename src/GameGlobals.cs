// Build settings: the defaults are the live build's; the host sets them per run.
public static class GameGlobals
{
    public static ReleaseRegion Region = ReleaseRegion.World;
    public static ConnectionType ConnectionType = ConnectionType.Live;
    public static CNPlatformTypes CNPlatform = CNPlatformTypes.None;

    // Without a trailing slash; callers append "/" and the php file name.
    public static string WebServerAddr = "https://live.server.invalid";
    public static string AndroidProjectNumber = "YOUR_ANDROID_PROJECT_NUMBER";
    public static int Build = 1;
    public static bool ActivateAnalytics = true;
    public static float PressAndHoldDuration = 0.5f;

    public const string APP_STORE_URL = "market://details";
}

public enum ConnectionType
{
    Live,
    Beta,
    Local,
}

public enum ReleaseRegion
{
    World,
    US,
    EU,
    MiddleEast,
    China,
}

// The names double as logo sprite prefixes.
public enum CNPlatformTypes
{
    None,
    CN360,
    Xiaomi,
    M4399,
    WDJ,
    Lenovo,
    Oppo,
    Baidu,
    Coolpad,
    UC,
    Mz,
    Kuwo,
    Huawei,
    baishan,
}

public enum Language
{
    Undefined,
    English,
    Arabic,
    ChineseSimplified,
    ChineseTraditional,
    Vietnamese,
    Thai,
}
