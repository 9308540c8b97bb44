/*
 * Connects the shared platform-singleton interface to a static Java plugin class, calling its
 * static methods by name. Every member goes through _pluginClass, so Init must run before any of
 * them. Pay passes a payment-callback address and an order-creation address, both chosen by
 * connection type, together with the item's ware id and a rounded price. Each private callback
 * logs its string and raises its base-class event, with success meaning the string is non-empty.
 */
using UnityEngine;

public class KuwoBridge : CNPlatformSingleton<KuwoBridge> {
	private AndroidJavaClass _pluginClass;

	override public void Init() {
		this._pluginClass = new AndroidJavaClass("com.battlespheres.kuwo.Kuwo");
		// The plugin's own init runs right after the handle is created, before Login or Pay can be
		// used.
		this._pluginClass.CallStatic("doInit");
	}

	override public void Login() {
		_pluginClass.CallStatic("doLogin");
		// The spinner is started after doLogin returns, and LoginCallback stops it.
		LoadSpinnerDialogPanel.Instance.AnimateIn();
	}

	override public void Logout() {
		_pluginClass.CallStatic("doLogout");
	}

	override public void Pay(string productId, string packageId) {
		base.Pay(productId, packageId);
		string serverCallbackUrl = "https://servercn.game-backend.example/iapServerCallback_Coolpad.php";
		string createSubscriptionOrderUrl = "https://servercn.game-backend.example/iapOrderCreate_Coolpad.php";
		
		// Under the Local connection type both addresses are replaced together.
		if(GameGlobals.ConnectionType == ConnectionType.Local) {
			serverCallbackUrl = "https://staging.game-backend.example/iapServerCallback_Coolpad.php";
			createSubscriptionOrderUrl = "https://staging.game-backend.example/iapOrderCreate_Coolpad.php";
		}
		PurchasableItem iapItem = IAPService.Instance.GetIAPItem(productId);
		// Argument order: ware id, user id, product id, package id, price, callback address, order
		// address. decimal.Round rounds halves to even, so 8.50 gives 8 and 9.50 gives 10, and the
		// result is sent as a double.
		_pluginClass.CallStatic("doPay", iapItem.CoolpadWareId, PersistentDataController.Instance.User.MongoId, productId, packageId, decimal.ToDouble(decimal.Round(iapItem.priceInLocalCurrency)), serverCallbackUrl, createSubscriptionOrderUrl);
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
	/// Hides the spinner on every outcome, then reports success only when data is non-empty.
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

	/// <summary>
	/// On success only the event is raised. No dialog is shown for an account switch.
	/// </summary>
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
	/// On success the purchase dialog is requested before OnPayComplete handlers run.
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
}
