/*
 * Settings page for the ad domains an account is matched against. Initialize shows the account
 * name, the account's own domains and the domains the user entered. Submit checks the entries
 * against the "match only these" switch, writes them onto the Account object and saves that object
 * through LocalDataBLL. Account must be set before either method runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SEM.Autobid.Common;
using SEM.Autobid.Common.TaskModel;
using SEM.AutoBid.Business;
using SEM.Common;

namespace SEM.AutoBid.UI
{
    public class SettingWebsiteControl : XtraUserControl, ISetting
    {
        public SettingWebsiteControl() { InitializeComponent(); }

        public SEMAccountData Account { get; set; }

        public AutoBidTask Task { get; set; }

        public string Text { get { return "域名设置"; } }

        #region ISetting Members

        public bool GetSubmitEnable() { return true; }

        public bool Submit()
        {
            List<string> pureValidateLines;
            if (!ValidateData(out pureValidateLines))
                return false;
            try
            {
                // Account is changed before the save call. If saving throws, the in-memory Account
                // already holds the new domains and flag while the page reports false.
                Account.UserSettingDomain = pureValidateLines.ToArray();
                Account.IsSpecifiedDomains = checkBoxAssignDomainOnly.Checked;
                LocalDataBLL.Default.UpdateAccountDomain(Account);
            }
            catch (Exception exp)
            {
                LogHandlerService.DefaultLogger.WriteLog(exp);
                XtraMessageBox.Show(this, exp.Message, "保存失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps each line that is not blank after trimming, but keeps it untrimmed, so " a.com "
        /// is stored with its spaces. With "match only" checked, at least one line is required.
        /// With it unchecked, the account's own domain list must be non-empty instead.
        /// </summary>
        bool ValidateData(out List<string> domians)
        {
            string message = null;
            domians = textBoxAssignDomains.Lines.Where(t => !string.IsNullOrEmpty(t.Trim())).ToList();
            if (checkBoxAssignDomainOnly.Checked && (domians.Count == 0))
            {
                message = "指定域名不能为空，请填入有效的域名。";
            }
            else if (!checkBoxAssignDomainOnly.Checked)
            {
                if (Account.AccountDomains == null || Account.AccountDomains.Length == 0)
                {
                    message = "该账户没有有效的域名，请指定域名或同步账户。";
                }
            }

            if (message != null)
            {
                XtraMessageBox.Show(this, message, "验证失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        #endregion


        #region ISetting Members


        public void Initialize()
        {
            InitializeControl();
            InitializeData();
        }

        void InitializeControl()
        {
        }

        /// <summary>
        /// A null account domain list shows as no main domain, and a null user domain list as an
        /// empty box.
        /// </summary>
        void InitializeData()
        {
            labelAccount.Text = string.Format("当前账户：{0}", Account.Name);
            labelMainDomain.Text = string.Format("当前主域名：{0}", string.Join(",", Account.AccountDomains ?? new string[] { }));
            textBoxAssignDomains.Text = string.Join(Environment.NewLine, Account.UserSettingDomain ?? new string[] { });
            checkBoxAssignDomainOnly.Checked = Account.IsSpecifiedDomains;
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private PanelControl panelControl1;
        private Label label1;
        private Label labelAccount;
        private Label labelMainDomain;
        private TextBox textBoxAssignDomains;
        private Label label4;
        private CheckBox checkBoxAssignDomainOnly;

        /// <summary>
        /// Designer components are released only on an explicit Dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.label1 = new System.Windows.Forms.Label();
            this.labelAccount = new System.Windows.Forms.Label();
            this.labelMainDomain = new System.Windows.Forms.Label();
            this.textBoxAssignDomains = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxAssignDomainOnly = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.label1);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(401, 27);
            this.panelControl1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(2, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(397, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "广告域名匹配";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelAccount
            // 
            this.labelAccount.AutoSize = true;
            this.labelAccount.Location = new System.Drawing.Point(26, 37);
            this.labelAccount.Name = "labelAccount";
            this.labelAccount.Size = new System.Drawing.Size(67, 14);
            this.labelAccount.TabIndex = 2;
            this.labelAccount.Text = "当前账户：";
            // 
            // labelMainDomain
            // 
            this.labelMainDomain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMainDomain.Location = new System.Drawing.Point(26, 61);
            this.labelMainDomain.Name = "labelMainDomain";
            this.labelMainDomain.Size = new System.Drawing.Size(360, 54);
            this.labelMainDomain.TabIndex = 3;
            this.labelMainDomain.Text = "当前主域名：";
            // 
            // textBoxAssignDomains
            // 
            this.textBoxAssignDomains.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxAssignDomains.Location = new System.Drawing.Point(29, 138);
            this.textBoxAssignDomains.Multiline = true;
            this.textBoxAssignDomains.Name = "textBoxAssignDomains";
            this.textBoxAssignDomains.Size = new System.Drawing.Size(266, 217);
            this.textBoxAssignDomains.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(26, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(83, 14);
            this.label4.TabIndex = 5;
            this.label4.Text = "使用指定域名:";
            // 
            // checkBoxAssignDomainOnly
            // 
            this.checkBoxAssignDomainOnly.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxAssignDomainOnly.AutoSize = true;
            this.checkBoxAssignDomainOnly.Location = new System.Drawing.Point(29, 361);
            this.checkBoxAssignDomainOnly.Name = "checkBoxAssignDomainOnly";
            this.checkBoxAssignDomainOnly.Size = new System.Drawing.Size(134, 18);
            this.checkBoxAssignDomainOnly.TabIndex = 6;
            this.checkBoxAssignDomainOnly.Text = "仅匹配以上指定域名";
            this.checkBoxAssignDomainOnly.UseVisualStyleBackColor = true;
            // 
            // SettingWebsiteControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxAssignDomainOnly);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxAssignDomains);
            this.Controls.Add(this.labelMainDomain);
            this.Controls.Add(this.labelAccount);
            this.Controls.Add(this.panelControl1);
            this.Name = "SettingWebsiteControl";
            this.Size = new System.Drawing.Size(401, 393);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
