/*
 * Drives the first-run account screen: on first open it picks a layout and click handlers by
 * region and CN platform, then validates the typed username (plus password and email on the
 * baishan form) and passes the data to UserDataService for signup, password restore or reset.
 * Every signup route re-subscribes HandleOnSignupComplete before calling a Signup variant. That
 * handler detaches itself, then either reports the error and rerolls the default name, or records
 * the starter units, closes the panel and logs an analytics event. _signupMethod, set by each
 * World button, labels those analytics events, and all errors surface through the shared
 * DialogPanel.
 */
using GoPlaySDK;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

public class LoginPanel : NonStackablePanel<LoginPanel>
{
	#region Field declarations

	public TextMeshProTextInput NameInput;
	public GameObject NameInputHintGO;
	public GameObject LoginMethodNode;
	public tk2dUIItem PlatformLoginBtn;
	public tk2dSprite PlatformLoginSprite;
	public TextMeshPro PlatformLoginText;
	public tk2dUIItem FacebookLoginBtn;
	public tk2dUIItem GuestLoginBtn;
	public GameObject RegisterMethodNode;
	public TextMeshProTextInput PasswordInputField;
	public TextMeshProTextInput EmailInputField;
	public tk2dUIItem BSRegisterBtn;
	public tk2dUIItem BSLoginBtn;
	public tk2dUIItem BSResetPasswordBtn;
	public tk2dUIItem BSForgetPasswordBtn;
	public Transform BindYourAcountText;
	public Transform NoSocialBindingText;

	/// <summary>
	/// Guards the one-time setup in AnimateIn, so click handlers are added once even though the
	/// panel can be opened many times; without it each reopen would stack another subscription and
	/// a click would run its handler repeatedly.
	/// </summary>
	private bool _isInitialised;
	/// <summary>
	/// Generated name shown in NameInput. BSNameCheckValid puts it back after a failed check, and a
	/// failed signup that used it draws a fresh one.
	/// </summary>
	private string _defaultUsername;
	/// <summary>
	/// Designed position of EmailInputField, captured before the lost-password view moves the field
	/// onto the password row, so SetInitialBSLoginDisplay can put it back.
	/// </summary>
	private Vector3 _bsEmailInputPosition;
	/// <summary>
	/// Label of the last World signup button pressed (GoPlay, FB or Guest). It stays empty on China
	/// paths, so their analytics strings carry an empty method.
	/// </summary>
	private string _signupMethod = string.Empty;

	#endregion

	#region Inherited Unity methods

