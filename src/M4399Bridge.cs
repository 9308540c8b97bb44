/*
 * Connects the shared platform-singleton interface to a static Java plugin class, calling its
 * static methods by name. Init must run before any other member, because each one uses
 * _pluginClass. No member here touches the loading spinner. Results come back through the private
 * callbacks, which report success when their string is non-empty. Quit returns true right after
 * sending the quit request.
 */
using UnityEngine;

public class M4399Bridge : CNPlatformSingleton<M4399Bridge> {
	private AndroidJavaClass _pluginClass;
	
	override public void Init() {
		this._pluginClass = new AndroidJavaClass("com.battlespheres.m4399.M4399");
		this._pluginClass.CallStatic("doInit");
	}

	override public void Login() {
		this._pluginClass.CallStatic("doLogin");
	}

	override public void Logout() {
		this._pluginClass.CallStatic("doLogout");
	}

	override public bool Quit() {
		this._pluginClass.CallStatic("doQuit");
		return true;
	}

	override public void Pay(string productId, string packageId) {
		base.Pay(productId, packageId);
		PurchasableItem iapItem = IAPService.Instance.GetIAPItem(productId);
		// Argument order: the item's numeric id converted to a string, package id, translated
		// name, then the price as an int from decimal.ToInt32.
		_pluginClass.CallStatic("doPay", iapItem.M4399Id.ToString(), packageId, 
			PersistentDataController.Instance.LanguagePack.Translate(iapItem.name),
			decimal.ToInt32(iapItem.priceInLocalCurrency));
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
	/// With no spinner involved, this only logs data and raises OnLoginComplete according to
	/// whether data is empty.
	/// </summary>
	private void LoginCallback(string data) {
		Debug.Log("LoginCallback: " + data);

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
	/// On success the switch dialog is requested after the event handlers have run.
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
	/// On success, raising OnPayComplete and requesting the purchase dialog both sit inside the
	/// null check on the event.
	/// </summary>
	private void PayCallback(string data) {
		Debug.Log("PayCallback: " + data);
		if(!string.IsNullOrEmpty(data)) {
			if(OnPayComplete != null) {
				OnPayComplete(true, null);
				ShowPurchaseCompleteDialog();
			}
		}
		else {
			if(OnPayComplete != null) OnPayComplete(false, null);
		}
	}
}
