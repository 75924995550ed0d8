namespace SEM.AutoBid.UI
{
    partial class AutoBidControl
    {
        #region Component Designer generated code

        /// <summary>
        /// 左边是竞价任务树；右边是添加关键词的账户树（可隐藏），以及上方的关键词列表和下方的竞价日志
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainerTask = new DevExpress.XtraEditors.SplitContainerControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.treeListTask = new DevExpress.XtraTreeList.TreeList();
            this.treeListTaskColumnName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.panelControl7 = new DevExpress.XtraEditors.PanelControl();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonAddTask = new DevExpress.XtraEditors.SimpleButton();
            this.buttonEditTask = new DevExpress.XtraEditors.SimpleButton();
            this.buttonDeleteTask = new DevExpress.XtraEditors.SimpleButton();
            this.splitContainerAccount = new DevExpress.XtraEditors.SplitContainerControl();
            this.treeListAddingWord = new DevExpress.XtraTreeList.TreeList();
            this.treeListAccountColumnName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.panelControl4 = new DevExpress.XtraEditors.PanelControl();
            this.searchTextBoxAddWords = new SEM.AutoBid.UI.SearchTextBox();
            this.buttonSearchAddWords = new DevExpress.XtraEditors.SimpleButton();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.labelAccountTreeTitle = new System.Windows.Forms.Label();
            this.buttonRefreshAccountTree = new DevExpress.XtraEditors.SimpleButton();
            this.labelHideAccountTree = new System.Windows.Forms.Label();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.splitContainerLog = new DevExpress.XtraEditors.SplitContainerControl();
            this.panelControl5 = new DevExpress.XtraEditors.PanelControl();
            this.gridControlWords = new DevExpress.XtraGrid.GridControl();
            this.gridViewWords = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.panelControl6 = new DevExpress.XtraEditors.PanelControl();
            this.searchTextBoxWordsData = new SEM.AutoBid.UI.SearchTextBox();
            this.checkBoxExactSearch = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.labelSelectedCount = new System.Windows.Forms.Label();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.dropDownButtonSelect = new DevExpress.XtraEditors.DropDownButton();
            this.dropDownButtonRemove = new DevExpress.XtraEditors.DropDownButton();
            this.dropDownButtonExport = new DevExpress.XtraEditors.DropDownButton();
            this.dropDownButtonColumn = new DevExpress.XtraEditors.DropDownButton();
            this.dropDownButtonGetPosition = new DevExpress.XtraEditors.DropDownButton();
            this.simpleButtonSyncWords = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonImport = new DevExpress.XtraEditors.SimpleButton();
            this.xtraTabControlLogSummary = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageLog = new DevExpress.XtraTab.XtraTabPage();
            this.memoEditLog = new DevExpress.XtraEditors.MemoEdit();
            this.panelControl8 = new DevExpress.XtraEditors.PanelControl();
            this.simpleButtonBidDetail = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonHistory = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonLogFolder = new DevExpress.XtraEditors.SimpleButton();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.popupMenuGrid = new DevExpress.XtraBars.PopupMenu();
            this.popupMenuTask = new DevExpress.XtraBars.PopupMenu();
            this.gridColumnWordName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnAutoBidState = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnOriginalPcPrice = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnOriginalPcPosition = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnCurrentPcPrice = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnCurrentPcPosition = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMobileOriginalPrice = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMobileOriginalPosition = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMobileCurrentPrice = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMobileCurrentPosition = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnPcQS = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMQS = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMatchType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMFactor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnPlanName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnUnitName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnPCAdDistribution = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnIsBanned = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMobileAdDistribution = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnLastAd = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnNextAd = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnImpression = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnClicks = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnTotalCost = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnCPC = new DevExpress.XtraGrid.Columns.GridColumn();
            this.barButtonSelectAll = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSelectCancel = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSelectInvert = new DevExpress.XtraBars.BarButtonItem();
            this.barSubSelectPcQS = new DevExpress.XtraBars.BarSubItem();
            this.barButtonSelectPcQS1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSelectPcQS2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSelectPcQS3 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSelectPcQS4 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSelectPcQS5 = new DevExpress.XtraBars.BarButtonItem();
            this.barSubSelectMQS = new DevExpress.XtraBars.BarSubItem();
            this.barButtonSelectMQS1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSelectMQS2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSelectMQS3 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSelectMQS4 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSelectMQS5 = new DevExpress.XtraBars.BarButtonItem();
            this.barSubSelectMatchType = new DevExpress.XtraBars.BarSubItem();
            this.barButtonSelectExact = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSelectAbroad = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSelectPhraseCore = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSelectPhraseSynonyms = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSelectPhraseExact = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemoveSelection = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemoveOthers = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemoveAll = new DevExpress.XtraBars.BarButtonItem();
            this.barSubRemovePcQS = new DevExpress.XtraBars.BarSubItem();
            this.barButtonRemovePcQS1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemovePcQS2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemovePcQS3 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemovePcQS4 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemovePcQS5 = new DevExpress.XtraBars.BarButtonItem();
            this.barSubRemoveMQS = new DevExpress.XtraBars.BarSubItem();
            this.barButtonRemoveMQS1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemoveMQS2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemoveMQS3 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemoveMQS4 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemoveMQS5 = new DevExpress.XtraBars.BarButtonItem();
            this.barSubRemoveMatchType = new DevExpress.XtraBars.BarSubItem();
            this.barButtonRemoveExact = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemoveAbroad = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemovePhraseCore = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemovePhraseSynonyms = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemovePhraseExact = new DevExpress.XtraBars.BarButtonItem();
            this.barSubRemoveDuplicate = new DevExpress.XtraBars.BarSubItem();
            this.barButtonRemoveDuplicatePCQS = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemoveDuplicateMQS = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRemoveDuplicateClicks = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonExportSelection = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonExportAll = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGetPcPosition = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGetMobilePosition = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridRemoveSelection = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridCopySelection = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridExportSelection = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridAutoBidSelection = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridGetPosition = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridLivePosition = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridLocateWeb = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridSetOldPrice = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridEditPrice = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridEditFactor = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridEditMatchType = new DevExpress.XtraBars.BarButtonItem();
            this.barSubGridEditMatchType = new DevExpress.XtraBars.BarSubItem();
            this.barButtonGridSetExact = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridSetAboard = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridSetPhraseCore = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridSetPhraseSynonyms = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridSetPhraseExact = new DevExpress.XtraBars.BarButtonItem();
            this.barSubGridEditPause = new DevExpress.XtraBars.BarSubItem();
            this.barButtonGridPaused = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridNotPaused = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGridSetReplaceWord = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonAddTask = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonCopyTask = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonDeleteTask = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRenameTask = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonRunTask = new DevExpress.XtraBars.BarButtonItem();
            this.splitContainerTask.SuspendLayout();
            this.splitContainerAccount.SuspendLayout();
            this.splitContainerLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerTask: 任务树 | 其余部分
            // 
            this.splitContainerTask.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerTask.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerTask.Name = "splitContainerTask";
            this.splitContainerTask.Panel1.Controls.Add(this.panelControl2);
            this.splitContainerTask.Panel2.Controls.Add(this.splitContainerAccount);
            this.splitContainerTask.Size = new System.Drawing.Size(1200, 735);
            this.splitContainerTask.SplitterDistance = 190;
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.treeListTask);
            this.panelControl2.Controls.Add(this.panelControl7);
            this.panelControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl2.Name = "panelControl2";
            // 
            // treeListTask
            // 
            this.treeListTask.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListTaskColumnName});
            this.treeListTask.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListTask.KeyFieldName = "ID";
            this.treeListTask.ParentFieldName = "ParentID";
            this.treeListTask.Name = "treeListTask";
            this.treeListTask.BeforeFocusNode += new DevExpress.XtraTreeList.BeforeFocusNodeEventHandler(this.treeListTask_BeforeFocusNode);
            this.treeListTask.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeListTask_FocusedNodeChanged);
            this.treeListTask.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.treeListTask_CustomDrawNodeCell);
            this.treeListTask.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeListTask_ShowingEditor);
            this.treeListTask.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.treeListTask_ValidatingEditor);
            this.treeListTask.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeListTask_KeyDown);
            this.treeListTask.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeListTask_MouseUp);
            // 
            // treeListTaskColumnName
            // 
            this.treeListTaskColumnName.Caption = "竞价任务";
            this.treeListTaskColumnName.FieldName = "Name";
            this.treeListTaskColumnName.Name = "treeListTaskColumnName";
            this.treeListTaskColumnName.VisibleIndex = 0;
            // 
            // panelControl7: 任务按钮
            // 
            this.panelControl7.Controls.Add(this.label1);
            this.panelControl7.Controls.Add(this.buttonAddTask);
            this.panelControl7.Controls.Add(this.buttonEditTask);
            this.panelControl7.Controls.Add(this.buttonDeleteTask);
            this.panelControl7.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl7.Name = "panelControl7";
            this.panelControl7.Size = new System.Drawing.Size(190, 56);
            this.label1.Location = new System.Drawing.Point(4, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(180, 18);
            this.label1.Text = "竞价任务";
            this.buttonAddTask.Location = new System.Drawing.Point(4, 27);
            this.buttonAddTask.Name = "buttonAddTask";
            this.buttonAddTask.Size = new System.Drawing.Size(56, 24);
            this.buttonAddTask.Text = "添加";
            this.buttonAddTask.Click += new System.EventHandler(this.buttonAddTask_Click);
            this.buttonEditTask.Location = new System.Drawing.Point(64, 27);
            this.buttonEditTask.Name = "buttonEditTask";
            this.buttonEditTask.Size = new System.Drawing.Size(60, 24);
            this.buttonEditTask.Text = "重命名";
            this.buttonEditTask.Click += new System.EventHandler(this.buttonEditTask_Click);
            this.buttonDeleteTask.Location = new System.Drawing.Point(128, 27);
            this.buttonDeleteTask.Name = "buttonDeleteTask";
            this.buttonDeleteTask.Size = new System.Drawing.Size(56, 24);
            this.buttonDeleteTask.Text = "删除";
            this.buttonDeleteTask.Click += new System.EventHandler(this.buttonDeleteTask_Click);
            // 
            // splitContainerAccount: 添加关键词的账户树（隐藏时收起）| 关键词和日志
            // 
            this.splitContainerAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerAccount.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerAccount.Name = "splitContainerAccount";
            this.splitContainerAccount.Panel1.Controls.Add(this.treeListAddingWord);
            this.splitContainerAccount.Panel1.Controls.Add(this.panelControl4);
            this.splitContainerAccount.Panel1.Controls.Add(this.panelControl3);
            this.splitContainerAccount.Panel2.Controls.Add(this.splitContainerLog);
            this.splitContainerAccount.Size = new System.Drawing.Size(1006, 735);
            this.splitContainerAccount.SplitterDistance = 220;
            // 
            // treeListAddingWord
            // 
            this.treeListAddingWord.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListAccountColumnName});
            this.treeListAddingWord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListAddingWord.KeyFieldName = "TreeID";
            this.treeListAddingWord.ParentFieldName = "ParentID";
            this.treeListAddingWord.Name = "treeListAddingWord";
            this.treeListAddingWord.OptionsBehavior.Editable = false;
            this.treeListAddingWord.OptionsView.ShowCheckBoxes = true;
            this.treeListAddingWord.BeforeCheckNode += new DevExpress.XtraTreeList.CheckNodeEventHandler(this.treeListAccount_BeforeCheckNode);
            this.treeListAddingWord.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.treeListAccount_AfterCheckNode);
            this.treeListAddingWord.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.treeListAddingWord_CustomDrawNodeCell);
            this.treeListAddingWord.CustomDrawNodeCheckBox += new DevExpress.XtraTreeList.CustomDrawNodeCheckBoxEventHandler(this.treeListAddingWord_CustomDrawNodeCheckBox);
            // 
            // treeListAccountColumnName
            // 
            this.treeListAccountColumnName.Caption = "计划/单元/监控文件夹";
            this.treeListAccountColumnName.FieldName = "Name";
            this.treeListAccountColumnName.Name = "treeListAccountColumnName";
            this.treeListAccountColumnName.VisibleIndex = 0;
            // 
            // panelControl4: 搜索计划/单元，搜索添加关键词
            // 
            this.panelControl4.Controls.Add(this.searchTextBoxAddWords);
            this.panelControl4.Controls.Add(this.buttonSearchAddWords);
            this.panelControl4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl4.Name = "panelControl4";
            this.panelControl4.Size = new System.Drawing.Size(220, 60);
            this.searchTextBoxAddWords.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchTextBoxAddWords.Location = new System.Drawing.Point(4, 4);
            this.searchTextBoxAddWords.Name = "searchTextBoxAddWords";
            this.searchTextBoxAddWords.Size = new System.Drawing.Size(210, 22);
            this.searchTextBoxAddWords.SearchButtonClicked += new System.Action<string>(this.searchTextBoxAddWords_SearchButtonClicked);
            this.searchTextBoxAddWords.ClearButtonClicked += new System.Action(this.searchTextBoxAddWords_ClearButtonClicked);
            this.buttonSearchAddWords.Location = new System.Drawing.Point(4, 31);
            this.buttonSearchAddWords.Name = "buttonSearchAddWords";
            this.buttonSearchAddWords.Size = new System.Drawing.Size(100, 24);
            this.buttonSearchAddWords.Text = "搜索添加关键词";
            this.buttonSearchAddWords.Click += new System.EventHandler(this.buttonSearchAddWords_Click);
            // 
            // panelControl3: 账户树标题，刷新、隐藏
            // 
            this.panelControl3.Controls.Add(this.labelAccountTreeTitle);
            this.panelControl3.Controls.Add(this.buttonRefreshAccountTree);
            this.panelControl3.Controls.Add(this.labelHideAccountTree);
            this.panelControl3.Controls.Add(this.simpleButton1);
            this.panelControl3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Size = new System.Drawing.Size(220, 30);
            this.labelAccountTreeTitle.Location = new System.Drawing.Point(4, 7);
            this.labelAccountTreeTitle.Name = "labelAccountTreeTitle";
            this.labelAccountTreeTitle.Size = new System.Drawing.Size(90, 18);
            this.labelAccountTreeTitle.Text = "添加关键词";
            this.buttonRefreshAccountTree.Location = new System.Drawing.Point(110, 3);
            this.buttonRefreshAccountTree.Name = "buttonRefreshAccountTree";
            this.buttonRefreshAccountTree.Size = new System.Drawing.Size(56, 24);
            this.buttonRefreshAccountTree.Text = "刷新";
            this.buttonRefreshAccountTree.Click += new System.EventHandler(this.buttonRefreshAccountTree_Click);
            this.labelHideAccountTree.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelHideAccountTree.ForeColor = System.Drawing.Color.Blue;
            this.labelHideAccountTree.Location = new System.Drawing.Point(174, 7);
            this.labelHideAccountTree.Name = "labelHideAccountTree";
            this.labelHideAccountTree.Size = new System.Drawing.Size(40, 18);
            this.labelHideAccountTree.Text = "隐藏";
            this.labelHideAccountTree.Click += new System.EventHandler(this.labelHideAccountTree_Click);
            // simpleButton1 has no handler in the control, so it is not shown.
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Visible = false;
            // 
            // splitContainerLog: 关键词列表 / 竞价日志
            // 
            this.splitContainerLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerLog.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainerLog.Name = "splitContainerLog";
            this.splitContainerLog.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerLog.Panel1.Controls.Add(this.panelControl5);
            this.splitContainerLog.Panel2.Controls.Add(this.xtraTabControlLogSummary);
            this.splitContainerLog.Size = new System.Drawing.Size(782, 735);
            this.splitContainerLog.SplitterDistance = 530;
            // 
            // panelControl5
            // 
            this.panelControl5.Controls.Add(this.gridControlWords);
            this.panelControl5.Controls.Add(this.panelControl6);
            this.panelControl5.Controls.Add(this.panelControl1);
            this.panelControl5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl5.Name = "panelControl5";
            // 
            // gridControlWords
            // 
            this.gridControlWords.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlWords.MainView = this.gridViewWords;
            this.gridControlWords.Name = "gridControlWords";
            this.gridControlWords.ViewCollection.Add(this.gridViewWords);
            // 
            // gridViewWords
            // 
            this.gridViewWords.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnWordName,
            this.gridColumnAutoBidState,
            this.gridColumnOriginalPcPrice,
            this.gridColumnOriginalPcPosition,
            this.gridColumnCurrentPcPrice,
            this.gridColumnCurrentPcPosition,
            this.gridColumnMobileOriginalPrice,
            this.gridColumnMobileOriginalPosition,
            this.gridColumnMobileCurrentPrice,
            this.gridColumnMobileCurrentPosition,
            this.gridColumnPcQS,
            this.gridColumnMQS,
            this.gridColumnMatchType,
            this.gridColumnMFactor,
            this.gridColumnPlanName,
            this.gridColumnUnitName,
            this.gridColumnPCAdDistribution,
            this.gridColumnIsBanned,
            this.gridColumnMobileAdDistribution,
            this.gridColumnLastAd,
            this.gridColumnNextAd,
            this.gridColumnImpression,
            this.gridColumnClicks,
            this.gridColumnTotalCost,
            this.gridColumnCPC});
            this.gridViewWords.GridControl = this.gridControlWords;
            this.gridViewWords.Name = "gridViewWords";
            this.gridViewWords.OptionsBehavior.Editable = false;
            this.gridViewWords.OptionsSelection.MultiSelect = true;
            this.gridViewWords.OptionsView.ColumnAutoWidth = false;
            this.gridViewWords.OptionsView.ShowGroupPanel = false;
            this.gridViewWords.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewWords_CustomDrawCell);
            this.gridViewWords.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridViewWords_SelectionChanged);
            this.gridViewWords.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewWords_MouseDown);
            this.gridViewWords.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridViewWords_MouseUp);
            this.gridViewWords.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridViewWords_MouseMove);
            this.gridViewWords.DoubleClick += new System.EventHandler(this.gridViewWords_DoubleClick);
            // 
            // gridColumnWordName
            // 
            this.gridColumnWordName.Caption = "关键词名称";
            this.gridColumnWordName.FieldName = "Name";
            this.gridColumnWordName.Name = "gridColumnWordName";
            this.gridColumnWordName.VisibleIndex = 0;
            this.gridColumnWordName.Width = 120;
            // 
            // gridColumnAutoBidState
            // 
            this.gridColumnAutoBidState.Caption = "调价状态";
            this.gridColumnAutoBidState.FieldName = "StatusText";
            this.gridColumnAutoBidState.Name = "gridColumnAutoBidState";
            this.gridColumnAutoBidState.VisibleIndex = 1;
            this.gridColumnAutoBidState.Width = 80;
            // 
            // gridColumnOriginalPcPrice
            // 
            this.gridColumnOriginalPcPrice.Caption = "PC原价";
            this.gridColumnOriginalPcPrice.FieldName = "PcOriginalPriceDisplay";
            this.gridColumnOriginalPcPrice.Name = "gridColumnOriginalPcPrice";
            this.gridColumnOriginalPcPrice.VisibleIndex = 2;
            this.gridColumnOriginalPcPrice.Width = 60;
            // 
            // gridColumnOriginalPcPosition
            // 
            this.gridColumnOriginalPcPosition.Caption = "PC原始排名";
            this.gridColumnOriginalPcPosition.FieldName = "PcOriginalPositionText";
            this.gridColumnOriginalPcPosition.Name = "gridColumnOriginalPcPosition";
            this.gridColumnOriginalPcPosition.VisibleIndex = 3;
            this.gridColumnOriginalPcPosition.Width = 70;
            // 
            // gridColumnCurrentPcPrice
            // 
            this.gridColumnCurrentPcPrice.Caption = "PC现价";
            this.gridColumnCurrentPcPrice.FieldName = "PcCurrentPriceDisplay";
            this.gridColumnCurrentPcPrice.Name = "gridColumnCurrentPcPrice";
            this.gridColumnCurrentPcPrice.VisibleIndex = 4;
            this.gridColumnCurrentPcPrice.Width = 60;
            // 
            // gridColumnCurrentPcPosition
            // 
            this.gridColumnCurrentPcPosition.Caption = "PC当前排名";
            this.gridColumnCurrentPcPosition.FieldName = "PcCurrentPositionText";
            this.gridColumnCurrentPcPosition.Name = "gridColumnCurrentPcPosition";
            this.gridColumnCurrentPcPosition.VisibleIndex = 5;
            this.gridColumnCurrentPcPosition.Width = 70;
            // 
            // gridColumnMobileOriginalPrice
            // 
            this.gridColumnMobileOriginalPrice.Caption = "移动原价";
            this.gridColumnMobileOriginalPrice.FieldName = "MobileOriginalPriceDisplay";
            this.gridColumnMobileOriginalPrice.Name = "gridColumnMobileOriginalPrice";
            this.gridColumnMobileOriginalPrice.VisibleIndex = 6;
            this.gridColumnMobileOriginalPrice.Width = 60;
            // 
            // gridColumnMobileOriginalPosition
            // 
            this.gridColumnMobileOriginalPosition.Caption = "移动原排名";
            this.gridColumnMobileOriginalPosition.FieldName = "MobileOriginalPositionText";
            this.gridColumnMobileOriginalPosition.Name = "gridColumnMobileOriginalPosition";
            this.gridColumnMobileOriginalPosition.VisibleIndex = 7;
            this.gridColumnMobileOriginalPosition.Width = 70;
            // 
            // gridColumnMobileCurrentPrice
            // 
            this.gridColumnMobileCurrentPrice.Caption = "移动现价";
            this.gridColumnMobileCurrentPrice.FieldName = "MobileCurrentPriceDisplay";
            this.gridColumnMobileCurrentPrice.Name = "gridColumnMobileCurrentPrice";
            this.gridColumnMobileCurrentPrice.VisibleIndex = 8;
            this.gridColumnMobileCurrentPrice.Width = 60;
            // 
            // gridColumnMobileCurrentPosition
            // 
            this.gridColumnMobileCurrentPosition.Caption = "移动当前排名";
            this.gridColumnMobileCurrentPosition.FieldName = "MobileCurrentPositionText";
            this.gridColumnMobileCurrentPosition.Name = "gridColumnMobileCurrentPosition";
            this.gridColumnMobileCurrentPosition.VisibleIndex = 9;
            this.gridColumnMobileCurrentPosition.Width = 80;
            // 
            // gridColumnPcQS
            // 
            this.gridColumnPcQS.Caption = "PC质量分";
            this.gridColumnPcQS.FieldName = "PcQScoreText";
            this.gridColumnPcQS.Name = "gridColumnPcQS";
            this.gridColumnPcQS.VisibleIndex = 10;
            this.gridColumnPcQS.Width = 60;
            // 
            // gridColumnMQS
            // 
            this.gridColumnMQS.Caption = "移动质量分";
            this.gridColumnMQS.FieldName = "MQScoreText";
            this.gridColumnMQS.Name = "gridColumnMQS";
            this.gridColumnMQS.VisibleIndex = 11;
            this.gridColumnMQS.Width = 70;
            // 
            // gridColumnMatchType
            // 
            this.gridColumnMatchType.Caption = "匹配模式";
            this.gridColumnMatchType.FieldName = "MatchTypeText";
            this.gridColumnMatchType.Name = "gridColumnMatchType";
            this.gridColumnMatchType.VisibleIndex = 12;
            this.gridColumnMatchType.Width = 90;
            // 
            // gridColumnMFactor
            // 
            this.gridColumnMFactor.Caption = "移动出价比例";
            this.gridColumnMFactor.FieldName = "MFactor";
            this.gridColumnMFactor.Name = "gridColumnMFactor";
            this.gridColumnMFactor.VisibleIndex = 13;
            this.gridColumnMFactor.Width = 80;
            // 
            // gridColumnPlanName
            // 
            this.gridColumnPlanName.Caption = "计划名称";
            this.gridColumnPlanName.FieldName = "PlanName";
            this.gridColumnPlanName.Name = "gridColumnPlanName";
            this.gridColumnPlanName.VisibleIndex = 14;
            this.gridColumnPlanName.Width = 80;
            // 
            // gridColumnUnitName
            // 
            this.gridColumnUnitName.Caption = "单元名称";
            this.gridColumnUnitName.FieldName = "UnitName";
            this.gridColumnUnitName.Name = "gridColumnUnitName";
            this.gridColumnUnitName.VisibleIndex = 15;
            this.gridColumnUnitName.Width = 80;
            // 
            // gridColumnPCAdDistribution
            // 
            this.gridColumnPCAdDistribution.Caption = "广告位分布";
            this.gridColumnPCAdDistribution.FieldName = "PCAdDistributionText";
            this.gridColumnPCAdDistribution.Name = "gridColumnPCAdDistribution";
            this.gridColumnPCAdDistribution.VisibleIndex = 16;
            this.gridColumnPCAdDistribution.Width = 90;
            // 
            // gridColumnIsBanned
            // 
            this.gridColumnIsBanned.Caption = "是否禁止词";
            this.gridColumnIsBanned.FieldName = "IsBanned";
            this.gridColumnIsBanned.Name = "gridColumnIsBanned";
            this.gridColumnIsBanned.VisibleIndex = 17;
            this.gridColumnIsBanned.Width = 70;
            // 
            // gridColumnMobileAdDistribution
            // 
            this.gridColumnMobileAdDistribution.Caption = "移动广告位分布";
            this.gridColumnMobileAdDistribution.FieldName = "MobileAdDistributionText";
            this.gridColumnMobileAdDistribution.Name = "gridColumnMobileAdDistribution";
            this.gridColumnMobileAdDistribution.Width = 90;
            // 
            // gridColumnLastAd
            // 
            this.gridColumnLastAd.Caption = "上一位";
            this.gridColumnLastAd.FieldName = "LastAd";
            this.gridColumnLastAd.Name = "gridColumnLastAd";
            this.gridColumnLastAd.Width = 100;
            // 
            // gridColumnNextAd
            // 
            this.gridColumnNextAd.Caption = "下一位";
            this.gridColumnNextAd.FieldName = "NextAd";
            this.gridColumnNextAd.Name = "gridColumnNextAd";
            this.gridColumnNextAd.Width = 100;
            // 
            // gridColumnImpression
            // 
            this.gridColumnImpression.Caption = "展示量";
            this.gridColumnImpression.FieldName = "Impressions";
            this.gridColumnImpression.Name = "gridColumnImpression";
            this.gridColumnImpression.Width = 60;
            // 
            // gridColumnClicks
            // 
            this.gridColumnClicks.Caption = "点击量";
            this.gridColumnClicks.FieldName = "Clicks";
            this.gridColumnClicks.Name = "gridColumnClicks";
            this.gridColumnClicks.Width = 60;
            // 
            // gridColumnTotalCost
            // 
            this.gridColumnTotalCost.Caption = "历史消费";
            this.gridColumnTotalCost.FieldName = "TotalCost";
            this.gridColumnTotalCost.Name = "gridColumnTotalCost";
            this.gridColumnTotalCost.Width = 60;
            // 
            // gridColumnCPC
            // 
            this.gridColumnCPC.Caption = "平均点击价格";
            this.gridColumnCPC.FieldName = "CPC";
            this.gridColumnCPC.Name = "gridColumnCPC";
            this.gridColumnCPC.Width = 80;
            // 
            // panelControl6: 搜索关键词，选中数
            // 
            this.panelControl6.Controls.Add(this.searchTextBoxWordsData);
            this.panelControl6.Controls.Add(this.checkBoxExactSearch);
            this.panelControl6.Controls.Add(this.label3);
            this.panelControl6.Controls.Add(this.labelSelectedCount);
            this.panelControl6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl6.Name = "panelControl6";
            this.panelControl6.Size = new System.Drawing.Size(782, 30);
            this.searchTextBoxWordsData.Location = new System.Drawing.Point(4, 4);
            this.searchTextBoxWordsData.Name = "searchTextBoxWordsData";
            this.searchTextBoxWordsData.NullValuePrompt = "搜索关键词";
            this.searchTextBoxWordsData.Size = new System.Drawing.Size(240, 22);
            this.searchTextBoxWordsData.SearchButtonClicked += new System.Action<string>(this.searchTextBoxWordsData_SearchButtonClicked);
            this.checkBoxExactSearch.Location = new System.Drawing.Point(252, 4);
            this.checkBoxExactSearch.Name = "checkBoxExactSearch";
            this.checkBoxExactSearch.Size = new System.Drawing.Size(80, 22);
            this.checkBoxExactSearch.Text = "精确搜索";
            this.label3.Location = new System.Drawing.Point(340, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 18);
            this.label3.Text = "已选/全部：";
            this.labelSelectedCount.Location = new System.Drawing.Point(410, 8);
            this.labelSelectedCount.Name = "labelSelectedCount";
            this.labelSelectedCount.Size = new System.Drawing.Size(80, 18);
            this.labelSelectedCount.Text = "0/0";
            // 
            // panelControl1: 关键词操作
            // 
            this.panelControl1.Controls.Add(this.dropDownButtonSelect);
            this.panelControl1.Controls.Add(this.dropDownButtonRemove);
            this.panelControl1.Controls.Add(this.dropDownButtonExport);
            this.panelControl1.Controls.Add(this.dropDownButtonColumn);
            this.panelControl1.Controls.Add(this.dropDownButtonGetPosition);
            this.panelControl1.Controls.Add(this.simpleButtonSyncWords);
            this.panelControl1.Controls.Add(this.simpleButtonImport);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(782, 32);
            this.dropDownButtonSelect.Location = new System.Drawing.Point(4, 4);
            this.dropDownButtonSelect.Name = "dropDownButtonSelect";
            this.dropDownButtonSelect.Size = new System.Drawing.Size(64, 24);
            this.dropDownButtonSelect.Text = "选择";
            this.dropDownButtonRemove.Location = new System.Drawing.Point(72, 4);
            this.dropDownButtonRemove.Name = "dropDownButtonRemove";
            this.dropDownButtonRemove.Size = new System.Drawing.Size(64, 24);
            this.dropDownButtonRemove.Text = "移除";
            this.dropDownButtonExport.Location = new System.Drawing.Point(140, 4);
            this.dropDownButtonExport.Name = "dropDownButtonExport";
            this.dropDownButtonExport.Size = new System.Drawing.Size(64, 24);
            this.dropDownButtonExport.Text = "导出";
            this.dropDownButtonColumn.Location = new System.Drawing.Point(208, 4);
            this.dropDownButtonColumn.Name = "dropDownButtonColumn";
            this.dropDownButtonColumn.Size = new System.Drawing.Size(76, 24);
            this.dropDownButtonColumn.Text = "显示列";
            this.dropDownButtonColumn.Click += new System.EventHandler(this.dropDownButtonCollumns_Click);
            this.dropDownButtonGetPosition.Location = new System.Drawing.Point(288, 4);
            this.dropDownButtonGetPosition.Name = "dropDownButtonGetPosition";
            this.dropDownButtonGetPosition.Size = new System.Drawing.Size(88, 24);
            this.dropDownButtonGetPosition.Text = "获取排名";
            this.simpleButtonSyncWords.Location = new System.Drawing.Point(380, 4);
            this.simpleButtonSyncWords.Name = "simpleButtonSyncWords";
            this.simpleButtonSyncWords.Size = new System.Drawing.Size(80, 24);
            this.simpleButtonSyncWords.Text = "同步关键词";
            this.simpleButtonSyncWords.Click += new System.EventHandler(this.simpleButtonSync_Click);
            this.simpleButtonImport.Location = new System.Drawing.Point(464, 4);
            this.simpleButtonImport.Name = "simpleButtonImport";
            this.simpleButtonImport.Size = new System.Drawing.Size(80, 24);
            this.simpleButtonImport.Text = "导入";
            this.simpleButtonImport.Click += new System.EventHandler(this.simpleButtonImportKeyword_Click);
            // 
            // xtraTabControlLogSummary
            // 
            this.xtraTabControlLogSummary.Controls.Add(this.xtraTabPageLog);
            this.xtraTabControlLogSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControlLogSummary.Name = "xtraTabControlLogSummary";
            // 
            // xtraTabPageLog
            // 
            this.xtraTabPageLog.Controls.Add(this.memoEditLog);
            this.xtraTabPageLog.Controls.Add(this.panelControl8);
            this.xtraTabPageLog.Name = "xtraTabPageLog";
            this.xtraTabPageLog.Text = "竞价日志";
            this.memoEditLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.memoEditLog.Name = "memoEditLog";
            // 
            // panelControl8: 竞价详情、历史、日志文件夹
            // 
            this.panelControl8.Controls.Add(this.simpleButtonBidDetail);
            this.panelControl8.Controls.Add(this.simpleButtonHistory);
            this.panelControl8.Controls.Add(this.simpleButtonLogFolder);
            this.panelControl8.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelControl8.Name = "panelControl8";
            this.panelControl8.Size = new System.Drawing.Size(96, 170);
            this.simpleButtonBidDetail.Location = new System.Drawing.Point(6, 6);
            this.simpleButtonBidDetail.Name = "simpleButtonBidDetail";
            this.simpleButtonBidDetail.Size = new System.Drawing.Size(84, 24);
            this.simpleButtonBidDetail.Text = "竞价详情";
            this.simpleButtonBidDetail.Click += new System.EventHandler(this.simpleButtonBidDetail_Click);
            this.simpleButtonHistory.Location = new System.Drawing.Point(6, 36);
            this.simpleButtonHistory.Name = "simpleButtonHistory";
            this.simpleButtonHistory.Size = new System.Drawing.Size(84, 24);
            this.simpleButtonHistory.Text = "竞价历史";
            this.simpleButtonHistory.Click += new System.EventHandler(this.simpleButtonHistory_Click);
            this.simpleButtonLogFolder.Location = new System.Drawing.Point(6, 66);
            this.simpleButtonLogFolder.Name = "simpleButtonLogFolder";
            this.simpleButtonLogFolder.Size = new System.Drawing.Size(84, 24);
            this.simpleButtonLogFolder.Text = "日志文件夹";
            this.simpleButtonLogFolder.Click += new System.EventHandler(this.simpleButtonLogFolder_Click);
            // 
            // barDockControls
            // 
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            // bar items: menus built in code from these items
            this.barButtonSelectAll.Caption = "全选";
            this.barButtonSelectCancel.Caption = "取消选择";
            this.barButtonSelectInvert.Caption = "反选";
            this.barSubSelectPcQS.Caption = "按PC质量度";
            this.barButtonSelectPcQS1.Caption = "1-2分";
            this.barButtonSelectPcQS2.Caption = "3-4分";
            this.barButtonSelectPcQS3.Caption = "5-6分";
            this.barButtonSelectPcQS4.Caption = "7-8分";
            this.barButtonSelectPcQS5.Caption = "9-10分";
            this.barSubSelectMQS.Caption = "按移动质量度";
            this.barButtonSelectMQS1.Caption = "1-2分";
            this.barButtonSelectMQS2.Caption = "3-4分";
            this.barButtonSelectMQS3.Caption = "5-6分";
            this.barButtonSelectMQS4.Caption = "7-8分";
            this.barButtonSelectMQS5.Caption = "9-10分";
            this.barSubSelectMatchType.Caption = "按匹配模式";
            this.barButtonSelectExact.Caption = "精确";
            this.barButtonSelectAbroad.Caption = "广泛";
            this.barButtonSelectPhraseCore.Caption = "短语-核心包含";
            this.barButtonSelectPhraseSynonyms.Caption = "短语-同义包含";
            this.barButtonSelectPhraseExact.Caption = "短语-精确包含";
            this.barButtonRemoveSelection.Caption = "移除所选";
            this.barButtonRemoveOthers.Caption = "移除未选";
            this.barButtonRemoveAll.Caption = "移除全部";
            this.barSubRemovePcQS.Caption = "按PC质量度";
            this.barButtonRemovePcQS1.Caption = "1-2分";
            this.barButtonRemovePcQS2.Caption = "3-4分";
            this.barButtonRemovePcQS3.Caption = "5-6分";
            this.barButtonRemovePcQS4.Caption = "7-8分";
            this.barButtonRemovePcQS5.Caption = "9-10分";
            this.barSubRemoveMQS.Caption = "按移动质量度";
            this.barButtonRemoveMQS1.Caption = "1-2分";
            this.barButtonRemoveMQS2.Caption = "3-4分";
            this.barButtonRemoveMQS3.Caption = "5-6分";
            this.barButtonRemoveMQS4.Caption = "7-8分";
            this.barButtonRemoveMQS5.Caption = "9-10分";
            this.barSubRemoveMatchType.Caption = "按匹配模式";
            this.barButtonRemoveExact.Caption = "精确";
            this.barButtonRemoveAbroad.Caption = "广泛";
            this.barButtonRemovePhraseCore.Caption = "短语-核心包含";
            this.barButtonRemovePhraseSynonyms.Caption = "短语-同义包含";
            this.barButtonRemovePhraseExact.Caption = "短语-精确包含";
            this.barSubRemoveDuplicate.Caption = "移除重复词";
            this.barButtonRemoveDuplicatePCQS.Caption = "保留PC质量度最高的";
            this.barButtonRemoveDuplicateMQS.Caption = "保留移动质量度最高的";
            this.barButtonRemoveDuplicateClicks.Caption = "保留点击量最高的";
            this.barButtonExportSelection.Caption = "导出所选";
            this.barButtonExportAll.Caption = "导出全部";
            this.barButtonGetPcPosition.Caption = "获取PC排名";
            this.barButtonGetMobilePosition.Caption = "获取移动排名";
            this.barButtonGridRemoveSelection.Caption = "移除所选";
            this.barButtonGridCopySelection.Caption = "复制";
            this.barButtonGridExportSelection.Caption = "导出所选";
            this.barButtonGridAutoBidSelection.Caption = "竞价所选";
            this.barButtonGridGetPosition.Caption = "获取排名";
            this.barButtonGridLivePosition.Caption = "实时排名";
            this.barButtonGridLocateWeb.Caption = "定位关键词";
            this.barButtonGridSetOldPrice.Caption = "恢复原价";
            this.barButtonGridEditPrice.Caption = "修改出价";
            this.barButtonGridEditFactor.Caption = "修改移动出价比例";
            this.barButtonGridEditMatchType.Caption = "修改匹配模式";
            this.barSubGridEditMatchType.Caption = "修改匹配模式";
            this.barButtonGridSetExact.Caption = "精确";
            this.barButtonGridSetAboard.Caption = "广泛";
            this.barButtonGridSetPhraseCore.Caption = "短语-核心包含";
            this.barButtonGridSetPhraseSynonyms.Caption = "短语-同义包含";
            this.barButtonGridSetPhraseExact.Caption = "短语-精确包含";
            this.barSubGridEditPause.Caption = "暂停/启用";
            this.barButtonGridPaused.Caption = "暂停";
            this.barButtonGridNotPaused.Caption = "启用";
            this.barButtonGridSetReplaceWord.Caption = "设置替换词";
            this.barButtonAddTask.Caption = "添加任务";
            this.barButtonCopyTask.Caption = "复制任务";
            this.barButtonDeleteTask.Caption = "删除任务";
            this.barButtonRenameTask.Caption = "重命名";
            this.barButtonRunTask.Caption = "开始调词";
            // 
            // timer1: 拖动选择时鼠标移出行区域后继续滚动
            // 
            this.timer1.Tick += new System.EventHandler(this.OnTimerTick);
            // 
            // AutoBidControl
            // 
            this.Controls.Add(this.splitContainerTask);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "AutoBidControl";
            this.Size = new System.Drawing.Size(1200, 735);
            this.splitContainerLog.ResumeLayout(false);
            this.splitContainerAccount.ResumeLayout(false);
            this.splitContainerTask.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