	/// <summary>
	/// Runs the base animation, then on first open builds the layout. China hides the social block
	/// and either sets up the baishan name/password form or turns the platform button into a
	/// centred plain Login button. Other regions wire the Facebook, Guest and GoPlay buttons and
	/// end any GoPlay session that is still logged in.
	/// </summary>
	public override void AnimateIn(float offset = 0.0f)
	{
		base.AnimateIn(offset);

		if (!_isInitialised)
		{
			_isInitialised = true;
			// Range with int arguments excludes the upper bound, so the suffix runs from 1 to
			// 99999999.
			_defaultUsername = "user" + UnityEngine.Random.Range(1, 100000000);
			NameInput.Text = _defaultUsername;

			if (GameGlobals.Region == ReleaseRegion.China)
			{
				LoginMethodNode.gameObject.SetActive(false);

				if (GameGlobals.CNPlatform == CNPlatformTypes.baishan)
				{
					_bsEmailInputPosition = EmailInputField.transform.localPosition;

					SetInitialBSLoginDisplay();

					BSLoginBtn.OnClick += HandleBSLoginOnClick;
					BSRegisterBtn.OnClick += HandleBSRegisterOnClick;
					BSForgetPasswordBtn.OnClick += HandleBSLostPasswordOnClick;
					BSResetPasswordBtn.OnClick += HandleBSResetPasswordOnClick;
					_backBtn.OnClick += HandleBackBtnOnClick;
				}
				else
				{
					GuestLoginBtn.gameObject.SetActive(false);

					LoginMethodNode.gameObject.SetActive(true);
					RegisterMethodNode.gameObject.SetActive(false);

					PlatformLoginBtn.OnClick += HandleCNPlatformLoginOnClick;
					PlatformLoginSprite.gameObject.SetActive(false);

					PlatformLoginText.text = "Login";
					Vector3 v = PlatformLoginText.transform.localPosition;
					v.x = 0;
					PlatformLoginText.transform.localPosition = v;

					v = PlatformLoginBtn.transform.localPosition;
					v.x = 0;
					PlatformLoginBtn.transform.localPosition = v;

					NoSocialBindingText.gameObject.SetActive(false);
					BindYourAcountText.gameObject.SetActive(false);
					FacebookLoginBtn.gameObject.SetActive(false);
				}
			}
			else
			{
				LoginMethodNode.gameObject.SetActive(true);
				RegisterMethodNode.gameObject.SetActive(false);

				FacebookLoginBtn.OnClick += HandleFBLoginOnClick;
				GuestLoginBtn.OnClick += HandleGuestLoginOnClick;
				PlatformLoginBtn.OnClick += HandleGoPlayLoginOnClick;

				if (GoPlaySdk.Instance.UserSession.HasLoggedIn)
				{
					GoPlaySdk.Instance.OnLogOut += HandleOnGoPlayLogOut;
					GoPlaySdk.Instance.LogOut();
					GoPlaySdk.Instance.OnLogOut -= HandleOnGoPlayLogOut;
				}

				// Middle East drops the platform button: Guest moves into Facebook's slot,
				// Facebook moves into the platform slot, and each hint text follows its button on
				// y only.
				if (GameGlobals.Region == ReleaseRegion.MiddleEast)
				{
					GuestLoginBtn.transform.localPosition = FacebookLoginBtn.transform.localPosition;
					NoSocialBindingText.transform.localPosition = new Vector3(NoSocialBindingText.transform.localPosition.x, GuestLoginBtn.transform.localPosition.y, NoSocialBindingText.transform.localPosition.z);
					FacebookLoginBtn.transform.localPosition = PlatformLoginBtn.transform.localPosition;
					BindYourAcountText.transform.localPosition = new Vector3(BindYourAcountText.transform.localPosition.x, FacebookLoginBtn.transform.localPosition.y, BindYourAcountText.transform.localPosition.z);
					PlatformLoginBtn.gameObject.SetActive(false);
				}
			}
		}

		// AnimateOut unsubscribes on every close, so every open subscribes again.
		if (GameGlobals.Region == ReleaseRegion.China)
		{
			// Removing first keeps a single subscription even if AnimateIn runs twice without an
			// AnimateOut between.
			CNPlatformsManager.OnLoginComplete -= HandleOnCNPlatformLoginComplete;
			CNPlatformsManager.OnLoginComplete += HandleOnCNPlatformLoginComplete;
		}

		// Hidden on every open; only the baishan register and lost-password views show it again.
		_backBtn.gameObject.SetActive(false);
	}

	/// <summary>
	/// Detaches the CN login callback before the base close, so a platform login that finishes
	/// after closing does not start a signup.
	/// </summary>
	public override void AnimateOut(bool setInactiveAfterAnimateOut)
	{
		if (GameGlobals.Region == ReleaseRegion.China)
		{
			CNPlatformsManager.OnLoginComplete -= HandleOnCNPlatformLoginComplete;
		}

		base.AnimateOut(setInactiveAfterAnimateOut);
	}

	#endregion

	#region Methods

	/// <summary>
	/// Restores the baishan name/password view: login, register and forgot-password are shown;
	/// email, reset and back are hidden. Register takes the reset button's position, so the two
	/// share one slot.
	/// </summary>
	void SetInitialBSLoginDisplay()
	{
		RegisterMethodNode.gameObject.SetActive(true);
		NameInputHintGO.SetActive(false);

		PasswordInputField.gameObject.SetActive(true);
		EmailInputField.gameObject.SetActive(false);

		BSResetPasswordBtn.gameObject.SetActive(false);
		BSRegisterBtn.gameObject.SetActive(true);
		BSLoginBtn.gameObject.SetActive(true);
		BSForgetPasswordBtn.gameObject.SetActive(true);
		_backBtn.gameObject.SetActive(false);

		BSRegisterBtn.transform.localPosition = BSResetPasswordBtn.transform.localPosition;
		EmailInputField.transform.localPosition = _bsEmailInputPosition;
	}

	/// <summary>
	/// Back from either the register or the lost-password view returns to the initial baishan view.
	/// </summary>
	void HandleBackBtnOnClick()
	{
		SetInitialBSLoginDisplay();
	}

