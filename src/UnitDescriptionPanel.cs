/*
 * Shows a unit's name, level, element, stats and skill descriptions as one text when the panel
 * animates in.
 */
using System.Text;

public class UnitDescriptionPanel : SolvaraMonoSingletonPanel<UnitDescriptionPanel>
{
	public enum DisplayModeEnum
	{
		ShowCoreGameUnit,
	}

	public SolvaraPanel BackBtnPanelToCall;
	public DisplayModeEnum DisplayMode;
	public TMPro.TextMeshPro DescriptionTM;

	public UnitEntity UnitEntityToShow { get; set; }

	public override void AnimateIn(float offset = 0)
	{
		base.AnimateIn(offset);
		// UnitEntityToShow must be set before AnimateIn. The text is built once per showing, so
		// later stat changes appear only on the next showing.
		var unit = UnitEntityToShow;
		var text = new StringBuilder();
		text.AppendLine(unit.AssignedUnitData.Name + " Lv." + unit.Level + " (" + unit.AssignedUnitData.Elem + ")");
		text.AppendLine("HP " + unit.CurHp + "/" + unit.TotMing + "  ATK " + unit.TotGongJi + "  DEF " + unit.TotFangYu + "  REC " + unit.TotHuiFu + "  SPD " + unit.TotSuDu);
		var userUnit = unit as WanJiaQiu;
		if (userUnit != null)
		{
			AppendSkill(text, "Special", userUnit.SSSkill, false);
			AppendSkill(text, "Support", userUnit.FSSkill, false);
		}
		var creep = unit as CreepUnit;
		if (creep != null)
		{
			// Creeps list each support skill in creep wording, and their passives use it too.
			for (int i = 0; i < creep.FSSkills.Length; i++) AppendSkill(text, "Support", creep.FSSkills[i], true);
		}
		for (int i = 0; i < unit.Passives.Length; i++) AppendSkill(text, "Passive", unit.Passives[i], creep != null);
		DescriptionTM.text = text.ToString();
	}

	private void AppendSkill(StringBuilder text, string kind, SkillBase skill, bool creepVersion)
	{
		// Null skills are skipped, and each skill is named by its Unity object name.
		if (skill != null) text.AppendLine(kind + " " + skill.name + " Lv." + skill.SkillLvl + ": " + skill.GetDescription(skill.SkillLvl, creepVersion));
	}
}
