// Stand-in for the game's web site: a plain HTTP/1.1 server on 127.0.0.1 that is also the client's HTTP proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class PageRequest
    {
        public string Method;
        public string Path;
        public Dictionary<string, string> Query = new Dictionary<string, string>();
        public Dictionary<string, string> Form = new Dictionary<string, string>();

        public string Get(string name)
        {
            string value;
            if (Form.TryGetValue(name, out value)) return value;
            if (Query.TryGetValue(name, out value)) return value;
            return null;
        }

        public bool Has(string name)
        {
            return Get(name) != null;
        }

        public int GetInt(string name, int otherwise)
        {
            int value;
            return int.TryParse(Get(name), out value) ? value : otherwise;
        }
    }

    public class PageReply
    {
        public int Status = 200;
        public string ContentType = "text/plain; charset=utf-8";
        public byte[] Body = new byte[0];

        public static PageReply Text(string text)
        {
            return new PageReply { Body = Encoding.UTF8.GetBytes(text) };
        }

        public static PageReply Error(int status, string text)
        {
            return new PageReply { Status = status, Body = Encoding.UTF8.GetBytes(text) };
        }
    }

    public class WebServer
    {
        public int Port;
        public Dictionary<string, Func<PageRequest, PageReply>> Routes = new Dictionary<string, Func<PageRequest, PageReply>>(StringComparer.OrdinalIgnoreCase);
        readonly object gate;
        TcpListener listener;

        public WebServer(int port, object gate)
        {
            Port = port;
            this.gate = gate;
        }

        public void Start()
        {
            listener = new TcpListener(System.Net.IPAddress.Loopback, Port);
            listener.Start();
            Port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            Thread accept = new Thread(AcceptLoop) { IsBackground = true, Name = "web accept" };
            accept.Start();
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                ThreadPool.QueueUserWorkItem(delegate { Serve(client); });
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    client.ReceiveTimeout = 10000;
                    NetworkStream stream = client.GetStream();
                    PageRequest request = Read(stream);
                    if (request == null) return;
                    PageReply reply = Answer(request);
                    string head = "HTTP/1.1 " + reply.Status + " " + Reason(reply.Status) + "\r\nContent-Type: " + reply.ContentType +
                        "\r\nContent-Length: " + reply.Body.Length + "\r\nConnection: close\r\n\r\n";
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    if (request.Method != "HEAD") stream.Write(reply.Body, 0, reply.Body.Length);
                    stream.Flush();
                }
                catch (IOException) { }
                catch (SocketException) { }
            }
        }

        public PageReply Answer(PageRequest request)
        {
            if (request.Method != "GET" && request.Method != "POST" && request.Method != "HEAD")
                return PageReply.Error(405, "Method not allowed");
            Func<PageRequest, PageReply> handler;
            if (!Routes.TryGetValue(request.Path, out handler))
                return PageReply.Error(404, "Not found: " + request.Path);
            try
            {
                lock (gate) return handler(request);
            }
            catch (Exception e)
            {
                Console.WriteLine("web: " + request.Path + ": " + e);
                return PageReply.Error(500, "Server error");
            }
        }

        static PageRequest Read(Stream stream)
        {
            MemoryStream headBytes = new MemoryStream();
            int last4 = 0;
            while (last4 != 0x0D0A0D0A)
            {
                int b = stream.ReadByte();
                if (b < 0) return null;
                headBytes.WriteByte((byte)b);
                last4 = (last4 << 8) | b;
                if (headBytes.Length > 65536) return null;
            }
            string[] lines = Encoding.UTF8.GetString(headBytes.ToArray()).Split(new string[] { "\r\n" }, StringSplitOptions.None);
            string[] first = lines[0].Split(' ');
            if (first.Length < 3) return null;
            PageRequest request = new PageRequest { Method = first[0].ToUpperInvariant() };
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0) headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
            }
            string target = first[1];
            int scheme = target.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
            {
                int slash = target.IndexOf('/', scheme + 3);
                target = slash < 0 ? "/" : target.Substring(slash);
            }
            int mark = target.IndexOf('?');
            string path = mark < 0 ? target : target.Substring(0, mark);
            while (path.Contains("//")) path = path.Replace("//", "/");
            request.Path = Uri.UnescapeDataString(path);
            if (mark >= 0) ParseForm(target.Substring(mark + 1), request.Query);
            string length;
            if (headers.TryGetValue("Content-Length", out length))
            {
                byte[] body = new byte[int.Parse(length)];
                int got = 0;
                while (got < body.Length)
                {
                    int n = stream.Read(body, got, body.Length - got);
                    if (n <= 0) return null;
                    got += n;
                }
                string type;
                headers.TryGetValue("Content-Type", out type);
                if (type != null && type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
                    ParseForm(Encoding.UTF8.GetString(body), request.Form);
            }
            return request;
        }

        public static void ParseForm(string text, Dictionary<string, string> into)
        {
            foreach (string part in text.Split('&'))
            {
                if (part == string.Empty) continue;
                int eq = part.IndexOf('=');
                string name = eq < 0 ? part : part.Substring(0, eq);
                string value = eq < 0 ? string.Empty : part.Substring(eq + 1);
                into[Unescape(name)] = Unescape(value);
            }
        }

        static string Unescape(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }

        static string Reason(int status)
        {
            switch (status)
            {
                case 200: return "OK";
                case 400: return "Bad Request";
                case 404: return "Not Found";
                case 405: return "Method Not Allowed";
                case 503: return "Service Unavailable";
                default: return "Error";
            }
        }
    }
}
