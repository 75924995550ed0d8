/*
 * Exercises LocalDataBLL.Default over the files under DataAccessFactory.DataFolder. Accounts go
 * through save, sign-in update, domain update and delete. Plan, unit and keyword material seeded
 * through the sync DAL is read back by id lists, search text and per-unit counts. Price and
 * property updates are checked, and a system config is round-tripped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SEM.Ajax.Supplier;
using SEM.Autobid.Common;
using SEM.AutoBid.Business;
using SEM.Common;
using SEM.MaterialDataAccess;
using Xunit;

namespace SEM.AutoBid.Tests
{
    /// <summary>
    /// Each test points the data folder at its own temp folder; the tests of this class run one
    /// after another, so the shared setting is not raced.
    /// </summary>
    public class LocalDataTests : IDisposable
    {
        /// <summary>
        /// Format N gives the GUID without dashes; Dispose checks that the folder exists because
        /// only a write creates it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "semdata_" + Guid.NewGuid().ToString("N"));

        public LocalDataTests()
        {
            // This is set before any LocalDataBLL call, so every read and write in the test lands
            // under folder.
            DataAccessFactory.DataFolder = folder;
        }

        public void Dispose()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        [Fact]
        public void AccountIsSavedReadBackGetsItsDomainsAndIsDeleted()
        {
            var bll = LocalDataBLL.Default;
            // The AccountDomains stored here are checked again after the sign-in update.
            Assert.True(bll.SaveBaiduTuiguangUser(new SEMAccountData { ID = 7, Name = "user", Password = "pw", Token = "tk", AccountDomains = new[] { "a.com" } }));
            Assert.True(File.Exists(Path.Combine(folder, "accounts.json")));

            // A plain SEMAccount updates the sign-in fields and keeps the stored account data.
            bll.UpdateBaiduTuiguangUser(new SEMAccount { ID = 7, Name = "user", Password = "new", Token = "tk" });
            // Single also shows that the update replaced the account with ID 7 and did not add a
            // second one.
            var account = bll.GetAllBaiduTuiguangUser().Single();
            Assert.Equal("new", account.Password);
            Assert.Equal(new[] { "a.com" }, account.AccountDomains);

            account.UserSettingDomain = new[] { "b.com" };
            account.IsSpecifiedDomains = true;
            // This stores the user-set domains and the IsSpecifiedDomains flag, which the reread
            // confirms.
            bll.UpdateAccountDomain(account);
            account = bll.GetAllBaiduTuiguangUser().Single();
            Assert.Equal(new[] { "b.com" }, account.UserSettingDomain);
            Assert.True(account.IsSpecifiedDomains);

            bll.DeleteBaiduTuiguangUser(new[] { account });
            Assert.Empty(bll.GetAllBaiduTuiguangUser());
        }

        /// <summary>
        /// Seeds account 1 with two plans of one unit each and three keywords; only plan 10 gets an
        /// MPriceFactor.
        /// </summary>
        private static void SeedMaterial()
        {
            var sync = DataAccessFactory.GetISyncMaterialDal();
            sync.SavePlan(1, new[] { new PlanEntity { PlanId = 10, PlanName = "鲜花计划", MPriceFactor = 1.5f }, new PlanEntity { PlanId = 20, PlanName = "蛋糕计划" } });
            sync.SaveUnit(1, 10, new[] { new UnitEntity { UnitId = 100, UnitName = "玫瑰", PlanId = 10 } });
            sync.SaveUnit(1, 20, new[] { new UnitEntity { UnitId = 200, UnitName = "生日", PlanId = 20 } });
            sync.SaveKeywords(1, new[]
            {
                new KeywordEntity { KeywordId = 1000, Keyword = "红玫瑰", PlanId = 10, UnitId = 100, Price = 1f },
                new KeywordEntity { KeywordId = 1001, Keyword = "白玫瑰", PlanId = 10, UnitId = 100, Price = 2f },
                new KeywordEntity { KeywordId = 2000, Keyword = "生日蛋糕", PlanId = 20, UnitId = 200, Price = 3f }
            });
        }

        [Fact]
        public void MaterialIsReadBackByPlanUnitKeywordIdsAndSearchText()
        {
            SeedMaterial();
            var bll = LocalDataBLL.Default;

            Assert.Equal(new long[] { 10, 20 }, bll.GetAllPlan(1).Select(p => p.ID));
            Assert.Equal(new long[] { 100, 200 }, bll.GetAllUnit(1).Select(u => u.ID));
            // Given a plan list, the keywords of plan 10 come back; given a unit list, those of
            // unit 200.
            Assert.Equal(new long[] { 1000, 1001 }, bll.GetKeywordByCondition(1, new List<long> { 10 }, null).Select(w => w.ID));
            Assert.Equal(new long[] { 2000 }, bll.GetKeywordByCondition(1, null, new List<long> { 200 }).Select(w => w.ID));
            // The two-argument overload filters by keyword ids, here across both plans.
            Assert.Equal(new long[] { 1001, 2000 }, bll.GetKeywordByCondition(1, new List<long> { 1001, 2000 }).Select(w => w.ID));
            // Null plan and unit lists apply no filter, so all three keywords come back.
            Assert.Equal(3, bll.GetKeywordByCondition(1, null, null).Count);
            // A keyword is returned when it contains any of the terms: 1000 contains 红 and 2000
            // contains 蛋糕.
            Assert.Equal(new long[] { 1000, 2000 }, bll.GetKeywordsForSearch(1, null, new[] { "红", "蛋糕" }).Select(w => w.ID));
            // Plan, unit and keyword text must all be contained: 1000 shares 1001's plan and unit
            // but has no 白, and 2000 is in another plan.
            Assert.Equal(new long[] { 1001 }, bll.GetKeywordsForSearchByPUW(1, null, "鲜花", "玫瑰", "白").Select(w => w.ID));
            // Counts keywords per unit id: two in unit 100 and one in unit 200.
            Assert.Equal(new Dictionary<long, int> { { 100, 2 }, { 200, 1 } }, bll.GetUnitKeywordCount(1));

            // Keywords carry their plan's name and mobile factor and their unit's name.
            var word = bll.GetAllKeyword(1).First();
            Assert.Equal("鲜花计划", word.PlanName);
            Assert.Equal("玫瑰", word.UnitName);
            // The factor comes from plan 10's PlanEntity, since the KeywordEntity rows carry none.
            Assert.Equal(1.5f, word.MPriceFactor);
        }

        [Fact]
        public void PriceAndPropertyUpdatesChangeWhatIsReadBack()
        {
            SeedMaterial();
            var bll = LocalDataBLL.Default;

            // Only keyword 1000 is in the price map, so 1001 keeps its seeded 2.
            Assert.True(bll.UpdateKeywordPrice(1, new Dictionary<long, float> { { 1000, 4.5f } }));
            // The property is named by the enum's text and set to true on keywords 1001 and 2000.
            Assert.True(bll.UpdateKeywordBaseProperty(1, WordProperty.Pause.ToString(), new long[] { 1001, 2000 }, true));
            // The factor is set on plan 20, and keyword 2000 then reports it.
            bll.UpdatePlanBaseProperty(1, PlanProperty.MPriceFactor.ToString(), new long[] { 20 }, 0.8f);

            var words = bll.GetAllKeyword(1).ToDictionary(w => w.ID);
            Assert.Equal(4.5f, words[1000].Price);
            Assert.Equal(2f, words[1001].Price);
            Assert.Equal(new[] { false, true, true }, new[] { words[1000].Pause, words[1001].Pause, words[2000].Pause });
            Assert.Equal(0.8f, words[2000].MPriceFactor);
        }

        [Fact]
        public void SystemConfigIsReadBackAsTheSavedType()
        {
            var bll = LocalDataBLL.Default;
            Assert.Null(bll.GetSystemConfig(ConfigType.CrawlerConfig));

            bll.SaveSystemConfig(ConfigType.CrawlerConfig, new Dictionary<string, int> { { "Version", 3 } });

            // The cast succeeds only if the config comes back as the same dictionary type it was
            // saved as.
            var config = (Dictionary<string, int>)bll.GetSystemConfig(ConfigType.CrawlerConfig);
            Assert.Equal(3, config["Version"]);
        }
    }
}
