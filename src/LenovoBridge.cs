/*
 * Connects the shared platform-singleton interface to a static Java plugin class, calling its
 * static methods by name. Init must run first, because all other members use _pluginClass.
 * EarlyLogin and Login make the same plugin call, and neither shows the spinner. Pay passes no
 * server address. Quit sends a quit request and returns at once, and QuitCallback closes the
 * application when the plugin answers.
 */
using UnityEngine;

public class LenovoBridge : CNPlatformSingleton<LenovoBridge> {
	private AndroidJavaClass _pluginClass;

	override public void Init() {
		this._pluginClass = new AndroidJavaClass("com.battlespheres.lenovo.Lenovo");
		this._pluginClass.CallStatic("doInit");
	}

	/// <summary>
	/// Makes the same call as Login, so calling both starts two login requests.
	/// </summary>
	override public void EarlyLogin() {
		_pluginClass.CallStatic("doLogin");
	}

	override public void Login() {
		_pluginClass.CallStatic("doLogin");
	}

	override public void Logout() {
		_pluginClass.CallStatic("doLogout");
	}

	/// <summary>
	/// Argument order: ware id, user id, product id, package id, then the price rounded to even as
	/// an int, so 4.50 gives 4 and 5.50 gives 6.
	/// </summary>
	override public void Pay(string productId, string packageId) {
		base.Pay(productId, packageId);
		PurchasableItem iapItem = IAPService.Instance.GetIAPItem(productId);
		_pluginClass.CallStatic("doPay", iapItem.LenovoWareId, 
		                        PersistentDataController.Instance.User.MongoId, 
		                        productId,
		                        packageId,
		                        decimal.ToInt32(decimal.Round(iapItem.priceInLocalCurrency)));
	}

	/// <summary>
	/// Returns true before the plugin has quit. The exit itself happens in QuitCallback.
	/// </summary>
	override public bool Quit() {
		this._pluginClass.CallStatic("doQuit");
		return true;
	}

	override public bool IsLoggedIn () {
		return this._pluginClass.CallStatic<bool>("isLoggedIn");
	}

	override public string GetPlatformUserId () {
		return this._pluginClass.CallStatic<string>("getPlatformUserId");
	}

	override public string GetPlatformUsername () {
		return this._pluginClass.CallStatic<string>("getPlatformUsername");
	}

	override public string GetPlatformSessionKey () {
		return this._pluginClass.CallStatic<string>("getPlatformSessionKey");
	}

	override public void SetDebugMode() {
		this._pluginClass.CallStatic("setDebugMode");
	}

	/// <summary>
	/// The spinner is hidden even though Login here never shows it.
	/// </summary>
	private void LoginCallback(string data) {
		Debug.Log("LoginCallback: " + data);

		LoadSpinnerDialogPanel.Instance.AnimateOut();

		if(!string.IsNullOrEmpty(data)) {
			if(OnLoginComplete != null) OnLoginComplete(true, null);
		}
		else {
			if(OnLoginComplete != null) OnLoginComplete(false, null);
		}
	}

	private void LogoutCallback(string data) {
		Debug.Log("LogoutCallback: " + data);

		if(!string.IsNullOrEmpty(data)) {
			if(OnLogoutComplete != null) OnLogoutComplete(true, null);
		}
		else {
			if(OnLogoutComplete != null) OnLogoutComplete(false, null);
		}
	}

	private void SwitchAccountCallback(string data) {
		Debug.Log("SwitchAccountCallback: " + data);

		if(!string.IsNullOrEmpty(data)) {
			if(OnSwitchAccountComplete != null) OnSwitchAccountComplete(true, null);
		}
		else {
			if(OnSwitchAccountComplete != null) OnSwitchAccountComplete(false, null);
		}
	}

	/// <summary>
	/// On success the purchase dialog is requested, and then OnPayComplete handlers run.
	/// </summary>
	private void PayCallback(string data) {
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
	/// Ends the application whatever data holds, null or empty included.
	/// </summary>
	private void QuitCallback(string data) {
		Application.Quit();
	}
}