	/// <summary>
	/// Restores an existing account by name and password. A failing name check resets the name and
	/// stops before the password is checked.
	/// </summary>
	void HandleBSLoginOnClick()
	{
		if (!BSNameCheckValid())
		{
			return;
		}

		if (!BSPasswordCheckValid())
		{
			return;
		}

		UserDataService.Instance.RestoreUsingPassword(NameInput.Text, PasswordInputField.Text, (success, text) =>
		{
			if (success)
			{
				// This is the same starter-unit record as the signup success path, but only units
				// the restored account did not list yet add to its total.
				int unitsOwnBefore = PersistentDataController.Instance.User.Records.ServerUpdated.UnitsOwnBefore.Count;
				PersistentDataController.Instance.User.Records.ServerUpdated.AddUnitsOwnBeforeIfNotExist(InitialUnitSelectionPanel.Instance.SelectedUnitNum);
				PersistentDataController.Instance.User.Records.ServerUpdated.AddUnitsOwnBeforeIfNotExist(TutorialUnits.FUSION_UNIT);
				PersistentDataController.Instance.User.Records.ServerUpdated.AddUnitsOwnBeforeIfNotExist(TutorialUnits.EVOLVE_UNIT);
				PersistentDataController.Instance.User.Records.ServerUpdated.AddUnitsOwnBeforeIfNotExist(TutorialUnits.EVOLVE_MAT_1);
				// Example: with 10 units listed before and only EVOLVE_MAT_1 new, Count becomes 11
				// and the total rises by 1.
				PersistentDataController.Instance.User.Records.ServerUpdated.TotalUnitsEverOwned += PersistentDataController.Instance.User.Records.ServerUpdated.UnitsOwnBefore.Count - unitsOwnBefore;
				AnimateOut(true);

				if (GameGlobals.ActivateAnalytics)
				{
					GA.API.Design.NewEvent("UA: Signup Complete: BSLogin");
				}
			}
			else
			{
				DialogPanel.Instance.AnimateIn();
				DialogPanel.Instance.UpdatePanel("Error", text, "Ok");
			}
		});
	}

	/// <summary>
	/// If the CN platform already has a session, the completion handler is called directly with no
	/// message, so no dialog appears and signup goes ahead. Otherwise Login starts and the handler
	/// runs when OnLoginComplete fires.
	/// </summary>
	void HandleCNPlatformLoginOnClick()
	{
		if (!this.BSNameCheckValid())
		{
			return;
		}

		if (!CNPlatformsManager.IsLoggedIn())
		{
			CNPlatformsManager.Login();
		}
		else
		{
			HandleOnCNPlatformLoginComplete(true, null);
		}
	}

	/// <summary>
	/// Any non-null message is shown whether or not login succeeded. On success, the platform user
	/// id, name and session key go to SignupCN with the typed name and chosen starter unit.
	/// </summary>
	void HandleOnCNPlatformLoginComplete(bool success, string msg)
	{
		if (msg != null)
		{
			DialogPanel.Instance.AnimateIn();
			DialogPanel.Instance.UpdatePanel("Login", msg, "Ok");
		}

		if (!success)
		{
			return;
		}

		// Remove-then-add keeps exactly one subscription even if signup is triggered again before
		// the previous one completes; the same pattern guards every Signup call below.
		UserDataService.Instance.OnSignupComplete -= HandleOnSignupComplete;
		UserDataService.Instance.OnSignupComplete += HandleOnSignupComplete;
		UserDataService.Instance.SignupCN(NameInput.Text, InitialUnitSelectionPanel.Instance.SelectedUnitNum, GameGlobals.CNPlatform, CNPlatformsManager.GetPlatformUserId(), CNPlatformsManager.GetPlatformUsername(), CNPlatformsManager.GetPlatformSessionKey());
	}

