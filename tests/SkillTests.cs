using System.Linq;
using UnityEngine;
using Xunit;
using static Arena;

public class SkillTests
{
	static void Tap(int icon)
	{
		CoreGameManager.Instance.UnitIcons[icon].UIItem.SimulateClick();
		Arena.Settle();
	}

	[Fact]
	public void Job31_JoltFiresTheActiveUnitsSupportSkillOncePerCooldown()
	{
		var gm = Arena.Start(new[] { Unit("A", 1000, 200).With("EggBomb", "Jolt") }, Unit("C", 1000, 0, x: 100).Creep(3, null));
		Tap(0);
		Assert.Equal(800, gm.Creeps[0].CurHp);
		Assert.Equal(2, gm.PlayerUnits[0].SSSkill.TurnsToReady);
		Assert.Equal("2", gm.UnitIcons[0].SSCooldownTM.text);
		Tap(0);
		Assert.Equal(800, gm.Creeps[0].CurHp);
	}

	[Fact]
	public void Job32_LovingHeartsDropsHealItemsOnWallReboundsUpToItsMaximum()
	{
		var gm = Arena.Start(new[] { Unit("A", 1000, 200).With(null, "LovingHearts:15") }, Unit("C", 1000, 0, x: 900).Creep(3, null));
		Tap(0);
		Arena.Flick();
		Arena.Touch(null, new Vector2(5, 7));
		Assert.Equal("Heal", gm.Deposits[0].name);
		Assert.Equal(new Vector3(5, 7, 0), gm.Deposits[0].transform.position);
		for (int i = 0; i < 6; i++) Arena.Touch(null, new Vector2(i, 0));
		Assert.Equal(5, gm.Deposits.Count);
	}

	[Fact]
	public void Job33_HealingWaveHealsEveryTeammateCappedAndLocksInputMeanwhile()
	{
		var gm = Arena.Start(new[] { Unit("A", 1000, 100), Unit("B", 1000, 100, rec: 300).With(null, "HealingWave") }, Unit("C", 1000, 0, x: 900).Creep(3, null));
		gm.PlayerUnits[0].CurHp = 500;
		gm.PlayerUnits[1].CurHp = 950;
		gm.UnitIcons[1].UIItem.SimulateClick();
		Host.Frame();
		Assert.Equal(650, gm.PlayerUnits[0].CurHp);
		Assert.Equal(1000, gm.PlayerUnits[1].CurHp);
		Assert.False(CoreGameInputController.Instance.EnableUserInput);
		Assert.True(gm.PlayerUnits[1].SSSkill.IsActive);
		Arena.Settle();
		Assert.True(CoreGameInputController.Instance.EnableUserInput);
		Assert.False(gm.PlayerUnits[1].SSSkill.IsActive);
	}

	[Fact]
	public void Job34_EnergyManipulationExtendsPositiveBuffsAndHealsFromTheTeamsRec()
	{
		var gm = Arena.Start(new[] { Unit("A", 1000, 100, rec: 100).With(null, "EnergyManipulation"), Unit("B", 1000, 100, rec: 200) }, Unit("C", 1000, 0, x: 900).Creep(3, null));
		var a = gm.PlayerUnits[0];
		var b = gm.PlayerUnits[1];
		a.CurHp = 500;
		ModifierTypeHelper.SetStatusOnTarget(b, ModifierTypeEnum.ATK, a, "Up", 0.1f, 2);
		ModifierTypeHelper.SetStatusOnTarget(b, ModifierTypeEnum.SPD, a, "Lasting", 0.1f, -1);
		ModifierTypeHelper.SetStatusOnTarget(b, ModifierTypeEnum.DEF, a, "Down", -0.1f, 2);
		Tap(0);
		Assert.Equal(530, a.CurHp);
		Assert.Equal(3, b.StatusControl.Find<ModifierStatus>("Up").Remaining);
		Assert.Equal(-1, b.StatusControl.Find<ModifierStatus>("Lasting").Duration);
		Assert.Equal(2, b.StatusControl.Find<ModifierStatus>("Down").Remaining);
	}

