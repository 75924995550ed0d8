using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SEM.Autobid.Common;
using SEM.Autobid.Common.Cookie;
using SEM.AutoBid.Business;
using SEM.Common;

namespace SEM.AutoBid.UI
{
    /// <summary>
    /// 主窗口
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// 最近一次同步数据窗口同步完成的账户Id，交给 AutoBidControl.RefreshAfterSyncing 刷新（账户树接入后）
        /// </summary>
        private List<long> syncedIds = new List<long>();

        public MainForm()
        {
            Text = "SEM 自动竞价";
            ClientSize = new Size(1200, 760);
            StartPosition = FormStartPosition.CenterScreen;
            var toolStrip = new ToolStrip();
            toolStrip.Items.Add("添加账户", null, delegate { AddAccount(); });
            toolStrip.Items.Add("同步数据", null, delegate { ShowSyncData(); });
            Controls.Add(toolStrip);
        }

        // 还没有账户树，当前账户取第一个已保存的账户
        private SEMAccountData CurrentAccount
        {
            get { return AccountCacheManager.ValidAccounts.FirstOrDefault(); }
        }

        private void AddAccount()
        {
            var cookieInfo = new BaiduAccountCookie { Account = new SEMAccountData() };
            if (!CookieManager.ManualLogin(cookieInfo, this))
                return;
            string error = null;
            AsyncRunner.Run(this, "add account", "正在读取账户信息...", () => error = SaveNewAccount(cookieInfo.Account), false);
            if (error != null)
                XtraMessageBox.Show(this, error, "添加账户失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// 通过API读取新账户的余额、消费、域名和推广地域后保存；读取失败时不保存，返回错误信息
        /// </summary>
        public static string SaveNewAccount(SEMAccountData account)
        {
            try
            {
                // SyncAccountData 读不到账户信息时抛出异常，读到后才写入账户（DAL 的 Update 对未保存的账户是新增）
                TaskBll.Instance.SyncAccountData(account);
            }
            catch (Exception ex)
            {
                LogHandlerService.DefaultLogger.WriteLog(ex);
                return ex.Message;
            }
            LocalDataBLL.Default.SaveBaiduTuiguangUser(account);
            return null;
        }

        private void ShowSyncData()
        {
            var accounts = AccountCacheManager.ValidAccounts;
            if (!accounts.Any())
            {
                XtraMessageBox.Show(this, "请先添加账户。", "同步数据", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            var tasks = accounts.SelectMany(a => TaskBll.Instance.GetAllTasks(a.ID)).ToList();
            using (var form = new SyncDataForm(CurrentAccount, tasks))
            {
                form.ShowDialog(this);
                syncedIds = form.SyncedIds;
            }
        }
    }
}