	/// <summary>
	/// The first press only reveals the email field and back button and moves register into the
	/// login slot. Once email is visible, a press validates name, password and email, in that
	/// order, and signs up.
	/// </summary>
	void HandleBSRegisterOnClick()
	{
		if (!EmailInputField.gameObject.activeSelf)
		{
			_backBtn.gameObject.SetActive(true);
			EmailInputField.gameObject.SetActive(true);
			BSLoginBtn.gameObject.SetActive(false);
			BSForgetPasswordBtn.gameObject.SetActive(false);
			BSRegisterBtn.transform.localPosition = BSLoginBtn.transform.localPosition;
		}
		else
		{
			if (!BSNameCheckValid())
			{
				return;
			}

			if (!BSPasswordCheckValid())
			{
				return;
			}

			if (!BSEmailCheckValid())
			{
				return;
			}

			UserDataService.Instance.OnSignupComplete -= HandleOnSignupComplete;
			UserDataService.Instance.OnSignupComplete += HandleOnSignupComplete;
			UserDataService.Instance.Signup(NameInput.Text, InitialUnitSelectionPanel.Instance.SelectedUnitNum, "0", 0, EmailInputField.Text, PasswordInputField.Text);
		}
	}

	/// <summary>
	/// Turns the form into a reset request: email takes the password field's place, and only reset
	/// and back remain as buttons.
	/// </summary>
	void HandleBSLostPasswordOnClick()
	{
		EmailInputField.transform.localPosition = PasswordInputField.transform.localPosition;
		EmailInputField.gameObject.SetActive(true);
		PasswordInputField.gameObject.SetActive(false);

		BSForgetPasswordBtn.gameObject.SetActive(false);
		BSResetPasswordBtn.gameObject.SetActive(true);
		BSLoginBtn.gameObject.SetActive(false);
		BSRegisterBtn.gameObject.SetActive(false);
		_backBtn.gameObject.SetActive(true);
	}

	/// <summary>
	/// Needs a valid name and email. The service message is shown either way, and on success the
	/// simulated back click runs HandleBackBtnOnClick to return to the initial view.
	/// </summary>
	void HandleBSResetPasswordOnClick()
	{
		if (!BSNameCheckValid())
		{
			return;
		}

		if (!BSEmailCheckValid())
		{
			return;
		}

		UserDataService.Instance.ForgetPassword(NameInput.Text, EmailInputField.Text, (success, msg) =>
		{
			DialogPanel.Instance.AnimateIn();
			DialogPanel.Instance.UpdatePanel("Reset Pasword", msg, "Ok");

			if (success)
			{
				_backBtn.SimulateClick();
			}
		});
	}

	void HandleOnGoPlayLogOut(IResult r)
	{
	}

	/// <summary>
	/// Does nothing unless a GoPlay user with a non-zero id is logged in; then it signs up with
	/// that id like HandleGoPlayLoginOnClick, but leaves _signupMethod as it is.
	/// </summary>
	public void AfterGoPlayNewUserShortcutCall()
	{
		if (GoPlaySdk.Instance.UserSession.HasLoggedIn && GoPlaySdk.Instance.UserSession.CurrentUser != null && GoPlaySdk.Instance.UserSession.CurrentUser.Id != 0)
		{
			if (!this.BSNameCheckValid())
			{
				return;
			}

			UserDataService.Instance.OnSignupComplete -= HandleOnSignupComplete;
			UserDataService.Instance.OnSignupComplete += HandleOnSignupComplete;
			UserDataService.Instance.Signup(NameInput.Text, InitialUnitSelectionPanel.Instance.SelectedUnitNum, "0", GoPlaySdk.Instance.UserSession.CurrentUser.Id);
		}
	}

	/// <summary>
	/// With a logged-in GoPlay user it signs up at once with that id. Otherwise, after the name
	/// check, it opens GoPlayLoginPanel in NewUser mode.
	/// </summary>
	void HandleGoPlayLoginOnClick()
	{
		_signupMethod = "GoPlay";

		if (GoPlaySdk.Instance.UserSession.HasLoggedIn && GoPlaySdk.Instance.UserSession.CurrentUser != null && GoPlaySdk.Instance.UserSession.CurrentUser.Id != 0)
		{
			if (!this.BSNameCheckValid())
			{
				return;
			}

			UserDataService.Instance.OnSignupComplete -= HandleOnSignupComplete;
			UserDataService.Instance.OnSignupComplete += HandleOnSignupComplete;
			UserDataService.Instance.Signup(NameInput.Text, InitialUnitSelectionPanel.Instance.SelectedUnitNum, "0", GoPlaySdk.Instance.UserSession.CurrentUser.Id);
		}
		else
		{
			if (!this.BSNameCheckValid())
			{
				return;
			}

			GoPlayLoginPanel.Instance.Mode = GoPlayLoginPanel.ModeEnum.NewUser;
			GoPlayLoginPanel.Instance.AnimateIn();
		}
	}

