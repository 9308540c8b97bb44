/*
 * Unit icon that turns a press-and-hold into opening the unit's description. A press starts a
 * timer and shows the hint text. Holding on the icon sets the hint's reveal fraction. Once the
 * hold passes GameGlobals.PressAndHoldDuration, the icon opens UnitDescriptionPanel for the unit
 * and hides the hint. Input handlers are attached the first time a non-null unit is assigned, and
 * both handlers do nothing while user input is disabled or no unit is set.
 */
using UnityEngine;

public class UIUnitsPanelUnitIcon : SolvaraMonoBehaviour
{
	public tk2dUIItem UIItem;
	public tk2dSprite IconSprite;
	public TMPro.TextMeshPro PlayerIdxTM;
	public TMPro.TextMeshPro SSCooldownTM;
	public tk2dSprite SkillReadyGlowSprite;
    public Transform ScaleTransform;
    public ParticleSystem ReadyEffectPS;
    
    private WanJiaQiu _associatedUserUnit;
    /// <summary>
    /// Stays true after the first non-null assignment, so handlers are added only once. Setting the
    /// unit to null later leaves them attached.
    /// </summary>
    private bool _assignedBefore;
    
    public WanJiaQiu AssociatedUserUnit
    {
        get { return _associatedUserUnit; }
        set
        {
            _associatedUserUnit = value;
            
            if (_associatedUserUnit != null
                && !_assignedBefore)
            {
                _assignedBefore = true;
                // If UIItem is null at the first assignment, handlers are never attached, because
                // the flag is already set.
                if (UIItem != null)
                {
                    UIItem.OnDown += HandleOnDown;
                    UIItem.OnDownAndHold += HandleOnDownAndHold;
                }
            }
        }
    }
    
    /// <summary>
    /// Static, so all icons share one hold start. PositiveInfinity means no hold is active: the
    /// elapsed time is then negative infinity, so the reveal fraction stays negative and the open
    /// threshold is never reached.
    /// </summary>
    private static float _startOfHoldTime = float.PositiveInfinity;
    
    private void HandleOnDown()
    {
        if (!(CoreGameInputController.Instance.EnableUserInput))
            return;
            
        if (_associatedUserUnit == null)
            return;
            
        _startOfHoldTime = Time.realtimeSinceStartup;
        
        UIInfoHintTextController.Instance.ShowHintText();
    }
    
    private void HandleOnDownAndHold()
    {
        if (!(CoreGameInputController.Instance.EnableUserInput))
            return;
            
        if (_associatedUserUnit == null)
            return;
        
        // The press has moved off this icon, so the hold is cancelled. Only a new press restarts
        // the timer.
        if (tk2dUIManager.Instance.HitUIItem == null || tk2dUIManager.Instance.HitUIItem != UIItem)
        {
            _startOfHoldTime = float.PositiveInfinity;
            return;
        }
            
        // The fraction is not clamped. For example, a 0.5 s hold with a 1 s duration gives 0.5,
        // and the value passes 1 on the frame the panel opens.
        UIInfoHintTextController.Instance.RevealPercent = (Time.realtimeSinceStartup - _startOfHoldTime) / GameGlobals.PressAndHoldDuration;
        
        if (Time.realtimeSinceStartup - _startOfHoldTime > GameGlobals.PressAndHoldDuration)
        {
            UnitDescriptionPanel.Instance.BackBtnPanelToCall = null;
            UnitDescriptionPanel.Instance.DisplayMode = UnitDescriptionPanel.DisplayModeEnum.ShowCoreGameUnit;
            UnitDescriptionPanel.Instance.UnitEntityToShow = _associatedUserUnit;
            UnitDescriptionPanel.Instance.AnimateIn(0);
            
            // The timer is reset so that continuing to hold does not reopen the panel every frame.
            _startOfHoldTime = float.PositiveInfinity;
            UIInfoHintTextController.Instance.HideHintText();
        }
    }
}
