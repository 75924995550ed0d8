/*
 * Manages the keywords attached to the current auto-bid task: loading them on a background thread
 * into wordSource, adding and removing them, and searching and selecting them in the words grid
 * and the account tree. wordSource is the list bound to gridControlWords. Each add or remove
 * updates the task store through TaskBll, then AutoBidWordCacheManager, then wordSource, then
 * refreshes the grid and calls RefreshAfterWordChanged, which updates the tree check states,
 * counters, buttons, banned and duplicated words. lastTask holds the task whose words are loaded,
 * and a finished load for any other task is ignored.
 */
namespace SEM.AutoBid.UI
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Windows.Forms;
	using DevExpress.Utils;
	using DevExpress.XtraBars;
	using DevExpress.XtraEditors;
	using DevExpress.XtraTreeList.Nodes;
	using SEM.AutoBid.UI.AutoBid;
	using SEM.AutoBid.UI.AutoBid.Nodes;
	using SEM.Autobid.Common;
	using SEM.Autobid.Common.Common;
	using SEM.Autobid.Common.KeywordModel;
	using SEM.Autobid.Common.TaskModel;
	using SEM.Autobid.Common.SEMModelExtension;
	using SEM.AutoBid.Business;
	using SEM.Common;
	using SEM.CrawlerComm;

    public partial class AutoBidControl : XtraUserControl
    {
        #region 关键词操作

        /// <summary>
        /// Removes from the task the keywords under the given node of the adding tree. A plan node
        /// selects words by its plan ID, a unit node by its unit ID, and the account node every
        /// word of CurrentAccount. A monitor folder uses its own KeywordIds, and the folder root
        /// gathers the KeywordIds of its child folders. The words go in with isFromTree true, so
        /// the tree's check states are not recomputed afterwards.
        /// </summary>
        private void RemoveWordsFromAccountTree(TreeListNode node)
        {
            var customNode = this.treeListAddingWord.GetDataRecordByNode(node) as CustomAddingTreeNode;
            var result = new List<SEMWordData>();

            if (customNode.isSEMObject && customNode.SEMObject is SEMPlanData)
            {
                // The plan ID goes in the second argument and the unit branch below puts its ID in
                // the third, so each branch filters on a different level.
                result = LocalDataBLL.Default.GetKeywordByCondition(CurrentAccount.ID, new List<long> { customNode.ID }, null);
            }
            else if (customNode.isSEMObject && customNode.SEMObject is SEMUnitData)
            {
                result = LocalDataBLL.Default.GetKeywordByCondition(CurrentAccount.ID, null, new List<long> { customNode.ID });
            }
            else if (customNode.isSEMObject && customNode.SEMObject is SEMAccountData)
            {
                result = LocalDataBLL.Default.GetKeywordByCondition(CurrentAccount.ID, null, null);
            }
            else if (!customNode.isSEMObject && !(customNode.MonitorFolder is SEMMonitorFolderRoot))
            {
                var keywordIds = new List<long>();
                if (customNode.MonitorFolder.KeywordIds != null && customNode.MonitorFolder.KeywordIds.Any())
                {
                    keywordIds.AddRange(customNode.MonitorFolder.KeywordIds);
                }
                if (keywordIds.Any())
                {
                    result = LocalDataBLL.Default.GetKeywordByCondition(CurrentAccount.ID, keywordIds);
                }
            }
            else if (!customNode.isSEMObject && customNode.MonitorFolder is SEMMonitorFolderRoot)
            {
                var keywordIds = new List<long>();
                CustomAddingTreeNode child;
                // Only the root's direct children are read; deeper descendants are not visited.
                foreach (TreeListNode childNode in node.Nodes)
                {
                    child = this.treeListAddingWord.GetDataRecordByNode(childNode) as CustomAddingTreeNode;
                    if (child != null && child.MonitorFolder.KeywordIds != null && child.MonitorFolder.KeywordIds.Any())
                    {
                        keywordIds.AddRange(child.MonitorFolder.KeywordIds);
                    }
                }
                if (keywordIds.Any())
                {
                    result = LocalDataBLL.Default.GetKeywordByCondition(CurrentAccount.ID, keywordIds);
                }
            }

            // result stays an empty list when no branch matches or a folder holds no IDs, and then
            // nothing is removed.
            if (result != null && result.Any())
            {
                this.RemoveWordsFromTask(result, true);
            }
        }

        private void buttonRefreshAccountTree_Click(object sender, EventArgs e)
        {
            ResetAddingTreeData(true);
        }

        private void buttonSearchAddWords_Click(object sender, EventArgs e)
        {
            // Words are added in the FormClosing handler rather than after ShowDialog returns, so
            // a failed add can keep the dialog open.
            using (var addingForm = new AddingWordsForm(CurrentAccount))
            {
                addingForm.FormClosing += addingForm_FormClosing;
                addingForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// When the dialog closes with OK and has words, they are added to the task. If
        /// AddWordsToTask returns false, because the word limit was reached or the user declined
        /// the partial add, closing is cancelled so the user can change the selection.
        /// </summary>
        private void addingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            var addingForm = sender as AddingWordsForm;
            if (addingForm.DialogResult == DialogResult.OK && addingForm.WordsToAdd.Any())
            {
                var result = this.AddWordsToTask(addingForm.WordsToAdd);
                if (!result)
                {
                    e.Cancel = true;
                }
            }
        }

        #region AccountTree Control

        private void labelHideAccountTree_Click(object sender, EventArgs e)
        {
            this.splitContainerAccount.Collapsed = true;
        }

        private void treeListAddingWord_CustomDrawNodeCheckBox(object sender, DevExpress.XtraTreeList.CustomDrawNodeCheckBoxEventArgs e)
        {
        }

        /// <summary>
        /// Marks each record in the tree's data source whose name contains the text, ignoring case,
        /// and clears the mark on the rest. treeListAddingWord_CustomDrawNodeCell then paints
        /// marked nodes red; for example "shoe" marks "Running Shoes". Nothing happens while the
        /// tree has no nodes.
        /// </summary>
        private void searchTextBoxAddWords_SearchButtonClicked(string searchText)
        {
            if (this.treeListAddingWord.Nodes.Count > 0)
            {
                foreach (var record in this.treeListAddingWord.DataSource as IList<CustomAddingTreeNode>)
                {
                    if (record.Name.ToLower().Contains(searchText.ToLower()))
                    {
                        record.IsSearchedByText = true;
                    }
                    else
                    {
                        record.IsSearchedByText = false;
                    }
                }
                this.treeListAddingWord.RefreshDataSource();
            }
        }

        /// <summary>
        /// Clears every search mark, so all nodes are drawn black again after the refresh.
        /// </summary>
        private void searchTextBoxAddWords_ClearButtonClicked()
        {
            if (this.treeListAddingWord.Nodes.Count > 0)
            {
                foreach (var record in this.treeListAddingWord.DataSource as IList<CustomAddingTreeNode>)
                {
                    record.IsSearchedByText = false;
                }
                this.treeListAddingWord.RefreshDataSource();
            }
        }

        /// <summary>
        /// Colours each node by its IsSearchedByText mark. Nodes whose record is not a
        /// CustomAddingTreeNode keep the default appearance.
        /// </summary>
        private void treeListAddingWord_CustomDrawNodeCell(object sender, DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs e)
        {
            var record = this.treeListAddingWord.GetDataRecordByNode(e.Node) as CustomAddingTreeNode;

            if (record != null)
            {
                if (record.IsSearchedByText)
                {
                    e.Appearance.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    e.Appearance.ForeColor = System.Drawing.Color.Black;
                }
            }
        }

        #endregion

        #endregion

        #region Refrseh OperationButton

        public void RefreshTaskTree()
        {
            this.treeListTask.Refresh();
        }

        private void RefreshWordInfoBarControl(AutoBidTask currentTask)
        {
        }

        #endregion

        #region 词组操作

        /// <summary>
        /// The focused grid row as a keyword, or null when no row is focused or the row is not an
        /// AutoBidKeyword.
        /// </summary>
        private AutoBidKeyword CurrentWord
        {
            get
            {
                return this.gridViewWords.GetFocusedRow() as AutoBidKeyword;
            }
        }

        #region 关键词数据

        /// <summary>
        /// Loads the words of CurrentTask into the grid and returns at once when there is no task.
        /// A load still running is cancelled first. The worker reads the word cache for the task
        /// and, on a miss, fetches the words through TaskBll and stores them in the cache. It then
        /// waits while IsResetingAddingTree is set, so the grid is filled only after the adding
        /// tree has been reset.
        /// </summary>
        private void ResetAutoBidWordsData()
        {
            if (this.CurrentTask == null)
            {
                return;
            }

            // lastTask is set before the load starts so that the completion callback of an older
            // load can tell that its task is no longer current.
            this.lastTask = this.CurrentTask;

            if (this.wordThread != null && this.wordThread.Status == ThreadWorkerStates.Running)
            {
                this.wordThread.Cancel();
            }

            // wordSource is emptied before the background load and filled in the completion
            // callback of the current load, where the grid is rebound to it.
            wordSource.Clear();

            wordLoading.ShowLoading();

            // Local copy captured by both lambdas, so each load compares its own task against
            // lastTask even after a later call has changed lastTask.
            var currentTask = lastTask;
            List<AutoBidKeyword> taskWords = null;

            this.wordThread = CustomThread.Start(
              "load task's words",
             () =>
             {
                 var dataSource = AutoBidWordCacheManager.GetTaskWords(currentTask.Id);
                 if (dataSource == null)
                 {
                     dataSource = TaskBll.Instance.GetTaskKeyword(currentTask, CurrentAccount.ID).ToList();
                     AutoBidWordCacheManager.SetTaskWords(currentTask.Id, dataSource);
                 }

                 taskWords = dataSource;

                 // Polls every three seconds. If the flag never clears, the worker never finishes
                 // and the grid stays empty with the loading indicator shown.
                 while (this.IsResetingAddingTree)
                 {
                     Thread.Sleep(3000);
                 }
             },
             arg =>
             {
                 // Results are applied only when the load was not cancelled and its task is still
                 // lastTask. A stale load leaves the loading indicator for the newer load to hide.
                 if (!arg.IsCancelled && currentTask != null && currentTask.Id == lastTask.Id)
                 {
                     if (arg.Exception == null)
                     {
                         if (taskWords != null && taskWords.Any())
                         {
                             wordSource.AddRange(taskWords);
                         }
                         // The grid is rebound and refreshed even when no words came back, so it
                         // shows the cleared list.
                         this.gridControlWords.DataSource = wordSource;
                         this.gridControlWords.RefreshDataSource();

                         if (wordSource.Any())
                         {
                             gridViewWords.TopRowIndex = 0;
                         }

                         this.RefreshAfterWordChanged(currentTask);
                     }
                     else
                     {
                         // On failure the exception is only logged; wordSource stays empty and the
                         // grid is not rebound.
                         LogHandlerService.DefaultLogger.WriteLog(arg.Exception);
                     }

                     wordLoading.HideLoading();
                 }
             });
        }

        /// <summary>
        /// Refreshes everything that depends on the word list. IsRefreshAddingTree false skips
        /// recomputing the tree check states, which removals started from the tree use.
        /// </summary>
        private void RefreshAfterWordChanged(AutoBidTask task, bool IsRefreshAddingTree = true)
        {
            if (IsRefreshAddingTree)
            {
                RefreshAddingTreeNodeCheckState();
            }
            RefreshWordInfoBarControl(task);
            RefreshSelectionCount();
            RefreshOperationButton(task);
            RefreshBannedWords(task, false);
            RefreshDuplicatedWords(task);
        }

        /// <summary>
        /// Adds words that are not yet in the task, capped at MaxTaskWordsCount. For example, with
        /// a cap of 500, 480 words held and 30 new words, 20 may still be added: the user is asked,
        /// Yes adds the first 20 and No logs the cancel and returns false. With 500 words already
        /// held, a warning is shown and the method returns false. In every other case it returns
        /// true, including when nothing is new.
        /// </summary>
        private bool AddWordsToTask(IEnumerable<SEMWordData> words, bool isFromTree = false)
        {
            if (words != null && words.Any())
            {
                // A word counts as new when no entry in wordSource has the same KeywordId. Repeats
                // inside words itself are not filtered out here.
                var newWords = words.Where(
                    w =>
                        !wordSource.Any(
                            ws =>
                                ws.KeywordId == w.ID))
                    .ToList();

                if (newWords.Any())
                {
                    // Each word is converted for CurrentAccount and CurrentTask into the keyword
                    // object that the grid and the cache hold.
                    var addingWords = newWords.Select(w => AutoBidKeyword.ConvertFromWord(CurrentAccount, CurrentTask, w));
                    var willAddWords = new List<AutoBidKeyword>();

                    int currentWordsCount = this.wordSource.Count;
                    int wantAddWordsCount = addingWords.Count();

                    if (currentWordsCount + wantAddWordsCount > CommonConfigManager.InternalConfig.MaxTaskWordsCount)
                    {
                        int realWordsCount = CommonConfigManager.InternalConfig.MaxTaskWordsCount - currentWordsCount;
                        if (realWordsCount == 0)
                        {
                            XtraMessageBox.Show(this, string.Format("每个任务最多添加{0}个词，该任务已经达到数量上限，无法继续添加。",
                                                                    CommonConfigManager.InternalConfig.MaxTaskWordsCount),
                                                                    "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        else
                        {
                            var result = XtraMessageBox.Show(this,
                                                                  string.Format("每个任务最多添加{0}个词，该任务还可以添加{1}个词，超过你选择的词数。{2}是否继续添加到上限?",
                                                                                CommonConfigManager.InternalConfig.MaxTaskWordsCount, realWordsCount, Environment.NewLine + Environment.NewLine),
                                                                  "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                            if (result == DialogResult.No)
                            {
                                this.AppendLog(lastTask, "超过词数限制，取消添加。");
                                return false;
                            }

                            // Take keeps the order of newWords, so the words beyond the remaining
                            // room are the ones dropped.
                            willAddWords.AddRange(addingWords.Take(realWordsCount));

                            willAddWords.GroupBy(s => s.Keyword.ParentID);
                        }
                    }
                    else
                    {
                        willAddWords.AddRange(addingWords);
                    }

                    // The words are stored for the task under lastTreeAccountId, then added to the
                    // cache and to wordSource. The cache therefore matches the grid when
                    // ResetAutoBidWordsData next reads it for this task.
                    TaskBll.Instance.TaskAddKeyword(lastTask.Id, this.lastTreeAccountId, willAddWords);
                    AutoBidWordCacheManager.AddWords(lastTask.Id, willAddWords);
                    wordSource.AddRange(willAddWords);

                    // wordSource is already bound to the grid, so re-reading it is enough;
                    // BeginUpdate and EndUpdate keep the view from redrawing in between.
                    this.gridViewWords.BeginUpdate();
                    this.gridViewWords.RefreshData();
                    this.gridViewWords.EndUpdate();

                    this.AppendLog(lastTask, string.Format("添加{0}个词。", willAddWords.Count));

                    RefreshAfterWordChanged(lastTask);
                }
                else
                {
                    this.AppendLog(lastTask, string.Format("添加{0}个词。", 0));
                }
            }
            else
            {
                this.AppendLog(lastTask, string.Format("添加{0}个词。", 0));
            }

            return true;
        }

        /// <summary>
        /// Both keyword overloads reduce their words to keyword IDs. A null input becomes an empty
        /// array, which ends up logging the removal of 0 words.
        /// </summary>
        private bool RemoveWordsFromTask(IEnumerable<AutoBidKeyword> words, bool isFromTree = false)
        {
            if (words == null)
            {
                return this.RemoveWordsFromTask(new long[] { }, isFromTree);
            }
            else
            {
                return this.RemoveWordsFromTask(words.Select(w => w.KeywordId), isFromTree);
            }
        }

        private bool RemoveWordsFromTask(IEnumerable<SEMWordData> words, bool isFromTree = false)
        {
            if (words == null)
            {
                return this.RemoveWordsFromTask(new long[] { }, isFromTree);
            }
            else
            {
                return this.RemoveWordsFromTask(words.Select(w => w.ID), isFromTree);
            }
        }

        /// <summary>
        /// Only IDs that are currently in wordSource are deleted from the task store, under
        /// CurrentAccount and CurrentTask. The matching rows are then removed from wordSource and
        /// from the cache of lastTask, and the count is logged. Always returns true.
        /// </summary>
        private bool RemoveWordsFromTask(IEnumerable<long> ids, bool isFromTree = false)
        {
            if (ids != null && ids.Any())
            {
                var heldIds = ids.Where(
                    id => wordSource.Any(ws => ws.KeywordId == id)).ToList();

                if (heldIds.Any())
                {
                    TaskBll.Instance.DeleteKeywords(CurrentAccount.ID, CurrentTask.Id, heldIds);

                    // Matching words are collected first and removed afterwards, so wordSource is
                    // not changed while it is being enumerated.
                    var deleteWords = new List<AutoBidKeyword>();
                    foreach (var word in wordSource)
                    {
                        if (heldIds.Contains(word.KeywordId))
                        {
                            deleteWords.Add(word);
                        }
                    }

                    deleteWords.ForEach(d => wordSource.Remove(d));
                    AutoBidWordCacheManager.RemoveWords(lastTask.Id, deleteWords);

                    this.gridViewWords.BeginUpdate();
                    this.gridViewWords.RefreshData();
                    this.gridViewWords.EndUpdate();

                    this.AppendLog(lastTask, string.Format("移除{0}个词。", deleteWords.Count));

                    RefreshAfterWordChanged(lastTask, !isFromTree);
                }
                else
                {
                    this.AppendLog(lastTask, string.Format("移除{0}个词。", 0));
                }
            }
            else
            {
                this.AppendLog(lastTask, string.Format("移除{0}个词。", 0));
            }

            return true;
        }

        /// <summary>
        /// Counts the words in wordSource per Keyword.ParentID. For example, three words with
        /// ParentID 7 and one with ParentID 9 give {7: 3, 9: 1}. An empty wordSource gives an empty
        /// dictionary.
        /// </summary>
        private IDictionary<long, int> GetWordCountGroups()
        {
            var counts =
                this.wordSource.GroupBy(word => word.Keyword.ParentID)
                .Select(g => g);

            return counts.ToDictionary(item => item.Key, item => item.Count());
        }

        /// <summary>
        /// On a right click inside a row with no selection, that row is focused and selected before
        /// the context menu opens. With an existing selection, the menu acts on that selection.
        /// Every mouse-up stops timer1 and resets StartRowHandle and CurrentRowHandle to -1.
        /// </summary>
        private void gridViewWords_MouseUp(object sender, MouseEventArgs e)
        {
            var hitInfo = this.gridViewWords.CalcHitInfo(e.Location);

            if (e.Button == MouseButtons.Right && hitInfo.InRow)
            {
                if(this.gridViewWords.SelectedRowsCount <= 0)
                {
                    this.gridViewWords.FocusedRowHandle = hitInfo.RowHandle;
                    if (!this.gridViewWords.IsRowSelected(hitInfo.RowHandle))
                    {
                        this.gridViewWords.ClearSelection();
                        this.gridViewWords.SelectRow(hitInfo.RowHandle);
                    }
                }
                this.OpenGridContexMenu();
            }

            timer1.Stop();
            StartRowHandle = -1;
            CurrentRowHandle = -1;
        }

        /// <summary>
        /// Selects every grid row whose keyword name matches the text and scrolls the first match
        /// to the top. Exact mode compares whole names ignoring case, otherwise a lowercased
        /// substring match is used; for example "shoe" finds "Red Shoes" only in substring mode.
        /// Rows are read by handle 0 to RowCount-1, so only rows the view shows are searched. Empty
        /// text leaves the selection unchanged.
        /// </summary>
        private void searchTextBoxWordsData_SearchButtonClicked(string searchText)
        {
            if(string.IsNullOrEmpty(searchText))
            {
                return;
            }

            var rowCount = this.gridViewWords.RowCount;

            var isExactSearch = this.checkBoxExactSearch.Checked;

            var selectedIndexes = new List<int>(rowCount);

            for (var i = 0; i < rowCount; i++)
            {
                var word = this.gridViewWords.GetRow(i) as AutoBidKeyword;
                var matchSearching = isExactSearch
                    ? string.Compare(word.Keyword.Name, searchText, StringComparison.OrdinalIgnoreCase) == 0
                    : word.Keyword.Name.ToLower().Contains(searchText.ToLower());

                if (matchSearching)
                {
                    selectedIndexes.Add(i);
                }
            }


            this.gridViewWords.BeginUpdate();
            this.gridViewWords.ClearSelection();
            // BeginSelection and EndSelection group the row selections into one change instead of
            // one per row.
            this.gridViewWords.BeginSelection();
            foreach (var index in selectedIndexes)
            {
                this.gridViewWords.SelectRow(index);
            }
            this.gridViewWords.EndSelection();

            if (selectedIndexes.Count > 0)
            {
                this.gridViewWords.TopRowIndex = selectedIndexes[0];
            }
            this.gridViewWords.EndUpdate();
            this.gridViewWords.Focus();
        }

        #endregion

        private void gridViewWords_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            this.RefreshSelectionCount();
        }

        /// <summary>
        /// Shows selected/total, for example 3/120. The total counts every entry in wordSource,
        /// including rows hidden by the banned-word filter.
        /// </summary>
        private void RefreshSelectionCount()
        {
            var totalCount = this.wordSource.Count;
            var selectedCount = this.gridViewWords.SelectedRowsCount;

            this.labelSelectedCount.Text = string.Format("{0}/{1}", selectedCount, totalCount);
        }

        /// <summary>
        /// Returns the selected rows in the order GetSelectedRows reports their handles.
        /// </summary>
        private IEnumerable<AutoBidKeyword> GetSelectedWords()
        {
            int[] indexes = this.gridViewWords.GetSelectedRows();

            var words = new List<AutoBidKeyword>(this.gridViewWords.SelectedRowsCount);

            foreach (var index in indexes)
            {
                words.Add(this.gridViewWords.GetRow(index) as AutoBidKeyword);
            }

            return words;
        }

        /// <summary>
        /// Walks the rows the view shows and returns those whose selection state equals isSelected;
        /// passing false gives the unselected words.
        /// </summary>
        private IEnumerable<AutoBidKeyword> GetWordsBySelectedState(bool isSelected)
        {
            var words = new List<AutoBidKeyword>();
            var rowCount = this.gridViewWords.RowCount;
            for (int i = 0; i < rowCount; i++)
            {
                if (this.gridViewWords.IsRowSelected(i) == isSelected)
                {
                    words.Add(this.gridViewWords.GetRow(i) as AutoBidKeyword);
                }
            }

            return words;
        }

        #endregion

        /// <summary>
        /// With isReset set, recomputes IsBanned for every word from the task's banned list. The
        /// filter on the banned column is then cleared. When banned-word filtering is on and banned
        /// words are not to be shown, only rows whose IsBanned is false stay visible.
        /// </summary>
        public void RefreshBannedWords(AutoBidTask currentTask, bool isReset)
        {
            if (isReset)
            {
                foreach (var item in wordSource)
                {
                    item.IsBanned = currentTask.CheckIsBannedWord(item.Name);
                }
            }

            this.gridColumnIsBanned.ClearFilter();
            if (currentTask.IsForbidKeywordFilterEnabled && !currentTask.IsShowForbidKeyword)
            {
                this.gridColumnIsBanned.FilterInfo = new DevExpress.XtraGrid.Columns.ColumnFilterInfo(
                    this.gridColumnIsBanned, false);
            }

            this.gridViewWords.RefreshData();
        }

        #region Refrseh OperationButton

        /// <summary>
        /// The word panel is disabled entirely while there is no current task.
        /// </summary>
        private void RefreshAutoBidWordControl(AutoBidTask currentTask)
        {
            this.RefreshOperationButton(currentTask);
            this.splitContainerLog.Panel1.Enabled = (currentTask != null);
        }

        /// <summary>
        /// Select, Remove, Export and GetPosition are enabled only for an idle task that has at
        /// least one word. Import is disabled while the task is Loading or Running, and is enabled
        /// otherwise, including when there is no task.
        /// </summary>
        private void RefreshOperationButton(AutoBidTask currentTask)
        {
            if (currentTask != null && currentTask.TaskStatus == TaskStatus.Idle && wordSource.Any())
            {
                this.dropDownButtonSelect.Enabled = true;
                this.dropDownButtonRemove.Enabled = true;
                this.dropDownButtonExport.Enabled = true;
            }
            else
            {
                this.dropDownButtonSelect.Enabled = false;
                this.dropDownButtonRemove.Enabled = false;
                this.dropDownButtonExport.Enabled = false;
            }

            if (currentTask != null && (currentTask.TaskStatus == TaskStatus.Loading || currentTask.TaskStatus == TaskStatus.Running))
            {
                this.simpleButtonImport.Enabled = false;
            }
            else
            {
                this.simpleButtonImport.Enabled = true;
            }

            if (currentTask != null && currentTask.TaskStatus == TaskStatus.Idle && wordSource.Any())
            {
                this.dropDownButtonGetPosition.Enabled = true;
            }
            else
            {
                this.dropDownButtonGetPosition.Enabled = false;
            }

            // The same condition, not the other button's Enabled: under Mono every control of the
            // window reads as disabled while a dialog (e.g. the adding-words dialog) is open.
            this.simpleButtonSyncWords.Enabled = currentTask != null && currentTask.TaskStatus == TaskStatus.Idle && wordSource.Any();
        }

        #endregion
    }
}
