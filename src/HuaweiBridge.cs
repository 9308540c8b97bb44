/*
 * Connects the shared platform-singleton interface to a static Java plugin class, calling its
 * static methods by name. Init creates the handle and runs the plugin's init, so it must come
 * before any other member. Pay passes a single order-creation address chosen by connection type,
 * and no payment callback address. Asynchronous results return through the private callbacks. Each
 * one raises its base-class event with true when its string is non-empty and false when it is null
 * or empty.
 */
using UnityEngine;

public class HuaweiBridge : CNPlatformSingleton<HuaweiBridge> {
	private AndroidJavaClass _pluginClass;

	override public void Init() {
		this._pluginClass = new AndroidJavaClass("com.battlespheres.huawei.Huawei");
		this._pluginClass.CallStatic("doInit");
	}

	override public void Login() {
		_pluginClass.CallStatic("doLogin");
		// The spinner appears after the login request and is hidden in LoginCallback.
		LoadSpinnerDialogPanel.Instance.AnimateIn();
	}

	override public void Logout() {
		_pluginClass.CallStatic("doLogout");
	}

	override public void Pay(string productId, string packageId) {
		base.Pay(productId, packageId);

		string createSubscriptionOrderUrl = "https://servercn.game-backend.example/iapOrderCreate_Huawei.php";
		
		// The Local connection type picks the second order-creation address; every other type
		// keeps the first.
		if(GameGlobals.ConnectionType == ConnectionType.Local) {
			createSubscriptionOrderUrl = "https://staging.game-backend.example/iapOrderCreate_Huawei.php";
		}
		PurchasableItem iapItem = IAPService.Instance.GetIAPItem(productId);
		// Argument order: translated name, translated description, user id, product id, package
		// id, price, then the order address. The price is rounded to even before the int
		// conversion, so 2.50 gives 2 and 3.50 gives 4.
		_pluginClass.CallStatic("doPay", 
			PersistentDataController.Instance.LanguagePack.Translate(iapItem.name), 
			PersistentDataController.Instance.LanguagePack.Translate(iapItem.description),
			PersistentDataController.Instance.User.MongoId,
			productId, packageId, decimal.ToInt32(decimal.Round(iapItem.priceInLocalCurrency)), createSubscriptionOrderUrl);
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
	/// The spinner is hidden before OnLoginComplete fires, whatever the outcome.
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
	/// On success only the event is raised. No switch dialog is shown here.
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
	/// The purchase dialog is requested before OnPayComplete handlers run, and only when data is
	/// non-empty.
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
