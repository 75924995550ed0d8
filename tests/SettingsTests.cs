/*
 * Checks that the website settings panel initializes for an account with no domains, showing the
 * main-domain label with nothing after its colon.
 */
using System.Windows.Forms;
using SEM.Autobid.Common;
using SEM.Autobid.Common.TaskModel;
using SEM.AutoBid.UI;
using Xunit;

namespace SEM.AutoBid.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Runs on the message-pumping window thread, since it builds controls.
        /// </summary>
        [WindowFact]
        public void DomainPanelOpensForAnAccountWithoutDomains()
        {
            using (var panel = new SettingWebsiteControl { Account = new SEMAccountData { ID = 1, Name = "user" }, Task = new AutoBidTask() })
            {
                panel.Initialize();
                Assert.Equal("当前主域名：", ((Label)panel.Controls.Find("labelMainDomain", true)[0]).Text);
            }
        }
    }
}
