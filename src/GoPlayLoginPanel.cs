/*
 * Logs in to GoPlay with the typed name and password and, on success, either hands control back to
 * the sign-up flow or restores the user's data from that account. Any failure shows an error
 * dialog.
 */
using GoPlaySDK;
using TMPro;

public class GoPlayLoginPanel : NonStackablePanel<GoPlayLoginPanel>
{
    public enum ModeEnum
    {
        NewUser,
        Restore,
    }

    public ModeEnum Mode;

    public TextMeshProTextInput UserNameInput;
    public TextMeshProTextInput PasswordInput;
    public tk2dUIItem LoginBtn;

    protected override void Awake()
    {
        base.Awake();
        LoginBtn.OnClick += HandleLoginOnClick;
    }

    void HandleLoginOnClick()
    {
        GoPlaySdk.Instance.Login(UserNameInput.Text, PasswordInput.Text, result =>
        {
            if (!result.Succeeded)
            {
                ShowError(result.Message);
                return;
            }

            if (Mode == ModeEnum.NewUser)
            {
                AnimateOut(true);
                // The sign-up panel it was opened over is the shown panel again.
                NonStackablePanelCurrentDisplay.CurrentDisplayedPanel = LoginPanel.Instance;
                LoginPanel.Instance.AfterGoPlayNewUserShortcutCall();
                return;
            }

            // Only Restore mode gets here; the error message comes from the restore call.
            UserDataService.Instance.RestoreUsingGoPlay(GoPlaySdk.Instance.UserSession.CurrentUser.Id, (success, msg) =>
            {
                if (!success)
                {
                    ShowError(msg);
                    return;
                }
                AnimateOut(true);
                // Forced, so the pack is downloaded afresh even when a cached one matches the
                // preferred language.
                DynamicAssetsManager.Instance.PullLanguagePack(true);
            });
        });
    }

    void ShowError(string msg)
    {
        // Uses the shared dialog with one Ok button.
        DialogPanel.Instance.AnimateIn(0);
        DialogPanel.Instance.UpdatePanel("Error", msg, "Ok");
    }
}
