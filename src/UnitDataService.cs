using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// The units' data records, pulled from the server once enabled.
/// </summary>
public class UnitDataService : SolvaraMonoSingleton<UnitDataService>
{
    public bool IsInitialised;
    public List<UnitData> Units = new List<UnitData>();

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        enabled = false;
    }

    void Start()
    {
        WWWUtility.PostToServer("unitData.php", new Dictionary<string, string>(), (error, json) =>
        {
            if (error != null)
            {
                Debug.LogError("unitData.php: " + error);
                return;
            }
            Units = JsonConvert.DeserializeObject<List<UnitData>>(json);
            IsInitialised = true;
        });
    }
}
