/*
 * Registers the device for push messages and reports its token to the game server. Start waits
 * until persistent data and the server clock are ready. Then, for the US region only, it
 * subscribes the handlers and registers with Google Cloud Messaging. A successful registration
 * sets the completion flag and starts a coroutine that waits for user data. That coroutine sends
 * the token to the server only when it differs from the stored one, and adds it to the Mixpanel
 * profile. The stored token changes only after a reply that is not an error has been decrypted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class NotificationService : SolvaraMonoSingleton<NotificationService>
{
	/// <summary>
	/// Set only on successful registration and never cleared, even when unregistration succeeds.
	/// </summary>
	private bool _isRegistrationComplete;
	
	public bool IsRegistrationComplete {
		get {
			return _isRegistrationComplete;
		}
	}
	
	protected override void Awake() 
	{
		base.Awake();
        // Keeps the object across scene loads, so the subscribed handlers and the running
        // coroutines are not lost.
        DontDestroyOnLoad(this);
	}

	private IEnumerator Start()
	{
		// wait for data from server
		while (!PersistentDataController.Instance.IsInitialised)
		{
			yield return null;
		}

		while (!GeneralService.Instance.IsServerClockLoaded)
		{
			yield return null;
		}

		// Other regions never subscribe or register, so IsRegistrationComplete stays false for
		// them.
		if (GameGlobals.Region == ReleaseRegion.US)
		{
			GoogleCloudMessagingManager.notificationReceivedEvent += notificationReceivedEvent;
			GoogleCloudMessagingManager.registrationSucceededEvent += registrationSucceededEvent;
			GoogleCloudMessagingManager.unregistrationFailedEvent += unregistrationFailedEvent;
			GoogleCloudMessagingManager.registrationFailedEvent += registrationFailedEvent;
			GoogleCloudMessagingManager.unregistrationSucceededEvent += unregistrationSucceededEvent;
	
			// Start up the Google Cloud Messaging side
			GoogleCloudMessaging.register(GameGlobals.AndroidProjectNumber);
		}
    }
	
	private void notificationReceivedEvent( Dictionary<string,object> dict )
	{
		Debug.Log( "notificationReceivedEvent" );
		Utils.logObject( dict );
	}	
	
	
	private void registrationSucceededEvent( string registrationId )
	{
		Debug.Log( "registrationSucceededEvent: " + registrationId );
		
		_isRegistrationComplete = true;
		StartCoroutine(CheckDeviceTokenAndUpdate(registrationId, DeviceTypeEnum.Android));
	}	
	

	private void unregistrationFailedEvent( string error )
	{
		Debug.Log( "unregistrationFailedEvent: " + error );
	}	
	
	
	private void registrationFailedEvent( string error )
	{
		Debug.Log( "registrationFailedEvent: " + error );
	}	
	
	
	private void unregistrationSucceededEvent()
	{
		Debug.Log( "UnregistrationSucceededEvent" );
	}

	private IEnumerator CheckDeviceTokenAndUpdate(string deviceToken, DeviceTypeEnum deviceType)
	{
		while (!UserDataService.Instance.IsUserDataPulled)
		{
			yield return null;
		}
		
		// String.Compare treats a null stored token as different from any non-null token, so the
		// first registration on a device reaches the server.
		if (String.Compare(PersistentDataController.Instance.UserPref.DeviceToken, deviceToken) != 0)
		{
			updateServerNotification(deviceToken, PersistentDataController.Instance.UserPref.DeviceToken, deviceType);
		}
		// Runs whether or not the token changed; $union adds the token to the profile's device
		// list without repeating an entry already there.
		Mixpanel.SendProfile("$union", new string[]{ "$android_devices" }, new object[]{ new string[]{ deviceToken } });
	}

	private void updateServerNotification(string deviceToken, string oldDeviceToken, DeviceTypeEnum deviceType)
	{
		// Without a server user id, nothing is sent and the stored token is kept, so a later
		// registration compares unequal and tries again.
		if (PersistentDataController.Instance.User.MongoId == null)
		{
			return;
		}
       
		WWWForm form = new WWWForm();
 		form.AddField("build", GameGlobals.Build.ToString());
		// The same IV encrypts the request and decrypts the reply, so the callback captures it.
		string iv = SolvaraAES.Instance.GenerateEncryptionVectorString();
		form.AddField("iv", iv);

		var data = new Dictionary<string, string>();
	    data["user"] = PersistentDataController.Instance.User.MongoId;
	    data["deviceToken"] = deviceToken;
		data["oldDeviceToken"] = oldDeviceToken;
		data["deviceType"] = ((int)deviceType).ToString();
	    string json = Newtonsoft.Json.JsonConvert.SerializeObject(data);
        //ENCRYPT
        form.AddField("data", SolvaraAES.Instance.Encrypt(json, iv));

		string unity_url = GameGlobals.WebServerAddr + "/notificationRegistration.php";
		WWWUtility.RepeatIfUnsucessfulJob(unity_url, form, www => {
			// A transport error returns false. A reply starting with "error:" returns true but
			// does not save the token.
			if(www.error !=null) { 
				Debug.LogError("WWW call to [" + www.url + "] resulted in error [" + www.error + "]!"); 
				return false;
			} else 
				if(www.text.StartsWith("error:")) { 
					Debug.LogError("WWW call to [" + www.url + "] resulted in error [" + www.text + "]!"); 
					return true;
				} else {
                    if (Debug.isDebugBuild)
                        Debug.Log("notificationRegistration.php: " + www.text);

					string text = SolvaraAES.Instance.Decrypt(www.text, iv);

                    if (Debug.isDebugBuild)
                        Debug.Log("notificationRegistration.php: " + text);

					// Successfully updated
					PersistentDataController.Instance.UserPref.DeviceToken = deviceToken;
					return true;
				}
		});
	}
}
