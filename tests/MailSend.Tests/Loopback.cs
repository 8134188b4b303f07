using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace MailSend.Tests
{
    // Loopback servers for the tests: a port, a page of fixed bytes, and the validation-server stand-in.
    static class Loopback
    {
        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // Serves body at the URL handed to use, for as many requests as it makes.
        public static void Serve(byte[] body, string contentType, Action<string> use)
        {
            string url = "http://127.0.0.1:" + FreePort() + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            var thread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext c = listener.GetContext();
                        c.Response.ContentType = contentType;
                        c.Response.ContentLength64 = body.Length;
                        c.Response.OutputStream.Write(body, 0, body.Length);
                        c.Response.Close();
                    }
                }
                catch (Exception) { }   // the listener was stopped
            }) { IsBackground = true };
            thread.Start();
            try { use(url + "page.txt"); }
            finally { listener.Close(); }
        }
    }

    // The validation-server stand-in (stubs/validate-server.py) on a free port, version 2.5.
    public sealed class ValidateServer : IDisposable
    {
        public readonly int Port = Loopback.FreePort();
        readonly Process process;

        public ValidateServer()
        {
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "validate-server.py");
            process = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" " + Port + " 2.5") { UseShellExecute = false });
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", Port)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new InvalidOperationException("validate-server.py did not start");
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}