	[Fact]
	public void Job35_HealingStrikeHealsEachBumpedAllyOnceForTheTurn()
	{
		var gm = Arena.Start(new[] { Unit("A", 1000, 100, rec: 200).With(null, "HealingStrike"), Unit("B", 1000, 100, x: 100), Unit("D", 1000, 100, x: 200) },
			Unit("C", 1000, 0, x: 900).Creep(3, null));
		var b = gm.PlayerUnits[1];
		b.CurHp = 500;
		gm.PlayerUnits[2].CurHp = 500;
		gm.UnitIcons[0].UIItem.SimulateClick();
		Assert.False(CoreGameInputController.Instance.EnableUserInput);
		Arena.Settle();
		Assert.True(CoreGameInputController.Instance.EnableUserInput);
		Arena.Flick();
		Arena.Touch(b);
		Arena.Touch(b);
		Arena.Touch(gm.PlayerUnits[2]);
		Assert.Equal(600, b.CurHp);
		Assert.Equal(600, gm.PlayerUnits[2].CurHp);
		Arena.Rest();
		Assert.False(gm.PlayerUnits[0].SSSkill.IsActive);
	}

	[Fact]
	public void Job36_EnvenomPoisonsTheNextHitsTargetsAndEndsWhenItsHitsRunOut()
	{
		var gm = Arena.Start(new[] { Unit("A", 1000, 100).With(null, "Envenom:3") },
			Unit("C1", 1000, 0, x: 900).Creep(3, null), Unit("C2", 1000, 0, x: 900).Creep(3, null), Unit("C3", 1000, 0, x: 900).Creep(3, null));
		Tap(0);
		Arena.Flick();
		Arena.Touch(gm.Creeps[0]);
		Arena.Touch(gm.Creeps[1]);
		Assert.False(gm.PlayerUnits[0].SSSkill.IsActive);
		Arena.Touch(gm.Creeps[2]);
		var poison = gm.Creeps[0].StatusControl.Find<PoisonStatus>("Envenom");
		Assert.Equal(3, poison.Duration);
		Assert.NotNull(gm.Creeps[1].StatusControl.Find<PoisonStatus>());
		Assert.Null(gm.Creeps[2].StatusControl.Find<PoisonStatus>());
		Arena.Rest();
		Assert.Equal(850, gm.Creeps[0].CurHp);
		Assert.Equal(2, poison.Remaining);
	}

	[Fact]
	public void EnvenomCastFromAnotherUnitGoesToTheActiveOneAndEndsWithTheTurn()
	{
		var gm = Arena.Start(new[] { Unit("A", 1000, 100), Unit("B", 1000, 100).With(null, "Envenom:3") },
			Unit("C1", 1000, 0, x: 900).Creep(3, null), Unit("C2", 1000, 0, x: 900).Creep(3, null));
		gm.UnitIcons[1].UIItem.SimulateClick();
		Assert.False(CoreGameInputController.Instance.EnableUserInput);
		Arena.Settle();
		Assert.True(CoreGameInputController.Instance.EnableUserInput);
		Arena.Flick();
		Arena.Touch(gm.Creeps[0]);
		Arena.Rest();
		Arena.Flick();
		Arena.Rest();
		Arena.Flick();
		Arena.Touch(gm.Creeps[1]);
		Assert.NotNull(gm.Creeps[0].StatusControl.Find<PoisonStatus>("Envenom"));
		Assert.Null(gm.Creeps[1].StatusControl.Find<PoisonStatus>());
	}

