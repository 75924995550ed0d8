/*
 * Tests how AddingWordsForm matches rows of an imported table against locally stored plans, units
 * and keywords. Each test instance points DataAccessFactory at a fresh temp folder and deletes it
 * on Dispose, so stored material does not carry over between tests. The test stores two plans, one
 * unit each, and three keywords for account 1. It then clicks OK and checks which keyword IDs the
 * form picked.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SEM.Ajax.Supplier;
using SEM.Autobid.Common;
using SEM.AutoBid.UI.AutoBid;
using SEM.MaterialDataAccess;
using Xunit;

namespace SEM.AutoBid.Tests
{
    public class AddingWordsFormTests : IDisposable
    {
        /// <summary>
        /// The GUID suffix gives every test instance its own folder, so runs never share stored
        /// data.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "semdata_" + Guid.NewGuid().ToString("N"));

        public AddingWordsFormTests()
        {
            // xUnit creates a new instance per test, so the folder is set before the test body
            // asks for any data access object.
            DataAccessFactory.DataFolder = folder;
        }

        public void Dispose()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        [WindowFact]
        public void ImportedRowsPickTheKeywordsWhosePlanUnitAndNameMatch()
        {
            var sync = DataAccessFactory.GetISyncMaterialDal();
            sync.SavePlan(1, new[] { new PlanEntity { PlanId = 10, PlanName = "鲜花计划" }, new PlanEntity { PlanId = 20, PlanName = "节日促销" } });
            sync.SaveUnit(1, 10, new[] { new UnitEntity { UnitId = 100, UnitName = "玫瑰", PlanId = 10 } });
            sync.SaveUnit(1, 20, new[] { new UnitEntity { UnitId = 200, UnitName = "百合", PlanId = 20 } });
            sync.SaveKeywords(1, new[]
            {
                new KeywordEntity { KeywordId = 1000, Keyword = "鲜花速递", PlanId = 10, UnitId = 100 },
                new KeywordEntity { KeywordId = 1001, Keyword = "玫瑰花", PlanId = 10, UnitId = 100 },
                new KeywordEntity { KeywordId = 2000, Keyword = "百合花", PlanId = 20, UnitId = 200 }
            });

            var table = new DataTable();
            table.Columns.Add("计划名");
            table.Columns.Add("单元名");
            table.Columns.Add("关键词");
            table.Rows.Add("鲜花计划", "玫瑰", "玫瑰花");
            // Leading and trailing spaces are accepted: this row still has to find keyword 2000.
            table.Rows.Add(" 节日促销", "百合", "百合花 ");
            table.Rows.Add("鲜花计划", "百合", "百合花");   // 单元不符
            table.Rows.Add("鲜花计划", "玫瑰", "康乃馨");   // 没有这个词

            var account = new SEMAccountData { ID = 1, Name = "standin-user" };
            using (var form = new AddingWordsForm(account, table, "计划名", "单元名", "关键词"))
            {
                form.Show();
                ((SimpleButton)form.Controls.Find("simpleButtonOK", true)[0]).PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                // A row counts only when its plan, unit and keyword all match: 1001 from the first
                // row and 2000 from the padded row. Keyword 1000 is never listed, and the last two
                // rows find nothing.
                Assert.Equal(new long[] { 1001, 2000 }, form.WordsToAdd.Select(w => w.ID));
            }
        }
    }
}
