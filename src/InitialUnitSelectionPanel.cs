/// <summary>
/// Offers three units. A tap stores 1, 2 or 3 in SelectedUnitNum, opens the login panel and closes
/// this one. The choice is not saved here.
/// </summary>
public class InitialUnitSelectionPanel : NonStackablePanel<InitialUnitSelectionPanel>
{
    public tk2dUIItem Unit1Btn;
    public tk2dUIItem Unit2Btn;
    public tk2dUIItem Unit3Btn;

    public int SelectedUnitNum;

    protected override void Awake()
    {
        base.Awake();
        Unit1Btn.OnClick += () => SelectUnit(1);
        Unit2Btn.OnClick += () => SelectUnit(2);
        Unit3Btn.OnClick += () => SelectUnit(3);
    }

    void SelectUnit(int unitNum)
    {
        SelectedUnitNum = unitNum;
        LoginPanel.Instance.AnimateIn(0);
        AnimateOut(true);
    }
}