	[Fact]
	public void Job37_FullBloomReleasesItsBurstsAtRandomPointsWithinTheField()
	{
		var gm = Arena.Start(new[] { Unit("A", 1000, 100).With(null, "FullBloom") }, Unit("C", 1000, 0).Creep(3, null));
		GameField.Instance.transform.position = new Vector3(1000, 1000, 0);
		gm.UnitIcons[0].UIItem.SimulateClick();
		Host.Frame();
		Assert.False(CoreGameInputController.Instance.EnableUserInput);
		Arena.Settle();
		Assert.True(CoreGameInputController.Instance.EnableUserInput);
		Assert.False(gm.PlayerUnits[0].SSSkill.IsActive);
		var bursts = ObjectPoolManager.Instance.GetComponentsInChildren<ExplosionEntity>(true).Select(e => e.transform.position)
			.Where(p => p.x >= 1155 && p.x < 1900 && p.y >= 1250 && p.y < 2200).ToArray();
		Assert.Equal(3, bursts.Length);
		Assert.Equal(3, bursts.Distinct().Count());
	}

	[Fact]
	public void Job38_FesterBlocksHealingOnTheStruckEnemiesForItsHits()
	{
		var gm = Arena.Start(new[] { Unit("A", 1000, 300).With(null, "Fester") }, Unit("C1", 5000, 0, x: 900).Creep(3, null), Unit("C2", 5000, 0, x: 900).Creep(3, null));
		gm.PlayerUnits[0].Level = 30;
		Tap(0);
		Arena.Flick();
		for (int i = 0; i < 4; i++) Arena.Touch(gm.Creeps[0]);
		Arena.Touch(gm.Creeps[1]);
		Assert.Equal(4, UIToastController.Instance.Toasts.Count(t => t == "FESTER"));
		Assert.Null(gm.Creeps[1].StatusControl.Find<FesterStatus>());
		var c = gm.Creeps[0];
		Assert.Equal(1, c.StatusControl.Parameters.FesterStack);
		c.RecoverHealth(c, null, 500);
		Assert.Equal(5000 - 4 * 300, c.CurHp);
	}

	[Fact]
	public void Job39_JoyfulHymnCuresNegativeStatusesAndBuffsTwiceForEach()
	{
		var gm = Arena.Start(new[] { Unit("A", 1000, 100), Unit("B", 1000, 100).With(null, "JoyfulHymn") }, Unit("C", 1000, 0, x: 900).Creep(3, null));
		var a = gm.PlayerUnits[0];
		StatusTypeHelper.SetStatusOnTarget(a, StatusTypeEnum.Poison, gm.Creeps[0], "Spit", 3);
		ModifierTypeHelper.SetStatusOnTarget(a, ModifierTypeEnum.DEF, gm.Creeps[0], "Smog", -0.1f, 2);
		Tap(1);
		Assert.True(Arena.Toasted("-PSN"));
		Assert.True(Arena.Toasted("-DEF"));
		Assert.DoesNotContain(a.StatusControl.Statuses, s => s.BuffType == StatusData.BuffTypeEnum.Negative);
		var buffs = a.StatusControl.Statuses.Cast<ModifierStatus>().ToArray();
		Assert.InRange(buffs.Length, 2, 4);
		Assert.All(buffs, s => { Assert.Equal("JoyfulHymn", s.Name); Assert.Equal(0.1f, s.Percent); Assert.Equal(2, s.Duration); });
		Assert.Contains(buffs, s => s.Modifier == ModifierTypeEnum.ATK || s.Modifier == ModifierTypeEnum.DEF);
		Assert.Contains(buffs, s => s.Modifier == ModifierTypeEnum.SPD || s.Modifier == ModifierTypeEnum.REC);
		Assert.Empty(gm.PlayerUnits[1].StatusControl.Statuses);
	}

