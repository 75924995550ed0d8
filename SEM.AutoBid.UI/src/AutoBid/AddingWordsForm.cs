/*
 * Both modes fill listViewWords through ShowWords, which keeps each SEMWordData in its item's Tag;
 * OK reads the checked items' Tags back into WordsToAdd, and Cancel closes through the button's
 * DialogResult. The import constructor chains to the first one, so the whole form is built before
 * it hides the search panel and changes the title.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SEM.Autobid.Common;
using SEM.AutoBid.Business;

namespace SEM.AutoBid.UI.AutoBid
{
    /// <summary>
    /// 选择要加入任务的关键词：在账户已同步的关键词中搜索，或列出导入表格中按计划、单元、关键词名匹配到的词；
    /// 勾选的词在点确定时放入 WordsToAdd。
    /// </summary>
    public class AddingWordsForm : XtraForm
    {
        private readonly SEMAccountData account;

        private Panel panelSearch;
        private Panel panelBottom;
        private Label label1;
        private Label label2;
        private Label label3;
        private TextBox textBoxPlan;
        private TextBox textBoxUnit;
        private TextBox textBoxKeyword;
        private SimpleButton simpleButtonSearch;
        private ListView listViewWords;
        private ColumnHeader columnName;
        private ColumnHeader columnPlan;
        private ColumnHeader columnUnit;
        private ColumnHeader columnPrice;
        private CheckBox checkBoxSelectAll;
        private Label labelInfo;
        private SimpleButton simpleButtonOK;
        private SimpleButton simpleButtonCancel;

        public AddingWordsForm(SEMAccountData account)
        {
            this.account = account;
            // Starts empty, so a caller reading WordsToAdd after Cancel gets an empty list, not
            // null.
            WordsToAdd = new List<SEMWordData>();
            InitializeComponent();
            this.Text = string.Format("搜索添加关键词 - {0}", account.Name);
        }

        /// <summary>
        /// 列出表中计划名、单元名、关键词名都与账户关键词相同的词（全部勾选），匹配不到的行不列出。
        /// </summary>
        public AddingWordsForm(SEMAccountData account, DataTable table, string planTitle, string unitTitle, string keywordTitle)
            : this(account)
        {
            this.Text = string.Format("导入关键词 - {0}", account.Name);
            panelSearch.Visible = false;
            // Keyed on trimmed plan, unit and keyword names; words sharing one key all stay under
            // it.
            var lookup = LocalDataBLL.Default.GetAllKeyword(account.ID).ToLookup(w => Key(w.PlanName, w.UnitName, w.Name));
            // One entry per table row, empty when the row matched nothing, so rows.Count is the
            // row total and the empty entries are the unmatched rows.
            var rows = table.Rows.Cast<DataRow>().Select(r => lookup[Key(r[planTitle], r[unitTitle], r[keywordTitle])]).ToList();
            // Distinct drops words matched by more than one row; e.g. the same row repeated twice
            // counts as 2 rows but 1 keyword.
            var words = rows.SelectMany(w => w).Distinct().ToList();
            ShowWords(words, true);
            labelInfo.Text = string.Format("表中共 {0} 行，匹配到 {1} 个关键词，{2} 行未匹配", rows.Count, words.Count, rows.Count(r => !r.Any()));
        }

        /// <summary>
        /// 点确定时勾选的关键词
        /// </summary>
        public List<SEMWordData> WordsToAdd { get; private set; }

        private static string Key(params object[] names)
        {
            // The newline separator keeps ("a b","c") and ("a","b c") apart; Convert.ToString
            // turns null or DBNull into an empty string.
            return string.Join("\n", names.Select(n => Convert.ToString(n).Trim()));
        }

        private void ShowWords(List<SEMWordData> words, bool isChecked)
        {
            listViewWords.BeginUpdate();
            listViewWords.Items.Clear();
            // Setting Checked in code does not raise Click, so items take their state only from
            // isChecked.
            checkBoxSelectAll.Checked = isChecked;
            foreach (var word in words)
            {
                listViewWords.Items.Add(new ListViewItem(new[] { word.Name, word.PlanName, word.UnitName, word.Price.ToString("F2") }) { Tag = word, Checked = isChecked });
            }
            listViewWords.EndUpdate();
        }

        /// <summary>
        /// 只填关键词时，可用空格或逗号隔开多个词，名称包含其中任一词即列出；填了计划或单元时三项都按包含搜索。
        /// </summary>
        private void simpleButtonSearch_Click(object sender, EventArgs e)
        {
            string plan = textBoxPlan.Text.Trim();
            string unit = textBoxUnit.Text.Trim();
            string keyword = textBoxKeyword.Text.Trim();
            // When all three boxes are empty, the plan, unit and keyword search is used with empty
            // text.
            var words = plan.Length == 0 && unit.Length == 0 && keyword.Length > 0
                ? LocalDataBLL.Default.GetKeywordsForSearch(account.ID, null, keyword.Split(new[] { ' ', ',', '，' }, StringSplitOptions.RemoveEmptyEntries))
                : LocalDataBLL.Default.GetKeywordsForSearchByPUW(account.ID, null, plan, unit, keyword);
            ShowWords(words, false);
            labelInfo.Text = string.Format("找到 {0} 个关键词", words.Count);
        }

        private void checkBoxSelectAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listViewWords.Items)
            {
                item.Checked = checkBoxSelectAll.Checked;
            }
        }

        private void simpleButtonOK_Click(object sender, EventArgs e)
        {
            // Relies on ShowWords having put a SEMWordData in every item's Tag.
            WordsToAdd = listViewWords.Items.Cast<ListViewItem>().Where(i => i.Checked).Select(i => (SEMWordData)i.Tag).ToList();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Enter runs Search as the AcceptButton, not OK; Esc or Cancel close the form with
        /// DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelSearch = new Panel();
            this.panelBottom = new Panel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.textBoxPlan = new TextBox();
            this.textBoxUnit = new TextBox();
            this.textBoxKeyword = new TextBox();
            this.simpleButtonSearch = new SimpleButton();
            this.listViewWords = new ListView();
            this.columnName = new ColumnHeader();
            this.columnPlan = new ColumnHeader();
            this.columnUnit = new ColumnHeader();
            this.columnPrice = new ColumnHeader();
            this.checkBoxSelectAll = new CheckBox();
            this.labelInfo = new Label();
            this.simpleButtonOK = new SimpleButton();
            this.simpleButtonCancel = new SimpleButton();
            this.panelSearch.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSearch
            // 
            this.panelSearch.Controls.Add(this.label1);
            this.panelSearch.Controls.Add(this.textBoxPlan);
            this.panelSearch.Controls.Add(this.label2);
            this.panelSearch.Controls.Add(this.textBoxUnit);
            this.panelSearch.Controls.Add(this.label3);
            this.panelSearch.Controls.Add(this.textBoxKeyword);
            this.panelSearch.Controls.Add(this.simpleButtonSearch);
            this.panelSearch.Dock = DockStyle.Top;
            this.panelSearch.Name = "panelSearch";
            this.panelSearch.Size = new Size(600, 40);
            this.panelSearch.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 13);
            this.label1.Name = "label1";
            this.label1.Text = "计划：";
            // 
            // textBoxPlan
            // 
            this.textBoxPlan.Location = new Point(55, 10);
            this.textBoxPlan.Name = "textBoxPlan";
            this.textBoxPlan.Size = new Size(110, 22);
            this.textBoxPlan.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(175, 13);
            this.label2.Name = "label2";
            this.label2.Text = "单元：";
            // 
            // textBoxUnit
            // 
            this.textBoxUnit.Location = new Point(218, 10);
            this.textBoxUnit.Name = "textBoxUnit";
            this.textBoxUnit.Size = new Size(110, 22);
            this.textBoxUnit.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(338, 13);
            this.label3.Name = "label3";
            this.label3.Text = "关键词：";
            // 
            // textBoxKeyword
            // 
            this.textBoxKeyword.Location = new Point(395, 10);
            this.textBoxKeyword.Name = "textBoxKeyword";
            this.textBoxKeyword.Size = new Size(120, 22);
            this.textBoxKeyword.TabIndex = 2;
            // 
            // simpleButtonSearch
            // 
            this.simpleButtonSearch.Location = new Point(522, 9);
            this.simpleButtonSearch.Name = "simpleButtonSearch";
            this.simpleButtonSearch.Size = new Size(66, 23);
            this.simpleButtonSearch.TabIndex = 3;
            this.simpleButtonSearch.Text = "搜索";
            this.simpleButtonSearch.Click += simpleButtonSearch_Click;
            // 
            // listViewWords
            // 
            this.listViewWords.CheckBoxes = true;
            this.listViewWords.Columns.AddRange(new[] { this.columnName, this.columnPlan, this.columnUnit, this.columnPrice });
            this.listViewWords.Dock = DockStyle.Fill;
            this.listViewWords.FullRowSelect = true;
            this.listViewWords.HideSelection = false;
            this.listViewWords.Name = "listViewWords";
            this.listViewWords.TabIndex = 1;
            this.listViewWords.View = View.Details;
            this.columnName.Text = "关键词";
            this.columnName.Width = 200;
            this.columnPlan.Text = "计划";
            this.columnPlan.Width = 150;
            this.columnUnit.Text = "单元";
            this.columnUnit.Width = 150;
            this.columnPrice.Text = "出价";
            this.columnPrice.Width = 70;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.checkBoxSelectAll);
            this.panelBottom.Controls.Add(this.labelInfo);
            this.panelBottom.Controls.Add(this.simpleButtonOK);
            this.panelBottom.Controls.Add(this.simpleButtonCancel);
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new Size(600, 44);
            this.panelBottom.TabIndex = 2;
            // 
            // checkBoxSelectAll
            // 
            this.checkBoxSelectAll.AutoSize = true;
            this.checkBoxSelectAll.Location = new Point(12, 13);
            this.checkBoxSelectAll.Name = "checkBoxSelectAll";
            this.checkBoxSelectAll.TabIndex = 0;
            this.checkBoxSelectAll.Text = "全选";
            this.checkBoxSelectAll.Click += checkBoxSelectAll_Click;
            // 
            // labelInfo
            // 
            this.labelInfo.AutoEllipsis = true;
            this.labelInfo.Location = new Point(75, 14);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new Size(345, 18);
            // 
            // simpleButtonOK
            // 
            this.simpleButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.simpleButtonOK.Location = new Point(432, 10);
            this.simpleButtonOK.Name = "simpleButtonOK";
            this.simpleButtonOK.Size = new Size(75, 23);
            this.simpleButtonOK.TabIndex = 1;
            this.simpleButtonOK.Text = "确定";
            this.simpleButtonOK.Click += simpleButtonOK_Click;
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.simpleButtonCancel.DialogResult = DialogResult.Cancel;
            this.simpleButtonCancel.Location = new Point(513, 10);
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Size = new Size(75, 23);
            this.simpleButtonCancel.TabIndex = 2;
            this.simpleButtonCancel.Text = "取消";
            // 
            // AddingWordsForm
            // 
            this.AcceptButton = this.simpleButtonSearch;
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.ClientSize = new Size(600, 420);
            this.Controls.Add(this.listViewWords);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelSearch);
            this.MinimizeBox = false;
            this.Name = "AddingWordsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.panelSearch.ResumeLayout(false);
            this.panelSearch.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
