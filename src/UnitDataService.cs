using System.Collections.Generic;
using Newtonsoft.Json;

public class UnitDataService : SolvaraService<UnitDataService>
{
    public bool IsInitialised;
    public List<UnitData> Units = new List<UnitData>();

    void Start()
    {
        WWWUtility.FetchFromServer("unitData.php", new Dictionary<string, string>(), json =>
        {
            Units = JsonConvert.DeserializeObject<List<UnitData>>(json);
            IsInitialised = true;
        });
    }
}