	[Fact]
	public void Job40_FungalArmorGivesImmunityAndHealingAndARecastRenewsThem()
	{
		var gm = Arena.Start(new[] { Unit("A", 1000, 100, rec: 200).With(null, "FungalArmor") }, Unit("C", 1000, 0, x: 2000).Creep(3, null));
		var a = gm.PlayerUnits[0];
		a.CurHp = 500;
		Tap(0);
		StatusTypeHelper.SetStatusOnTarget(a, StatusTypeEnum.Poison, gm.Creeps[0], "Spit", 3);
		Assert.Null(a.StatusControl.Find<PoisonStatus>());
		Arena.Flick();
		Arena.Rest();
		Assert.Equal(540, a.CurHp);
		Assert.Equal(1, a.StatusControl.Find<ImmunityStatus>().Remaining);
		a.SSSkill.TurnsToReady = 0;
		Tap(0);
		Assert.Single(a.StatusControl.Statuses.OfType<ImmunityStatus>());
		Assert.Single(a.StatusControl.Statuses.OfType<RejuvenationStatus>());
		Assert.Equal(2, a.StatusControl.Find<ImmunityStatus>().Remaining);
	}

	[Fact]
	public void Job42_PressAndHoldOpensTheDescriptionOnceAndMovingOffCancels()
	{
		var gm = Arena.Start(new[] { Unit("A", 1000, 100).With("EggBomb", "Jolt"), Unit("B", 1000, 100) }, Unit("C", 1000, 0, x: 900).Creep(3, null));
		var hint = UIInfoHintTextController.Instance;
		var panel = UnitDescriptionPanel.Instance;
		var item = gm.UnitIcons[0].UIItem;
		item.Press();
		Host.Frames(10);
		Assert.True(hint.IsShowing);
		Assert.InRange(hint.RevealPercent, 0.2f, 0.5f);
		Host.RunUntil(() => panel.IsShowing, 100);
		Assert.False(hint.IsShowing);
		Assert.Equal(gm.PlayerUnits[0], panel.UnitEntityToShow);
		Assert.Contains("Special Jolt Lv.1: Trigger active unit's support skill.", panel.DescriptionTM.text);
		panel.AnimateOut();
		Host.Frames(60);
		Assert.False(panel.IsShowing);
		tk2dUIManager.Instance.HitUIItem = null;
		item.Release();
		gm.UnitIcons[1].UIItem.Press();
		Host.Frames(10);
		tk2dUIManager.Instance.HitUIItem = null;
		Host.Frames(60);
		Assert.False(panel.IsShowing);
	}

