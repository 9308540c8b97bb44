/*
 * Fetches unit data at Start; IsInitialised turns true on an error-free reply, and the reply's
 * content is dropped.
 */
using System.Collections.Generic;

public class UnitDataService : SolvaraService<UnitDataService>
{
    public bool IsInitialised;

    void Start()
    {
        WWWUtility.FetchFromServer("unitData.php", new Dictionary<string, string>(), json => IsInitialised = true);
    }
}
