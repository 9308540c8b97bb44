/// <summary>
/// After the demo game the new player picks a starter unit, then signs up on LoginPanel.
/// </summary>
public class InitialUnitSelectionPanel : SolvaraMonoSingletonPanel<InitialUnitSelectionPanel>
{
    public tk2dUIItem Unit1Btn;
    public tk2dUIItem Unit2Btn;
    public tk2dUIItem Unit3Btn;

    // The unit numbers the three buttons offer.
    public int[] StarterUnitNums = { 1, 2, 3 };

    public int SelectedUnitNum;

    protected override void Awake()
    {
        base.Awake();
        Unit1Btn.OnClick += () => SelectUnit(StarterUnitNums[0]);
        Unit2Btn.OnClick += () => SelectUnit(StarterUnitNums[1]);
        Unit3Btn.OnClick += () => SelectUnit(StarterUnitNums[2]);
    }

    void SelectUnit(int unitNum)
    {
        SelectedUnitNum = unitNum;
        LoginPanel.Instance.AnimateIn(0);
        AnimateOut(true);
    }
}