	[Fact]
	public void Job41_SkillDescriptionsAsTheUnitDescriptionShowsThem()
	{
		string[] specials = { "Jolt", "LovingHearts", "HealingWave", "EnergyManipulation", "HealingStrike", "Envenom", "FullBloom", "Fester", "JoyfulHymn", "FungalArmor" };
		string[] passives = { "BossGuardian", "CriticalStrike", "DoubleStrike", "Deadly", "CriticalMass", "CreepRetreat", "BuffOnHighHpOnTurnStart", "ChainReaction",
			"DrawPower", "EasterBlessing", "Brittle", "BoostAtkOnTeammateKilled", "DebuffOnFSHit", "EggCantrip" };
		var units = specials.Select(s => Unit(s + "Unit", 1000, 100).With("EggBomb", s)).ToArray();
		units[0].With("EggBomb", "Jolt", passives.Select(p => p + ":5").ToArray());
		var gm = Arena.Start(units, Unit("C", 1000, 0, x: 2000).Creep(3, null));
		var panel = UnitDescriptionPanel.Instance;
		var text = "";
		foreach (var unit in gm.PlayerUnits)
		{
			panel.UnitEntityToShow = unit;
			panel.AnimateIn(0);
			text += panel.DescriptionTM.text;
			text += unit.SSSkill.GetDescription(5) + "\n";
			foreach (var passive in unit.Passives)
				text += passive.GetDescription(1) + "\n";
		}
		Assert.Contains("Special Jolt Lv.1: Trigger active unit's support skill.", text);
		Assert.Contains("Special LovingHearts Lv.1: 30% chance of creating a 'Heal' item when rebounding off a wall.", text);
		Assert.Contains("50% chance of creating a 'Heal' item", text);
		Assert.Contains("Special HealingWave Lv.1: Heal each teammate for 50% of this unit's REC.", text);
		Assert.Contains("teammate for 90% of this unit's REC", text);
		Assert.Contains("10% of the team's REC will be restored as Health and the duration of positive buffs on all allies will be increased by 1 turn.", text);
		Assert.Contains("18% of the team's REC", text);
		Assert.Contains("Active unit's strikes heal allies by 50% of this unit's REC for every unique ally it bumps into for 1 turn.", text);
		Assert.Contains("heal allies by 90% of this unit's REC", text);
		Assert.Contains("Active unit's first 1 attacks will cause enemies to become poisoned (5% of Max. HP per turn) for 3 turns.", text);
		Assert.Contains("first 3 attacks will cause enemies to become poisoned", text);
		Assert.Contains("Release 3 Spore Bursts at random locations.", text);
		Assert.Contains("Release 7 Spore Bursts", text);
		Assert.Contains("Active unit's first 1 attacks will prevent enemy from healing. No. of effective strikes increase with ATK and unit level.", text);
		Assert.Contains("first 3 attacks will prevent enemy from healing", text);
		Assert.Contains("its ATK|DEF and SPD|REC are boosted by 10% for 2 turns.", text);
		Assert.Contains("are boosted by 18% for 2 turns", text);
		Assert.Contains("Active unit gains Fungal Armor, becoming immune to all negative status effects for 2 turns and healing for 20% of this unit's REC each turn, for 2 turns.", text);
		Assert.Contains("healing for 40% of this unit's REC", text);
		Assert.Contains("An ally gains Fungal Armor", gm.PlayerUnits[9].SSSkill.GetDescription(1, true));
		Assert.Contains("Creates a status on self that reduces 30% of damage taken.", text);
		Assert.Contains("Passive BossGuardian Lv.5: Creates a status on self that reduces 38% of damage taken.", text);
		Assert.Contains("This unit's attacks have a 10% chance to deal a critical hit, increasing that attack's damage by 50%.", text);
		Assert.Contains("have a 18% chance to deal a critical hit", text);
		Assert.Contains("20% chance of landing a successive hit when striking an enemy.", text);
		Assert.Contains("32% chance of landing a successive hit", text);
		Assert.Contains("20% chance for unit to deal 20% more damage when attacking.", text);
		Assert.Contains("32% chance for unit to deal 20% more damage", text);
		Assert.Contains("This unit's support skill has a 15% chance of activating after a strike attack.", text);
		Assert.Contains("has a 27% chance of activating after a strike", text);
		Assert.Contains("Passive CreepRetreat Lv.5: Retreats when HP is low.", text);
		Assert.Contains("ATK is increased by 20% while its HP is above 70%.", text);
		Assert.Contains("increased by 28% while its HP is above 62%", text);
		Assert.Contains("When the combo counter reaches 5 during its turn, all damage from this unit is boosted by 30% for the rest of the turn.", text);
		Assert.Contains("boosted by 34% for the rest", text);
		Assert.Contains("gaining 5% of its ATK per Dewdrop on the field (including itself).", text);
		Assert.Contains("gaining 9% of its ATK per Dewdrop", text);
		Assert.Contains("30% chance for teammates in the Egg Bomb's explosion radius to heal by 50% of each unit's REC.", text);
		Assert.Contains("50% chance for teammates", text);
		Assert.Contains("it shatters and deals 100% of its ATK in damage to all enemies around it.", text);
		Assert.Contains("deals 140% of its ATK", text);
		Assert.Contains("Strengthen unit's ATK by 10% for each teammate killed.", text);
		Assert.Contains("ATK by 30% for each teammate", text);
		Assert.Contains("Support skill attacks have a 30% chance to reduce enemies' DEF by 10.0% for 2 turns.", text);
		Assert.Contains("50% chance to reduce enemies' DEF", text);
		Assert.Contains("30% chance to inflict a negative status on enemies in the Egg Bomb's explosion radius based on their element for 2 turns.", text);
		Assert.Contains("50% chance to inflict a negative status", text);
	}
}
