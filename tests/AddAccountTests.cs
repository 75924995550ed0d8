/*
 * Tests adding an account from the main form and the security-question step of the web login
 * helper. The first test shows that SaveNewAccount returns an error message and stores nothing
 * when the token is refused. It also shows that SaveNewAccount returns null once the account is
 * stored with balance, cost, domain and regions taken from the API. The second test points the
 * verify address at the StandIn fixture and requires the check to end, as failed, within ten
 * seconds.
 */
using System.Linq;
using System.Threading.Tasks;
using SEM.Autobid.Common;
using SEM.AutoBid.Business;
using SEM.AutoBid.UI;
using SEM.CrawlerComm;
using SEM.WebAutoLogin;
using Xunit;

namespace SEM.AutoBid.Tests
{
    public class AddAccountTests : IClassFixture<StandIn>
    {
        private readonly StandIn standIn;

        public AddAccountTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void NewAccountIsSavedWithItsApiDataAndNotSavedWhenTheApiRefusesIt()
        {
            var account = new SEMAccountData { ID = 10003, Name = "sms-user", Password = "Passw0rd", Token = "wrong" };
            // With the refused token the return value is the error text and the local store stays
            // empty, so nothing is saved before the API accepts the account.
            Assert.Equal("用户名或密码错误", MainForm.SaveNewAccount(account));
            Assert.Empty(LocalDataBLL.Default.GetAllBaiduTuiguangUser());

            account.Token = "T-10003";
            // A null return means success. The stored record then carries what the API reported
            // for this token: balance 300, cost 12, one domain and two regions.
            Assert.Null(MainForm.SaveNewAccount(account));
            var saved = LocalDataBLL.Default.GetAllBaiduTuiguangUser().Single();
            Assert.Equal(new object[] { 10003L, "sms-user", 300.0, 12.0, "www.cake-express.com", 2 },
                new object[] { saved.ID, saved.Name, saved.AccountBalance, saved.AccountCost, saved.AccountDomains.Single(), saved.RegionTarget.Length });
        }

        [Fact]
        public async Task SecurityAnswerReplyWithoutStatusOrRedirectEndsTheCheckAsFailed()
        {
            var verifyUrl = CrawlerConfig.BaiduTuiguangAutoLoginQuestionVerifyUrl;
            // A page that answers with neither a status nor a redirect, asked at a verify address.
            CrawlerConfig.BaiduTuiguangAutoLoginQuestionVerifyUrl = standIn.Base + "/tuiguang.baidu.com/main.html?quesverify/verify";
            try
            {
                var helper = new BaiduTuiguangLoginHelper();
                var check = Task.Run(() => helper.CheckPasswordProtection("1", "北京"));
                // Racing the check against a 10-second delay turns a hang into an assertion
                // failure instead of a blocked test run.
                Assert.Same(check, await Task.WhenAny(check, Task.Delay(10000)));
                Assert.False(await check);
                Assert.Equal(WebLoginStatus.PasswordProtectionValidationFails, helper.LoginResult);
            }
            finally
            {
                // The verify address is a static setting, so it is restored in finally even when
                // an assertion throws.
                CrawlerConfig.BaiduTuiguangAutoLoginQuestionVerifyUrl = verifyUrl;
            }
        }
    }
}
