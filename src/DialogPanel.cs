using UnityEngine;

/// <summary>
/// The one shared dialog: a title, a message and up to two buttons. Callers add their own button
/// handlers and remove them again.
/// </summary>
public class DialogPanel : SolvaraMonoSingletonPanel<DialogPanel>
{
    public tk2dUIItem OkBtn;
    public tk2dUIItem CancelBtn;

    public string Title;
    public string Message;
    public string OkText;
    public string CancelText;

    /// <summary>
    /// When false the buttons leave the dialog open, and the caller closes it.
    /// </summary>
    public bool CloseOnClick;
    public bool Modal;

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
        Modal = modal;
        CancelBtn.gameObject.SetActive(cancelText != null);
    }

    void HandleBtnOnClick()
    {
        if (CloseOnClick)
            AnimateOut(true);
    }
}

/// <summary>
/// The spinner shown while a platform or server call is running.
/// </summary>
public class LoadSpinnerDialogPanel : SolvaraMonoSingletonPanel<LoadSpinnerDialogPanel>
{
}
