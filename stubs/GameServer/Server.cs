// Stand-in for the game's servers: the API in the client's own protocol (form fields data/iv/token,
// AES through the project's CryptWrapper, JSON through JsonUtility) and the static files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using UnityEngine;

namespace GameServer
{
    public partial class Server : IDisposable
    {
        public const int StatusSuccess = 1;
        public const int StatusDecrypt = 95;
        public const int StatusMaintenance = 98;

        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Func<Call, object>> api = new Dictionary<string, Func<Call, object>>();
        readonly object gate = new object();

        public int Port { get; }
        public string BaseUrl => "http://127.0.0.1:" + Port;
        public State State { get; }
        readonly string masterPath;

        public Server(int port, string seedPath = null, string masterPath = null)
        {
            Port = port;
            State = State.Load(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
            this.masterPath = masterPath ?? Path.Combine(AppContext.BaseDirectory, "master.json");
            RegisterRoutes();
            BuildStaticFiles();
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose() => listener.Close();

        void Route<TReq, TRes>(string path, Func<Call, TReq, TRes> handler)
        {
            api[path] = call => handler(call, JsonUtility.FromJson<TReq>(call.Json));
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    lock (gate) Handle(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("game server: " + e);
                    context.Response.StatusCode = 500;
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        void Handle(HttpListenerContext context)
        {
            var path = "/" + context.Request.Url.AbsolutePath.TrimStart('/');
            if (context.Request.HttpMethod == "GET")
            {
                var file = StaticFile(path);
                if (file == null)
                {
                    context.Response.StatusCode = 404;
                    return;
                }
                context.Response.OutputStream.Write(file, 0, file.Length);
                return;
            }
            Func<Call, object> handler;
            if (!api.TryGetValue(path, out handler) && !api.TryGetValue(path.TrimEnd('/'), out handler))
            {
                context.Response.StatusCode = 404;
                return;
            }
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            var form = HttpUtility.ParseQueryString(body);
            var call = new Call(this, context.Request.QueryString["x"], form["token"]);
            // Before a session's key is given out (server environment, login) requests use the default key.
            object result = null;
            if (!call.Open(form["data"], form["iv"], path == "/server/env" || path.StartsWith("/auth/"))) call.Status = StatusDecrypt;
            else if (State.maintenance) call.Status = StatusMaintenance;
            else result = handler(call);
            var reply = call.Seal(result);
            var bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        internal static CryptWrapper Cryptor(string essence)
        {
            var wrapper = new CryptWrapper(Crypt.KeySize.SIZE_128);
            // The client's own key settings (FrameworkConfigure.InitializeProtocolBehaviour).
            wrapper.setKeyConfig(essence, 16, 8);
            return wrapper;
        }

        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>One API request: who sent it, its decrypted JSON, and how the answer is sealed.</summary>
    public class Call
    {
        [Serializable]
        struct Reply
        {
            public string iv;
            public string data;
            public string token;
            public int status;
            public int time;
        }

        readonly Server server;
        CryptWrapper cryptor;
        bool encrypted;
        public string UserId { get; }
        public string Token { get; }
        public string Json { get; private set; }
        public int Status = Server.StatusSuccess;
        public string Change = "{}";
        public UserRecord User => server.State.FindUser(UserId);
        public string Update = "{}";

        public Call(Server server, string userId, string token)
        {
            this.server = server;
            UserId = userId;
            Token = token;
        }

        /// <summary>Reads the request; false when its key is not the one it should be sealed with.</summary>
        public bool Open(string data, string iv, bool defaultKey = false)
        {
            encrypted = !string.IsNullOrEmpty(iv);
            if (!encrypted)
            {
                Json = data ?? "{}";
                return true;
            }
            // A logged-in user's requests use the key essence that login gave out; the others use the default one.
            var user = server.State.FindUser(UserId);
            var essence = defaultKey || string.IsNullOrEmpty(user?.key_essence) ? FrameworkConfigure.API_DEFAULT_ESSENCE_KEY : user.key_essence;
            cryptor = Server.Cryptor(essence);
            try
            {
                Json = cryptor.Decrypt(data, iv);
                if (Json.StartsWith("{")) return true;
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
            }
            // Unreadable: the answer goes back in the clear, with the decryption error's status.
            encrypted = false;
            Json = "{}";
            return false;
        }

        public string Seal(object result)
        {
            // A refused request carries no result at all, as the client reads a missing result as a failure.
            var inner = "{" + (result == null ? "" : "\"result\":" + JsonUtility.ToJson(result) + ",") + "\"change\":" + Change + ",\"update\":" + Update + "}";
            var reply = new Reply { status = Status, time = (int)Server.Now, token = Token ?? "" };
            if (encrypted)
            {
                reply.data = cryptor.Encrypt(inner, out reply.iv);
            }
            else
            {
                reply.data = inner;
                reply.iv = "";
            }
            return JsonUtility.ToJson(reply);
        }
    }
}
