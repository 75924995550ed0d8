/*
 * Starts the application. It updates the crawler configuration before the main form exists, routes
 * re-login requests to a login window, and delays closing until background operations finish.
 */
using System;
using System.Windows.Forms;
using SEM.Autobid.Common.Cookie;
using SEM.AutoBid.Business;
using SEM.Common;
using SEM.CrawlerComm;

namespace SEM.AutoBid.UI
{
    public static class Program
    {
        /// <summary>
        /// 应用程序的主入口点
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Runs before MainForm is built, because its constructor already starts scheduled
            // tasks that may use the configuration.
            UpgradeCrawlerConfig();
            var mainForm = new MainForm();
            // 账户需要重新登录时弹出登录窗口，没有指定 owner 时以主窗口为 owner
            CookieManager.LoginHandler = (cookieInfo, owner) => BaiduLoginForm.ShowLogin(cookieInfo, owner ?? mainForm);
            // 关闭时还有操作在执行（如取消竞价后保存数据）：先隐藏主窗口，操作都完成后再关闭，程序才退出
            mainForm.FormClosing += (s, e) =>
            {
                if (!e.Cancel && AsyncRunner.IsRunning)
                {
                    e.Cancel = true;
                    mainForm.Hide();
                    // When all operations finish, Close runs again; with AsyncRunner no longer
                    // running, the handler lets the close go through and Application.Run returns.
                    AsyncRunner.AllCompleted += mainForm.Close;
                }
            };
            Application.Run(mainForm);
        }

        /// <summary>
        /// 从配置服务器取新版本的爬虫配置，按字段名写入CrawlerConfig；取不到时沿用当前配置
        /// </summary>
        public static void UpgradeCrawlerConfig()
        {
            try
            {
                // A non-numeric version string makes int.Parse throw, which is logged and leaves
                // the configuration as it was.
                var configs = CrawlerConfigUpgrader.Instance.GetCrawlerConfig(int.Parse(CrawlerConfig.CrawlerConfigVersion));
                if (configs == null)
                    return;
                foreach (var pair in configs)
                {
                    // GetField matches a public field by exact name, and SetValue with a null
                    // target needs it to be static; unknown keys are skipped. A value that fails
                    // conversion stops the loop, but fields set before it keep their new values.
                    var field = typeof(CrawlerConfig).GetField(pair.Key);
                    if (field != null)
                        field.SetValue(null, Convert.ChangeType(pair.Value, field.FieldType));
                }
            }
            catch (Exception ex)
            {
                LogHandlerService.DefaultLogger.WriteLog(ex);
            }
        }
    }
}
