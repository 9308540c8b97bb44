/*
 * Connects the shared platform-singleton interface to a static Java plugin class by calling its
 * static methods by name. Init only creates the class handle and calls nothing on it. Login is a
 * chain of steps. Login shows the spinner and asks for a login. LoginCallback, on success, shows
 * the spinner again and requests user info. GotUserInfoCallback hides the spinner and raises
 * OnLoginComplete. Quit asks the plugin to quit, and QuitCallback is what actually ends the
 * application.
 */
using UnityEngine;

public class CN360Bridge : CNPlatformSingleton<CN360Bridge> {
	/// <summary>
	/// Static, so every instance of this class shares one handle, and each Init call replaces it
	/// for all of them.
	/// </summary>
	private static AndroidJavaClass _pluginClass;

	override public void Init() {
		_pluginClass = new AndroidJavaClass("com.brarolin.battlespheres.cn86.qihoo.CN360");
	}

	override public void Login() {
		LoadSpinnerDialogPanel.Instance.AnimateIn();
		// The spinner is shown before the plugin call, so it is already up if the call fails with
		// an exception.
		_pluginClass.CallStatic("doLogin");
	}

	override public void Logout() {
		_pluginClass.CallStatic("doLogout");
	}

	override public void Pay(string productId, string packageId) {
		base.Pay(productId, packageId);

		// doPay takes its arguments by position, and the Java side must match this order: fixed
		// title, user id, translated name, product id, callback address, package id, an empty
		// string, then the price text.
		PurchasableItem iapItem = IAPService.Instance.GetIAPItem(productId);
		string serverCallbackUrl = "https://servercn.game-backend.example/iapServerCallback_CN360.php";
		if(GameGlobals.ConnectionType == ConnectionType.Local) {
			serverCallbackUrl = "https://staging.game-backend.example/iapServerCallback_CN360.php";
		}
		// The price is sent in hundredths as a formatted string. For example, 6.00 becomes "600".
		// Format "F0" rounds to a whole number with no group separators, so 1234.00 gives "123400".
		_pluginClass.CallStatic("doPay", "BattleSpheres", PersistentDataController.Instance.User.MongoId, PersistentDataController.Instance.LanguagePack.Translate(iapItem.name), productId, serverCallbackUrl, packageId, string.Empty, (iapItem.priceInLocalCurrency * 100).ToString("F0"));
	}

	/// <summary>
	/// Returns true as soon as the quit request is sent. The application exits only when
	/// QuitCallback runs.
	/// </summary>
	override public bool Quit() {
		_pluginClass.CallStatic("doQuit");
		return true;
	}

	/// <summary>
	/// Only LoginCallback calls this, and its answer comes back through GotUserInfoCallback.
	/// </summary>
	private void GetUserInfo() {
		_pluginClass.CallStatic("doGetUserInfo");
	}

	override public bool IsLoggedIn () {
		return _pluginClass.CallStatic<bool>("isLoggedIn");
	}

	override public string GetPlatformUserId () {
		return _pluginClass.CallStatic<string>("getPlatformUserId");
	}

	override public string GetPlatformUsername () {
		return _pluginClass.CallStatic<string>("getPlatformUsername");
	}

	override public string GetPlatformSessionKey () {
		return _pluginClass.CallStatic<string>("getPlatformSessionKey");
	}

	override public void SetDebugMode() {
		_pluginClass.CallStatic("setDebugMode");
	}

	/// <summary>
	/// On a failed login the spinner is hidden but OnLoginComplete is not raised at all. Only
	/// GotUserInfoCallback raises that event.
	/// </summary>
	private void LoginCallback(string data) {
		Debug.Log("LoginCallback: " + data);

		if(!string.IsNullOrEmpty(data)) {
			LoadSpinnerDialogPanel.Instance.AnimateIn();
			GetUserInfo();
		}
		else {
			LoadSpinnerDialogPanel.Instance.AnimateOut();
		}
	}

	private void LogoutCallback(string data) {
		Debug.Log("LogoutCallback: " + data);

		if(!string.IsNullOrEmpty(data)) {
			if(this.OnLogoutComplete != null) this.OnLogoutComplete(true, null);
		}
		else {
			if(this.OnLogoutComplete != null) this.OnLogoutComplete(false, null);
		}
	}

	/// <summary>
	/// Ends the login chain, hiding the spinner before the event fires so handlers can show their
	/// own UI.
	/// </summary>
	private void GotUserInfoCallback(string data) {
		Debug.Log("GotUserInfoCallback: " + data);

		LoadSpinnerDialogPanel.Instance.AnimateOut();

		if(!string.IsNullOrEmpty(data)) {
			if(this.OnLoginComplete != null) this.OnLoginComplete(true, null);
		}
		else {
			if(this.OnLoginComplete != null) this.OnLoginComplete(false, null);
		}
	}

	private void SwitchAccountCallback(string data) {
		Debug.Log("SwitchAccountCallback: " + data);

		if(!string.IsNullOrEmpty(data)) {
			if(this.OnSwitchAccountComplete != null) this.OnSwitchAccountComplete(true, null);
		}
		else {
			if(this.OnSwitchAccountComplete != null) this.OnSwitchAccountComplete(false, null);
		}
	}

	/// <summary>
	/// Unlike the other callbacks, this one is public. On success the purchase dialog is requested
	/// before OnPayComplete handlers run.
	/// </summary>
	public void PayCallback(string data) {
		Debug.Log("PayCallback: " + data);

		if(!string.IsNullOrEmpty(data)) {
			this.ShowPurchaseCompleteDialog();

			if(OnPayComplete != null) OnPayComplete(true, null);
		}
		else {
			if(OnPayComplete != null) OnPayComplete(false, null);
		}
	}

	/// <summary>
	/// Ignores data, so any value, even null or empty, ends the application.
	/// </summary>
	private void QuitCallback(string data) {
		Application.Quit();
	}
}
