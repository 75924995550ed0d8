/*
 * A dialog built entirely in code that walks BaiduTuiguangLoginHelper through a multi-step login.
 * A captcha is fetched when the form loads, and the first OK posts the name, password and code.
 * The helper's LoginResult then either ends the login or reveals the security-question or SMS
 * panel, and the next OK submits that step. On LoginSuccess the cookie is kept and the dialog
 * closes with OK. ShowLogin is the entry point: it moves to the owner's UI thread, shows the form,
 * and writes password, token, name, id and cookie back to the account.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SEM.Autobid.Common;
using SEM.Autobid.Common.Cookie;
using SEM.AutoBid.Business;
using SEM.Common;
using SEM.CrawlerComm;
using SEM.WebAutoLogin;

namespace SEM.AutoBid.UI
{
    /// <summary>
    /// 登录百度推广账户：验证码、密码，按需回答密保问题或填写短信验证码
    /// </summary>
    public class BaiduLoginForm : XtraForm
    {
        /// <summary>
        /// One helper holds the login session across all steps; it is disposed in OnFormClosed.
        /// </summary>
        private readonly BaiduTuiguangLoginHelper helper = new BaiduTuiguangLoginHelper();
        private readonly TextBox textBoxName = new TextBox { Location = new Point(90, 12), Width = 200 };
        private readonly TextBox textBoxPassword = new TextBox { Location = new Point(90, 40), Width = 200, PasswordChar = '*' };
        private readonly TextBox textBoxToken = new TextBox { Location = new Point(90, 68), Width = 200 };
        private readonly TextBox textBoxCode = new TextBox { Location = new Point(90, 100), Width = 90 };
        private readonly PictureBox pictureBoxCode = new PictureBox { Location = new Point(190, 96), Size = new Size(100, 32), Cursor = Cursors.Hand };
        /// <summary>
        /// The question panel and the SMS panel occupy the same rectangle below the captcha row;
        /// both start hidden.
        /// </summary>
        private readonly Panel panelQuestion = new Panel { Location = new Point(0, 134), Size = new Size(302, 64), Visible = false };
        /// <summary>
        /// Items are KeyValuePair&lt;string, string&gt;: the Value is displayed, while the Key is
        /// what buttonOK_Click submits.
        /// </summary>
        private readonly ComboBox comboBoxQuestion = new ComboBox { Location = new Point(90, 6), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Value" };
        private readonly TextBox textBoxAnswer = new TextBox { Location = new Point(90, 34), Width = 200 };
        private readonly Panel panelSms = new Panel { Location = new Point(0, 134), Size = new Size(302, 64), Visible = false };
        private readonly TextBox textBoxPhone = new TextBox { Location = new Point(90, 6), Width = 130 };
        private readonly SimpleButton buttonSend = new SimpleButton { Location = new Point(226, 4), Size = new Size(64, 24), Text = "发送" };
        private readonly TextBox textBoxSmsCode = new TextBox { Location = new Point(90, 34), Width = 200 };
        private readonly SimpleButton buttonOK = new SimpleButton { Location = new Point(134, 204), Size = new Size(75, 25), Text = "登录" };
        /// <summary>
        /// Its DialogResult closes the modal dialog as Cancel without any handler.
        /// </summary>
        private readonly SimpleButton buttonCancel = new SimpleButton { Location = new Point(215, 204), Size = new Size(75, 25), Text = "取消", DialogResult = DialogResult.Cancel };

        /// <summary>
        /// 登录成功后的cookie
        /// </summary>
        public string Cookie { get; private set; }

        /// <summary>
        /// 为 account 登录；已有账户的用户名不能修改
        /// </summary>
        public BaiduLoginForm(SEMAccountData account)
        {
            Text = "登录百度推广账户";
            ClientSize = new Size(302, 240);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            AddRow(this, "用户名：", 15, textBoxName);
            AddRow(this, "密码：", 43, textBoxPassword);
            AddRow(this, "API Token：", 71, textBoxToken);
            AddRow(this, "验证码：", 103, textBoxCode, pictureBoxCode);
            AddRow(panelQuestion, "密保问题：", 9, comboBoxQuestion);
            AddRow(panelQuestion, "答案：", 37, textBoxAnswer);
            AddRow(panelSms, "手机号：", 9, textBoxPhone, buttonSend);
            AddRow(panelSms, "短信验证码：", 37, textBoxSmsCode);
            Controls.AddRange(new Control[] { panelQuestion, panelSms, buttonOK, buttonCancel });
            textBoxName.Text = account.Name;
            // An empty name marks a new account; the field stays editable then, and ShowLogin
            // relies on the same test.
            textBoxName.ReadOnly = !string.IsNullOrEmpty(account.Name);
            textBoxPassword.Text = account.Password;
            textBoxToken.Text = account.Token;
            pictureBoxCode.Click += delegate { RefreshCode(); };
            buttonSend.Click += buttonSend_Click;
            buttonOK.Click += buttonOK_Click;
        }

        private static void AddRow(Control parent, string caption, int y, params Control[] controls)
        {
            parent.Controls.Add(new Label { Text = caption, Location = new Point(8, y), AutoSize = true });
            parent.Controls.AddRange(controls);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The captcha is fetched as the form appears, before the first OK.
            RefreshCode();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            helper.Dispose();
        }

        /// <summary>
        /// 取新验证码，这会开始新的登录会话
        /// </summary>
        private void RefreshCode()
        {
            pictureBoxCode.Image = helper.GetCode();
            textBoxCode.Text = string.Empty;
            // A null image means the fetch failed; ShowError reports helper.Error if the helper
            // set one.
            if (pictureBoxCode.Image == null)
                ShowError();
        }

        private bool Run(Func<bool> step)
        {
            // Stays false unless the step itself returns true.
            var success = false;
            AsyncRunner.Run(this, "baidu login", "正在登录...", () => success = step(), false);
            return success;
        }

        private void ShowError()
        {
            XtraMessageBox.Show(this, helper.Error != null ? helper.Error.Message : "登录失败", "登录失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            long phone;
            // A phone number that does not parse as a long is ignored with no message.
            if (!long.TryParse(textBoxPhone.Text.Trim(), out phone))
                return;
            if (Run(() => helper.GetMobileVCode(phone)))
                XtraMessageBox.Show(this, "验证码已发送", "登录", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                ShowError();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            bool success;
            if (panelQuestion.Visible)
            {
                // Sends the selected question's Key together with the trimmed answer.
                var question = (KeyValuePair<string, string>)comboBoxQuestion.SelectedItem;
                success = Run(() => helper.CheckPasswordProtection(question.Key, textBoxAnswer.Text.Trim()));
            }
            else if (panelSms.Visible)
            {
                success = Run(() => helper.PostAndValidateMobileVCode(textBoxSmsCode.Text.Trim()));
            }
            else
            {
                // Name and code are trimmed but the password is not; all three are read into
                // locals before Run.
                string name = textBoxName.Text.Trim(), password = textBoxPassword.Text, code = textBoxCode.Text.Trim();
                success = Run(() => helper.BaiduLogin(name, password, code));
                if (!success)
                {
                    ShowError();
                    // A failed first step clears the code box and loads a new captcha.
                    RefreshCode();
                    return;
                }
            }
            // A failed question or SMS step shows the error but leaves the panels and captcha as
            // they are.
            if (!success)
            {
                ShowError();
                return;
            }

            // Any result not listed here leaves the form open with no message; the binding case
            // also only warns and keeps the form open.
            switch (helper.LoginResult)
            {
                case WebLoginStatus.RequestPasswordProtection:
                    comboBoxQuestion.DataSource = helper.QuestionList;
                    ShowStep(panelQuestion);
                    break;
                case WebLoginStatus.RequestMobileProtection:
                    ShowStep(panelSms);
                    break;
                case WebLoginStatus.RequestBindingMobileProtection:
                    XtraMessageBox.Show(this, "该账户需要先在百度推广网站绑定手机后才能登录。", "登录", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case WebLoginStatus.LoginSuccess:
                    Cookie = helper.GetCookie();
                    // Setting DialogResult closes the modal dialog; ShowLogin then reads Cookie.
                    DialogResult = DialogResult.OK;
                    break;
            }
        }

        // 用户名、密码和验证码已通过，只显示这一步要填的项
        private void ShowStep(Panel panel)
        {
            // The first-step inputs are locked once they have passed.
            textBoxName.Enabled = textBoxPassword.Enabled = textBoxCode.Enabled = pictureBoxCode.Enabled = false;
            panel.Visible = true;
        }

        /// <summary>
        /// CookieManager.LoginHandler：可在任何线程调用，窗口在 owner 的界面线程显示。
        /// 登录成功时写入 cookie 和账户的密码、Token；已保存的账户密码或Token有改动时一并保存。
        /// </summary>
        public static bool ShowLogin(BaiduAccountCookie cookieInfo, IWin32Window owner)
        {
            var control = owner as Control;
            // When called off the owner's thread, the method re-invokes itself synchronously there
            // and returns that result; an owner that is not a Control is used from the calling
            // thread.
            if (control != null && control.InvokeRequired)
                return (bool)control.Invoke(new Func<bool>(() => ShowLogin(cookieInfo, owner)));

            var account = cookieInfo.Account;
            using (var form = new BaiduLoginForm(account))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;
                // Must be read before the fields below overwrite the account.
                var isNew = string.IsNullOrEmpty(account.Name);
                // The password is compared untrimmed and the token trimmed, the same way they are
                // stored below.
                var changed = account.Password != form.textBoxPassword.Text || account.Token != form.textBoxToken.Text.Trim();
                account.Password = form.textBoxPassword.Text;
                account.Token = form.textBoxToken.Text.Trim();
                if (isNew)
                {
                    // A new account takes its name from the form, and on the next line its ID is
                    // parsed from the cookie.
                    account.Name = form.textBoxName.Text.Trim();
                    // 新账户的Id是百度的用户Id
                    account.ID = long.Parse(Helper.CookieValue(form.Cookie, CrawlerConfig.PromotionLiveRegexUserIdPattern));
                }
                else if (changed)
                {
                    // Only an existing account whose password or token changed is persisted here;
                    // a new account is not saved by this method.
                    LocalDataBLL.Default.UpdateBaiduTuiguangUser(account);
                }
                // The cookie is stored for both new and existing accounts.
                cookieInfo.Cookie = form.Cookie;
                return true;
            }
        }
    }
}
