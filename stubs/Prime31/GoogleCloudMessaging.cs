// Stands in for Prime31's Google Cloud Messaging plug-in: register answers on a later frame with
// this device's registration id (the same id each time, as for one app install: the device folder).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Prime31
{
    public class GoogleCloudMessaging
    {
        public static string RegistrationId
        {
            get { return "gcm-" + Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Application.persistentDataPath ?? ""))).ToLowerInvariant(); }
        }

        public static void register(string gcmSenderId)
        {
            LaterFrame.Run(() => GoogleCloudMessagingManager.RaiseRegistrationSucceeded(RegistrationId));
        }
    }

    public class GoogleCloudMessagingManager
    {
        public static event Action<Dictionary<string, object>> notificationReceivedEvent;
        public static event Action<string> registrationSucceededEvent;
        public static event Action<string> unregistrationFailedEvent;
        public static event Action<string> registrationFailedEvent;
        public static event Action unregistrationSucceededEvent;

        internal static void RaiseRegistrationSucceeded(string registrationId)
        {
            if (registrationSucceededEvent != null)
                registrationSucceededEvent(registrationId);
        }

        /// <summary>Drops the listeners of objects that a host reset destroyed.</summary>
        public static void RemoveAllListeners()
        {
            notificationReceivedEvent = null;
            registrationSucceededEvent = null;
            unregistrationFailedEvent = null;
            registrationFailedEvent = null;
            unregistrationSucceededEvent = null;
        }
    }

    public static class Utils
    {
        public static void logObject(object obj)
        {
            var dict = obj as Dictionary<string, object>;
            if (dict == null)
            {
                Debug.Log(obj);
                return;
            }
            foreach (var pair in dict)
                Debug.Log(pair.Key + ": " + pair.Value);
        }
    }
}
