/// <summary>
/// A unit's data record.
/// </summary>
[System.Serializable]
public class UnitData
{
}
