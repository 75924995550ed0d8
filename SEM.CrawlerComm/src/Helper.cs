using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace SEM.CrawlerComm
{
    /// <summary>
    /// 登录与爬虫共用的帮助方法
    /// </summary>
    public static class Helper
    {
        private static readonly Regex RegexEncodedNonAscii = new Regex(@"\\u(?<Value>[a-fA-F0-9]{4})");

        /// <summary>
        /// 把Set-Cookie头中的值合并到cookie字典，例外的Key不取，值为例外值的cookie从字典中去掉
        /// </summary>
        public static Dictionary<string, string> ExtractAndUpdateCookie(Dictionary<string, string> cookies, IEnumerable<string> exceptedKeys, IEnumerable<string> exceptedValues, string setCookieHeader)
        {
            // A null dictionary is replaced with a new one, and an empty header returns the
            // dictionary as given. Otherwise the passed dictionary itself is changed and returned.
            if (cookies == null)
                cookies = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(setCookieHeader))
                return cookies;

            foreach (Match match in new Regex(CrawlerConfig.HelperCookieRegexPattern).Matches(setCookieHeader))
            {
                var key = match.Groups["Key"].Value.Trim();
                var value = match.Groups["Value"].Value.Trim();
                // Keys and excepted entries are compared trimmed and case-insensitively. A matched
                // pair whose value is in exceptedValues removes any stored cookie with that key.
                if (key.Length == 0 || exceptedKeys.Any(k => string.Equals(k.Trim(), key, StringComparison.OrdinalIgnoreCase)))
                    continue;
                if (exceptedValues.Any(v => string.Equals(v.Trim(), value, StringComparison.OrdinalIgnoreCase)))
                    cookies.Remove(key);
                else
                    cookies[key] = value;
            }
            return cookies;
        }

        /// <summary>
        /// cookie中按表达式（如PromotionLiveRegexUserIdPattern）取出的value，没有时为空串
        /// </summary>
        public static string CookieValue(string cookie, string pattern)
        {
            // The pattern must define a group named value. No match yields an empty string, and a
            // null cookie is treated as empty.
            return new Regex(pattern).Match(cookie ?? string.Empty).Groups["value"].Value;
        }

        /// <summary>
        /// 以UTF-8 POST正文，返回UTF-8读出的响应内容
        /// </summary>
        public static string PostText(HttpWebRequest request, string contentType, string body)
        {
            request.Method = "POST";
            request.ContentType = contentType;
            var data = Encoding.UTF8.GetBytes(body);
            // Method and content type are set before the request stream is opened, because
            // HttpWebRequest headers cannot change once the body is being written.
            using (var stream = request.GetRequestStream())
                stream.Write(data, 0, data.Length);
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// 把服务器JSON中的\uXXXX转义还原为字符
        /// </summary>
        public static string DecodeEncodedNonAsciiCharacters(this string value)
        {
            return RegexEncodedNonAscii.Replace(value, m => ((char)int.Parse(m.Groups["Value"].Value, NumberStyles.HexNumber)).ToString());
        }
    }
}
