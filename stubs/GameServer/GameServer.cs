// Stands in for the game's web server: an HttpListener on 127.0.0.1 that speaks the game's
// protocol (POST build, iv, data = SolvaraAES(json, iv); reply SolvaraAES(json, iv) or "error:"),
// keeps accounts in memory and serves data files (GET <path> = Data/<path>). Endpoints are registered by php file name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ServerRequest
{
    public string Php;
    public string Build;
    public string Iv;
    public string Data;
    public string Json;
}

public partial class ServerAccount
{
    public UserData User = new UserData();
    public string DeviceToken;
    public int DeviceType;
    public List<string> UnclaimedPackages = new List<string>();
    public List<string> Mailbox = new List<string>();
}

public static partial class GameServer
{
    public static Dictionary<string, Func<JObject, object>> Endpoints = new Dictionary<string, Func<JObject, object>>();
    public static Dictionary<string, ServerAccount> Accounts = new Dictionary<string, ServerAccount>();
    public static List<ServerRequest> Requests = new List<ServerRequest>();
    public static string Address;

    static HttpListener _listener;
    static readonly object _lock = new object();

    static partial void RegisterUserEndpoints();

    public static int FreePort()
    {
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        int port = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        return port;
    }

    public static void Start(int port)
    {
        Stop();
        lock (_lock)
        {
            Endpoints.Clear();
            Accounts.Clear();
            Requests.Clear();
            RegisterCoreEndpoints();
            RegisterUserEndpoints();
        }
        Address = "http://127.0.0.1:" + port;
        _listener = new HttpListener();
        _listener.Prefixes.Add(Address + "/");
        _listener.Start();
        var listener = _listener;
        Task.Run(() => Listen(listener));
    }

    public static void Stop()
    {
        if (_listener != null)
            _listener.Abort();
        _listener = null;
    }

    public static void Register(string phpFile, Func<JObject, object> handler)
    {
        Endpoints[phpFile] = handler;
    }

    public static string ReadDataFile(string name)
    {
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name));
    }

    public static ServerAccount FindAccount(JObject request)
    {
        ServerAccount account;
        Accounts.TryGetValue((string)request["user"] ?? string.Empty, out account);
        return account;
    }

    static async Task Listen(HttpListener listener)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            byte[] bytes;
            if (context.Request.HttpMethod == "GET")
            {
                // Files (language packs, bundles, images) are served as they are, without the protocol.
                string path = Path.Combine(AppContext.BaseDirectory, "Data", context.Request.Url.AbsolutePath.TrimStart('/'));
                bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
                if (!File.Exists(path))
                    context.Response.StatusCode = 404;
            }
            else
            {
                string reply;
                lock (_lock)
                    reply = Answer(context.Request);
                bytes = Encoding.UTF8.GetBytes(reply);
            }
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    static string Answer(HttpListenerRequest http)
    {
        string body;
        using (var reader = new StreamReader(http.InputStream, Encoding.UTF8))
            body = reader.ReadToEnd();
        var form = HttpUtility.ParseQueryString(body);
        var request = new ServerRequest { Php = Path.GetFileName(http.Url.AbsolutePath), Build = form["build"], Iv = form["iv"], Data = form["data"] };
        Requests.Add(request);

        Func<JObject, object> handler;
        if (!Endpoints.TryGetValue(request.Php, out handler))
            return "error: unknown endpoint " + request.Php;
        if (request.Iv == null || request.Data == null)
            return "error: missing iv or data";
        try
        {
            request.Json = SolvaraAES.Instance.Decrypt(request.Data, request.Iv);
        }
        catch (Exception)
        {
            return "error: data does not decrypt";
        }
        var reply = handler(JObject.Parse(request.Json));
        var text = reply as string;
        if (text != null && text.StartsWith("error:"))
            return text;
        return SolvaraAES.Instance.Encrypt(JsonConvert.SerializeObject(reply), request.Iv);
    }

    static void RegisterCoreEndpoints()
    {
        Register("serverTime.php", request => new { Time = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });

        Register("iapData.php", request =>
        {
            var account = FindAccount(request);
            return new
            {
                Items = JsonConvert.DeserializeObject<List<PurchasableItem>>(ReadDataFile("IAPItems.json")),
                UnclaimedPackages = account != null ? account.UnclaimedPackages : new List<string>(),
            };
        });

        Register("claimIAPPackages.php", request =>
        {
            var account = FindAccount(request);
            if (account == null)
                return "error: unknown user";
            foreach (var package in request["packages"].ToObject<List<string>>())
                if (account.UnclaimedPackages.Remove(package))
                    account.Mailbox.Add(package);
            return SaveAccounts(new { Mailbox = account.Mailbox });
        });

        Register("notificationRegistration.php", request =>
        {
            var account = FindAccount(request);
            if (account == null)
                return "error: unknown user";
            account.DeviceToken = (string)request["deviceToken"];
            account.DeviceType = int.Parse((string)request["deviceType"]);
            return SaveAccounts(new { DeviceToken = account.DeviceToken });
        });
    }
}
