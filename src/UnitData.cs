[System.Serializable]
public class UnitData
{
    public string Name;
    public ElementEnum Elem;
    public int Race;
    // Base stats: Ming = HP, GongJi = ATK, FangYu = DEF, HuiFu = REC, SuDu = SPD.
    public int Ming;
    public int GongJi;
    public int FangYu;
    public int HuiFu;
    public int SuDu;
}

public enum ElementEnum
{
    Fire,
    Water,
    Nature,
    Light,
    Dark,
}
