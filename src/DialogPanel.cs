using UnityEngine;

// Callers add their own button handlers and remove them again.
public class DialogPanel : StackablePanel<DialogPanel>
{
    public tk2dUIItem OkBtn;
    public tk2dUIItem CancelBtn;

    public string Title;
    public string Message;
    public string OkText;
    public string CancelText;

    // When false the buttons leave the dialog open, and the caller closes it.
    public bool CloseOnClick;

    protected override void Awake()
    {
        base.Awake();
        OkBtn.OnClick += HandleBtnOnClick;
        CancelBtn.OnClick += HandleBtnOnClick;
    }

    public void UpdatePanel(string title, string message, string okText, string cancelText = null, bool closeOnClick = true, bool modal = false)
    {
        Title = title;
        Message = message;
        OkText = okText;
        CancelText = cancelText;
        CloseOnClick = closeOnClick;
        CancelBtn.gameObject.SetActive(cancelText != null);
    }

    void HandleBtnOnClick()
    {
        if (CloseOnClick)
            AnimateOut(true);
    }
}

public class LoadSpinnerDialogPanel : StackablePanel<LoadSpinnerDialogPanel>
{
}
