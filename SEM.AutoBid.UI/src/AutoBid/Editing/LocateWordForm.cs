using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SEM.Autobid.Common;
using SEM.Autobid.Common.Cookie;
using SEM.Autobid.Common.KeywordModel;
using SEM.Autobid.Common.TaskModel;
using SEM.CrawlerEngine.Entity;
using SEM.CrawlerEngine.Service;

namespace SEM.AutoBid.UI.AutoBid.Editing
{
    /// <summary>
    /// 定位关键词：打开时用 cookie 所属账户抓取该词的推广实况预览页（计算机、当前地域），
    /// 列出页面上的全部广告并标出本账户的广告。
    /// </summary>
    public class LocateWordForm : XtraForm
    {
        private readonly SEMWordData keyword;
        private readonly string cookie;

        private Label labelStatus;
        private ListView listViewAds;
        private ColumnHeader columnIndex;
        private ColumnHeader columnRank;
        private ColumnHeader columnUrl;
        private ColumnHeader columnTitle;
        private SimpleButton simpleButtonClose;

        public LocateWordForm(SEMWordData keyword, string cookie)
        {
            this.keyword = keyword;
            this.cookie = cookie;
            InitializeComponent();
            this.Text = string.Format("定位关键词 - {0}", keyword.Name);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var account = CookieManager.FindCookie(cookie).Account;
            var request = BaiduCrawlerRequest.Create(account, SEMRegion.CurrentRegion.AjaxId, keyword.Name, false, BidDevice.PC);
            CrawlerService.GetInstance().CrawlAsync(state =>
            {
                if (!IsDisposed)
                {
                    BeginInvoke(new Action(() => ShowAds((CrawlerItem)state)));
                }
            }, request);
        }

        private void ShowAds(CrawlerItem item)
        {
            if (item.Error != null)
            {
                labelStatus.Text = "获取推广实况失败：" + item.Error.Message;
                return;
            }
            var result = CrawlerService.GetInstance().GetCrawlerResult(item);
            var own = result.AdPositionItem == null ? null : result.AdPositionItem.Value;
            listViewAds.BeginUpdate();
            for (int i = 0; i < result.AdList.Count; i++)
            {
                var ad = result.AdList[i];
                var row = new ListViewItem(new[] { (i + 1).ToString(), AutoBidKeyword.PositionText(ad.Rank, (int)ad.PostionType), ad.DisplayUrl, ad.Title });
                if (ad == own)
                {
                    row.BackColor = Color.LightGreen;
                    row.Font = new Font(listViewAds.Font, FontStyle.Bold);
                }
                listViewAds.Items.Add(row);
            }
            listViewAds.EndUpdate();
            labelStatus.Text = string.Format("页面共 {0} 条广告，{1}", result.AdList.Count,
                own == null ? "本账户的广告无展现" : string.Format("本账户的广告在{0}（{1}）", AutoBidKeyword.PositionText(own.Rank, (int)own.PostionType), own.DisplayUrl));
        }

        private void InitializeComponent()
        {
            this.labelStatus = new Label();
            this.listViewAds = new ListView();
            this.columnIndex = new ColumnHeader();
            this.columnRank = new ColumnHeader();
            this.columnUrl = new ColumnHeader();
            this.columnTitle = new ColumnHeader();
            this.simpleButtonClose = new SimpleButton();
            this.SuspendLayout();
            // 
            // labelStatus
            // 
            this.labelStatus.AutoEllipsis = true;
            this.labelStatus.Location = new Point(12, 12);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new Size(596, 18);
            this.labelStatus.TabIndex = 0;
            this.labelStatus.Text = "正在获取推广实况...";
            // 
            // listViewAds
            // 
            this.listViewAds.Columns.AddRange(new[] { this.columnIndex, this.columnRank, this.columnUrl, this.columnTitle });
            this.listViewAds.FullRowSelect = true;
            this.listViewAds.Location = new Point(12, 36);
            this.listViewAds.Name = "listViewAds";
            this.listViewAds.Size = new Size(596, 250);
            this.listViewAds.TabIndex = 1;
            this.listViewAds.View = View.Details;
            this.columnIndex.Text = "序号";
            this.columnIndex.Width = 45;
            this.columnRank.Text = "排名";
            this.columnRank.Width = 60;
            this.columnUrl.Text = "显示URL";
            this.columnUrl.Width = 190;
            this.columnTitle.Text = "标题";
            this.columnTitle.Width = 280;
            // 
            // simpleButtonClose
            // 
            this.simpleButtonClose.DialogResult = DialogResult.Cancel;
            this.simpleButtonClose.Location = new Point(533, 296);
            this.simpleButtonClose.Name = "simpleButtonClose";
            this.simpleButtonClose.Size = new Size(75, 23);
            this.simpleButtonClose.TabIndex = 2;
            this.simpleButtonClose.Text = "关闭";
            // 
            // LocateWordForm
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonClose;
            this.ClientSize = new Size(620, 330);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.listViewAds);
            this.Controls.Add(this.simpleButtonClose);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LocateWordForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
