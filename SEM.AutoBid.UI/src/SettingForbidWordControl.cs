/*
 * Settings page that edits a task's forbidden-keyword list and its related switches. Initialize
 * copies the current values from Task into the controls. Submit cleans the text box lines, stores
 * them through TaskBll and then copies the same values onto the Task object. Task must be set
 * before Initialize or Submit runs.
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
    public class SettingForbidWordControl : XtraUserControl, ISetting
    {
        public SettingForbidWordControl() { InitializeComponent(); }

        public SEMAccountData Account { get; set; }

        public AutoBidTask Task { get; set; }

        public string Text { get { return "禁止词设置"; } }

        #region ISetting Members

        public bool GetSubmitEnable() { return true; }

        /// <summary>
        /// The trimmed lines are saved to storage and kept on the in-memory task alike.
        /// </summary>
        public bool Submit()
        {
            List<string> pureValidateLines;
            if (!ValidateData(out pureValidateLines))
                return false;
            try
            {
                // Storage is written first, and Task is updated only after that call returns. If
                // it throws, Task keeps its old values and the page reports false.
                TaskBll.Instance.UpdateTaskForbidKeywords(Task.Id, pureValidateLines.ToArray(), checkBoxForbidWordsEnable.Checked, checkBoxShowForbidWords.Checked, checkBoxShowForbidWordsRank.Checked);
                Task.ForbidKeywords = pureValidateLines.ToArray();
                Task.IsForbidKeywordFilterEnabled = checkBoxForbidWordsEnable.Checked;
                Task.IsShowForbidKeyword = checkBoxShowForbidWords.Checked;
                Task.IsShowForbidKeywordRank = checkBoxShowForbidWordsRank.Checked;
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
        /// Trims each line and drops blank lines and lines that are exactly "[]". Every other line
        /// is kept in its trimmed form. Example: the lines "  [abc] ", "" and "[]" give the single
        /// entry "[abc]".
        /// </summary>
        bool ValidateData(out List<string> validateLines)
        {
            string[] lines = textBoxForbidWords.Lines;
            string message = null;
            validateLines = new List<string>();
            foreach (string item in lines)
            {
                string line = item.Trim();
                if (!string.IsNullOrEmpty(line))
                    if (line.StartsWith("[") && line.EndsWith("]") && line.Length == 2) continue;
                    else validateLines.Add(line);
            }
            if (message != null)
            {
                XtraMessageBox.Show(this, message, "验证失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
                validateLines = null;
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

        void InitializeData()
        {
            checkBoxForbidWordsEnable.Checked = Task.IsForbidKeywordFilterEnabled;
            // A null keyword list shows as an empty box.
            textBoxForbidWords.Lines = Task.ForbidKeywords ?? new string[] { };
            checkBoxShowForbidWords.Checked = Task.IsShowForbidKeyword;
            checkBoxShowForbidWordsRank.Checked = Task.IsShowForbidKeywordRank;
            // The apply-to-all box is hidden by the designer code and is reset to unchecked each
            // time the page loads.
            checkBoxApplyToAll.Checked = false;
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private PanelControl panelControl1;
        private Label label1;
        private CheckBox checkBoxForbidWordsEnable;
        private Label label2;
        private TextBox textBoxForbidWords;
        private CheckBox checkBoxShowForbidWords;
        private CheckBox checkBoxShowForbidWordsRank;
        private CheckBox checkBoxApplyToAll;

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
            this.checkBoxForbidWordsEnable = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxForbidWords = new System.Windows.Forms.TextBox();
            this.checkBoxShowForbidWords = new System.Windows.Forms.CheckBox();
            this.checkBoxShowForbidWordsRank = new System.Windows.Forms.CheckBox();
            this.checkBoxApplyToAll = new System.Windows.Forms.CheckBox();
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
            this.panelControl1.Size = new System.Drawing.Size(410, 27);
            this.panelControl1.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(2, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(406, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "禁止关键词";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // checkBoxForbidWordsEnable
            // 
            this.checkBoxForbidWordsEnable.AutoSize = true;
            this.checkBoxForbidWordsEnable.Location = new System.Drawing.Point(17, 43);
            this.checkBoxForbidWordsEnable.Name = "checkBoxForbidWordsEnable";
            this.checkBoxForbidWordsEnable.Size = new System.Drawing.Size(110, 18);
            this.checkBoxForbidWordsEnable.TabIndex = 3;
            this.checkBoxForbidWordsEnable.Text = "启用禁止词列表";
            this.checkBoxForbidWordsEnable.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(329, 14);
            this.label2.TabIndex = 4;
            this.label2.Text = "每行输入一个关键词，[隆鼻]表示包含隆鼻的关键词不会竞价";
            // 
            // textBoxForbidWords
            // 
            this.textBoxForbidWords.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxForbidWords.Location = new System.Drawing.Point(17, 97);
            this.textBoxForbidWords.Multiline = true;
            this.textBoxForbidWords.Name = "textBoxForbidWords";
            this.textBoxForbidWords.Size = new System.Drawing.Size(326, 179);
            this.textBoxForbidWords.TabIndex = 5;
            // 
            // checkBoxShowForbidWords
            // 
            this.checkBoxShowForbidWords.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxShowForbidWords.AutoSize = true;
            this.checkBoxShowForbidWords.Location = new System.Drawing.Point(17, 291);
            this.checkBoxShowForbidWords.Name = "checkBoxShowForbidWords";
            this.checkBoxShowForbidWords.Size = new System.Drawing.Size(86, 18);
            this.checkBoxShowForbidWords.TabIndex = 6;
            this.checkBoxShowForbidWords.Text = "显示禁止词";
            this.checkBoxShowForbidWords.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowForbidWordsRank
            // 
            this.checkBoxShowForbidWordsRank.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxShowForbidWordsRank.AutoSize = true;
            this.checkBoxShowForbidWordsRank.Location = new System.Drawing.Point(17, 315);
            this.checkBoxShowForbidWordsRank.Name = "checkBoxShowForbidWordsRank";
            this.checkBoxShowForbidWordsRank.Size = new System.Drawing.Size(110, 18);
            this.checkBoxShowForbidWordsRank.TabIndex = 7;
            this.checkBoxShowForbidWordsRank.Text = "竞价时获取排名";
            this.checkBoxShowForbidWordsRank.UseVisualStyleBackColor = true;
            // 
            // checkBoxApplyToAll
            // 
            this.checkBoxApplyToAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxApplyToAll.AutoSize = true;
            this.checkBoxApplyToAll.Location = new System.Drawing.Point(17, 339);
            this.checkBoxApplyToAll.Name = "checkBoxApplyToAll";
            this.checkBoxApplyToAll.Size = new System.Drawing.Size(170, 18);
            this.checkBoxApplyToAll.TabIndex = 8;
            this.checkBoxApplyToAll.Text = "禁止词列表应用于所有任务";
            this.checkBoxApplyToAll.UseVisualStyleBackColor = true;
            this.checkBoxApplyToAll.Visible = false;
            // 
            // SettingForbidWordControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxApplyToAll);
            this.Controls.Add(this.checkBoxShowForbidWordsRank);
            this.Controls.Add(this.checkBoxShowForbidWords);
            this.Controls.Add(this.textBoxForbidWords);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.checkBoxForbidWordsEnable);
            this.Controls.Add(this.panelControl1);
            this.Name = "SettingForbidWordControl";
            this.Size = new System.Drawing.Size(410, 376);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
