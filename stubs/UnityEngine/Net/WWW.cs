// Stand-in for Unity (UnityEngine): WWW, a real HTTP GET (or file:// read) on a background task through HttpClient, which honours http_proxy.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        byte[] data;
        string failure;
        volatile bool done;

        public WWW(string url)
        {
            Task.Run(() => Fetch(url));
        }

        public bool isDone { get { return done; } }
        public override bool keepWaiting { get { return !done; } }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(0, 0);
                LoadImageIntoTexture(tex);
                return tex;
            }
        }

        /// <summary>
        /// Unlike Unity, which decodes the image into the texture, this stub only sets the
        /// texture's size from a PNG or JPEG header and leaves the pixels undecoded. Data that
        /// matches neither format gives 8 by 8.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D tex)
        {
            int width, height;
            if (!ImageSize(bytes, out width, out height))
            {
                width = 8;
                height = 8;
            }
            tex.Reset(width, height);
        }

        public void Dispose()
        {
            cancel.Cancel();
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        async Task Fetch(string address)
        {
            try
            {
                Uri uri = new Uri(address);
                if (uri.IsFile)
                {
                    data = File.ReadAllBytes(uri.LocalPath);
                }
                else
                {
                    using (HttpResponseMessage response = await client.GetAsync(uri, cancel.Token))
                    {
                        data = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.GetBaseException().Message;
            }
            done = true;
        }

        static bool ImageSize(byte[] b, out int width, out int height)
        {
            width = height = 0;
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
                height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
                return true;
            }
            if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8) return false;
            int i = 2;
            while (i + 9 < b.Length && b[i] == 0xFF)
            {
                int marker = b[i + 1];
                int length = b[i + 2] << 8 | b[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = b[i + 5] << 8 | b[i + 6];
                    width = b[i + 7] << 8 | b[i + 8];
                    return true;
                }
                i += 2 + length;
            }
            return false;
        }
    }
}
