using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using SEM.API.Service;
using SEM.AutoBid.Business;
using SEM.CrawlerComm;
using SEM.MaterialDataAccess;
using SEM.WebAutoLogin;
using Xunit;

// The tests share static settings (data folder, crawler settings, API address), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SEM.AutoBid.Tests
{
    /// <summary>
    /// Starts the Baidu stand-in on a free port with a fresh copy of its seed, points the program's
    /// settings at it and at a temp data folder, and applies its crawler settings as the program
    /// does at start.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly Process process;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "standin_" + Guid.NewGuid().ToString("N"));
        public readonly string Base;

        public StandIn()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Base = "http://127.0.0.1:" + port;

            Directory.CreateDirectory(folder);
            var seed = Path.Combine(folder, "seed.json");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json"), seed);
            process = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BaiduStandIn.exe"), port, seed))
            { UseShellExecute = false, RedirectStandardOutput = true });
            process.StandardOutput.ReadLine();

            DataAccessFactory.DataFolder = Path.Combine(folder, "data");
            BaiduTuiguangApiService.ApiUrl = Base + "/api.baidu.com/json/sms/service";
            CrawlerConfigUpgrader.ConfigUrl = Base + "/autobid/crawler/config";
            CrawlerConfig.CrawlerConfigVersion = "1";
            SEM.AutoBid.UI.Program.UpgradeCrawlerConfig();
        }

        /// <summary>
        /// What the stand-in's sign-in session (the helper's cookie) shows the user: captcha text and SMS code.
        /// </summary>
        public string Secret(BaiduTuiguangLoginHelper helper, string name)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers.Add(HttpRequestHeader.Cookie, helper.GetCookie());
                return (string)JObject.Parse(client.DownloadString(Base + "/standin/secrets"))[name];
            }
        }

        /// <summary>
        /// Signs in an account (answering the security question of the seed) and returns its cookie.
        /// </summary>
        public string SignIn(string userName)
        {
            var helper = new BaiduTuiguangLoginHelper();
            helper.GetCode();
            Assert.True(helper.BaiduLogin(userName, "Passw0rd", Secret(helper, "captcha")));
            if (helper.LoginResult == WebLoginStatus.RequestPasswordProtection)
                Assert.True(helper.CheckPasswordProtection(helper.QuestionList[0].Key, "北京"));
            return helper.GetCookie();
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            Directory.Delete(folder, true);
        }
    }
}
