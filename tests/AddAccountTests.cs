using System.Linq;
using SEM.Autobid.Common;
using SEM.AutoBid.Business;
using SEM.AutoBid.UI;
using Xunit;

namespace SEM.AutoBid.Tests
{
    public class AddAccountTests : IClassFixture<StandIn>
    {
        public AddAccountTests(StandIn standIn)
        {
        }

        [Fact]
        public void NewAccountIsSavedWithItsApiDataAndNotSavedWhenTheApiRefusesIt()
        {
            var account = new SEMAccountData { ID = 10003, Name = "sms-user", Password = "Passw0rd", Token = "wrong" };
            Assert.Equal("用户名或密码错误", MainForm.SaveNewAccount(account));
            Assert.Empty(LocalDataBLL.Default.GetAllBaiduTuiguangUser());

            account.Token = "T-10003";
            Assert.Null(MainForm.SaveNewAccount(account));
            var saved = LocalDataBLL.Default.GetAllBaiduTuiguangUser().Single();
            Assert.Equal(new object[] { 10003L, "sms-user", 300.0, 12.0, "www.cake-express.com", 2 },
                new object[] { saved.ID, saved.Name, saved.AccountBalance, saved.AccountCost, saved.AccountDomains.Single(), saved.RegionTarget.Length });
        }
    }
}
