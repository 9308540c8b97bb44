/*
 * Snapshots a battle so it can be resumed. Write records the setup, turn, active unit and per-unit
 * counters into the controller's SaveGame and saves the file; Resume copies them back onto a
 * rebuilt game by index.
 */
using UnityEngine;

public class SaveGameData
{
    public GameSetup Setup;
    /// <summary>
    /// Write leaves this null.
    /// </summary>
    public int? Earnings;
    public int Team1CurHp;
    public int ResumeCount;
    public int[] UnitHp;
    public int[] SSTurnsToReady;
    public int[] CreepTurnsToAttack;
    public int TurnNumber;
    public int CurActivePlayerUnitIdx;

    public static void Write(CoreGameManager game)
    {
        var previous = PersistentDataController.Instance.SaveGame;
        var save = new SaveGameData { Setup = CoreGameManager.Setup, TurnNumber = game.TurnNumber, CurActivePlayerUnitIdx = game.CurActivePlayerUnitIdx };
        // The count carries over from the previous save: a previous count of 2 stays 2.
        save.ResumeCount = previous != null ? previous.ResumeCount : 0;
        var units = game.GetAllUnits();
        save.UnitHp = new int[units.Length];
        for (int i = 0; i < units.Length; i++)
            save.UnitHp[i] = units[i] != null ? units[i].CurHp : 0;
        save.SSTurnsToReady = new int[game.PlayerUnits.Length];
        for (int i = 0; i < game.PlayerUnits.Length; i++)
        {
            if (game.PlayerUnits[i] == null)
                continue;
            // This sums the player units' HP, skipping empty slots.
            save.Team1CurHp += game.PlayerUnits[i].CurHp;
            if (game.PlayerUnits[i].SSSkill != null)
                save.SSTurnsToReady[i] = game.PlayerUnits[i].SSSkill.TurnsToReady;
        }
        save.CreepTurnsToAttack = new int[game.Creeps.Length];
        for (int i = 0; i < game.Creeps.Length; i++)
            if (game.Creeps[i] != null)
                save.CreepTurnsToAttack[i] = game.Creeps[i].TurnsToAttack;
        PersistentDataController.Instance.SaveGame = save;
        PersistentDataController.Instance.SaveLocalData();
    }

    /// <summary>
    /// Arrays are read by position, so the game's units, player units and creeps must come in the
    /// order they had at Write.
    /// </summary>
    public void Resume(CoreGameManager game)
    {
        var units = game.GetAllUnits();
        for (int i = 0; i < units.Length; i++)
        {
            units[i].CurHp = UnitHp[i];
            // A unit at 0 HP or less is marked removed, taken out of the game and destroyed.
            if (UnitHp[i] > 0)
                continue;
            units[i].IsRemoved = true;
            game.RemoveUnit(units[i]);
            Object.Destroy(units[i].gameObject);
        }
        for (int i = 0; i < game.PlayerUnits.Length; i++)
            if (game.PlayerUnits[i] != null && game.PlayerUnits[i].SSSkill != null)
                game.PlayerUnits[i].SSSkill.TurnsToReady = SSTurnsToReady[i];
        for (int i = 0; i < game.Creeps.Length; i++)
            if (game.Creeps[i] != null)
                game.Creeps[i].TurnsToAttack = CreepTurnsToAttack[i];
        game.TurnNumber = TurnNumber;
        game.CurActivePlayerUnitIdx = CurActivePlayerUnitIdx;
        // The increment reaches the file only when this object is the controller's SaveGame.
        ResumeCount++;
        PersistentDataController.Instance.SaveLocalData();
    }
}
