/// <summary>
/// Names two device kinds: IOS and Android.
/// </summary>
public enum DeviceTypeEnum
{
    IOS,
    Android,
}
