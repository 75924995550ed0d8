/*
 * Builds one tab page per ISetting for the given account and task, and initializes each page
 * before it is shown. OK runs Submit, which saves the enabled pages in list order; Cancel and Esc
 * close the dialog without saving.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SEM.Autobid.Common;
using SEM.Autobid.Common.TaskModel;

namespace SEM.AutoBid.UI
{
    /// <summary>
    /// 设置窗口：当前账户和任务的禁止词、域名设置，每页一个 ISetting；确定时逐页保存
    /// </summary>
    public class SettingForm : XtraForm
    {
        /// <summary>
        /// The list order is the tab order, so settings[i] sits on tab i, which lets Submit select
        /// the page that failed.
        /// </summary>
        private readonly List<ISetting> settings = new List<ISetting> { new SettingForbidWordControl(), new SettingWebsiteControl() };
        private readonly TabControl tabControl = new TabControl { Dock = DockStyle.Fill };

        public SettingForm(SEMAccountData account, AutoBidTask task)
        {
            Text = string.Format("设置 - {0}", task.Name);
            ClientSize = new Size(430, 480);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            foreach (var setting in settings)
            {
                setting.Account = account;
                setting.Task = task;
                setting.Initialize();
                var page = new TabPage(setting.Text);
                // Each ISetting here must also be a Control, or the cast throws.
                page.Controls.Add((Control)setting);
                tabControl.TabPages.Add(page);
            }
            // The OK button has no DialogResult, so the dialog closes only when Submit sets one.
            var buttonOK = new SimpleButton { Text = "确定", Location = new Point(250, 8), Size = new Size(75, 25) };
            var buttonCancel = new SimpleButton { Text = "取消", Location = new Point(340, 8), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            buttonOK.Click += delegate { Submit(); };
            var panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            panelButtons.Controls.Add(buttonOK);
            panelButtons.Controls.Add(buttonCancel);
            Controls.Add(tabControl);
            Controls.Add(panelButtons);
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// 有一页保存失败时停在那一页，不关闭窗口
        /// </summary>
        private void Submit()
        {
            for (int i = 0; i < settings.Count; i++)
            {
                // Pages whose GetSubmitEnable returns false are skipped; pages saved before a
                // failing one stay saved.
                if (settings[i].GetSubmitEnable() && !settings[i].Submit())
                {
                    tabControl.SelectedIndex = i;
                    return;
                }
            }
            // Setting DialogResult closes the modal dialog, and MainForm then refreshes banned
            // words.
            DialogResult = DialogResult.OK;
        }
    }
}
