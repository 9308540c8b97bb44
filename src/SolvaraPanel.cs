/*
 * Panels show by activating their object and hide by optionally deactivating it, and IsShowing
 * tracks each change. The singleton panel keeps one static instance per concrete panel type,
 * resolved the same way as SolvaraMonoSingleton. Non-stackable panels record themselves as the one
 * current display, and stackable ones take the single slot of StackablePanelStacks. A hiding panel
 * clears its slot only while it still holds it.
 */
using UnityEngine;

public abstract class SolvaraPanel : SolvaraMonoBehaviour
{
    [SerializeField]
    protected tk2dUIItem _backBtn;

    public tk2dUIItem BackBtn
    {
        get { return _backBtn; }
    }

    public bool IsShowing { get; private set; }

    public virtual void AnimateIn(float offset = 0)
    {
        gameObject.SetActive(true);
        IsShowing = true;
    }

    public virtual void AnimateOut(bool setInactiveAfterAnimateOut = true)
    {
        IsShowing = false;
        // With false the object stays active even though IsShowing is already false.
        if (setInactiveAfterAnimateOut)
            gameObject.SetActive(false);
    }
}

public abstract class SolvaraMonoSingletonPanel<T> : SolvaraPanel where T : SolvaraMonoSingletonPanel<T>
{
    /// <summary>
    /// This static sits in a generic class, so there is a separate one for each T and every panel
    /// type has its own instance.
    /// </summary>
    protected static T _instance;

    public static T Instance
    {
        get
        {
            if (!_instance)
                _instance = FindOrCreate<T>();
            return _instance;
        }
    }

    // Without creating one: may be null.
    public static T Reference
    {
        get { return _instance; }
    }

    protected virtual void Awake()
    {
        if (!_instance)
            _instance = this as T;
    }
}

public abstract class NonStackablePanel<T> : SolvaraMonoSingletonPanel<T> where T : NonStackablePanel<T>
{
    public override void AnimateIn(float offset = 0)
    {
        base.AnimateIn(offset);
        NonStackablePanelCurrentDisplay.CurrentDisplayedPanel = this;
    }

    public override void AnimateOut(bool setInactiveAfterAnimateOut = true)
    {
        base.AnimateOut(setInactiveAfterAnimateOut);
        // Hiding an older panel after a newer one took the slot leaves the newer one recorded.
        if (NonStackablePanelCurrentDisplay.CurrentDisplayedPanel == this)
            NonStackablePanelCurrentDisplay.CurrentDisplayedPanel = null;
    }
}

// A dialog over the screen: it stands in StackablePanelStacks while shown.
public abstract class StackablePanel<T> : SolvaraMonoSingletonPanel<T> where T : StackablePanel<T>
{
    public override void AnimateIn(float offset = 0)
    {
        base.AnimateIn(offset);
        // A second stackable panel that is shown replaces the first in the one slot rather than
        // stacking on it.
        StackablePanelStacks.Stacks[0] = this;
    }

    public override void AnimateOut(bool setInactiveAfterAnimateOut = true)
    {
        base.AnimateOut(setInactiveAfterAnimateOut);
        if (StackablePanelStacks.Stacks[0] == this)
            StackablePanelStacks.Stacks[0] = null;
    }
}

public static class NonStackablePanelCurrentDisplay
{
    public static SolvaraPanel CurrentDisplayedPanel;
}

public static class StackablePanelStacks
{
    public static SolvaraPanel[] Stacks = new SolvaraPanel[1];
}
