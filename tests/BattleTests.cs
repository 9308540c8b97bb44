/*
 * Battle scenarios run through the real CoreGameManager. Arena turns short unit descriptions into
 * UnitSetup values, and Start puts them in the static CoreGameManager.Setup and creates the
 * manager. The other helpers act as the host would: they flick the active unit, deliver collisions
 * by message and step Host frames until the battle is idle or waits for input again. Start has to
 * come first in each scenario, since it resets the Host and creates the manager that Active, Touch
 * and Rest read. Each fact then checks hit points, stats and statuses against numbers worked from
 * the units' stats.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Arena;

// Builds battles through CoreGameManager and plays the moves the host would feed.
static class Arena
{
	/// <summary>
	/// hp, atk, def and rec go into Ming, GongJi, FangYu and HuiFu. Every unit gets SuDu 300, which
	/// the first fact reads back as a flick speed of 300.
	/// </summary>
	public static UnitSetup Unit(string name, int hp, int atk, int def = 0, int rec = 100, float x = 0, float y = 0, ElementEnum elem = ElementEnum.Fire, int race = 1)
	{
		return new UnitSetup { Unit = new UnitData { Name = name, Elem = elem, Race = race, Ming = hp, GongJi = atk, FangYu = def, HuiFu = rec, SuDu = 300 }, X = x, Y = y };
	}

	// Skills as "Name" or "Name:Level"; passives after the support and special skill.
	public static UnitSetup With(this UnitSetup u, string fs, string ss, params string[] passives)
	{
		// A null name gives a null skill through Skill, so With(null, null, ...) adds passives
		// only.
		u.FS = Skill(fs);
		u.SS = Skill(ss);
		u.Passives = passives.Select(Skill).ToArray();
		return u;
	}

	/// <summary>
	/// A null fs leaves CreepFS as an empty array rather than one holding a null entry; the
	/// passives replace any set before.
	/// </summary>
	public static UnitSetup Creep(this UnitSetup u, int countdown, string fs, params string[] passives)
	{
		u.Countdown = countdown;
		u.CreepFS = fs == null ? new SkillSetup[0] : new[] { Skill(fs) };
		u.Passives = passives.Select(Skill).ToArray();
		return u;
	}

	/// <summary>
	/// A plain target with no GongJi, no skill and countdown 3, placed at x with hp as Ming, for
	/// facts where only the damage it takes matters.
	/// </summary>
	public static UnitSetup Target(float x = 0, int hp = 1000)
	{
		return Unit("C", hp, 0, x: x).Creep(3, null);
	}

	static SkillSetup Skill(string spec)
	{
		if (spec == null) return null;
		var parts = spec.Split(':');
		// "Name:Level" splits at the colon; without a level part the level is 1, and a non-numeric
		// level makes int.Parse throw.
		return new SkillSetup { Name = parts[0], Level = parts.Length > 1 ? int.Parse(parts[1]) : 1 };
	}

	public static CoreGameManager Start(UnitSetup[] users, params UnitSetup[] creeps)
	{
		// The Host is reset before the static Setup is written, so the scenario starts on a fresh
		// engine; RandomSeed 1 fixes the seed of the battle's rolls.
		Host.Reset();
		CoreGameManager.Setup = new GameSetup { RandomSeed = 1, UserUnits = users, Creeps = creeps };
		new GameObject("CoreGameManager").AddComponent<CoreGameManager>();
		// One frame lets the new manager start up before Instance is returned.
		Host.Frame();
		return CoreGameManager.Instance;
	}

	public static WanJiaQiu Active { get { return CoreGameManager.Instance.CurActivePlayerUnit; } }

	/// <summary>
	/// Launches the active unit along +y; the speed comes from the game, not from this unit vector
	/// (the first fact reads 300).
	/// </summary>
	public static void Flick() { CoreGameInputController.Instance.Flick(new Vector2(0, 1)); }

	// The launched unit touches the other unit (null: a wall at the point).
	public static void Touch(UnitEntity other, Vector2 point = default(Vector2))
	{
		var unit = Active;
		// The active unit is moved onto the other unit, or onto the wall point, before the
		// collision, so effects that depend on position find it there.
		if (other != null) point = other.transform.position;
		unit.transform.position = point;
		// A wall is a new GameObject named Wall that belongs to no team; the single contact
		// carries the hit position.
		var collision = new Collision2D { gameObject = other != null ? other.gameObject : new GameObject("Wall") };
		collision.contacts = new[] { new ContactPoint2D { point = point } };
		// The collision is delivered by message as the physics engine would deliver it, then
		// Settle waits until the hit has fully played out.
		unit.SendMessage("OnCollisionEnter2D", collision);
		Settle();
	}

	public static void Settle() { Host.RunUntil(() => CoreGameFixedUpdateController.Instance.IsIdle); }

	public static void Rest()
	{
		// Velocities are zeroed so the flicked unit stops; null entries are skipped because a
		// killed creep leaves a null slot in Creeps.
		foreach (var u in CoreGameManager.Instance.GetAllUnits()) if (u != null) u.Body.velocity = Vector2.zero;
		// Stops either when the next turn gives input back or when the battle has ended and
		// MainMenuScene is loaded.
		Host.RunUntil(() => CoreGameInputController.Instance.EnableUserInput || Application.loadedLevelName == "MainMenuScene");
	}

	public static bool Toasted(string text) { return UIToastController.Instance.Toasts.Contains(text); }
}

public class BattleTests
{
	[Fact]
	public void BattleRunsPlayerAndCreepTurnsAndEndsWhenATeamIsEmpty()
	{
		var gm = Start(new[] { Unit("A", 1000, 200).With("EggBomb", "Jolt", "BossGuardian:2"), Unit("B", 1000, 300, x: 900).With("SporeBurst", null) },
			Unit("Imp", 500, 50, y: 100).Creep(1, "EggBomb"), Unit("Ogre", 2000, 100, x: 2000).Creep(2, null));
		var a = gm.PlayerUnits[0];
		// The skill names became the FS and SS skill types, and "BossGuardian:2" parsed to level
		// 2.
		Assert.IsType<EggBombFS>(a.FSSkill);
		Assert.IsType<JoltSS>(a.SSSkill);
		Assert.Equal(2, a.Passives[0].SkillLvl);
		Assert.Equal(a, gm.CurActivePlayerUnit);
		Flick();
		// With SuDu 300 the flick speed is 300, and input stays off until the turn ends.
		Assert.Equal(300f, a.Body.velocity.magnitude, 2);
		Assert.False(CoreGameInputController.Instance.EnableUserInput);
		Touch(gm.Creeps[0]);
		// The imp's 500 Ming minus A's 200 GongJi (the imp has FangYu 0) leaves 300.
		Assert.Equal(300, gm.Creeps[0].CurHp);
		Rest();

		// The imp's egg bomb hit A at its side (50 ATK, 32% less from BossGuardian); the next unit is up.
		Assert.Equal(966, a.CurHp);
		Assert.Equal(2, gm.TurnNumber);
		Assert.Equal(gm.PlayerUnits[1], gm.CurActivePlayerUnit);
		Assert.True(CoreGameInputController.Instance.EnableUserInput);
		Flick();
		Touch(gm.Creeps[0]);
		Touch(gm.Creeps[1]);
		// B's 300 GongJi takes the imp from 300 to 0; its slot in Creeps turns null while the ogre
		// keeps index 1.
		Assert.Null(gm.Creeps[0]);
		Rest();
		Flick();
		// Touches the ogre until IsBattleOver, at most ten times so the loop cannot run forever;
		// the two frames after it let the main menu load.
		for (int i = 0; i < 10 && !gm.IsBattleOver; i++) Touch(gm.Creeps[1]);
		Host.Frames(2);
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void BossGuardianReducesDamageTaken()
	{
		var gm = Start(new[] { Unit("A", 1000, 200) }, Unit("Boss", 1000, 0).Creep(3, null, "BossGuardian"));
		Flick();
		Touch(gm.Creeps[0]);
		// At level 1 BossGuardian lands 200 GongJi as 140, 30% less (level 2 gives 32% in the
		// first fact); Duration -1 is the value its status keeps.
		Assert.Equal(1000 - 140, gm.Creeps[0].CurHp);
		Assert.Equal(-1, gm.Creeps[0].StatusControl.Find<DefenseBoostStatus>("BossGuardian").Duration);
	}

	[Fact]
	public void CriticalStrikeAddsHalfTheDamage()
	{
		var gm = Start(new[] { Unit("A", 1000, 200).With(null, null, "CriticalStrike:46") }, Target());
		// Level 46 gives a CriticalPctChance of 1, so the hit is certain to crit.
		Assert.Equal(1f, gm.PlayerUnits[0].StatusControl.Parameters.CriticalPctChance, 3);
		Flick();
		Touch(gm.Creeps[0]);
		// 200 plus half of it (100) is 300 damage: 1000 - 300 = 700.
		Assert.Equal(700, gm.Creeps[0].CurHp);
	}

	[Fact]
	public void DoubleStrikeLandsASecondHit()
	{
		var gm = Start(new[] { Unit("A", 1000, 200).With(null, null, "DoubleStrike:28") }, Target());
		Flick();
		Touch(gm.Creeps[0]);
		// Two hits of 200 give 1000 - 400 = 600, and the toast controller counts both hits.
		Assert.Equal(600, gm.Creeps[0].CurHp);
		Assert.True(Toasted("DOUBLE STRIKE"));
		Assert.Equal(2, UIToastController.Instance.HitCount);
	}

	[Fact]
	public void DeadlyAddsAShareOfTheDamage()
	{
		var gm = Start(new[] { Unit("A", 1000, 200).With(null, null, "Deadly:28") }, Target());
		Flick();
		Touch(gm.Creeps[0]);
		// Level 28 adds 20%: 200 + 40 = 240, and 1000 - 240 = 760.
		Assert.Equal(760, gm.Creeps[0].CurHp);
		Assert.True(Toasted("DEADLY"));
	}

	[Fact]
	public void CriticalMassFiresTheSupportSkillAfterAStrike()
	{
		var gm = Start(new[] { Unit("A", 1000, 200).With("EggBomb", null, "CriticalMass:30") }, Target());
		Flick();
		Touch(gm.Creeps[0]);
		// The strike's 200 plus 200 from A's own EggBomb, which CriticalMass sets off.
		Assert.Equal(1000 - 200 - 200, gm.Creeps[0].CurHp);
		Assert.True(gm.PlayerUnits[0].IsFriendshipSkillActivated);
		Assert.True(Toasted("CRITICAL MASS"));
	}

	[Fact]
	public void CreepRetreatEscapesBelowItsThresholdWithTheHitZeroed()
	{
		// The ogre keeps the battle going once the imp is gone.
		var gm = Start(new[] { Unit("A", 1000, 300) }, Unit("Imp", 1000, 0).Creep(3, null, "CreepRetreat"), Unit("Ogre", 5000, 0).Creep(3, null));
		var imp = gm.Creeps[0];
		Flick();
		Touch(imp);
		Touch(imp);
		// Two hits of 300 leave 1000 - 600 = 400.
		Assert.Equal(400, imp.CurHp);
		Touch(imp);
		// The third hit would cross the retreat threshold, so it is zeroed and the imp leaves with
		// 400.
		Assert.Equal(400, imp.CurHp);
		Assert.True(imp.IsRemoved);
		Assert.Null(gm.Creeps[0]);
		Assert.False(gm.IsBattleOver);
	}

	[Fact]
	public void BuffOnHighHpHoldsWhileHpIsHighAndDropsAtTheNextTurn()
	{
		// C at y 100 with countdown 1 uses its EggBomb, at 400 GongJi, on A at the first turn
		// change.
		var gm = Start(new[] { Unit("A", 1000, 200).With(null, null, "BuffOnHighHpOnTurnStart") }, Unit("C", 5000, 400, y: 100).Creep(1, "EggBomb"));
		var a = gm.PlayerUnits[0];
		// At full hp the buff gives 200 * 1.2 = 240.
		Assert.Equal(240, a.TotGongJi);
		Flick();
		Rest();
		// After 400 damage A is at 600, too low for the buff, so its GongJi is back to 200.
		Assert.Equal(600, a.CurHp);
		Assert.Equal(200, a.TotGongJi);
	}

	[Fact]
	public void ChainReactionBoostsHitsOnceTheComboPassesItsCount()
	{
		var gm = Start(new[] { Unit("A", 1000, 200).With(null, null, "ChainReaction") }, Target(0, 10000));
		var c = gm.Creeps[0];
		Flick();
		for (int i = 0; i < 6; i++) Touch(c);
		// Six hits of 200 stay plain; the seventh is 30% stronger, 200 * 1.3 = 260.
		Assert.Equal(10000 - 6 * 200, c.CurHp);
		Assert.False(Toasted("CHAIN REACTION"));
		Touch(c);
		Assert.Equal(10000 - 6 * 200 - 260, c.CurHp);
		Assert.True(Toasted("CHAIN REACTION"));
	}

	[Fact]
	public void DrawPowerGainsAtkPerSameRaceTeammateAtEachTurnChange()
	{
		var gm = Start(new[] { Unit("Dew1", 1000, 200, race: 2).With(null, null, "DrawPower"), Unit("Dew2", 1000, 100, race: 2), Unit("Rose", 1000, 100, race: 1) },
			Target());
		// Dew2 is the only other race-2 unit (Rose is race 1): the turn change raised 200 to 220
		// and left one turn on the modifier.
		var dew = gm.PlayerUnits[0];
		Assert.Equal(200, dew.TotGongJi);
		Flick();
		Rest();
		Assert.Equal(220, dew.TotGongJi);
		Assert.Equal(1, dew.StatusControl.Find<ModifierStatus>("DrawPower").Remaining);
	}

	[Fact]
	public void EasterBlessingHealsTeammatesInTheEggBomb()
	{
		var gm = Start(new[] { Unit("A", 1000, 100, rec: 300), Unit("B", 1000, 100, x: 50).With("EggBomb", null, "EasterBlessing:15") }, Target(2000));
		var a = gm.PlayerUnits[0];
		// A starts at 500 of 1000 with HuiFu 300.
		a.CurHp = 500;
		Flick();
		// A runs into B, whose EggBomb goes off next to A (B is at x 50) and heals it by 150, half
		// of A's HuiFu: 500 + 150 = 650.
		Touch(gm.PlayerUnits[1]);
		Assert.Equal(650, a.CurHp);
	}

	[Fact]
	public void BrittleExplodesOnDeathHittingTheEnemiesAroundIt()
	{
		var gm = Start(new[] { Unit("A", 1000, 500), Unit("B", 1000, 100, x: 150), Unit("Far", 1000, 100, x: 600) },
			Unit("Shard", 100, 100).Creep(3, null, "Brittle"), Unit("Ogre", 5000, 0, x: 2000).Creep(3, null));
		var brittle = (BrittlePS)gm.Creeps[0].Passives[0];
		Flick();
		// The shard has 100 Ming and A has 500 GongJi, so the first touch kills it.
		Touch(gm.Creeps[0]);
		// The blast deals 100 to A, which stands on the shard, and to B at 150, but misses Far at
		// 600; the passive is spent afterwards.
		Assert.Equal(900, gm.PlayerUnits[0].CurHp);
		Assert.Equal(900, gm.PlayerUnits[1].CurHp);
		Assert.Equal(1000, gm.PlayerUnits[2].CurHp);
		Assert.False(brittle.IsActive);
	}

	[Fact]
	public void BoostPercentStatsOnTeammateKilledStacksPerKill()
	{
		var gm = Start(new[] { Unit("A", 1000, 500) }, Unit("Chief", 5000, 100).Creep(3, null, "BoostAtkOnTeammateKilled"),
			Unit("Imp1", 100, 0).Creep(3, null), Unit("Imp2", 100, 0).Creep(3, null));
		Flick();
		Touch(gm.Creeps[1]);
		// Each imp's death adds 10% of the chief's base 100 GongJi, giving 110 and then 120.
		Assert.Equal(110, gm.Creeps[0].TotGongJi);
		Touch(gm.Creeps[2]);
		Assert.Equal(120, gm.Creeps[0].TotGongJi);
		Assert.True(Toasted("VENGEFUL"));
	}

	[Fact]
	public void DebuffOnFSHitLowersTheStatOfSupportSkillTargets()
	{
		// C stands at x 100 next to B at 50, so B's EggBomb hits it when A runs into B.
		var gm = Start(new[] { Unit("A", 1000, 100), Unit("B", 1000, 100, x: 50).With("EggBomb", null, "DebuffOnFSHit:15") }, Unit("C", 1000, 0, def: 50, x: 100).Creep(3, null));
		Flick();
		Touch(gm.PlayerUnits[1]);
		var c = gm.Creeps[0];
		// At level 15 the debuff cuts FangYu by 10%, from 50 to 45, for 2 turns, and it is listed
		// as a negative status.
		Assert.Equal(45, c.TotFangYu);
		Assert.Equal(2, c.StatusControl.Find<ModifierStatus>("DebuffOnFSHit").Duration);
		Assert.Equal(StatusData.BuffTypeEnum.Negative, c.StatusControl.Statuses[0].BuffType);
	}

	[Fact]
	public void EggCantripInflictsAStatusByTheTargetsElement()
	{
		var gm = Start(new[] { Unit("A", 1000, 100), Unit("B", 1000, 100, x: 50).With("EggBomb", null, "EggCantrip:15") },
			Unit("Fire", 1000, 100, def: 100, x: 100).Creep(3, null), Unit("Nature", 1000, 0, x: 100, elem: ElementEnum.Nature).Creep(3, null),
			Unit("Dark", 1000, 0, x: 100, elem: ElementEnum.Dark).Creep(3, null), Unit("Light", 1000, 100, x: 100, elem: ElementEnum.Light).Creep(3, null));
		Flick();
		Touch(gm.PlayerUnits[1]);
		// By element: Fire loses FangYu (100 to 90), Nature gets poison, Dark gets bleed and Light
		// loses GongJi (100 to 95).
		Assert.Equal(90, gm.Creeps[0].TotFangYu);
		Assert.NotNull(gm.Creeps[1].StatusControl.Find<PoisonStatus>("EggCantrip"));
		Assert.NotNull(gm.Creeps[2].StatusControl.Find<BleedStatus>("EggCantrip"));
		Assert.Equal(95, gm.Creeps[3].TotGongJi);
		Assert.Equal(3, gm.Creeps[3].StatusControl.Statuses.Count);
	}

	[Fact]
	public void StatusesTickAtTurnChange_ImmunityKeepsNegativesOff_FesterBlocksHeals()
	{
		var gm = Start(new[] { Unit("A", 1000, 100), Unit("B", 1000, 100, x: 900) }, Unit("C", 5000, 0, x: 2000).Creep(9, null));
		var a = gm.PlayerUnits[0];
		var b = gm.PlayerUnits[1];
		// A gets poison for 2 turns and a lasting +50% ATK and SPD modifier; B gets immunity for 1
		// turn, so the fester that A puts on B is refused.
		a.StatusControl.Add(new PoisonStatus { Name = "P", Duration = 2 }, b);
		ModifierTypeHelper.SetStatusOnTarget(a, ModifierTypeEnum.ATK | ModifierTypeEnum.SPD, b, "Up", 0.5f, -1);
		b.StatusControl.Add(new ImmunityStatus { Name = "I", Duration = 1 }, b);
		b.StatusControl.Add(new FesterStatus { Name = "F", Duration = 3 }, a);
		Assert.Empty(b.StatusControl.Statuses.OfType<FesterStatus>());
		Flick();
		Rest();
		// Poison takes 50 at each turn change; SPD is 300 * 1.5 = 450.
		Assert.Equal(950, a.CurHp);
		Assert.Equal(1, a.StatusControl.Find<PoisonStatus>().Remaining);
		Assert.Equal(450, a.TotSuDu);
		Flick();
		Rest();
		Assert.Equal(900, a.CurHp);
		Assert.Null(a.StatusControl.Find<PoisonStatus>());
		// At the second tick A drops to 900 and the poison is gone, ATK is still 100 * 1.5 = 150,
		// and B's one-turn immunity has ended.
		Assert.Equal(150, a.TotGongJi);
		Assert.Null(b.StatusControl.Find<ImmunityStatus>());
		a.StatusControl.Add(new FesterStatus { Name = "F", Duration = 1 }, b);
		a.RecoverHealth(b, null, 50);
		// Fester on A blocks the heal of 50 and counts one stack.
		Assert.Equal(900, a.CurHp);
		Assert.Equal(1, a.StatusControl.Parameters.FesterStack);
		Flick();
		Rest();
		a.RecoverHealth(b, null, 500);
		// With the fester gone, the 500 heal is capped at the Ming of 1000.
		Assert.Equal(1000, a.CurHp);
	}
}
