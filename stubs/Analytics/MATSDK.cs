// Stands in for the MobileAppTracking SDK: keeps what it was told; nothing is sent.
namespace MATSDK
{
    public static class MATBinding
    {
        public static string AdvertiserId;
        public static string ConversionKey;
        public static string PackageName;
        public static string GoogleAdvertisingId;
        public static string UserId;
        public static string UserName;
        public static string FacebookUserId;
        public static int SessionsMeasured;

        public static void Init(string advertiserId, string conversionKey)
        {
            AdvertiserId = advertiserId;
            ConversionKey = conversionKey;
        }

        public static void SetPackageName(string packageName)
        {
            PackageName = packageName;
        }

        public static void SetGoogleAdvertisingId(string advertisingId, bool limitAdTracking)
        {
            // The limitAdTracking flag is ignored in this stub, while the SDK's own binding passes
            // it on to the native tracker along with the id.
            GoogleAdvertisingId = advertisingId;
        }

        public static void SetUserId(string userId)
        {
            UserId = userId;
        }

        public static void SetUserName(string userName)
        {
            UserName = userName;
        }

        public static void SetFacebookUserId(string facebookUserId)
        {
            FacebookUserId = facebookUserId;
        }

        public static void MeasureSession()
        {
            SessionsMeasured++;
        }
    }
}
