// Stands in for Unity's web access (UnityEngine.Networking.UnityWebRequest, UnityEngine.WWW) over real HTTP,
// and for Unity Analytics (UnityEngine.Analytics), which only logs.
// UNITY_WEB_BASE_URL (read at each request) replaces scheme and host of every address; unset, a request fails at once.
// The simulated clock waits for the network: a yielded request is answered before the next frame runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        public byte[] data { get; protected set; }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }

        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>
    /// Only the wait on isDone is imitated here; Unity's version is an AsyncOperation that also
    /// offers progress and a completed event, and neither exists in this stub.
    /// </summary>
    public class UnityWebRequestAsyncOperation : YieldInstruction
    {
        public UnityWebRequest webRequest { get; internal set; }

        internal override bool KeepWaiting => !webRequest.isDone;
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbPOST = "POST";

        private static readonly HttpClient client = new HttpClient();
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        private Task<(long code, byte[] body, string error)> task;
        private bool finished;

        public string url { get; set; }

        public string method { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        /// <summary>
        /// Stored but never read: the body always goes out in one piece as a ByteArrayContent,
        /// whereas Unity uses chunked transfer encoding for the upload when this is true.
        /// </summary>
        public bool chunkedTransfer { get; set; }

        public string error { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        /// <summary>Releases the request with its handlers (Unity frees their native memory).</summary>
        public void Dispose()
        {
            uploadHandler = null;
            downloadHandler = null;
        }

        /// <summary>
        /// Unlike Unity, which throws an InvalidOperationException when a request is sent a second
        /// time, each call here simply starts a new task.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string baseUrl = Environment.GetEnvironmentVariable("UNITY_WEB_BASE_URL");
            if (string.IsNullOrEmpty(baseUrl))
            {
                task = Task.FromResult((0L, (byte[])null, "Cannot resolve destination host"));
            }
            else
            {
                string target = baseUrl.TrimEnd('/') + new Uri(url).PathAndQuery;
                HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), target);
                if (uploadHandler?.data != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.data);
                    message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/octet-stream");
                }
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && message.Content != null) message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                    else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                task = Task.Run(() => Send(message));
            }
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        private static async Task<(long, byte[], string)> Send(HttpRequestMessage message)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(message))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    int code = (int)response.StatusCode;
                    return (code, body, code >= 200 && code < 300 ? null : "HTTP/1.1 " + code + " " + response.ReasonPhrase);
                }
            }
            catch (Exception)
            {
                return (0L, null, "Cannot connect to destination host");
            }
        }

        /// <summary>True once the request's task has finished (waited for, up to 10 s real time); its result is taken over here, on the engine's thread.</summary>
        public bool isDone
        {
            get
            {
                if (finished) return true;
                if (task == null || !task.Wait(TimeSpan.FromSeconds(10))) return false;
                finished = true;
                (_, byte[] body, error) = task.Result;
                if (downloadHandler != null) downloadHandler.data = body;
                return true;
            }
        }
    }
}

namespace UnityEngine
{
    public class WWW : YieldInstruction, IDisposable
    {
        private readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = new UnityWebRequest(url, "GET") { downloadHandler = new DownloadHandlerBuffer() };
            request.SendWebRequest();
        }

        internal override bool KeepWaiting => !request.isDone;

        public string error => request.isDone ? request.error : null;

        public string text => request.isDone ? request.downloadHandler.text : "";

        public void Dispose() => request.Dispose();
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Returns nothing, whereas Unity's CustomEvent returns an AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string customEventName)
        {
            EngineLoop.Log("Analytics: " + customEventName);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            EngineLoop.Log("Analytics: " + customEventName + string.Concat(eventData.Select(pair => " " + pair.Key + "=" + pair.Value)));
        }
    }
}
