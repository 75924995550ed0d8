/*
 * Checks that Helper.ExtractAndUpdateCookie merges a comma-joined Set-Cookie header into an
 * existing cookie dictionary, with new values overwriting old ones.
 */
using System.Collections.Generic;
using SEM.CrawlerComm;
using Xunit;

namespace SEM.AutoBid.Tests
{
    public class CookieHelperTests
    {
        [Fact]
        public void SetCookieHeaderIsMergedWithoutExceptedKeysAndValues()
        {
            var cookies = new Dictionary<string, string> { { "BAIDUID", "old" }, { "SAMPLING", "1" }, { "LOGOUT", "x" } };
            var header = "BAIDUID=new; path=/; domain=.baidu.com,__cas__st__3=abc; expires=Thu, 01-Jan-2037 00:00:01 GMT; HttpOnly,LOGOUT=deleted; Path=/";

            var merged = Helper.ExtractAndUpdateCookie(cookies, new[] { "domain", "path", "expires" }, new[] { "deleted" }, header);

            // BAIDUID takes its new value, path, domain and expires add no keys, the comma inside
            // the expires date adds no stray key, and LOGOUT is dropped because its new value is
            // the excepted "deleted".
            Assert.Equal(new Dictionary<string, string> { { "BAIDUID", "new" }, { "SAMPLING", "1" }, { "__cas__st__3", "abc" } }, merged);
        }
    }
}
