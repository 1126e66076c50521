// Stand-in for Unity's engine API (UnityEngine.Networking: UnityWebRequest and handlers; WWWForm, WWW): real HTTP, finished on the frame loop, written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Requests go through one shared HttpClient on a worker task and are finished on the frame
    /// loop through EngineLoop.BeginRequest and EndRequest. The texture, asset-bundle and audio
    /// handlers ignore most of their arguments.
    /// </summary>
    public class WWWForm
    {
        readonly List<(string name, byte[] data, string fileName, string mime)> fields = new List<(string, byte[], string, string)>();
        readonly string boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);
        bool multipart;
        public void AddField(string fieldName, string value) => AddField(fieldName, value, Encoding.UTF8);
        public void AddField(string fieldName, string value, Encoding e) => fields.Add((fieldName, e.GetBytes(value ?? ""), null, "text/plain; charset=\"" + e.WebName + "\""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, null, null);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents, fileName, null);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            multipart = true;
            fields.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }
        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded"
        };
        public byte[] data
        {
            get
            {
                if (!multipart)
                    return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.name) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(f.data)))));
                var ms = new MemoryStream();
                void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in fields)
                {
                    W("--" + boundary + "\r\n");
                    W("Content-Disposition: form-data; name=\"" + f.name + "\"" + (f.fileName != null ? "; filename=\"" + f.fileName + "\"" : "") + "\r\n");
                    W("Content-Type: " + f.mime + "\r\n\r\n");
                    ms.Write(f.data, 0, f.data.Length);
                    W("\r\n");
                }
                W("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    public class WWW : IDisposable
    {
        public static string EscapeURL(string s) => EscapeURL(s, Encoding.UTF8);
        /// <summary>
        /// The Encoding argument is ignored and WebUtility's UTF-8 escaping is always used, unlike
        /// Unity, which escapes the string's bytes in the given encoding.
        /// </summary>
        public static string EscapeURL(string s, Encoding e) => s == null ? null : WebUtility.UrlEncode(s);
        public static string UnEscapeURL(string s) => UnEscapeURL(s, Encoding.UTF8);
        public static string UnEscapeURL(string s, Encoding e) => s == null ? null : WebUtility.UrlDecode(s);
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : IDisposable
    {
        internal byte[] bytes;
        public bool isDone { get; internal set; }
        public string error { get; internal set; }
        public byte[] data => GetData();
        public string text => GetText();
        protected virtual byte[] GetData() => bytes;
        protected virtual string GetText() => bytes == null ? null : Encoding.UTF8.GetString(bytes);
        internal virtual void Receive(byte[] body) { bytes = body; isDone = true; }
        public virtual void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www) => www.downloadHandler?.text;
    }
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;
        public DownloadHandlerFile(string path) { this.path = path; }
        /// <summary>
        /// append is ignored, so Receive always overwrites the file, unlike Unity, which appends
        /// when append is true.
        /// </summary>
        public DownloadHandlerFile(string path, bool append) { this.path = path; }
        /// <summary>
        /// Nothing reads this flag, so Abort removes no file, unlike Unity.
        /// </summary>
        public bool removeFileOnAbort { get; set; }
        internal override void Receive(byte[] body)
        {
            base.Receive(body);
            try { Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))); File.WriteAllBytes(path, body ?? new byte[0]); } catch (Exception e) { error = e.Message; }
        }
        protected override byte[] GetData() => null;
        protected override string GetText() => null;
    }
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture() { }
        public DownloadHandlerTexture(bool readable) { }
        /// <summary>
        /// Every read builds a new Texture2D from the downloaded bytes, and the readable argument
        /// is ignored. Unity returns the same texture each time for one handler.
        /// </summary>
        public Texture2D texture { get { var t = new Texture2D(4, 4); if (bytes != null) t.LoadImage(bytes); return t; } }
        public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.texture;
    }
    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        /// <summary>
        /// url, crc and version are ignored, so no CRC check is made, unlike Unity.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) { }
        public DownloadHandlerAssetBundle(string url, uint version, uint crc) { }
        /// <summary>
        /// Each read calls AssetBundle.LoadFromMemory again instead of returning one loaded bundle.
        /// </summary>
        public AssetBundle assetBundle => bytes != null ? AssetBundle.LoadFromMemory(bytes) : null;
        public static AssetBundle GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;
    }
    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        public DownloadHandlerAudioClip(string url, AudioType audioType) { }
        /// <summary>
        /// Ignores the downloaded bytes and the audio type and creates a new clip on every read,
        /// while Unity decodes the downloaded audio.
        /// </summary>
        public AudioClip audioClip => AudioClip.Create("download", 44100, 2, 44100, false);
        public static AudioClip GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAudioClip)?.audioClip;
    }

    public abstract class UploadHandler : IDisposable
    {
        internal byte[] payload;
        public byte[] data => payload;
        public string contentType { get; set; }
        /// <summary>
        /// Always 1, unlike Unity, which reports the fraction uploaded so far.
        /// </summary>
        public float progress => 1f;
        public virtual void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { payload = data; } }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbHEAD = "HEAD", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbCREATE = "CREATE", kHttpVerbDELETE = "DELETE";
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseCookies = false, AllowAutoRedirect = true, ConnectTimeout = TimeSpan.FromSeconds(10) })
        { Timeout = Timeout.InfiniteTimeSpan };
        static readonly HashSet<string> warnedHosts = new HashSet<string>();

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> responseHeaders;
        CancellationTokenSource cts;
        UnityWebRequestAsyncOperation operation;
        bool aborted, sent;

        public UnityWebRequest() { method = kHttpVerbGET; }
        public UnityWebRequest(string url) : this() { this.url = url; }
        public UnityWebRequest(Uri uri) : this(uri.ToString()) { }
        public UnityWebRequest(string url, string method) : this(url) { this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        { this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public string url { get; set; }
        public Uri uri { get => new Uri(url); set => url = value.ToString(); }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public int timeout { get; set; }
        /// <summary>
        /// Never read when sending. Redirects are left to HttpClient's own limit, unlike Unity,
        /// which stops after this many.
        /// </summary>
        public int redirectLimit { get; set; } = 32;
        /// <summary>
        /// chunkedTransfer and useHttpContinue are stored but never read when the request is built.
        /// </summary>
        public bool chunkedTransfer { get; set; }
        public bool useHttpContinue { get; set; } = true;
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public bool isDone { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public bool isModifiable => !sent;
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        /// <summary>
        /// Only -1 before sending, 0 while in flight and 1 when done, not the fraction Unity
        /// reports during a transfer.
        /// </summary>
        public float downloadProgress => isDone ? 1f : sent ? 0f : -1f;
        public float uploadProgress => isDone ? 1f : sent ? 0f : -1f;
        public ulong downloadedBytes { get; private set; }
        public ulong uploadedBytes { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Get(Uri uri) => Get(uri.ToString());
        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, kHttpVerbHEAD);
        public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, kHttpVerbDELETE);
        public static UnityWebRequest Put(string uri, byte[] bodyData) => new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData) { contentType = "application/octet-stream" });
        public static UnityWebRequest Put(string uri, string bodyData) => Put(uri, Encoding.UTF8.GetBytes(bodyData ?? ""));
        public static UnityWebRequest Post(string uri, string postData)
        {
            // Unity URL-encodes the string body and sends it as a form.
            var body = string.IsNullOrEmpty(postData) ? new byte[0] : Encoding.UTF8.GetBytes(WWW.EscapeURL(postData));
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(body) { contentType = "application/x-www-form-urlencoded" });
        }
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData?.data ?? new byte[0]));
            if (formData != null) foreach (var h in formData.headers) r.SetRequestHeader(h.Key, h.Value);
            return r;
        }
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var f = new WWWForm();
            foreach (var kv in formFields) f.AddField(kv.Key, kv.Value);
            return Post(uri, f);
        }
        public static string EscapeURL(string s) => WWW.EscapeURL(s);
        public static string UnEscapeURL(string s) => WWW.UnEscapeURL(s);

        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a Request Header with a null or empty name");
            requestHeaders[name] = value;
        }
        public string GetRequestHeader(string name) => requestHeaders.TryGetValue(name, out var v) ? v : null;
        public string GetResponseHeader(string name) => responseHeaders != null && responseHeaders.TryGetValue(name, out var v) ? v : null;
        public Dictionary<string, string> GetResponseHeaders() => responseHeaders == null ? null : new Dictionary<string, string>(responseHeaders);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent");
            sent = true;
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            string target = RewriteUrl(url, out string refused);
            if (refused != null)
            {
                EngineLoop.BeginRequest();
                EngineLoop.EndRequest(() => Finish(Result.ConnectionError, 0, refused, null, null));
                return operation;
            }
            var msg = BuildMessage(target);
            cts = new CancellationTokenSource();
            if (timeout > 0) cts.CancelAfter(TimeSpan.FromSeconds(timeout));
            var token = cts.Token;
            EngineLoop.BeginRequest();
            Task.Run(async () =>
            {
                Action apply;
                try
                {
                    using var resp = await client.SendAsync(msg, HttpCompletionOption.ResponseContentRead, token).ConfigureAwait(false);
                    var body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var h in resp.Headers.Concat(resp.Content.Headers)) headers[h.Key] = string.Join(", ", h.Value);
                    int code = (int)resp.StatusCode;
                    string err = code >= 400 ? "HTTP/1.1 " + code + " " + resp.ReasonPhrase : null;
                    apply = () => Finish(code >= 400 ? Result.ProtocolError : Result.Success, code, err, headers, body);
                }
                catch (OperationCanceledException)
                {
                    apply = () => Finish(Result.ConnectionError, 0, aborted ? "Request aborted" : "Request timeout", null, null);
                }
                catch (Exception e)
                {
                    var m = e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
                    apply = () => Finish(Result.ConnectionError, 0, m, null, null);
                }
                EngineLoop.EndRequest(apply);
            });
            return operation;
        }
        [Obsolete] public AsyncOperation Send() => SendWebRequest();

        HttpRequestMessage BuildMessage(string target)
        {
            var msg = new HttpRequestMessage(new HttpMethod(method ?? "GET"), target);
            if (uploadHandler != null && uploadHandler.payload != null)
            {
                msg.Content = new ByteArrayContent(uploadHandler.payload);
                if (!string.IsNullOrEmpty(uploadHandler.contentType)) msg.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                uploadedBytes = (ulong)uploadHandler.payload.Length;
            }
            foreach (var h in requestHeaders)
            {
                if (msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                if (msg.Content != null) { msg.Content.Headers.Remove(h.Key); msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
            }
            return msg;
        }

        // GAME_HOST_OVERRIDE (e.g. http://127.0.0.1:5123) replaces scheme, host and port of URLs whose host ends with game.example;
        // nothing is sent to any address that is not this machine.
        internal static string RewriteUrl(string u, out string refused)
        {
            refused = null;
            if (!Uri.TryCreate(u, UriKind.Absolute, out var uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                if (uri != null && uri.IsFile) { refused = "Cannot connect to destination host"; return u; }
                refused = "Cannot resolve destination host";
                return u;
            }
            var ov = Environment.GetEnvironmentVariable("GAME_HOST_OVERRIDE");
            if (!string.IsNullOrEmpty(ov) && uri.Host.EndsWith("game.example", StringComparison.OrdinalIgnoreCase) && Uri.TryCreate(ov, UriKind.Absolute, out var o))
            {
                var b = new UriBuilder(uri) { Scheme = o.Scheme, Host = o.Host, Port = o.Port };
                uri = b.Uri;
            }
            bool local = uri.IsLoopback || uri.Host == "localhost";
            if (!local)
            {
                lock (warnedHosts) if (warnedHosts.Add(uri.Host)) Debug.LogWarning("UnityWebRequest: refused to reach " + uri.Host + " (only this machine is reachable)");
                refused = "Cannot resolve destination host";
            }
            return uri.ToString();
        }

        void Finish(Result r, long code, string err, Dictionary<string, string> headers, byte[] body)
        {
            if (isDone) return;
            result = r; responseCode = code; error = err; responseHeaders = headers;
            if (body != null) { downloadedBytes = (ulong)body.Length; downloadHandler?.Receive(body); }
            else if (downloadHandler != null) downloadHandler.isDone = true;
            isDone = true;
            operation?.Complete();
        }

        public void Abort()
        {
            if (isDone) return;
            aborted = true;
            if (cts != null) cts.Cancel();
            else if (!sent) { result = Result.ConnectionError; error = "Request aborted"; isDone = true; }
        }

        public void Dispose()
        {
            if (!isDone && sent) { aborted = true; cts?.Cancel(); }
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null);
        /// <summary>
        /// nonReadable is ignored.
        /// </summary>
        public static UnityWebRequest GetTexture(string uri, bool nonReadable) => GetTexture(uri);
    }
    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) => GetAssetBundle(uri, 0u);
        public static UnityWebRequest GetAssetBundle(string uri, uint crc) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, crc), null);
        /// <summary>
        /// version is ignored, as is the crc in the handler this builds.
        /// </summary>
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) => GetAssetBundle(uri, crc);
    }
    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(uri, audioType), null);
    }
}