	void HandleFBLoginOnClick()
	{
		// Set before BSNameCheckValid so that check's analytics event carries this method; the
		// GoPlay and Guest handlers do the same.
		_signupMethod = "FB";

		if (!this.BSNameCheckValid())
		{
			return;
		}

		// A declined login does nothing. After a successful login the id from GetMe is passed to
		// Signup, and a profile error shows a dialog instead.
		SolvaraFacebook.Instance.InitAndLogin(loggedIn =>
		{
			if (loggedIn)
			{
				SolvaraFacebook.Instance.GetMe((error, me) =>
				{
					if (error != null)
					{
						DialogPanel.Instance.AnimateIn();
						DialogPanel.Instance.UpdatePanel("Error", "Failed to connect to Facebook!", "Ok");
					}
					else
					{
						UserDataService.Instance.OnSignupComplete -= HandleOnSignupComplete;
						UserDataService.Instance.OnSignupComplete += HandleOnSignupComplete;
						UserDataService.Instance.Signup(NameInput.Text, InitialUnitSelectionPanel.Instance.SelectedUnitNum, me.id);
					}
				}, false);
			}
		});
	}

	void HandleGuestLoginOnClick()
	{
		_signupMethod = "Guest";

		if (!this.BSNameCheckValid())
		{
			return;
		}

		UserDataService.Instance.OnSignupComplete -= HandleOnSignupComplete;
		UserDataService.Instance.OnSignupComplete += HandleOnSignupComplete;
		UserDataService.Instance.Signup(NameInput.Text, InitialUnitSelectionPanel.Instance.SelectedUnitNum, "0", 0);
	}

	/// <summary>
	/// Handles every Signup and SignupCN result and unsubscribes first, so one request gives one
	/// callback. On failure it closes the spinner and shows the server message. On success it
	/// records the starter unit and three tutorial units, and adds a fixed 4 to the total, unlike
	/// the restore path, which counts only new entries.
	/// </summary>
	void HandleOnSignupComplete(bool success, string msg)
	{
		UserDataService.Instance.OnSignupComplete -= HandleOnSignupComplete;

		if (!success)
		{
			LoadSpinnerDialogPanel.Instance.AnimateOut(true);
			DialogPanel.Instance.AnimateIn();
			DialogPanel.Instance.UpdatePanel("Error", msg, "Ok");

			//to prevent lower the chance of duplicate username
			if (NameInput.Text.Equals(_defaultUsername))
			{
				_defaultUsername = "user" + UnityEngine.Random.Range(1, 100000000);
				NameInput.Text = _defaultUsername;
			}
		}
		else
		{
			PersistentDataController.Instance.User.Records.ServerUpdated.AddUnitsOwnBeforeIfNotExist(InitialUnitSelectionPanel.Instance.SelectedUnitNum);
			PersistentDataController.Instance.User.Records.ServerUpdated.AddUnitsOwnBeforeIfNotExist(TutorialUnits.FUSION_UNIT);
			PersistentDataController.Instance.User.Records.ServerUpdated.AddUnitsOwnBeforeIfNotExist(TutorialUnits.EVOLVE_UNIT);
			PersistentDataController.Instance.User.Records.ServerUpdated.AddUnitsOwnBeforeIfNotExist(TutorialUnits.EVOLVE_MAT_1);
			PersistentDataController.Instance.User.Records.ServerUpdated.TotalUnitsEverOwned += 4;
			AnimateOut(true);

			if (GameGlobals.ActivateAnalytics)
			{
				GA.API.Design.NewEvent("UA: Signup Complete:" + _signupMethod);
			}
		}
	}

