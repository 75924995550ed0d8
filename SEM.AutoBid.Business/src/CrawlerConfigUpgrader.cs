/*
 * Fetches crawler settings as JSON over HTTP GET and returns them as a string map only when the
 * served version differs from the caller's. Callers go through the single shared Instance.
 * GetCrawlerConfig takes the URL from ConfigUrl, gets the body text from HttpGet, then checks the
 * status field, extracts the settings object and compares its CrawlerConfigVersion. A null result
 * means either a non-zero status or an unchanged version, and the caller cannot tell which.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using System.Net;
using System.IO;
using Newtonsoft.Json;

namespace SEM.AutoBid.Business
{
    public class CrawlerConfigUpgrader
    {
        private const string DefaultConfigUrl = "http://app.crawler-config.example/autobid/crawler/config";

        /// <summary>
        /// 配置地址：App.config 的 CrawlerConfigUrl 设置了就用它，否则用内置地址
        /// </summary>
        public static string ConfigUrl = ConfigurationManager.AppSettings["CrawlerConfigUrl"] ?? DefaultConfigUrl;

        private static readonly CrawlerConfigUpgrader DefalutInstance = new CrawlerConfigUpgrader();

        public static CrawlerConfigUpgrader Instance { get { return DefalutInstance; } }

        private CrawlerConfigUpgrader()
        {
        }

        /// <summary>
        /// 获取爬虫配置
        /// </summary>
        /// <param name="currentVersion"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetCrawlerConfig(int currentVersion)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            Dictionary<string, string> configs = new Dictionary<string, string>();

            try
            {
                // ConfigUrl is a public static field that is read on every call, so a value
                // assigned to it later is used by the next fetch.
                string webRes = HttpGet(ConfigUrl);

                JObject jsonObj = JObject.Parse(webRes);
                string status = jsonObj["status"].ToString();

                if (status != "0")
                {
                    return null;
                }

                JToken configArr = jsonObj["config"];

                // Takes the first element of the config array, gathers the "default" values of
                // that element's children and keeps the first one. An empty array or a missing
                // entry makes ToList()[0] throw, and that exception reaches the caller.
                string configStr = configArr.Children().ToList()[0].Children()["default"].ToList()[0].ToString();

                configs = JsonConvert.DeserializeObject<Dictionary<string, string>>(configStr);

                // A missing CrawlerConfigVersion key or a non-integer value throws here instead of
                // returning null.
                int newVersion = int.Parse(configs["CrawlerConfigVersion"]);

                if (newVersion == currentVersion)
                {
                    return null;
                }
                else
                {
                    foreach (var pair in configs)
                    {
                        // Each real line break becomes the two characters backslash and n. For
                        // example, the three characters a, newline, b become the four characters
                        // a, backslash, n, b.
                        result.Add(pair.Key, pair.Value.Replace("\n", @"\n"));
                    }

                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private string HttpGet(string url)
        {
            try
            {
                //创建请求对象
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                request.ContentType = "text/html;charset=UTF-8";

                //获取响应
                var response = (HttpWebResponse)request.GetResponse();
                var resStream = response.GetResponseStream();


                //解析响应
                var reader = new StreamReader(resStream, Encoding.GetEncoding("utf-8"));

                string content;
                // The finally block closes the reader, the stream and the response even when
                // ReadToEnd fails. A failing GetResponse, such as a WebException for an HTTP error
                // status, happens before this block is reached.
                try
                {
                    content = reader.ReadToEnd();
                }
                finally
                {
                    //释放链接资源
                    reader.Close();
                    resStream.Close();
                    response.Close();
                }

                return content;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

}
