/*
 * Fires a series of explosions at random spots on the field, using the settings of a spore burst
 * support skill. Init loads and initialises that skill asset, seeds the position generator and
 * pools the explosion prefab. Activate starts a fixed-step coroutine that blocks input and spaces
 * the bursts 0.35 s apart. It fires each burst's shots at one spot, then restores input and
 * deactivates.
 */
using System.Collections;
using UnityEngine;

public class FullBloomSS : SpecialSkillBase
{
    public int NumOfSporeBurst = 5;
    public int BurstGainPerLvl;
    public string SporeBurstFSSOName;

    private SporeBurstFS _sporeBurst;
    /// <summary>
    /// Seeded from the unit index plus the setup's random seed, so burst positions follow from the
    /// setup rather than from UnityEngine.Random.
    /// </summary>
    private UnityRandom _random;

    public override string GetDescription(int skillLvl, bool creepVersion = false)
    {
        return "Release " + (NumOfSporeBurst + (BurstGainPerLvl * (skillLvl - 1))) + " Spore Bursts at random locations."; 
    }

    public override void Init(UnitEntity unitEntity, int skillLvl)
    {
        base.Init(unitEntity, skillLvl);

        _random = new UnityRandom(_unitEntity.UnitIdx + CoreGameManager.Setup.RandomSeed);
        _sporeBurst = DynamicAssetsManager.Instance.LoadSkill(SkillType.fs, SporeBurstFSSOName) as SporeBurstFS;
        _sporeBurst.Init(unitEntity, 1);

        // The pool is sized to the burst count for this level; with NumOfSporeBurst 5 and
        // BurstGainPerLvl 2, level 3 gives 5 + 2 × 2 = 9.
        ObjectPoolManager.CreatePool(_sporeBurst.ExplosionPrefab.gameObject, NumOfSporeBurst + (BurstGainPerLvl * (_skillLvl - 1)));
    }

    public override void Activate()
    {
        base.Activate();
        if (_sporeBurst == null)
        {
            if (Debug.isDebugBuild) { Debug.Log("Full Bloom Error. Unit does not have Spore burst FS attached"); }
            return;
        }

        CoreGameFixedUpdateController.Instance.AddFixedEnumerator(ActivateEnumerator());
    }

    private IEnumerator ActivateEnumerator()
    {
        CoreGameInputController.Instance.EnableUserInput = false;
        
        var numOfBursts = NumOfSporeBurst + (BurstGainPerLvl * (_skillLvl - 1));
        for (int i = 0; i < numOfBursts; i++)
        {
            // There is no wait before the first burst; each later one waits at least 0.35 s,
            // counted in fixed timesteps.
            if (i > 0)
            {
                var t = 0f;
                while (t <= 0.35f) { yield return null; t += Time.fixedDeltaTime; }
            }

            // The offsets are relative to the GameField position, and z is set to the creep unit
            // layer.
            var burstPos = new Vector3(_random.Range(155, 900) + GameField.Instance.transform.position.x,
                                       _random.Range(250, 1200) + GameField.Instance.transform.position.y,
                                       LayerGuide.CREEP_UNITS_Z_POS);

            for (int j = 0; j < _sporeBurst.NumberOfShots; j++)
            {
                if (j > 0)
                {
                    var u = 0f;
                    while (u <= _sporeBurst.DelayBetweenShots) { yield return null; u += Time.fixedDeltaTime; }
                }

                // This break ends only the current burst's shots; the outer loop still waits and
                // moves on to the next burst.
                if (_unitEntity == null) { break; }

                if (_sporeBurst.ActivateSkillSfx != null) { tk2dUIAudioManager.Instance.Play(_sporeBurst.ActivateSkillSfx); }

                var go = ObjectPoolManager.InstantiateGO(_sporeBurst.ExplosionPrefab.gameObject, burstPos, Quaternion.identity);
                var explosion = go.GetComponent<ExplosionEntity>();

                if (_sporeBurst.OnInitialiseFSProjectile != null) _sporeBurst.OnInitialiseFSProjectile(explosion);

                // Damage is computed again for each shot from the caster's current ATK.
                explosion.Damage = ModifierTypeHelper.CalculateDamageBasedOnModifier(ModifierTypeEnum.ATK, _sporeBurst.PercentageOfUnitAttack, _unitEntity);
                explosion.NumberOfHits = _sporeBurst.NumberOfHitsPerShot;
                explosion.DelayBetwHits = _sporeBurst.DelayBetweenHits;
                explosion.ActivateOthersFS = false;

                explosion.Init(_unitEntity, _sporeBurst.Radius);
                explosion.VisualIntensity = _sporeBurst.VisualIntensity;
            }
        }

        CoreGameInputController.Instance.EnableUserInput = true;
        Deactivate();
    }
}
