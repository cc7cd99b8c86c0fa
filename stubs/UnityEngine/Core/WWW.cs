// Stand-in for Unity's WWW (UnityEngine): real HTTP (HttpClient) and file:// reads on a worker thread.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        byte[] data = new byte[0];
        string err;
        AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(() => Fetch(url));
        }

        /// <summary>
        /// Ignores version and keeps no cache, so each call downloads again, whereas Unity keeps a
        /// versioned cache of asset bundles.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

        // Awaits rather than blocks, so a pool thread is not held while the response comes.
        async Task Fetch(string url)
        {
            try
            {
                if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.IsFile) data = File.ReadAllBytes(uri.LocalPath);
                else
                {
                    using var response = await client.GetAsync(url);
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) err = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { err = (e.InnerException ?? e).Message; }
            done = true;
        }

        public string url { get; }
        public bool isDone => done;
        public float progress => done ? 1f : 0f;
        public string error => done ? err : null;
        public byte[] bytes => done ? data : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        public AssetBundle assetBundle => done && err == null ? bundle ??= AssetBundle.FromBytes(data, Path.GetFileName(url)) : null;
        public override bool keepWaiting => !done;
        public void Dispose() { }
    }
}
