/*
 * Plays short battles through the Arena helpers to check each special skill's effect and its
 * description text. Start builds a battle from the given units and targets. Tap and Cast click a
 * unit icon and let the game settle; Cast also checks that input is locked while the cast runs.
 * Within a test, Flick, Touch and Rest follow the turn: Touch with a unit or creep is a contact
 * during the shot, and Rest is where a turn passes, as the poison ticks and status countdowns
 * across it show.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Arena;

public class SkillTests
{
	static void Tap(int icon)
	{
		CoreGameManager.Instance.UnitIcons[icon].UIItem.SimulateClick();
		Settle();
	}

	// A cast that takes its time locks the input until it is done.
	static void Cast(int icon)
	{
		CoreGameManager.Instance.UnitIcons[icon].UIItem.SimulateClick();
		Host.Frame();
		Assert.False(CoreGameInputController.Instance.EnableUserInput);
		Settle();
		Assert.True(CoreGameInputController.Instance.EnableUserInput);
	}

	[Fact]
	public void JoltFiresTheActiveUnitsSupportSkillOncePerCooldown()
	{
		var gm = Start(new[] { Unit("A", 1000, 200).With("EggBomb", "Jolt") }, Target(100));
		Tap(0);
		// The creep loses 200, the figure given to the unit after its 1000, from one support-skill
		// cast.
		Assert.Equal(800, gm.Creeps[0].CurHp);
		Assert.Equal(2, gm.PlayerUnits[0].SSSkill.TurnsToReady);
		// The icon's cooldown label shows the same 2 turns, and the second tap during them changes
		// nothing.
		Assert.Equal("2", gm.UnitIcons[0].SSCooldownTM.text);
		Tap(0);
		Assert.Equal(800, gm.Creeps[0].CurHp);
	}

	[Fact]
	public void LovingHeartsDropsHealItemsOnWallReboundsUpToItsMaximumUntilItsTurnEnds()
	{
		var gm = Start(new[] { Unit("A", 1000, 200).With(null, "LovingHearts:15") }, Target(900));
		Tap(0);
		Flick();
		Touch(null, new Vector2(5, 7));
		// The Heal item is placed where the rebound happened, at (5, 7).
		Assert.Equal("Heal", gm.Deposits[0].name);
		Assert.Equal(new Vector3(5, 7, 0), gm.Deposits[0].transform.position);
		Rest();
		Flick();
		Touch(null);
		// After the turn ends the skill is over, so a further rebound adds no item.
		Assert.Single(gm.Deposits);
		Rest();
		Flick();
		Rest();
		Tap(0);
		Flick();
		Touch(null);
		Assert.Equal(2, gm.Deposits.Count);
		for (int i = 0; i < 6; i++) Touch(null, new Vector2(i, 0));
		// This cast has seven rebounds but only five leave an item, so the count stops at 6.
		Assert.Equal(6, gm.Deposits.Count);
	}

	[Fact]
	public void HealingWaveHealsEveryTeammateCappedAndLocksInputMeanwhile()
	{
		var gm = Start(new[] { Unit("A", 1000, 100), Unit("B", 1000, 100, rec: 300).With(null, "HealingWave") }, Target(900));
		gm.PlayerUnits[0].CurHp = 500;
		gm.PlayerUnits[1].CurHp = 950;
		gm.UnitIcons[1].UIItem.SimulateClick();
		Host.Frame();
		// B's REC of 300 at 50% heals each teammate 150. A goes from 500 to 650, while B would
		// reach 1100 and is capped at 1000.
		Assert.Equal(650, gm.PlayerUnits[0].CurHp);
		Assert.Equal(1000, gm.PlayerUnits[1].CurHp);
		Assert.False(CoreGameInputController.Instance.EnableUserInput);
		Assert.True(gm.PlayerUnits[1].SSSkill.IsActive);
		Settle();
		Assert.True(CoreGameInputController.Instance.EnableUserInput);
		Assert.False(gm.PlayerUnits[1].SSSkill.IsActive);
	}

	[Fact]
	public void EnergyManipulationExtendsPositiveBuffsAndHealsFromTheTeamsRec()
	{
		var gm = Start(new[] { Unit("A", 1000, 100, rec: 100).With(null, "EnergyManipulation"), Unit("B", 1000, 100, rec: 200) }, Target(900));
		var a = gm.PlayerUnits[0];
		var b = gm.PlayerUnits[1];
		a.CurHp = 500;
		ModifierTypeHelper.SetStatusOnTarget(b, ModifierTypeEnum.ATK, a, "Up", 0.1f, 2);
		ModifierTypeHelper.SetStatusOnTarget(b, ModifierTypeEnum.SPD, a, "Lasting", 0.1f, -1);
		ModifierTypeHelper.SetStatusOnTarget(b, ModifierTypeEnum.DEF, a, "Down", -0.1f, 2);
		Tap(0);
		// Team REC is 100 plus 200, and 10% of 300 gives A 30, so 500 becomes 530.
		Assert.Equal(530, a.CurHp);
		// Only the positive buff with a countdown grows, from 2 to 3. The permanent one keeps -1
		// and the debuff keeps 2.
		Assert.Equal(3, b.StatusControl.Find<ModifierStatus>("Up").Remaining);
		Assert.Equal(-1, b.StatusControl.Find<ModifierStatus>("Lasting").Duration);
		Assert.Equal(2, b.StatusControl.Find<ModifierStatus>("Down").Remaining);
	}

	[Fact]
	public void HealingStrikeHealsEachBumpedAllyOnceForTheTurn()
	{
		var gm = Start(new[] { Unit("A", 1000, 100, rec: 200).With(null, "HealingStrike"), Unit("B", 1000, 100, x: 100), Unit("D", 1000, 100, x: 200) }, Target(900));
		var b = gm.PlayerUnits[1];
		b.CurHp = 500;
		gm.PlayerUnits[2].CurHp = 500;
		Cast(0);
		Flick();
		Touch(b);
		Touch(b);
		Touch(gm.PlayerUnits[2]);
		// REC 200 at 50% heals 100, and touching B twice heals it only once.
		Assert.Equal(600, b.CurHp);
		Assert.Equal(600, gm.PlayerUnits[2].CurHp);
		Rest();
		Assert.False(gm.PlayerUnits[0].SSSkill.IsActive);
	}

	[Fact]
	public void EnvenomPoisonsTheNextHitsTargetsAndEndsWhenItsHitsRunOut()
	{
		var gm = Start(new[] { Unit("A", 1000, 100).With(null, "Envenom:3") }, Target(900), Target(900), Target(900));
		Tap(0);
		Flick();
		Touch(gm.Creeps[0]);
		Touch(gm.Creeps[1]);
		// The skill is already off after two hits, so the third creep is struck without poison.
		Assert.False(gm.PlayerUnits[0].SSSkill.IsActive);
		Touch(gm.Creeps[2]);
		var poison = gm.Creeps[0].StatusControl.Find<PoisonStatus>("Envenom");
		Assert.Equal(3, poison.Duration);
		Assert.NotNull(gm.Creeps[1].StatusControl.Find<PoisonStatus>());
		Assert.Null(gm.Creeps[2].StatusControl.Find<PoisonStatus>());
		Rest();
		// Rest lets one poison tick land: Remaining drops from 3 to 2 and the creep stands at 850.
		Assert.Equal(850, gm.Creeps[0].CurHp);
		Assert.Equal(2, poison.Remaining);
	}

	[Fact]
	public void EnvenomCastFromAnotherUnitGoesToTheActiveOneAndEndsWithTheTurn()
	{
		var gm = Start(new[] { Unit("A", 1000, 100), Unit("B", 1000, 100).With(null, "Envenom:3") }, Target(900), Target(900));
		Cast(1);
		Flick();
		Touch(gm.Creeps[0]);
		Rest();
		Flick();
		Rest();
		Flick();
		Touch(gm.Creeps[1]);
		// A, the active unit, applied this poison on its first turn. By its later turn the skill
		// no longer poisons.
		Assert.NotNull(gm.Creeps[0].StatusControl.Find<PoisonStatus>("Envenom"));
		Assert.Null(gm.Creeps[1].StatusControl.Find<PoisonStatus>());
	}

	[Fact]
	public void FullBloomReleasesItsBurstsAtRandomPointsWithinTheField()
	{
		var gm = Start(new[] { Unit("A", 1000, 100).With(null, "FullBloom") }, Target());
		GameField.Instance.transform.position = new Vector3(1000, 1000, 0);
		Cast(0);
		Assert.False(gm.PlayerUnits[0].SSSkill.IsActive);
		// The field was moved by 1000 on each axis, so these bounds are offsets of 155 to 900
		// across and 250 to 1200 up inside it. Three distinct points there show the bursts follow
		// the field's position.
		var bursts = ObjectPoolManager.Instance.GetComponentsInChildren<ExplosionEntity>(true).Select(e => e.transform.position)
			.Where(p => p.x >= 1155 && p.x < 1900 && p.y >= 1250 && p.y < 2200).ToArray();
		Assert.Equal(3, bursts.Length);
		Assert.Equal(3, bursts.Distinct().Count());
	}

	[Fact]
	public void FesterBlocksHealingOnTheStruckEnemiesForItsHits()
	{
		var gm = Start(new[] { Unit("A", 1000, 300).With(null, "Fester") }, Target(900, 5000), Target(900, 5000));
		gm.PlayerUnits[0].Level = 30;
		Tap(0);
		Flick();
		for (int i = 0; i < 4; i++) Touch(gm.Creeps[0]);
		Touch(gm.Creeps[1]);
		// With ATK 300 at level 30, four strikes take effect, so the fifth, on the other creep,
		// adds no Fester.
		Assert.Equal(4, UIToastController.Instance.Toasts.Count(t => t == "FESTER"));
		Assert.Null(gm.Creeps[1].StatusControl.Find<FesterStatus>());
		var c = gm.Creeps[0];
		// Four hits still leave a single stack.
		Assert.Equal(1, c.StatusControl.Parameters.FesterStack);
		c.RecoverHealth(c, null, 500);
		// The 500 heal is blocked: HP stays at 5000 less four hits of 300, which is 3800.
		Assert.Equal(5000 - 4 * 300, c.CurHp);
	}

	[Fact]
	public void JoyfulHymnCuresNegativeStatusesAndBuffsTwiceForEach()
	{
		var gm = Start(new[] { Unit("A", 1000, 100), Unit("B", 1000, 100).With(null, "JoyfulHymn") }, Target(900));
		var a = gm.PlayerUnits[0];
		StatusTypeHelper.SetStatusOnTarget(a, StatusTypeEnum.Poison, gm.Creeps[0], "Spit", 3);
		ModifierTypeHelper.SetStatusOnTarget(a, ModifierTypeEnum.DEF, gm.Creeps[0], "Smog", -0.1f, 2);
		Tap(1);
		Assert.True(Toasted("-PSN"));
		Assert.True(Toasted("-DEF"));
		Assert.DoesNotContain(a.StatusControl.Statuses, s => s.BuffType == StatusData.BuffTypeEnum.Negative);
		var buffs = a.StatusControl.Statuses.Cast<ModifierStatus>().ToArray();
		// The two cures grant buffs drawn from ATK or DEF and from SPD or REC. Only those pairs
		// and a count between 2 and 4 are fixed.
		Assert.InRange(buffs.Length, 2, 4);
		Assert.All(buffs, s => { Assert.Equal("JoyfulHymn", s.Name); Assert.Equal(0.1f, s.Percent); Assert.Equal(2, s.Duration); });
		Assert.Contains(buffs, s => s.Modifier == ModifierTypeEnum.ATK || s.Modifier == ModifierTypeEnum.DEF);
		Assert.Contains(buffs, s => s.Modifier == ModifierTypeEnum.SPD || s.Modifier == ModifierTypeEnum.REC);
		// B, the caster, had nothing to cure and gains no buff.
		Assert.Empty(gm.PlayerUnits[1].StatusControl.Statuses);
	}

	[Fact]
	public void FungalArmorGivesImmunityAndHealingAndARecastRenewsThem()
	{
		var gm = Start(new[] { Unit("A", 1000, 100, rec: 200).With(null, "FungalArmor") }, Target(2000));
		var a = gm.PlayerUnits[0];
		a.CurHp = 500;
		Tap(0);
		StatusTypeHelper.SetStatusOnTarget(a, StatusTypeEnum.Poison, gm.Creeps[0], "Spit", 3);
		Assert.Null(a.StatusControl.Find<PoisonStatus>());
		Flick();
		Rest();
		// REC 200 at 20% heals 40 over the turn, so 500 becomes 540. The poison set just before
		// was refused by the immunity.
		Assert.Equal(540, a.CurHp);
		Assert.Equal(1, a.StatusControl.Find<ImmunityStatus>().Remaining);
		a.SSSkill.TurnsToReady = 0;
		Tap(0);
		Assert.Single(a.StatusControl.Statuses.OfType<ImmunityStatus>());
		Assert.Single(a.StatusControl.Statuses.OfType<RejuvenationStatus>());
		// The recast renews rather than stacks: there is one of each status, and the immunity is
		// back to 2 turns.
		Assert.Equal(2, a.StatusControl.Find<ImmunityStatus>().Remaining);

		// A target destroyed while the aura flies over still ends the skill and gives the input back.
		var skill = a.SSSkill;
		skill.TurnsToReady = 0;
		gm.UnitIcons[0].UIItem.SimulateClick();
		Host.Frame();
		Object.Destroy(a.gameObject);
		Settle();
		Assert.False(skill.IsActive);
		Assert.True(CoreGameInputController.Instance.EnableUserInput);
	}

	[Fact]
	public void PressAndHoldOpensTheDescriptionOnceAndMovingOffCancels()
	{
		var gm = Start(new[] { Unit("A", 1000, 100).With("EggBomb", "Jolt"), Unit("B", 1000, 100) }, Target(900));
		var hint = UIInfoHintTextController.Instance;
		var panel = UnitDescriptionPanel.Instance;
		var item = gm.UnitIcons[0].UIItem;
		item.Press();
		Host.Frames(10);
		Assert.True(hint.IsShowing);
		// Ten frames in, the hint is partly revealed, neither hidden nor full, before the panel
		// replaces it.
		Assert.InRange(hint.RevealPercent, 0.2f, 0.5f);
		Host.RunUntil(() => panel.IsShowing, 100);
		Assert.False(hint.IsShowing);
		Assert.Equal(gm.PlayerUnits[0], panel.UnitEntityToShow);
		Assert.Contains("Special Jolt Lv.1", panel.DescriptionTM.text);
		panel.AnimateOut();
		Host.Frames(60);
		// While the icon is still pressed after the panel closes, it doesn't open the panel a
		// second time.
		Assert.False(panel.IsShowing);
		tk2dUIManager.Instance.HitUIItem = null;
		item.Release();
		gm.UnitIcons[1].UIItem.Press();
		Host.Frames(10);
		// Clearing the hit item while B is held stands for the finger moving off, so the panel
		// never opens.
		tk2dUIManager.Instance.HitUIItem = null;
		Host.Frames(60);
		Assert.False(panel.IsShowing);
	}

	[Fact]
	public void SkillDescriptionsAsTheUnitDescriptionShowsThem()
	{
		string[] specials = { "Jolt", "LovingHearts", "HealingWave", "EnergyManipulation", "HealingStrike", "Envenom", "FullBloom", "Fester", "JoyfulHymn", "FungalArmor" };
		string[] passives = { "BossGuardian", "CriticalStrike", "DoubleStrike", "Deadly", "CriticalMass", "CreepRetreat", "BuffOnHighHpOnTurnStart", "ChainReaction",
			"DrawPower", "EasterBlessing", "Brittle", "BoostAtkOnTeammateKilled", "DebuffOnFSHit", "EggCantrip" };
		var units = specials.Select(s => Unit(s + "Unit", 1000, 100).With("EggBomb", s)).ToArray();
		// The first unit also gets every passive with the suffix 5, read as level 5, as the
		// BossGuardian Lv.5 line shows.
		units[0].With("EggBomb", "Jolt", passives.Select(p => p + ":5").ToArray());
		var gm = Start(units, Target(2000));
		var panel = UnitDescriptionPanel.Instance;
		var text = "";
		foreach (var unit in gm.PlayerUnits)
		{
			panel.UnitEntityToShow = unit;
			panel.AnimateIn(0);
			text += panel.DescriptionTM.text;
			// Each unit adds its level 1 panel text, its special at level 5 and its passives at
			// level 1, so the pairs of sentences below check both levels.
			text += unit.SSSkill.GetDescription(5) + "\n";
			foreach (var passive in unit.Passives)
				text += passive.GetDescription(1) + "\n";
		}
		foreach (string sentence in new[] {
			"Special Jolt Lv.1: Trigger active unit's support skill.",
			"Special LovingHearts Lv.1: 30% chance of creating a 'Heal' item when rebounding off a wall.",
			"50% chance of creating a 'Heal' item",
			"Special HealingWave Lv.1: Heal each teammate for 50% of this unit's REC.",
			"teammate for 90% of this unit's REC",
			"10% of the team's REC will be restored as Health and the duration of positive buffs on all allies will be increased by 1 turn.",
			"18% of the team's REC",
			"Active unit's strikes heal allies by 50% of this unit's REC for every unique ally it bumps into for 1 turn.",
			"heal allies by 90% of this unit's REC",
			"Active unit's first 1 attacks will cause enemies to become poisoned (5% of Max. HP per turn) for 3 turns.",
			"first 3 attacks will cause enemies to become poisoned",
			"Release 3 Spore Bursts at random locations.",
			"Release 7 Spore Bursts",
			"Active unit's first 1 attacks will prevent enemy from healing. No. of effective strikes increase with ATK and unit level.",
			"first 3 attacks will prevent enemy from healing",
			"its ATK|DEF and SPD|REC are boosted by 10% for 2 turns.",
			"are boosted by 18% for 2 turns",
			"Active unit gains Fungal Armor, becoming immune to all negative status effects for 2 turns and healing for 20% of this unit's REC each turn, for 2 turns.",
			"healing for 40% of this unit's REC",
			"Creates a status on self that reduces 30% of damage taken.",
			"Passive BossGuardian Lv.5: Creates a status on self that reduces 38% of damage taken.",
			"This unit's attacks have a 10% chance to deal a critical hit, increasing that attack's damage by 50%.",
			"have a 18% chance to deal a critical hit",
			"20% chance of landing a successive hit when striking an enemy.",
			"32% chance of landing a successive hit",
			"20% chance for unit to deal 20% more damage when attacking.",
			"32% chance for unit to deal 20% more damage",
			"This unit's support skill has a 15% chance of activating after a strike attack.",
			"has a 27% chance of activating after a strike",
			"Passive CreepRetreat Lv.5: Retreats when HP is low.",
			"ATK is increased by 20% while its HP is above 70%.",
			"increased by 28% while its HP is above 62%",
			"When the combo counter reaches 5 during its turn, all damage from this unit is boosted by 30% for the rest of the turn.",
			"boosted by 34% for the rest",
			"gaining 5% of its ATK per Dewdrop on the field (including itself).",
			"gaining 9% of its ATK per Dewdrop",
			"30% chance for teammates in the Egg Bomb's explosion radius to heal by 50% of each unit's REC.",
			"50% chance for teammates",
			"it shatters and deals 100% of its ATK in damage to all enemies around it.",
			"deals 140% of its ATK",
			"Strengthen unit's ATK by 10% for each teammate killed.",
			"ATK by 30% for each teammate",
			"Support skill attacks have a 30% chance to reduce enemies' DEF by 10.0% for 2 turns.",
			"50% chance to reduce enemies' DEF",
			"30% chance to inflict a negative status on enemies in the Egg Bomb's explosion radius based on their element for 2 turns.",
			"50% chance to inflict a negative status",
		})
			Assert.Contains(sentence, text);
		// Unit 9 is FungalArmor. The extra true argument makes the text name an ally instead of
		// the active unit.
		Assert.Contains("An ally gains Fungal Armor", gm.PlayerUnits[9].SSSkill.GetDescription(1, true));
	}
}
