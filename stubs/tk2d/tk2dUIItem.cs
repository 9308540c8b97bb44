// Stand-in for 2D Toolkit's tk2dUIItem and tk2dUIManager: touch events raised by the host instead of a touch screen.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown;
    public event Action OnClick;
    public event Action OnDownAndHold;

    public bool IsPressed { get; private set; }

    public void SimulateClick()
    {
        if (OnClick != null) OnClick();
    }

    /// <summary>Host: the finger goes down on this item; OnDownAndHold follows each frame until Release.</summary>
    public void Press()
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        IsPressed = true;
        tk2dUIManager.Instance.HitUIItem = this;
        if (OnDown != null) OnDown();
    }

    /// <summary>Host: the finger lifts; it is a click when it is still over this item.</summary>
    public void Release()
    {
        if (!IsPressed) return;
        IsPressed = false;
        bool over = tk2dUIManager.Instance.HitUIItem == this;
        if (over) tk2dUIManager.Instance.HitUIItem = null;
        if (over && OnClick != null) OnClick();
    }

    void Update()
    {
        if (IsPressed && OnDownAndHold != null) OnDownAndHold();
    }
}

public class tk2dUIManager : MonoBehaviour
{
    static tk2dUIManager _instance;

    public static tk2dUIManager Instance
    {
        get
        {
            if (!_instance)
                _instance = FindObjectOfType<tk2dUIManager>() ?? new GameObject("tk2dUIManager").AddComponent<tk2dUIManager>();
            return _instance;
        }
    }

    /// <summary>The item under the finger; the host sets it to move the finger.</summary>
    public tk2dUIItem HitUIItem { get; set; }
}
