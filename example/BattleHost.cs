// The host's part for CoreGameScene: builds the scene from a battle file, feeds the player's moves
// from standard input and prints the units, their statuses and the toasts after each move.
//
//   dotnet run --project example -- battle example/battle1.json < moves.txt
//
// Moves, one a line:
//   flick <dx> <dy>        launches the active unit in that direction
//   wall <x> <y>           the launched unit rebounds off a wall at (x, y)
//   hit <creepIdx>         the launched unit strikes that creep
//   bump <unitIdx>         the launched unit bumps into that teammate
//   rest                   every body comes to rest: the turn ends
//   tap <iconIdx>          taps a unit's icon (casts its special skill)
//   hold <iconIdx> <n>     presses an icon and holds it for n frames
//   off                    moves the held finger off the icon
//   release                lifts the finger
//   back                   closes the unit description
//   frames <n>             lets n frames pass
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public static class BattleHost
{
	static List<UnitEntity> _units = new List<UnitEntity>();
	static string _scene;
	static int _toastsShown;
	static tk2dUIItem _held;
	static bool _descriptionShown;

	static BattleHost()
	{
		Host.SceneLoaded += s => _scene = s;
	}

	public static void BuildScene()
	{
		_scene = null;
		_units.Clear();
		_toastsShown = 0;
		new GameObject("ObjectPoolManager").AddComponent<ObjectPoolManager>();
		new GameObject("GameField").AddComponent<GameField>();
		new GameObject("CoreGameFixedUpdateController").AddComponent<CoreGameFixedUpdateController>();
		new GameObject("CoreGameInputController").AddComponent<CoreGameInputController>();
		new GameObject("UIToastController").AddComponent<UIToastController>();
		new GameObject("UIInfoHintTextController").AddComponent<UIInfoHintTextController>();
		new GameObject("UnitDescriptionPanel").AddComponent<UnitDescriptionPanel>();
		new GameObject("CoreGameManager").AddComponent<CoreGameManager>();
	}

	public static int Run(string[] args)
	{
		Host.Reset();
		CoreGameManager.Setup = JsonConvert.DeserializeObject<GameSetup>(File.ReadAllText(args[0]));
		BuildScene();
		Host.Frame();
		Act("");
		string line;
		while (_scene == null && (line = Program.NextLine()) != null)
			Act(line);
		if (_scene != null) Console.WriteLine("[scene] " + _scene);
		return 0;
	}

	// One move (none for an empty line), then what the player sees; the scene is built by BuildScene.
	public static void Act(string line)
	{
		if (_units.Count == 0)
			_units.AddRange(CoreGameManager.Instance.GetAllUnits());
		if (line.Length > 0)
			Move(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
		Print();
	}

	static void Move(string[] words)
	{
		var gm = CoreGameManager.Instance;
		var unit = gm.CurActivePlayerUnit;
		switch (words[0])
		{
			case "flick":
				CoreGameInputController.Instance.Flick(new Vector2(float.Parse(words[1]), float.Parse(words[2])));
				Settle();
				break;
			case "wall":
				Contact(unit, null, new Vector2(float.Parse(words[1]), float.Parse(words[2])));
				break;
			case "hit":
			case "bump":
				var other = words[0] == "hit" ? (UnitEntity)gm.Creeps[int.Parse(words[1])] : gm.PlayerUnits[int.Parse(words[1])];
				if (other == null) Console.WriteLine("  (that unit has left the field)");
				else Contact(unit, other, other.transform.position);
				break;
			case "rest":
				foreach (var u in gm.GetAllUnits()) if (u != null) u.Body.velocity = Vector2.zero;
				Host.RunUntil(() => _scene != null || CoreGameInputController.Instance.EnableUserInput, 5000);
				break;
			case "tap":
				gm.UnitIcons[int.Parse(words[1])].UIItem.SimulateClick();
				Settle();
				break;
			case "hold":
				_held = gm.UnitIcons[int.Parse(words[1])].UIItem;
				_held.Press();
				Frames(int.Parse(words[2]));
				break;
			case "off":
				tk2dUIManager.Instance.HitUIItem = null;
				Frames(1);
				break;
			case "release":
				if (_held != null) _held.Release();
				_held = null;
				Frames(1);
				break;
			case "back":
				UnitDescriptionPanel.Instance.AnimateOut();
				Frames(1);
				break;
			case "frames":
				Frames(int.Parse(words[1]));
				break;
			default:
				Console.WriteLine("  (unknown move)");
				break;
		}
	}

	// What physics would report: the launched unit is at the contact and touches the other body.
	static void Contact(UnitEntity unit, UnitEntity other, Vector2 point)
	{
		if (unit == null || unit.Body.velocity.sqrMagnitude == 0)
		{
			Console.WriteLine("  (no unit is moving)");
			return;
		}
		unit.transform.position = point;
		var collision = new Collision2D { gameObject = other != null ? other.gameObject : (GameObject.Find("Wall") ?? new GameObject("Wall")) };
		collision.contacts = new[] { new ContactPoint2D { point = point } };
		unit.SendMessage("OnCollisionEnter2D", collision);
		Settle();
	}

	static void Settle()
	{
		Host.Frame();
		Host.RunUntil(() => _scene != null || (CoreGameFixedUpdateController.Instance.IsIdle && !CoreGameManager.Instance.IsBattleOver), 5000);
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && _scene == null; i++)
		{
			Host.Frame();
			var panel = UnitDescriptionPanel.Reference;
			if (panel != null && panel.IsShowing && !_descriptionShown) Console.WriteLine("[description]\n" + panel.DescriptionTM.text.TrimEnd());
			_descriptionShown = panel != null && panel.IsShowing;
		}
		var hint = UIInfoHintTextController.Instance;
		Console.WriteLine("  hint " + (hint.IsShowing ? "shown " + Mathf.Clamp01(hint.RevealPercent).ToString("0%") : "hidden"));
	}

	static void Print()
	{
		if (_scene != null) return;
		var gm = CoreGameManager.Instance;
		var active = gm.CurActivePlayerUnit;
		Console.WriteLine("  turn " + gm.TurnNumber + ", active " + (active != null ? active.name : "-") + ", input " + (CoreGameInputController.Instance.EnableUserInput ? "on" : "off") + ", combo " + UIToastController.Instance.HitCount);
		foreach (var u in _units)
		{
			string line = "  " + (u.TeamIndex == 0 ? "P" : "C") + u.UnitIdx + " " + u.AssignedUnitData.Name + " HP " + u.CurHp + "/" + u.TotMing;
			if (u.IsRemoved) { Console.WriteLine(line + " (gone)"); continue; }
			line += " ATK " + u.TotGongJi + " DEF " + u.TotFangYu + " REC " + u.TotHuiFu + " SPD " + u.TotSuDu;
			var userUnit = u as WanJiaQiu;
			if (userUnit != null && userUnit.SSSkill != null) line += " SS " + (userUnit.SSSkill.TurnsToReady > 0 ? "in " + userUnit.SSSkill.TurnsToReady : "ready");
			var creep = u as CreepUnit;
			if (creep != null) line += " attacks in " + creep.TurnsToAttack;
			foreach (var s in u.StatusControl.Statuses)
			{
				var modifier = s as ModifierStatus;
				line += " [" + s.ShortForm + (modifier != null ? modifier.Percent.ToString("+0.#%;-0.#%") : "") + " " + s.Name + " " + (s.Duration == -1 ? "lasting" : s.Remaining + "t") + "]";
			}
			Console.WriteLine(line);
		}
		var toasts = UIToastController.Instance.Toasts;
		for (; _toastsShown < toasts.Count; _toastsShown++) Console.WriteLine("  toast: " + toasts[_toastsShown]);
		foreach (var d in gm.Deposits) Console.WriteLine("  deposit: " + d.name + " at " + (Vector2)d.transform.position);
	}
}
