namespace SEM.AutoBid.UI
{
    partial class SyncDataForm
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxAccount = new DevExpress.XtraEditors.ComboBoxEdit();
            this.treeListPlan = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumnName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnStatus = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.checkBoxSelect = new System.Windows.Forms.CheckBox();
            this.buttonSyncAccount = new DevExpress.XtraEditors.SimpleButton();
            this.buttonSyncPlan = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonSyncFolder = new DevExpress.XtraEditors.SimpleButton();
            this.buttonRefreshPlans = new DevExpress.XtraEditors.SimpleButton();
            this.checkBoxSelectLocalhost = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxAccount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListPlan)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxAccount
            // 
            this.comboBoxAccount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxAccount.Location = new System.Drawing.Point(12, 12);
            this.comboBoxAccount.Name = "comboBoxAccount";
            this.comboBoxAccount.Properties.AllowFocused = false;
            this.comboBoxAccount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxAccount.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxAccount.Size = new System.Drawing.Size(358, 21);
            this.comboBoxAccount.TabIndex = 0;
            this.comboBoxAccount.SelectedIndexChanged += new System.EventHandler(this.comboBoxAccount_SelectedIndexChanged);
            // 
            // treeListPlan
            // 
            this.treeListPlan.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListPlan.Appearance.FocusedCell.BackColor = System.Drawing.Color.LightBlue;
            this.treeListPlan.Appearance.FocusedCell.Options.UseBackColor = true;
            this.treeListPlan.Appearance.FocusedRow.BackColor = System.Drawing.Color.LightBlue;
            this.treeListPlan.Appearance.FocusedRow.Options.UseBackColor = true;
            this.treeListPlan.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.LightBlue;
            this.treeListPlan.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.treeListPlan.Appearance.SelectedRow.BackColor = System.Drawing.Color.LightBlue;
            this.treeListPlan.Appearance.SelectedRow.Options.UseBackColor = true;
            this.treeListPlan.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumnName,
            this.treeListColumnStatus});
            this.treeListPlan.Location = new System.Drawing.Point(12, 77);
            this.treeListPlan.Name = "treeListPlan";
            this.treeListPlan.OptionsBehavior.Editable = false;
            this.treeListPlan.OptionsBehavior.ExpandNodeOnDrag = false;
            this.treeListPlan.OptionsLayout.AddNewColumns = false;
            this.treeListPlan.OptionsMenu.EnableColumnMenu = false;
            this.treeListPlan.OptionsMenu.EnableFooterMenu = false;
            this.treeListPlan.OptionsPrint.AutoWidth = false;
            this.treeListPlan.OptionsPrint.PrintHorzLines = false;
            this.treeListPlan.OptionsPrint.PrintImages = false;
            this.treeListPlan.OptionsPrint.PrintPageHeader = false;
            this.treeListPlan.OptionsPrint.PrintReportFooter = false;
            this.treeListPlan.OptionsPrint.PrintTree = false;
            this.treeListPlan.OptionsPrint.PrintVertLines = false;
            this.treeListPlan.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.treeListPlan.OptionsView.ShowCheckBoxes = true;
            this.treeListPlan.OptionsView.ShowFocusedFrame = false;
            this.treeListPlan.OptionsView.ShowIndicator = false;
            this.treeListPlan.OptionsView.ShowRoot = false;
            this.treeListPlan.Size = new System.Drawing.Size(358, 275);
            this.treeListPlan.TabIndex = 3;
            this.treeListPlan.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.treeListPlan_AfterCheckNode);
            // 
            // treeListColumnName
            // 
            this.treeListColumnName.Caption = "推广计划";
            this.treeListColumnName.FieldName = "Name";
            this.treeListColumnName.MinWidth = 32;
            this.treeListColumnName.Name = "treeListColumnName";
            this.treeListColumnName.Visible = true;
            this.treeListColumnName.VisibleIndex = 0;
            this.treeListColumnName.Width = 266;
            // 
            // treeListColumnStatus
            // 
            this.treeListColumnStatus.Caption = "状态";
            this.treeListColumnStatus.FieldName = "StatusText";
            this.treeListColumnStatus.Name = "treeListColumnStatus";
            this.treeListColumnStatus.Visible = true;
            this.treeListColumnStatus.VisibleIndex = 1;
            this.treeListColumnStatus.Width = 90;
            // 
            // checkBoxSelect
            // 
            this.checkBoxSelect.AutoSize = true;
            this.checkBoxSelect.Location = new System.Drawing.Point(128, 50);
            this.checkBoxSelect.Name = "checkBoxSelect";
            this.checkBoxSelect.Size = new System.Drawing.Size(50, 18);
            this.checkBoxSelect.TabIndex = 4;
            this.checkBoxSelect.Text = "全选";
            this.checkBoxSelect.UseVisualStyleBackColor = true;
            this.checkBoxSelect.Visible = false;
            this.checkBoxSelect.CheckedChanged += new System.EventHandler(this.checkBoxSelect_CheckedChanged);
            // 
            // buttonSyncAccount
            // 
            this.buttonSyncAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSyncAccount.Location = new System.Drawing.Point(107, 358);
            this.buttonSyncAccount.Name = "buttonSyncAccount";
            this.buttonSyncAccount.Size = new System.Drawing.Size(84, 27);
            this.buttonSyncAccount.TabIndex = 5;
            this.buttonSyncAccount.Text = "同步整账户";
            this.buttonSyncAccount.Click += new System.EventHandler(this.buttonSyncAccount_Click);
            // 
            // buttonSyncPlan
            // 
            this.buttonSyncPlan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSyncPlan.Location = new System.Drawing.Point(12, 358);
            this.buttonSyncPlan.Name = "buttonSyncPlan";
            this.buttonSyncPlan.Size = new System.Drawing.Size(89, 27);
            this.buttonSyncPlan.TabIndex = 6;
            this.buttonSyncPlan.Text = "同步选中计划";
            this.buttonSyncPlan.Click += new System.EventHandler(this.buttonSyncPlan_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(295, 358);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 27);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "关闭";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonSyncFolder
            // 
            this.buttonSyncFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSyncFolder.Location = new System.Drawing.Point(197, 358);
            this.buttonSyncFolder.Name = "buttonSyncFolder";
            this.buttonSyncFolder.Size = new System.Drawing.Size(92, 27);
            this.buttonSyncFolder.TabIndex = 8;
            this.buttonSyncFolder.Text = "同步监控文件夹";
            this.buttonSyncFolder.Click += new System.EventHandler(this.buttonSyncFolder_Click);
            // 
            // buttonRefreshPlans
            // 
            this.buttonRefreshPlans.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefreshPlans.Location = new System.Drawing.Point(286, 44);
            this.buttonRefreshPlans.Name = "buttonRefreshPlans";
            this.buttonRefreshPlans.Size = new System.Drawing.Size(84, 27);
            this.buttonRefreshPlans.TabIndex = 9;
            this.buttonRefreshPlans.Text = "刷新";
            this.buttonRefreshPlans.Click += new System.EventHandler(this.buttonRefreshPlans_Click);
            // 
            // checkBoxSelectLocalhost
            // 
            this.checkBoxSelectLocalhost.AutoSize = true;
            this.checkBoxSelectLocalhost.Location = new System.Drawing.Point(12, 50);
            this.checkBoxSelectLocalhost.Name = "checkBoxSelectLocalhost";
            this.checkBoxSelectLocalhost.Size = new System.Drawing.Size(110, 18);
            this.checkBoxSelectLocalhost.TabIndex = 10;
            this.checkBoxSelectLocalhost.Text = "选择已下载计划";
            this.checkBoxSelectLocalhost.UseVisualStyleBackColor = true;
            this.checkBoxSelectLocalhost.CheckedChanged += new System.EventHandler(this.checkBoxSelectLocalhost_CheckedChanged);
            // 
            // SyncDataForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(382, 391);
            this.Controls.Add(this.checkBoxSelectLocalhost);
            this.Controls.Add(this.buttonRefreshPlans);
            this.Controls.Add(this.buttonSyncFolder);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSyncPlan);
            this.Controls.Add(this.buttonSyncAccount);
            this.Controls.Add(this.checkBoxSelect);
            this.Controls.Add(this.treeListPlan);
            this.Controls.Add(this.comboBoxAccount);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SyncDataForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "同步百度账户";
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxAccount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListPlan)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.ComboBoxEdit comboBoxAccount;
        private DevExpress.XtraTreeList.TreeList treeListPlan;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnName;
        private System.Windows.Forms.CheckBox checkBoxSelect;
        private DevExpress.XtraEditors.SimpleButton buttonSyncAccount;
        private DevExpress.XtraEditors.SimpleButton buttonSyncPlan;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnStatus;
        private DevExpress.XtraEditors.SimpleButton buttonSyncFolder;
        private DevExpress.XtraEditors.SimpleButton buttonRefreshPlans;
        private System.Windows.Forms.CheckBox checkBoxSelectLocalhost;
    }
}
