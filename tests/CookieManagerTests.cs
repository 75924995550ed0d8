/*
 * Checks that CookieManager.EnsureCookie asks LoginHandler only once while a session lasts, asks
 * again after the StandIn pages log that session out, and returns false when the handler declines.
 */
using System.Net;
using SEM.Autobid.Common;
using SEM.Autobid.Common.Cookie;
using Xunit;

namespace SEM.AutoBid.Tests
{
    /// <summary>
    /// IClassFixture gives every test of this class the same StandIn instance.
    /// </summary>
    public class CookieManagerTests : IClassFixture<StandIn>
    {
        private readonly StandIn standIn;

        public CookieManagerTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void EnsureCookieHoldsWhileTheSessionLastsAndFailsWhenNoSignInIsPossible()
        {
            var account = new SEMAccountData { ID = 10001, Name = "standin-user", Password = "Passw0rd", Token = "T-10001" };
            string signedIn = standIn.SignIn("standin-user");
            var asked = 0;
            // Stands for the user signing in through the login dialog; null means it is cancelled.
            CookieManager.LoginHandler = (info, owner) =>
            {
                asked++;
                info.Cookie = signedIn;
                return signedIn != null;
            };
            try
            {
                Assert.True(CookieManager.EnsureCookie(account));
                // The second call works with the cookie from the first, so the handler count stays
                // at one.
                Assert.True(CookieManager.EnsureCookie(account));
                Assert.Equal(1, asked);

                using (var client = new WebClient())
                {
                    client.Headers.Add(HttpRequestHeader.Cookie, signedIn);
                    // Logging the session out at the StandIn pages makes the held cookie stop
                    // working, so the next EnsureCookie must ask again.
                    client.DownloadString(standIn.Base + "/cas.baidu.com/?action=logout");
                }
                signedIn = null;
                Assert.False(CookieManager.EnsureCookie(account));
                Assert.Equal(2, asked);
            }
            finally
            {
                // LoginHandler is static, so clearing it keeps this handler from reaching other
                // tests.
                CookieManager.LoginHandler = null;
            }
        }
    }
}
