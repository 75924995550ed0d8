// Stand-in for the Baidu ad platform (web sign-in, Fengchao ajax service, SEM API, promotion-live
// preview, rank API and the crawler-settings server), which cannot be had here. One small HTTP
// server on 127.0.0.1 over seed.json; paths carry the original host names, e.g.
// http://127.0.0.1:18080/cas.baidu.com/?action=login.
// Usage: BaiduStandIn.exe [port] [seed file]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;

namespace BaiduStandIn
{
    public static class Program
    {
        public static string Base;
        public static Store Store;
        public static readonly object Lock = new object();

        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 18080;
            var seed = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json");
            Store = Store.Load(seed);
            Base = "http://127.0.0.1:" + port;

            var listener = new HttpListener();
            listener.Prefixes.Add(Base + "/");
            listener.Start();
            Console.WriteLine("Baidu stand-in listening on " + Base);
            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(new Exchange(context)));
            }
        }

        private static void Handle(Exchange ex)
        {
            try
            {
                // Every request is answered under this one lock, one at a time, unlike the real
                // platform, which serves requests concurrently.
                lock (Lock)
                {
                    if (!SignIn.Handle(ex) && !Fengchao.Handle(ex) && !SemApi.Handle(ex) && !CrawlerSettings.Handle(ex))
                        ex.Send(404, "text/plain", "not found");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                ex.Send(500, "text/plain", e.Message);
            }
        }
    }

    /// <summary>
    /// One request and its answer.
    /// </summary>
    public class Exchange
    {
        private readonly HttpListenerContext _context;

        /// <summary>Path after the leading slash, e.g. "cas.baidu.com/".</summary>
        public readonly string Path;
        public readonly NameValueCollection Query;
        public readonly NameValueCollection Form;
        public readonly string Body;
        public readonly Dictionary<string, string> Cookies = new Dictionary<string, string>();

        public Exchange(HttpListenerContext context)
        {
            _context = context;
            Path = context.Request.Url.AbsolutePath.TrimStart('/');
            Query = HttpUtility.ParseQueryString(context.Request.Url.Query);
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                Body = reader.ReadToEnd();
            Form = HttpUtility.ParseQueryString(Body);
            foreach (var pair in (context.Request.Headers["Cookie"] ?? string.Empty).Split(';'))
            {
                var index = pair.IndexOf('=');
                if (index > 0)
                    Cookies[pair.Substring(0, index).Trim()] = pair.Substring(index + 1).Trim();
            }
        }

        public bool IsPost { get { return _context.Request.HttpMethod == "POST"; } }

        public string Cookie(string name)
        {
            string value;
            return Cookies.TryGetValue(name, out value) ? value : null;
        }

        public void SetCookie(string name, string value)
        {
            _context.Response.AppendHeader("Set-Cookie", name + "=" + value + "; path=/");
        }

        public void Redirect(string url)
        {
            _context.Response.AppendHeader("Location", url);
            Send(302, "text/html; charset=utf-8", string.Empty);
        }

        public void Html(string html)
        {
            Send(200, "text/html; charset=utf-8", html);
        }

        /// <summary>
        /// JSON with non-ASCII characters escaped as \uXXXX, as the platform sends it.
        /// </summary>
        public void Json(object value)
        {
            Send(200, "application/json; charset=utf-8", JsonConvert.SerializeObject(value,
                new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii }));
        }

        public void Send(int status, string contentType, string text)
        {
            Send(status, contentType, Encoding.UTF8.GetBytes(text));
        }

        public void Send(int status, string contentType, byte[] data)
        {
            var response = _context.Response;
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }
    }
}
