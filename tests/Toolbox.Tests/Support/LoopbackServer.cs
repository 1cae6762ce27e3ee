using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Toolbox.Tests
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1 that the tests start themselves: it serves the bytes put
    /// under a path (GET and HEAD, with Content-Length and Last-Modified) and records each request.
    /// </summary>
    internal sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, byte[]> files = new ConcurrentDictionary<string, byte[]>();
        public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
        public DateTime LastModified = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        public readonly int Port;

        public LoopbackServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url(string path) => "http://127.0.0.1:" + Port + "/" + path.TrimStart('/');

        /// <summary>How many times the bytes under the path were fetched (GET requests).</summary>
        public int Gets(string path) => Requests.Count(request => request == "GET /" + path.TrimStart('/'));

        /// <summary>An address on this machine where no server answers: that of a server that has stopped.</summary>
        public static string UrlOfAStoppedServer(string path)
        {
            using (var server = new LoopbackServer())
            {
                return server.Url(path);
            }
        }

        /// <summary>
        /// Listens on port 80 of this machine (where the code looks for a connection) until disposed.
        /// Other test runs on this machine take the port for a while too: it waits for it.
        /// </summary>
        public static IDisposable ListenOnPort80()
        {
            var listener = new TcpListener(IPAddress.Loopback, 80);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            for (int tries = 0; ; tries++)
            {
                try
                {
                    listener.Start();
                    return new Stop(listener.Stop);
                }
                catch (SocketException) when (tries < 100)
                {
                    Thread.Sleep(200);
                }
            }
        }

        private sealed class Stop : IDisposable
        {
            private readonly Action stop;

            public Stop(Action stop)
            {
                this.stop = stop;
            }

            public void Dispose() => stop();
        }

        public void Put(string path, byte[] content) => files["/" + path.TrimStart('/')] = content;

        public void Put(string path, string content) => Put(path, Encoding.UTF8.GetBytes(content));

        private readonly ConcurrentDictionary<string, string> types = new ConcurrentDictionary<string, string>();

        /// <summary>Serves the text under the path with that content type.</summary>
        public void Put(string path, string content, string contentType)
        {
            Put(path, content);
            types["/" + path.TrimStart('/')] = contentType;
        }

        private static LoopbackServer answering;

        /// <summary>
        /// While this server lives, it answers what the program asks of an address that the code
        /// names in plain text (such as https://update.example/): the address is registered in this
        /// process as a WebRequest prefix whose requests come here, on the same path. Once no
        /// server answers, they go to a port where nothing listens.
        /// </summary>
        public void Answer(string address)
        {
            answering = this;
            WebRequest.RegisterPrefix(address, new Forward());
        }

        private sealed class Forward : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
                LoopbackServer server = answering;
                return WebRequest.Create((server != null ? "http://127.0.0.1:" + server.Port : "http://127.0.0.1:9") + uri.PathAndQuery);
            }
        }

        private readonly ConcurrentDictionary<string, bool> truncated = new ConcurrentDictionary<string, bool>();

        /// <summary>
        /// Serves the bytes as a download cut short: the announced length is twice theirs, and the
        /// connection is cut after them.
        /// </summary>
        public void PutTruncated(string path, byte[] content)
        {
            Put(path, content);
            truncated["/" + path.TrimStart('/')] = true;
        }

        /// <summary>A zip archive made of the given entries (name → text).</summary>
        public static byte[] Zip(IDictionary<string, string> entries)
        {
            using (var stream = new MemoryStream())
            {
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    foreach (var entry in entries)
                    {
                        using (var writer = new StreamWriter(archive.CreateEntry(entry.Key).Open()))
                        {
                            writer.Write(entry.Value);
                        }
                    }
                }
                return stream.ToArray();
            }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string path = context.Request.Url.AbsolutePath;
                Requests.Enqueue(context.Request.HttpMethod + " " + path);
                try
                {
                    byte[] body;
                    if (files.TryGetValue(path, out body))
                    {
                        bool cut = truncated.ContainsKey(path) && context.Request.HttpMethod != "HEAD";
                        context.Response.ContentLength64 = cut ? 2 * body.Length : body.Length;
                        string type;
                        if (types.TryGetValue(path, out type))
                        {
                            context.Response.ContentType = type;
                        }
                        context.Response.Headers["Last-Modified"] = LastModified.ToString("R");
                        if (context.Request.HttpMethod != "HEAD")
                        {
                            context.Response.OutputStream.Write(body, 0, body.Length);
                        }
                        if (cut)
                        {
                            context.Response.OutputStream.Flush();
                            context.Response.Abort();
                            continue;
                        }
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        public void Dispose()
        {
            if (answering == this)
            {
                answering = null;
            }
            try
            {
                listener.Stop();
                listener.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
