/*
 * Start picks a setup (the demo file, the saved game or the static Setup), and BuildBattle creates
 * units, skills and icons. After a flick calls UnitLaunched, Update waits until no unit moves and
 * the fixed-update controller is idle. It then runs ChangeTurn as a coroutine: end-of-turn hooks,
 * creep countdowns one at a time, status ticks, cooldowns, the next living unit, a save, and input
 * reopened. Removed units leave null slots, so indexes stay fixed and loops skip nulls. Once
 * RemoveUnit empties a team, Update calls EndBattle a single time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// CoreGameScene's start: builds the battle, then plays turns until a team is empty.
public class CoreGameManager : SolvaraMonoSingleton<CoreGameManager>
{
	public static GameSetup Setup;
	public static bool IsLoadingSavedGame;

	public event Action OnPlayerTurnEnd;
	public event Action OnTurnChanged;
	public event Action<CreepUnit[]> InstantiateCreepWhileGameInProgress;

	/// <summary>
	/// Team 0. RemoveUnit nulls a slot instead of shrinking the array, so an index into it names
	/// the same unit all battle.
	/// </summary>
	public WanJiaQiu[] PlayerUnits = new WanJiaQiu[0];
	public CreepUnit[] Creeps = new CreepUnit[0];
	public UIUnitsPanelUnitIcon[] UnitIcons = new UIUnitsPanelUnitIcon[0];
	public List<GameObject> Deposits = new List<GameObject>();
	public int CurActivePlayerUnitIdx;
	public int TurnNumber = 1;
	public bool IsBattleOver;

	private bool _unitLaunched;
	private bool _battleEnded;

	public WanJiaQiu CurActivePlayerUnit
	{
		get { return CurActivePlayerUnitIdx < PlayerUnits.Length ? PlayerUnits[CurActivePlayerUnitIdx] : null; }
	}

	void Start()
	{
		// The demo wins over a saved game; with neither, the static Setup is used as it was set
		// before the scene loaded.
		if (CoreGameTutorialManager.RunDemoGame)
			Setup = CoreGameTutorialManager.LoadDemoGameSetup();
		else if (IsLoadingSavedGame)
			Setup = PersistentDataController.Instance.SaveGame.Setup;
		BuildBattle(Setup);
		if (IsLoadingSavedGame && !CoreGameTutorialManager.RunDemoGame)
			PersistentDataController.Instance.SaveGame.Resume(this);
	}

	// Every unit is placed before the skills bind, support skills before the passives that hook into them.
	private void BuildBattle(GameSetup setup)
	{
		int playerCount = setup.UserUnits.Length;
		PlayerUnits = new WanJiaQiu[playerCount];
		for (int i = 0; i < playerCount; i++)
			PlayerUnits[i] = CreateUnit<WanJiaQiu>(setup.UserUnits[i], 0, i);
		Creeps = new CreepUnit[setup.Creeps.Length];
		for (int i = 0; i < Creeps.Length; i++)
		{
			Creeps[i] = CreateUnit<CreepUnit>(setup.Creeps[i], 1, playerCount + i);
			Creeps[i].IsBoss = setup.Creeps[i].IsBoss;
			// Both start at the setup's countdown; with 2, the first CountDownAndAttack leaves 1,
			// and the second fires and resets to 2.
			Creeps[i].Countdown = Creeps[i].TurnsToAttack = setup.Creeps[i].Countdown;
			Creeps[i].Radius = setup.Creeps[i].Radius;
			Creeps[i].HalfHeight = setup.Creeps[i].HalfHeight;
		}

		for (int i = 0; i < playerCount; i++)
		{
			var unitSetup = setup.UserUnits[i];
			if (unitSetup.FS != null) PlayerUnits[i].FSSkill = (FriendshipSkillBase)LoadSkill(SkillType.fs, unitSetup.FS, PlayerUnits[i]);
			if (unitSetup.SS != null) PlayerUnits[i].SSSkill = (SpecialSkillBase)LoadSkill(SkillType.ss, unitSetup.SS, PlayerUnits[i]);
		}
		for (int i = 0; i < Creeps.Length; i++)
		{
			var fs = setup.Creeps[i].CreepFS;
			Creeps[i].FSSkills = new FriendshipSkillBase[fs.Length];
			for (int j = 0; j < fs.Length; j++)
				Creeps[i].FSSkills[j] = (FriendshipSkillBase)LoadSkill(SkillType.fs, fs[j], Creeps[i]);
		}
		var units = GetAllUnits();
		for (int i = 0; i < units.Length; i++)
		{
			// GetAllUnits lists players first, so with 3 players, unit 4 takes its passives from
			// creep setup 1.
			var passives = i < playerCount ? setup.UserUnits[i].Passives : setup.Creeps[i - playerCount].Passives;
			units[i].Passives = new PassiveSkillBase[passives.Length];
			for (int j = 0; j < passives.Length; j++)
				units[i].Passives[j] = (PassiveSkillBase)LoadSkill(SkillType.ps, passives[j], units[i]);
		}

		UnitIcons = new UIUnitsPanelUnitIcon[playerCount];
		for (int i = 0; i < playerCount; i++)
		{
			var icon = new GameObject("UnitIcon" + i).AddComponent<UIUnitsPanelUnitIcon>();
			icon.AssociatedUserUnit = PlayerUnits[i];
			var unit = PlayerUnits[i];
			// Captures the per-iteration local rather than i, so each icon casts its own unit's
			// skill; a lambda over i would read it after the loop, past the array's end.
			icon.UIItem.OnClick += () => CastSpecialSkill(unit);
			UnitIcons[i] = icon;
		}

		CurActivePlayerUnitIdx = 0;
		RefreshUnitIcons();
		CoreGameInputController.Instance.EnableUserInput = true;
	}

	private T CreateUnit<T>(UnitSetup unitSetup, int teamIndex, int unitIdx) where T : UnitEntity
	{
		var go = new GameObject(unitSetup.Unit.Name);
		go.transform.position = new Vector3(unitSetup.X, unitSetup.Y, LayerGuide.CREEP_UNITS_Z_POS);
		go.AddComponent<Rigidbody2D>();
		var unit = go.AddComponent<T>();
		unit.UnitIdx = unitIdx;
		unit.TeamIndex = teamIndex;
		unit.Level = unitSetup.Level;
		unit.AssignedUnitData = unitSetup.Unit;
		unit.UMing = unitSetup.Unit.Ming;
		unit.UGongJi = unitSetup.Unit.GongJi;
		unit.UFangYu = unitSetup.Unit.FangYu;
		unit.UHuiFu = unitSetup.Unit.HuiFu;
		unit.USuDu = unitSetup.Unit.SuDu;
		unit.CurHp = unit.UMing;
		unit.StatusControl = new StatusControl(unit);
		return unit;
	}

	private SkillBase LoadSkill(SkillType type, SkillSetup skillSetup, UnitEntity unit)
	{
		var skill = DynamicAssetsManager.Instance.LoadSkill(type, skillSetup.Name);
		skill.Init(unit, skillSetup.Level);
		return skill;
	}

	public UnitEntity[] GetUnitsFromTeam(int teamIndex)
	{
		// Clone copies the array, not the units, so callers can change the returned array without
		// touching the team; entries may be null.
		var team = teamIndex == 0 ? (UnitEntity[])PlayerUnits : Creeps;
		return (UnitEntity[])team.Clone();
	}

	public UnitEntity[] GetAllUnits()
	{
		var units = new UnitEntity[PlayerUnits.Length + Creeps.Length];
		PlayerUnits.CopyTo(units, 0);
		Creeps.CopyTo(units, PlayerUnits.Length);
		return units;
	}

	public void CreateDeposit(string depositName, Vector2 position)
	{
		var deposit = new GameObject(depositName);
		deposit.transform.position = position;
		deposit.transform.parent = GameField.Instance.transform;
		Deposits.Add(deposit);
	}

	public void CastSpecialSkill(WanJiaQiu unit)
	{
		// Casting needs open input and a ready skill (TurnsToReady 0 or less); the cooldown
		// restarts before Activate runs.
		if (!CoreGameInputController.Instance.EnableUserInput || unit == null || unit.SSSkill == null || unit.SSSkill.TurnsToReady > 0) return;
		unit.SSSkill.TurnsToReady = unit.SSSkill.Cooldown;
		unit.SSSkill.Activate();
		RefreshUnitIcons();
	}

	public void UnitLaunched()
	{
		_unitLaunched = true;
	}

	public void RemoveUnit(UnitEntity unit)
	{
		int idx = Array.IndexOf(PlayerUnits, unit);
		if (idx >= 0) PlayerUnits[idx] = null;
		idx = Array.IndexOf(Creeps, unit);
		if (idx >= 0) Creeps[idx] = null;
		// Array.TrueForAll is true for an empty array, so a team with no slots counts as wiped out
		// here.
		if (Array.TrueForAll(PlayerUnits, u => u == null) || Array.TrueForAll(Creeps, u => u == null))
			IsBattleOver = true;
	}

	void Update()
	{
		if (IsBattleOver)
		{
			// _battleEnded keeps EndBattle to one call, and the early return stops any further
			// turn change.
			if (!_battleEnded) EndBattle();
			return;
		}
		// The flag is cleared before the coroutine starts, so later frames don't start a second
		// ChangeTurn for the same launch.
		if (_unitLaunched && AllUnitsAtRest() && CoreGameFixedUpdateController.Instance.IsIdle)
		{
			_unitLaunched = false;
			StartCoroutine(ChangeTurn());
		}
	}

	private bool AllUnitsAtRest()
	{
		var units = GetAllUnits();
		for (int i = 0; i < units.Length; i++)
		{
			if (units[i] != null && units[i].Body.velocity.sqrMagnitude > 0) return false;
		}
		return true;
	}

	private IEnumerator ChangeTurn()
	{
		var activeUnit = CurActivePlayerUnit;
		if (activeUnit != null) activeUnit.RaiseAfterTurnEnds(activeUnit);
		if (OnPlayerTurnEnd != null) OnPlayerTurnEnd();
		for (int i = 0; i < PlayerUnits.Length; i++)
		{
			if (PlayerUnits[i] != null && PlayerUnits[i].SSSkill != null && PlayerUnits[i].SSSkill.IsActive) PlayerUnits[i].SSSkill.Deactivate();
		}

		// Creeps act in array order; each one's queued fixed-update work must drain, one frame per
		// wait, before the next creep counts down.
		for (int i = 0; i < Creeps.Length && !IsBattleOver; i++)
		{
			if (Creeps[i] == null) continue;
			Creeps[i].CountDownAndAttack();
			while (!CoreGameFixedUpdateController.Instance.IsIdle) yield return null;
		}

		var units = GetAllUnits();
		for (int i = 0; i < units.Length && !IsBattleOver; i++)
		{
			if (units[i] != null) units[i].StatusControl.Tick();
		}
		// A battle that ended during creep attacks or status ticks stops here, without a turn
		// increment or a save; Update then ends it.
		if (IsBattleOver) yield break;

		TurnNumber++;
		UIToastController.Instance.HitCount = 0;
		for (int i = 0; i < PlayerUnits.Length; i++)
		{
			if (PlayerUnits[i] == null) continue;
			PlayerUnits[i].IsFriendshipSkillActivated = false;
			// Cooldowns fall by one per turn and stop at 0: an SS with Cooldown 3 cast now is
			// ready after three turn changes.
			if (PlayerUnits[i].SSSkill != null && PlayerUnits[i].SSSkill.TurnsToReady > 0) PlayerUnits[i].SSSkill.TurnsToReady--;
		}
		if (OnTurnChanged != null) OnTurnChanged();
		units = GetAllUnits();
		for (int i = 0; i < units.Length; i++)
		{
			if (units[i] != null) units[i].RaiseAfterUpdateNewTurn();
		}

		do
		{
			// Steps forward with wrap-around past removed slots: with 3 slots, slot 1 null and 0
			// active, 0 goes to 1, then 2.
			CurActivePlayerUnitIdx = (CurActivePlayerUnitIdx + 1) % PlayerUnits.Length;
		} while (CurActivePlayerUnit == null);
		RefreshUnitIcons();
		SaveGameData.Write(this);
		CoreGameInputController.Instance.EnableUserInput = true;
	}

	private void EndBattle()
	{
		_battleEnded = true;
		CoreGameInputController.Instance.EnableUserInput = false;
		// Cleared so the next CoreGameScene start builds a new battle instead of resuming this
		// one.
		IsLoadingSavedGame = false;
		PersistentDataController.Instance.SaveGame = null;
		// EndDemoGame saves and loads PreLoadScene itself, so this path skips the save and the
		// MainMenuScene load.
		if (CoreGameTutorialManager.RunDemoGame)
		{
			CoreGameTutorialManager.EndDemoGame();
			return;
		}
		PersistentDataController.Instance.SaveLocalData();
		Application.LoadLevelAsync("MainMenuScene");
	}

	private void RefreshUnitIcons()
	{
		for (int i = 0; i < UnitIcons.Length; i++)
		{
			var unit = UnitIcons[i].AssociatedUserUnit;
			if (unit == null || unit.SSSkill == null) continue;
			UnitIcons[i].SSCooldownTM.text = unit.SSSkill.TurnsToReady > 0 ? unit.SSSkill.TurnsToReady.ToString() : "";
			UnitIcons[i].SkillReadyGlowSprite.gameObject.SetActive(unit.SSSkill.TurnsToReady <= 0);
		}
	}
}
