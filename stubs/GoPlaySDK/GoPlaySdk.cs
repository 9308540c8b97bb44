// Stands in for the GoPlay SDK: the GoPlay account session (log in, current user id, log out).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace GoPlaySDK
{
    public class Singleton<T> where T : class, new()
    {
        static T _instance;

        public static T Instance
        {
            get { return _instance ?? (_instance = new T()); }
        }
    }

    public interface IResult
    {
        bool Succeeded { get; }
        string Message { get; }
    }

    public class GoPlayResult : IResult
    {
        public bool Succeeded { get; set; }
        public string Message { get; set; }
    }

    public class GoPlayUser
    {
        public int Id;
    }

    public class GoPlayUserSession
    {
        public GoPlayUser CurrentUser { get; internal set; }

        public bool HasLoggedIn
        {
            get { return CurrentUser != null; }
        }
    }

    public class GoPlaySdk : Singleton<GoPlaySdk>
    {
        // The GoPlay accounts this stand-in knows: a new name registers on its first log-in. Its id
        // comes from the name, so it is the same in every run, as on GoPlay's own server.
        readonly Dictionary<string, KeyValuePair<string, GoPlayUser>> _accounts = new Dictionary<string, KeyValuePair<string, GoPlayUser>>();

        public bool UseLiveServer { get; set; }
        public GoPlayUserSession UserSession { get; private set; }
        public event Action<IResult> OnLogOut;

        public GoPlaySdk()
        {
            UserSession = new GoPlayUserSession();
        }

        public void Login(string userName, string password, Action<IResult> callback)
        {
            KeyValuePair<string, GoPlayUser> account;
            if (!_accounts.TryGetValue(userName, out account))
            {
                account = new KeyValuePair<string, GoPlayUser>(password, new GoPlayUser { Id = BitConverter.ToInt32(MD5.HashData(Encoding.UTF8.GetBytes(userName))) & int.MaxValue });
                _accounts[userName] = account;
            }

            bool ok = account.Key == password;
            if (ok)
                UserSession.CurrentUser = account.Value;
            callback(new GoPlayResult { Succeeded = ok, Message = ok ? null : "Wrong GoPlay password." });
        }

        public void LogOut()
        {
            UserSession.CurrentUser = null;
            if (OnLogOut != null)
                OnLogOut(new GoPlayResult { Succeeded = true });
        }
    }
}