	/// <summary>
	/// Shows a dialog for the first failing rule and returns false. The order is: the World-only
	/// character regex, empty, the region minimum, trailing spaces, then a maximum of 16. In World
	/// an empty name fails the regex first, because + needs one character. Example: "ab" passes in
	/// China but fails World's 4-character minimum.
	/// </summary>
	bool BSNameCheckValid()
	{
		bool valid = true;
		string nameRegex = @"^[a-zA-Z0-9.\-_]+$";
		if (!Regex.IsMatch(NameInput.Text, nameRegex) && GameGlobals.Region == ReleaseRegion.World)
		{
			DialogPanel.Instance.AnimateIn();
			// Both messages enforce the same regex; only the wording differs.
			switch (PersistentDataController.Instance.User.PreferredLanguage)
			{
				case Language.Arabic:
					DialogPanel.Instance.UpdatePanel("Invalid Username", "Your username should contain only alphanumeric characters.", "Ok");
					break;
				default:
					DialogPanel.Instance.UpdatePanel("Invalid Username", "Your username can contain only alphanumeric and the following special characters [-/./_].", "Ok");
					break;
			}

			valid = false;
		}
		else if (NameInput.Text.Length <= 0)
		{
			DialogPanel.Instance.AnimateIn();
			DialogPanel.Instance.UpdatePanel("Invalid Username", "Username cannot be empty.", "Ok");
			valid = false;
		}
		else if (NameInput.Text.Length < 4 && GameGlobals.Region == ReleaseRegion.World)
		{
			DialogPanel.Instance.AnimateIn();
			DialogPanel.Instance.UpdatePanel("Invalid Username", "Your username should have 4 to 16 characters.", "Ok");
			valid = false;
		}
		else if (NameInput.Text.Length < 2 && GameGlobals.Region == ReleaseRegion.China)
		{
			DialogPanel.Instance.AnimateIn();
			DialogPanel.Instance.UpdatePanel("Invalid Username", "Your username should have 2 to 16 characters.", "Ok");
			valid = false;
		}
		else if (NameInput.Text.Length != NameInput.Text.TrimEnd(' ').Length)
		{
			DialogPanel.Instance.AnimateIn();
			DialogPanel.Instance.UpdatePanel("Invalid Username", "Your username should not contain spaces at the end.", "Ok");
			valid = false;
		}
		else if (NameInput.Text.Length > 16 && GameGlobals.Region == ReleaseRegion.World)
		{
			DialogPanel.Instance.AnimateIn();
			DialogPanel.Instance.UpdatePanel("Invalid Username", "Your username should have 4 to 16 characters.", "Ok");
			valid = false;
		}
		else if (NameInput.Text.Length > 16 && GameGlobals.Region == ReleaseRegion.China)
		{
			DialogPanel.Instance.AnimateIn();
			DialogPanel.Instance.UpdatePanel("Invalid Username", "Your username should have 2 to 16 characters.", "Ok");
			valid = false;
		}

		if (GameGlobals.ActivateAnalytics)
		{
			GA.API.Design.NewEvent("UA: " + _signupMethod + " Login Attempt:" + (valid ? "valid" : "invalid"));
		}

		// On any failure, the typed text is replaced by the default name.
		if (!valid)
		{
			NameInput.Text = _defaultUsername;
		}

		return valid;
	}

	/// <summary>
	/// Accepts 4 to 16 characters inclusive; content is not checked.
	/// </summary>
	bool BSPasswordCheckValid()
	{
		bool valid = true;
		if (PasswordInputField.Text.Length < 4)
		{
			DialogPanel.Instance.AnimateIn();
			DialogPanel.Instance.UpdatePanel("Invalid Password", "Your password should have 4 to 16 characters.", "Ok");
			valid = false;
		}
		else if (PasswordInputField.Text.Length > 16)
		{
			DialogPanel.Instance.AnimateIn();
			DialogPanel.Instance.UpdatePanel("Invalid Password", "Your password should have 4 to 16 characters.", "Ok");
			valid = false;
		}

		return valid;
	}

	/// <summary>
	/// Minimal shape check: at least 4 characters, an @, and at least 3 characters after the first
	/// @.
	/// </summary>
	bool BSEmailCheckValid()
	{
		bool valid = true;
		if (EmailInputField.Text.Length < 4)
		{
			DialogPanel.Instance.AnimateIn();
			DialogPanel.Instance.UpdatePanel("Invalid Email", "Invalid email.", "Ok");
			valid = false;
		}
		else if (!EmailInputField.Text.Contains("@"))
		{
			DialogPanel.Instance.AnimateIn();
			DialogPanel.Instance.UpdatePanel("Invalid Email", "Invalid email.", "Ok");
			valid = false;
		}
		else if (EmailInputField.Text.Length - EmailInputField.Text.IndexOf("@") < 4)
		{
			DialogPanel.Instance.AnimateIn();
			DialogPanel.Instance.UpdatePanel("Invalid Email", "Invalid email.", "Ok");
			valid = false;
		}

		return valid;
	}

	#endregion
}
