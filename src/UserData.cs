/*
 * Account data as deserialized from server replies: identity, language, purchase records,
 * experience and server-kept unit ownership records. Its nested objects and lists start non-null.
 */
using System.Collections.Generic;

public class UserData
{
    public string MongoId;
    public string Name;
    public string FacebookId;
    public long CreationTime;
    public Language PreferredLanguage;
    public UserIAPRecords IAPRecords = new UserIAPRecords();
    public UserProgression Progression = new UserProgression();
    public UserRecords Records = new UserRecords();
}

public class UserIAPRecords
{
    public List<IAPPurchaseRecord> IAPPurchased = new List<IAPPurchaseRecord>();
}

public class IAPPurchaseRecord
{
    public string Id;
    public long Timestamp;
}

public class UserProgression
{
    public int Exp;
}

public class UserRecords
{
    public ServerUpdatedRecords ServerUpdated = new ServerUpdatedRecords();
}

public class ServerUpdatedRecords
{
    public int TotalUnitsEverOwned;
    public List<int> UnitsOwnBefore = new List<int>();

    /// <summary>
    /// Keeps the list free of duplicates and leaves TotalUnitsEverOwned unchanged.
    /// </summary>
    public void AddUnitsOwnBeforeIfNotExist(int unitNum)
    {
        if (!UnitsOwnBefore.Contains(unitNum))
            UnitsOwnBefore.Add(unitNum);
    }
}
