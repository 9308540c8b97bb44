// Stands in for the Heyzap ads SDK: keeps what it was told; no ad is fetched or shown.
namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static string PublisherId;
        public static int Options;

        public static void Start(string publisherId, int options)
        {
            PublisherId = publisherId;
            Options = options;
        }
    }

    public class HZIncentivizedAd
    {
        public static int FetchCount;

        public static void Fetch()
        {
            FetchCount++;
        }
    }
}
