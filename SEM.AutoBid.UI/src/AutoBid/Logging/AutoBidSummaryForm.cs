using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SEM.Autobid.Common.TaskModel;

namespace SEM.AutoBid.UI.AutoBid.Logging
{
    /// <summary>
    /// 任务本次竞价的概况和进度；打开期间由 AutoBidControl_TaskProgressChanged 刷新。
    /// </summary>
    public class AutoBidSummaryForm : XtraForm
    {
        /// <summary>
        /// 显示的项目及其取值，顺序即显示顺序（两列排布）
        /// </summary>
        private static readonly Tuple<string, Func<AutoBidSummary, object>>[] Items =
        {
            Item("开始时间", s => s.StartTimeText),
            Item("结束时间", s => s.EndTimeText),
            Item("调词用时", s => s.TimeCostText),
            Item("平均每词用时", s => s.AverageTimeCostText),
            Item("总词数", s => s.WordTotalCount),
            Item("已结束词数", s => s.WordCompletedCount),
            Item("完成词数", s => s.SucceededCount),
            Item("未达排名词数", s => s.FailedCount),
            Item("原始总价", s => s.OriginalTotalPrice.ToString("F2")),
            Item("最近总价", s => s.CurrentTotalPrice.ToString("F2")),
            Item("上调总价", s => s.UpTotalPrice.ToString("F2")),
            Item("下降总价", s => s.DownTotalPrice.ToString("F2")),
            Item("价格上调词数", s => s.UpPriceCount),
            Item("价格下降词数", s => s.DownPriceCount),
            Item("排名上升词数", s => s.UpPositionCount),
            Item("排名下降词数", s => s.DownPositionCount),
        };

        private static Tuple<string, Func<AutoBidSummary, object>> Item(string caption, Func<AutoBidSummary, object> value)
        {
            return Tuple.Create(caption, value);
        }

        private readonly AutoBidTask task;
        private readonly Label[] valueLabels = new Label[Items.Length];
        private TableLayoutPanel tablePanel;
        private ProgressBar progressBar;
        private Label labelProgress;
        private SimpleButton simpleButtonClose;

        public AutoBidSummaryForm(AutoBidTask task)
        {
            this.task = task;
            InitializeComponent();
            this.Text = string.Format("竞价详情 - {0}", task.Name);
            var summary = task.Summary;
            ShowSummary(summary == null ? 0 : summary.WordTotalCount, summary == null ? 0 : summary.WordCompletedCount);
        }

        /// <summary>
        /// 只处理本窗口的任务；其他任务的进度不理会。
        /// </summary>
        public void AutoBidControl_TaskProgressChanged(AutoBidTask task, int total, int completed)
        {
            if (task != null && task.Id == this.task.Id)
            {
                ShowSummary(total, completed);
            }
        }

        private void ShowSummary(int total, int completed)
        {
            var summary = task.Summary;
            for (int i = 0; i < Items.Length; i++)
            {
                valueLabels[i].Text = summary == null ? "-" : Convert.ToString(Items[i].Item2(summary));
            }
            progressBar.Maximum = total;
            progressBar.Value = Math.Min(completed, total);
            labelProgress.Text = summary == null ? "该任务还没有竞价" : string.Format("进度：{0} / {1}  {2}", completed, total, task.TaskStatus == TaskStatus.Running ? "竞价中" : summary.Result);
        }

        private void InitializeComponent()
        {
            this.tablePanel = new TableLayoutPanel();
            this.progressBar = new ProgressBar();
            this.labelProgress = new Label();
            this.simpleButtonClose = new SimpleButton();
            this.SuspendLayout();
            // 
            // tablePanel
            // 
            this.tablePanel.ColumnCount = 4;
            this.tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            this.tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            this.tablePanel.Location = new Point(12, 12);
            this.tablePanel.Name = "tablePanel";
            this.tablePanel.RowCount = Items.Length / 2;
            this.tablePanel.Size = new Size(480, 24 * (Items.Length / 2));
            this.tablePanel.TabIndex = 0;
            for (int i = 0; i < Items.Length; i++)
            {
                if (i % 2 == 0)
                {
                    this.tablePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
                }
                valueLabels[i] = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
                this.tablePanel.Controls.Add(new Label { AutoSize = true, Anchor = AnchorStyles.Left, Text = Items[i].Item1 + "：" }, i % 2 * 2, i / 2);
                this.tablePanel.Controls.Add(valueLabels[i], i % 2 * 2 + 1, i / 2);
            }
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(12, 216);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(480, 18);
            this.progressBar.TabIndex = 1;
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Location = new Point(12, 244);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.TabIndex = 2;
            // 
            // simpleButtonClose
            // 
            this.simpleButtonClose.DialogResult = DialogResult.Cancel;
            this.simpleButtonClose.Location = new Point(417, 240);
            this.simpleButtonClose.Name = "simpleButtonClose";
            this.simpleButtonClose.Size = new Size(75, 23);
            this.simpleButtonClose.TabIndex = 3;
            this.simpleButtonClose.Text = "关闭";
            // 
            // AutoBidSummaryForm
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonClose;
            this.ClientSize = new Size(504, 275);
            this.Controls.Add(this.tablePanel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.simpleButtonClose);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutoBidSummaryForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
