// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking): a real HTTP GET through HttpClient, run in
// the background so that frames go on while the caller polls isDone.
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient();
        readonly string url;
        long received, length, status;
        Task fetch;

        public DownloadHandler downloadHandler = new DownloadHandler();

        UnityWebRequest(string url)
        {
            this.url = url;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public void Send()
        {
            fetch = Task.Run(Fetch);
        }

        public bool isDone
        {
            get { return fetch != null && fetch.IsCompleted; }
        }

        // The request failed to reach the server or its answer broke off.
        public bool isNetworkError
        {
            get { return isDone && fetch.IsFaulted; }
        }

        public bool isHttpError
        {
            get { return status >= 400; }
        }

        // Drops the downloaded bytes.
        public void Dispose()
        {
            downloadHandler = null;
        }

        // The bytes read over the length that the server gave.
        public float downloadProgress
        {
            get { return length > 0 ? (float)received / length : 0; }
        }

        async Task Fetch()
        {
            using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
            using (Stream body = await response.Content.ReadAsStreamAsync())
            {
                status = (long)response.StatusCode;
                length = response.Content.Headers.ContentLength ?? 0;
                MemoryStream data = new MemoryStream();
                byte[] buffer = new byte[65536];
                int read;
                while ((read = await body.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    data.Write(buffer, 0, read);
                    received += read;
                }
                downloadHandler.data = data.ToArray();
            }
        }
    }

    public class DownloadHandler
    {
        public byte[] data;
    }
}
