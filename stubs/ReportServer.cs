// Stand-in for the maker's crash-report server, which the error report dialog's Send posts to:
// it listens on 127.0.0.1, takes the form's post (url-encoded fields, the body in code page
// 1252), keeps each report it receives as one file in the folder it is given and answers with a
// plain-text receipt computed from what it received.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace IxreLix.Host
{
    public class ReportServer : IDisposable
    {
        static readonly Encoding Cp1252 = Encoding.GetEncoding(1252);
        readonly HttpListener listener = new HttpListener();
        readonly string folder;
        int count;

        /// <summary>
        /// The address to post to.
        /// </summary>
        public readonly string Url;

        /// <summary>
        /// Starts listening on a free port of 127.0.0.1, keeping the reports in the folder.
        /// </summary>
        public ReportServer(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
            count = Directory.GetFiles(folder).Length;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            var thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                int status = 200;
                string reply;
                var request = context.Request;
                if (request.HttpMethod != "POST")
                {
                    status = 405;
                    reply = "Only POST is accepted.";
                }
                else if (request.ContentType == null || !request.ContentType.StartsWith("application/x-www-form-urlencoded"))
                {
                    status = 415;
                    reply = "Only url-encoded form fields are accepted.";
                }
                else
                    reply = Keep(request);
                var bytes = Cp1252.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/plain; charset=windows-1252";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Writes the request's fields, decoded, to a new file (one "name: value" block each) and
        /// returns the receipt.
        /// </summary>
        string Keep(HttpListenerRequest request)
        {
            var body = new MemoryStream();
            request.InputStream.CopyTo(body);
            // The fields are percent-escaped as the form's url-encoding writes them (UTF-8 bytes);
            // the body carrying them is code page 1252.
            var fields = Cp1252.GetString(body.ToArray()).Split('&');
            var text = new StringBuilder();
            foreach (var field in fields)
            {
                var pair = field.Split(new[] { '=' }, 2);
                text.Append(Unescape(pair[0]) + ": " + (pair.Length > 1 ? Unescape(pair[1]) : "") + "\r\n\r\n");
            }
            var name = "report-" + Interlocked.Increment(ref count) + ".txt";
            File.WriteAllText(Path.Combine(folder, name), text.ToString(), Encoding.UTF8);
            string digest;
            using (var sha = SHA1.Create())
                digest = BitConverter.ToString(sha.ComputeHash(body.ToArray()), 0, 4).Replace("-", "");
            Console.WriteLine("report server: kept " + name);
            return "Received " + fields.Length + " fields, " + body.Length + " bytes (SHA-1 " + digest + "), kept as " + name + ".";
        }

        static string Unescape(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
