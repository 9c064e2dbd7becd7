// Part of the stand-in for the Unity engine: UnityWebRequest and its handlers. The HTTP request is made for real
// (System.Net.Http) on a background task that the frame loop waits for at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }

        internal override void Tick()
        {
            if (webRequest == null) return;
            progress = webRequest.isDone ? 1f : webRequest.downloadProgress * 0.99f;
            if (webRequest.isDone) Complete();
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";

        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = true }) { Timeout = Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> responseHeaders;
        CancellationTokenSource cancel;
        UnityWebRequestAsyncOperation operation;
        volatile bool done;
        string m_Url;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        /// <summary>An address without a scheme gets "http://", as the engine does.</summary>
        public string url { get => m_Url; set => m_Url = value != null && !value.Contains("://") ? "http://" + value : value; }
        public string method { get; set; } = kHttpVerbGET;
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        /// <summary>Seconds; 0 means no time limit.</summary>
        public int timeout { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public bool isDone => done;
        public bool isModifiable => operation == null;
        public bool isNetworkError { get; private set; }
        /// <summary>The older name of isNetworkError: the request did not get an answer (no connection, time-out, abort).</summary>
        public bool isError => isNetworkError;
        public string error { get; private set; }
        public long responseCode { get; private set; } = -1;
        public float downloadProgress { get; private set; } = -1f;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest GetTexture(string uri) => GetTexture(uri, false);
        public static UnityWebRequest GetTexture(string uri, bool nonReadable) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null);

        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a header with an empty name");
            if (!isModifiable) throw new InvalidOperationException("UnityWebRequest has already been sent; its request headers cannot be altered");
            requestHeaders[name] = value;
        }
        public string GetResponseHeader(string name) => responseHeaders != null && responseHeaders.TryGetValue(name, out var v) ? v : null;

        public UnityWebRequestAsyncOperation Send() => SendWebRequest();

        /// <summary>Starts the request on a background task; isDone turns true when the answer (or the failure) is in.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; it cannot be sent again");
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            downloadProgress = 0f;
            EngineLoop.AddOperation(operation);
            EngineLoop.Track(Task.Run(Run));
            return operation;
        }

        async Task Run()
        {
            try
            {
                using var req = new HttpRequestMessage(new HttpMethod(method), m_Url);
                if (uploadHandler != null)
                {
                    req.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
                }
                foreach (var h in requestHeaders)
                {
                    if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                    {
                        req.Content ??= new ByteArrayContent(new byte[0]);
                        req.Content.Headers.Remove(h.Key);
                        req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using var resp = await client.SendAsync(req, cancel.Token).ConfigureAwait(false);
                byte[] body = await resp.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var h in resp.Headers) headers[h.Key] = string.Join(", ", h.Value);
                foreach (var h in resp.Content.Headers) headers[h.Key] = string.Join(", ", h.Value);
                responseHeaders = headers;
                responseCode = (long)resp.StatusCode;
                downloadHandler?.Receive(body, resp.Content.Headers.ContentType?.MediaType);
                if (responseCode >= 400)
                    error = "HTTP/" + resp.Version + " " + responseCode + " " + resp.ReasonPhrase;
            }
            catch (OperationCanceledException)
            {
                isNetworkError = true;
                error = aborted ? "Request aborted" : "Request timeout";
                responseCode = 0;
            }
            catch (Exception e)
            {
                isNetworkError = true;
                // The message here depends only on the exception type: an HttpRequestException
                // gives the connect message and any other failure gives the resolve message,
                // whereas Unity reports the failure it actually met.
                error = e is HttpRequestException ? "Cannot connect to destination host" : "Cannot resolve destination host";
                responseCode = 0;
            }
            finally
            {
                // downloadProgress stays at 0 from sending until the whole body is in, then jumps
                // to 1, while Unity raises it step by step as bytes arrive.
                downloadProgress = 1f;
                done = true;
            }
        }

        volatile bool aborted;
        public void Abort()
        {
            if (done || cancel == null) return;
            aborted = true;
            cancel.Cancel();
        }

        public void Dispose()
        {
            if (cancel != null && !done) Abort();
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
        }
    }

    public class DownloadHandler : IDisposable
    {
        protected byte[] m_Data;
        internal string contentType;
        public bool isDone { get; private set; }
        public string text => GetText();

        internal virtual void Receive(byte[] bytes, string type) { m_Data = bytes; contentType = type; isDone = true; }
        /// <summary>
        /// The text is always decoded as UTF-8, and the stored contentType is not consulted. Unity
        /// picks the encoding from the charset in the response's Content-Type and falls back to
        /// UTF-8 only when none is given.
        /// </summary>
        protected virtual string GetText() => m_Data == null ? null : Encoding.UTF8.GetString(m_Data);
        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    /// <summary>Keeps the bytes; texture is a Texture2D made from them (on first read, on the frame loop's thread).</summary>
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        readonly bool readable;
        Texture2D m_Texture;

        public DownloadHandlerTexture() : this(true) { }
        public DownloadHandlerTexture(bool readable) { this.readable = readable; }

        public Texture2D texture
        {
            get
            {
                if (m_Texture == null && m_Data != null)
                {
                    m_Texture = new Texture2D(2, 2);
                    m_Texture.LoadImage(m_Data, !readable);
                }
                return m_Texture;
            }
        }
    }

    public class UploadHandler : IDisposable
    {
        protected byte[] m_Data;
        public byte[] data => m_Data;
        public string contentType { get; set; }
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_Data = data; }
    }
}
