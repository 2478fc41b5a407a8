using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace WelneNia.Tests
{
    /// <summary>
    /// What the tests of API_Manager need: a loopback backend and the setting that points at it.
    /// </summary>
    internal static class Loopback
    {
        /// <summary>
        /// A loopback server on a free port that answers every request with one reply and keeps the
        /// last request it saw.
        /// </summary>
        internal sealed class Loopback_Server : IDisposable
        {
            private readonly HttpListener Listener = new HttpListener();
            public readonly string Base_URL;
            public string Path, Authorization, Body;

            public Loopback_Server(int status, string reply)
            {
                Base_URL = "http://127.0.0.1:" + Free_Port() + "/data_model/";
                Listener.Prefixes.Add(Base_URL);
                Listener.Start();
                Task.Run(async () =>
                {
                    while (Listener.IsListening)
                    {
                        HttpListenerContext context;
                        try { context = await Listener.GetContextAsync(); } catch { return; }
                        Path = context.Request.Url.AbsolutePath;
                        Authorization = context.Request.Headers["Authorization"];
                        using (var reader = new StreamReader(context.Request.InputStream)) Body = reader.ReadToEnd();
                        byte[] bytes = Encoding.UTF8.GetBytes(reply);
                        context.Response.StatusCode = status;
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                });
                Settings["API_Base_URL"] = Base_URL;
            }

            public void Dispose() => Listener.Close();
        }

        internal static ApplicationSettingsBase Settings =>
            (ApplicationSettingsBase)typeof(API_Manager).Assembly.GetType("WelneNia.Properties.Settings").GetProperty("Default").GetValue(null);

        internal static int Free_Port()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
