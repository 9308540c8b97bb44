/*
 * Connects the shared platform-singleton interface to a static Java plugin class, turning each
 * member into a static Java method call made by name. Init must run first: every other member goes
 * through _pluginClass and would throw a NullReferenceException while it is still null. Login,
 * Logout and Pay only start work. Their outcome arrives later through the private callbacks, which
 * treat a non-empty string as success and raise the matching base-class event with a null second
 * argument. Login shows the loading spinner and LoginCallback hides it.
 */
using UnityEngine;

public class BaiduBridge : CNPlatformSingleton<BaiduBridge> {
	/// <summary>
	/// Set once in Init. It is an instance field, so each bridge object holds its own handle.
	/// </summary>
	private AndroidJavaClass _pluginClass;

	override public void Init() {
		this._pluginClass = new AndroidJavaClass("com.battlespheres.baidu.Baidu");
		this._pluginClass.CallStatic("doInit");
	}

	override public void Login() {
		_pluginClass.CallStatic("doLogin");
		LoadSpinnerDialogPanel.Instance.AnimateIn();
	}

	override public void Logout() {
		_pluginClass.CallStatic("doLogout");
	}

	override public void Pay(string productId, string packageId) {
		base.Pay(productId, packageId);
		base.Pay(productId, packageId);

		// Only the Local connection type swaps in the second callback address; every other value
		// keeps the first.
		string serverCallbackUrl = "https://servercn.game-backend.example/iapServerCallback_Baidu.php";
		if(GameGlobals.ConnectionType == ConnectionType.Local) {
			serverCallbackUrl = "https://staging.game-backend.example/iapServerCallback_Baidu.php";
		}
		PurchasableItem iapItem = IAPService.Instance.GetIAPItem(productId);
		// decimal.Round rounds halves to the even neighbour before the int conversion, so 6.50
		// gives 6 and 7.50 gives 8. Name and description are translated first, while productId and
		// packageId pass through unchanged.
		_pluginClass.CallStatic("doPay", 
			PersistentDataController.Instance.LanguagePack.Translate(iapItem.name), 
			PersistentDataController.Instance.LanguagePack.Translate(iapItem.description),
			serverCallbackUrl,PersistentDataController.Instance.User.MongoId,
			productId, packageId, decimal.ToInt32(decimal.Round(iapItem.priceInLocalCurrency)));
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
	/// Nothing in this class calls it. The spinner is hidden whatever the outcome, and data counts
	/// only by being non-empty; its content is only logged.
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
	/// On success the event is raised before the switch dialog is requested.
	/// </summary>
	private void SwitchAccountCallback(string data) {
		Debug.Log("SwitchAccountCallback: " + data);

		if(!string.IsNullOrEmpty(data)) {
			if(OnSwitchAccountComplete != null) OnSwitchAccountComplete(true, null);

			ShowAccountSwitchCompleteDialog();
		}
		else {
			if(OnSwitchAccountComplete != null) OnSwitchAccountComplete(false, null);
		}
	}

	/// <summary>
	/// The purchase dialog is requested before OnPayComplete handlers run.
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
