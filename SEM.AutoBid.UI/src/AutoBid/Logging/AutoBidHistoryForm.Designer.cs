namespace SEM.AutoBid.UI.AutoBid.Logging
{
    partial class AutoBidHistoryForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControlBidsummary = new DevExpress.XtraGrid.GridControl();
            this.gridViewBidSummary = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcStartTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcEndTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcAscBid = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDescBid = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcOriginalBid = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcCurrentBid = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcChangedBid = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPositionAscCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPositionDescCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPositionUnChnagedCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcBidAscCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDescCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcUnchangedCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcTotalCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcFinishedCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcFailedCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcTotalTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPerKeywordTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcResult = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlBidsummary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewBidSummary)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlBidsummary
            // 
            this.gridControlBidsummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlBidsummary.Location = new System.Drawing.Point(0, 0);
            this.gridControlBidsummary.MainView = this.gridViewBidSummary;
            this.gridControlBidsummary.Name = "gridControlBidsummary";
            this.gridControlBidsummary.Size = new System.Drawing.Size(801, 278);
            this.gridControlBidsummary.TabIndex = 6;
            this.gridControlBidsummary.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewBidSummary});
            // 
            // gridViewBidSummary
            // 
            this.gridViewBidSummary.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcStartTime,
            this.gcEndTime,
            this.gcAscBid,
            this.gcDescBid,
            this.gcOriginalBid,
            this.gcCurrentBid,
            this.gcChangedBid,
            this.gcPositionAscCount,
            this.gcPositionDescCount,
            this.gcPositionUnChnagedCount,
            this.gcBidAscCount,
            this.gcDescCount,
            this.gcUnchangedCount,
            this.gcTotalCount,
            this.gcFinishedCount,
            this.gcFailedCount,
            this.gcTotalTime,
            this.gcPerKeywordTime,
            this.gcResult,
            });
            this.gridViewBidSummary.GridControl = this.gridControlBidsummary;
            this.gridViewBidSummary.Name = "gridViewBidSummary";
            this.gridViewBidSummary.OptionsBehavior.Editable = false;
            this.gridViewBidSummary.OptionsBehavior.ReadOnly = true;
            this.gridViewBidSummary.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewBidSummary.OptionsCustomization.AllowFilter = false;
            this.gridViewBidSummary.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewBidSummary.OptionsMenu.EnableColumnMenu = false;
            this.gridViewBidSummary.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewBidSummary.OptionsSelection.MultiSelect = true;
            this.gridViewBidSummary.OptionsView.ColumnAutoWidth = false;
            this.gridViewBidSummary.OptionsView.ShowGroupPanel = false;
            this.gridViewBidSummary.OptionsView.ShowIndicator = false;
            // 
            // gcStartTime
            // 
            this.gcStartTime.Caption = "开始时间";
            this.gcStartTime.DisplayFormat.FormatString = "G";
            this.gcStartTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gcStartTime.FieldName = "StartTimeText";
            this.gcStartTime.Name = "gcStartTime";
            this.gcStartTime.Visible = true;
            this.gcStartTime.VisibleIndex = 0;
            this.gcStartTime.Width = 150;
            // 
            // gcEndTime
            // 
            this.gcEndTime.Caption = "结束时间";
            this.gcEndTime.DisplayFormat.FormatString = "G";
            this.gcEndTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gcEndTime.FieldName = "EndTimeText";
            this.gcEndTime.Name = "gcEndTime";
            this.gcEndTime.Visible = true;
            this.gcEndTime.VisibleIndex = 1;
            this.gcEndTime.Width = 150;
            // 
            // gcAscBid
            // 
            this.gcAscBid.Caption = "上调总价";
            this.gcAscBid.DisplayFormat.FormatString = "F1";
            this.gcAscBid.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcAscBid.FieldName = "UpTotalPrice";
            this.gcAscBid.Name = "gcAscBid";
            this.gcAscBid.Visible = true;
            this.gcAscBid.VisibleIndex = 2;
            // 
            // gcDescBid
            // 
            this.gcDescBid.Caption = "下降总价";
            this.gcDescBid.DisplayFormat.FormatString = "F1";
            this.gcDescBid.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcDescBid.FieldName = "DownTotalPrice";
            this.gcDescBid.Name = "gcDescBid";
            this.gcDescBid.Visible = true;
            this.gcDescBid.VisibleIndex = 3;
            // 
            // gcOriginalBid
            // 
            this.gcOriginalBid.Caption = "原始总价";
            this.gcOriginalBid.DisplayFormat.FormatString = "F1";
            this.gcOriginalBid.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcOriginalBid.FieldName = "OriginalTotalPrice";
            this.gcOriginalBid.Name = "gcOriginalBid";
            this.gcOriginalBid.Visible = true;
            this.gcOriginalBid.VisibleIndex = 5;
            // 
            // gcCurrentBid
            // 
            this.gcCurrentBid.Caption = "最近总价";
            this.gcCurrentBid.DisplayFormat.FormatString = "F1";
            this.gcCurrentBid.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcCurrentBid.FieldName = "CurrentTotalPrice";
            this.gcCurrentBid.Name = "gcCurrentBid";
            this.gcCurrentBid.Visible = true;
            this.gcCurrentBid.VisibleIndex = 6;
            // 
            // gcChangedBid
            // 
            this.gcChangedBid.Caption = "变化总价";
            this.gcChangedBid.DisplayFormat.FormatString = "F1";
            this.gcChangedBid.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcChangedBid.FieldName = "ChangedTotalPrice";
            this.gcChangedBid.Name = "gcChangedBid";
            this.gcChangedBid.Visible = true;
            this.gcChangedBid.VisibleIndex = 4;
            // 
            // gcPositionAscCount
            // 
            this.gcPositionAscCount.Caption = "排名上调词数";
            this.gcPositionAscCount.FieldName = "UpPositionCount";
            this.gcPositionAscCount.Name = "gcPositionAscCount";
            this.gcPositionAscCount.Visible = true;
            this.gcPositionAscCount.VisibleIndex = 7;
            this.gcPositionAscCount.Width = 80;
            // 
            // gcPositionDescCount
            // 
            this.gcPositionDescCount.Caption = "排名下降词数";
            this.gcPositionDescCount.FieldName = "DownPositionCount";
            this.gcPositionDescCount.Name = "gcPositionDescCount";
            this.gcPositionDescCount.Visible = true;
            this.gcPositionDescCount.VisibleIndex = 8;
            this.gcPositionDescCount.Width = 80;
            // 
            // gcPositionUnChnagedCount
            // 
            this.gcPositionUnChnagedCount.Caption = "排名不变词数";
            this.gcPositionUnChnagedCount.FieldName = "SamePositionCount";
            this.gcPositionUnChnagedCount.Name = "gcPositionUnChnagedCount";
            this.gcPositionUnChnagedCount.Visible = true;
            this.gcPositionUnChnagedCount.VisibleIndex = 9;
            this.gcPositionUnChnagedCount.Width = 80;
            // 
            // gcBidAscCount
            // 
            this.gcBidAscCount.Caption = "价格上调词数";
            this.gcBidAscCount.FieldName = "UpPriceCount";
            this.gcBidAscCount.Name = "gcBidAscCount";
            this.gcBidAscCount.Visible = true;
            this.gcBidAscCount.VisibleIndex = 10;
            this.gcBidAscCount.Width = 80;
            // 
            // gcDescCount
            // 
            this.gcDescCount.Caption = "价格下降词数";
            this.gcDescCount.FieldName = "DownPriceCount";
            this.gcDescCount.Name = "gcDescCount";
            this.gcDescCount.Visible = true;
            this.gcDescCount.VisibleIndex = 11;
            this.gcDescCount.Width = 80;
            // 
            // gcUnchangedCount
            // 
            this.gcUnchangedCount.Caption = "价格不变词数";
            this.gcUnchangedCount.FieldName = "SamePriceCount";
            this.gcUnchangedCount.Name = "gcUnchangedCount";
            this.gcUnchangedCount.Visible = true;
            this.gcUnchangedCount.VisibleIndex = 12;
            this.gcUnchangedCount.Width = 80;
            // 
            // gcTotalCount
            // 
            this.gcTotalCount.Caption = "总词数";
            this.gcTotalCount.FieldName = "WordTotalCount";
            this.gcTotalCount.Name = "gcTotalCount";
            this.gcTotalCount.Visible = true;
            this.gcTotalCount.VisibleIndex = 13;
            // 
            // gcFinishedCount
            // 
            this.gcFinishedCount.Caption = "完成词数";
            this.gcFinishedCount.FieldName = "SucceededCount";
            this.gcFinishedCount.Name = "gcFinishedCount";
            // 
            // gcFailedCount
            // 
            this.gcFailedCount.Caption = "未达排名词数";
            this.gcFailedCount.FieldName = "FailedCount";
            this.gcFailedCount.Name = "gcFailedCount";
            // 
            // gcTotalTime
            // 
            this.gcTotalTime.Caption = "调词用时";
            this.gcTotalTime.FieldName = "TimeCostText";
            this.gcTotalTime.Name = "gcTotalTime";
            this.gcTotalTime.Visible = true;
            this.gcTotalTime.VisibleIndex = 14;
            // 
            // gcPerKeywordTime
            // 
            this.gcPerKeywordTime.Caption = "平均每词用时";
            this.gcPerKeywordTime.FieldName = "AverageTimeCostText";
            this.gcPerKeywordTime.Name = "gcPerKeywordTime";
            this.gcPerKeywordTime.Visible = true;
            this.gcPerKeywordTime.VisibleIndex = 15;
            this.gcPerKeywordTime.Width = 80;
            // 
            // gcResult
            // 
            this.gcResult.Caption = "运行结果";
            this.gcResult.FieldName = "Result";
            this.gcResult.Name = "gcResult";
            // 
            // AutoBidHistoryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(801, 278);
            this.Controls.Add(this.gridControlBidsummary);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutoBidHistoryForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "调词历史";
            ((System.ComponentModel.ISupportInitialize)(this.gridControlBidsummary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewBidSummary)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gridControlBidsummary;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewBidSummary;
        private DevExpress.XtraGrid.Columns.GridColumn gcStartTime;
        private DevExpress.XtraGrid.Columns.GridColumn gcEndTime;
        private DevExpress.XtraGrid.Columns.GridColumn gcAscBid;
        private DevExpress.XtraGrid.Columns.GridColumn gcDescBid;
        private DevExpress.XtraGrid.Columns.GridColumn gcChangedBid;
        private DevExpress.XtraGrid.Columns.GridColumn gcOriginalBid;
        private DevExpress.XtraGrid.Columns.GridColumn gcCurrentBid;
        private DevExpress.XtraGrid.Columns.GridColumn gcPositionAscCount;
        private DevExpress.XtraGrid.Columns.GridColumn gcPositionDescCount;
        private DevExpress.XtraGrid.Columns.GridColumn gcPositionUnChnagedCount;
        private DevExpress.XtraGrid.Columns.GridColumn gcBidAscCount;
        private DevExpress.XtraGrid.Columns.GridColumn gcDescCount;
        private DevExpress.XtraGrid.Columns.GridColumn gcUnchangedCount;
        private DevExpress.XtraGrid.Columns.GridColumn gcTotalCount;
        private DevExpress.XtraGrid.Columns.GridColumn gcFinishedCount;
        private DevExpress.XtraGrid.Columns.GridColumn gcFailedCount;
        private DevExpress.XtraGrid.Columns.GridColumn gcTotalTime;
        private DevExpress.XtraGrid.Columns.GridColumn gcPerKeywordTime;
        private DevExpress.XtraGrid.Columns.GridColumn gcResult;
    }
}
