using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SEM.Autobid.Common;
using SEM.Autobid.Common.KeywordModel;
using SEM.Autobid.Common.TaskModel;
using SEM.Common;
using SEM.CrawlerEngine.Entity;
using SEM.CrawlerEngine.Service;

namespace SEM.AutoBid.UI.AutoBid.Editing
{
    /// <summary>
    /// 实时排名：打开时按任务的地域在推广实况中查该词计算机和移动的当前排名及前后相邻的广告。
    /// 只显示，不写回任务中的关键词。
    /// </summary>
    public class LivePositionForm : XtraForm
    {
        private static readonly BidDevice[] Devices = { BidDevice.PC, BidDevice.Mobile };

        private readonly SEMAccountData account;
        private readonly AutoBidTask task;
        private readonly AutoBidKeyword word;
        private int pending = Devices.Length;

        private Label labelWord;
        private Label labelStatus;
        private ListView listViewPositions;
        private ColumnHeader columnDevice;
        private ColumnHeader columnPosition;
        private ColumnHeader columnLast;
        private ColumnHeader columnNext;
        private SimpleButton simpleButtonClose;

        public LivePositionForm(SEMAccountData account, AutoBidTask task, AutoBidKeyword word)
        {
            this.account = account;
            this.task = task;
            this.word = word;
            InitializeComponent();
            this.Text = string.Format("实时排名 - {0}", word.Name);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var region = CommonCenter.GetSEMRegionById(task.RegionParentApiId, task.RegionChildAjaxId);
            // Same search text as getting positions: the replacement word when one is set.
            var searchText = string.IsNullOrEmpty(word.ReplaceKeyword) ? word.Name : word.ReplaceKeyword;
            labelWord.Text = string.Format("搜索词：{0}    地域：{1}", searchText, region.Name);
            for (int i = 0; i < Devices.Length; i++)
            {
                var row = listViewPositions.Items.Add(new ListViewItem(new[] { Devices[i] == BidDevice.PC ? "计算机" : "移动", "获取中...", "", "" }));
                var request = BaiduCrawlerRequest.Create(account, region.AjaxId, searchText, word.IsHealthWord, Devices[i]);
                request.TaskId = task.Id;
                CrawlerService.GetInstance().CrawlAsync(state =>
                {
                    if (!IsDisposed)
                    {
                        BeginInvoke(new Action(() => ShowPosition(row, (CrawlerItem)state)));
                    }
                }, request);
            }
        }

        private void ShowPosition(ListViewItem row, CrawlerItem item)
        {
            if (item.Error != null)
            {
                row.SubItems[1].Text = "获取失败：" + item.Error.Message;
            }
            else
            {
                var matched = CrawlerService.GetInstance().GetCrawlerResult(item).AdPositionItem;
                if (matched == null)
                {
                    row.SubItems[1].Text = AutoBidKeyword.PositionText(PositionValue.NoShow, 0);
                }
                else
                {
                    row.SubItems[1].Text = AutoBidKeyword.PositionText(matched.Value.Rank, (int)matched.Value.PostionType);
                    row.SubItems[2].Text = matched.LastItem == null ? "-" : matched.LastItem.DisplayUrl;
                    row.SubItems[3].Text = matched.NextItem == null ? "-" : matched.NextItem.DisplayUrl;
                }
            }
            if (--pending == 0)
            {
                labelStatus.Text = string.Format("获取完成（{0:HH:mm:ss}）", DateTime.Now);
            }
        }

        private void InitializeComponent()
        {
            this.labelWord = new Label();
            this.labelStatus = new Label();
            this.listViewPositions = new ListView();
            this.columnDevice = new ColumnHeader();
            this.columnPosition = new ColumnHeader();
            this.columnLast = new ColumnHeader();
            this.columnNext = new ColumnHeader();
            this.simpleButtonClose = new SimpleButton();
            this.SuspendLayout();
            // 
            // labelWord
            // 
            this.labelWord.AutoEllipsis = true;
            this.labelWord.Location = new Point(12, 12);
            this.labelWord.Name = "labelWord";
            this.labelWord.Size = new Size(496, 18);
            this.labelWord.TabIndex = 0;
            // 
            // listViewPositions
            // 
            this.listViewPositions.Columns.AddRange(new[] { this.columnDevice, this.columnPosition, this.columnLast, this.columnNext });
            this.listViewPositions.FullRowSelect = true;
            this.listViewPositions.Location = new Point(12, 36);
            this.listViewPositions.Name = "listViewPositions";
            this.listViewPositions.Size = new Size(496, 80);
            this.listViewPositions.TabIndex = 1;
            this.listViewPositions.View = View.Details;
            this.columnDevice.Text = "设备";
            this.columnDevice.Width = 60;
            this.columnPosition.Text = "排名";
            this.columnPosition.Width = 110;
            this.columnLast.Text = "上一位广告";
            this.columnLast.Width = 155;
            this.columnNext.Text = "下一位广告";
            this.columnNext.Width = 155;
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new Point(12, 130);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.TabIndex = 2;
            this.labelStatus.Text = "正在获取实时排名...";
            // 
            // simpleButtonClose
            // 
            this.simpleButtonClose.DialogResult = DialogResult.Cancel;
            this.simpleButtonClose.Location = new Point(433, 126);
            this.simpleButtonClose.Name = "simpleButtonClose";
            this.simpleButtonClose.Size = new Size(75, 23);
            this.simpleButtonClose.TabIndex = 3;
            this.simpleButtonClose.Text = "关闭";
            // 
            // LivePositionForm
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonClose;
            this.ClientSize = new Size(520, 160);
            this.Controls.Add(this.labelWord);
            this.Controls.Add(this.listViewPositions);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.simpleButtonClose);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LivePositionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
