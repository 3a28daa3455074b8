// Stand-in for the update server, a host that these machines lack. It answers
// GET /{type}/{region}/{id} with the matching entry of its XML file, or 404.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace UpdateServer
{
    public static class Program
    {
        /// <summary>
        /// Arguments: the updates file and a prefix on 127.0.0.1, e.g. http://127.0.0.1:5180/.
        /// </summary>
        public static void Main(string[] args)
        {
            Start(args[0], args[1]);
            Console.WriteLine("update server stand-in listening on " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string updatesFile, string prefix)
        {
            var updates = XDocument.Load(updatesFile).Root;
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    Answer(updates, await listener.GetContextAsync());
                }
            });
            return listener;
        }

        private static void Answer(XElement updates, HttpListenerContext context)
        {
            var parts = context.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            var entry = parts.Length != 3 ? null : updates.Elements(parts[0])
                .FirstOrDefault(e => (string)e.Attribute("Region") == parts[1] && (string)e.Attribute("Id") == parts[2]);
            if (entry == null)
            {
                context.Response.StatusCode = 404;
            }
            else
            {
                var body = Encoding.UTF8.GetBytes(entry.ToString());
                context.Response.ContentType = "application/xml";
                context.Response.OutputStream.Write(body, 0, body.Length);
            }

            context.Response.Close();
        }
    }
}
