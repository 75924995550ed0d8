/*
 * Provides the word grid's toolbar actions for the bidding control: selecting keyword rows by
 * quality score or match type, exporting visible columns to Excel, toggling column visibility,
 * importing keywords from a spreadsheet, refreshing ad positions and syncing keywords. Selection
 * and export both read rows from gridViewWords, and export follows whatever columns the column
 * menu has left visible. Position refresh starts in GetPosition, which checks the account cookie
 * and clears stale position fields before handing the words to GettingPositionManager.
 * Instance_RefreshChunkCompleted and Instance_RefreshPositionCompleted then store and redraw the
 * results for the task that is shown. Status text goes through AppendLog, which writes to the
 * task's log.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SEM.Autobid.Common.KeywordModel;
using SEM.Common;
using SEM.Autobid.Common;
using SEM.Autobid.Common.TaskModel;
using SEM.Autobid.Common.Cookie;
using SEM.Excel;
using SEM.AutoBid.Business;
using SEM.API.Service;


namespace SEM.AutoBid.UI
{
    /// <summary>
    /// 竞价自动化UI组件
    /// </summary>
    public partial class AutoBidControl : XtraUserControl
    {
        #region 选择

        /// <summary>
        /// Single handler for every selection bar item; it compares e.Item against each known
        /// button and runs at most one branch, so an unknown item does nothing.
        /// </summary>
        private void SelectItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (e.Item == barButtonSelectAll)
            {
                gridViewWords.SelectAll();
            }
            else if (e.Item == barButtonSelectCancel)
            {
                gridViewWords.ClearSelection();
            }
            else if (e.Item == barButtonSelectInvert)
            {
                // Inverting needs the old selection captured first, because SelectAll overwrites
                // it; unselecting those captured handles afterwards leaves only the rows that were
                // not selected.
                int[] currentSelectionRows = gridViewWords.GetSelectedRows();
                gridViewWords.SelectAll();
                foreach (int rowIndex in currentSelectionRows)
                {
                    gridViewWords.UnselectRow(rowIndex);
                }
            }
            else if (e.Item == barButtonSelectPcQS1)
            {
                // Quality scores are grouped in pairs into five buckets, 1–2, 3–4, 5–6, 7–8 and
                // 9–10, so a score of 7 is picked by bucket 4; a score outside 1–10 matches no
                // bucket.
                SelectRowByProperty(w => w.Keyword.PcQScore == 1 || w.Keyword.PcQScore == 2);
            }
            else if (e.Item == barButtonSelectPcQS2)
            {
                SelectRowByProperty(w => w.Keyword.PcQScore == 3 || w.Keyword.PcQScore == 4);
            }
            else if (e.Item == barButtonSelectPcQS3)
            {
                SelectRowByProperty(w => w.Keyword.PcQScore == 5 || w.Keyword.PcQScore == 6);
            }
            else if (e.Item == barButtonSelectPcQS4)
            {
                SelectRowByProperty(w => w.Keyword.PcQScore == 7 || w.Keyword.PcQScore == 8);
            }
            else if (e.Item == barButtonSelectPcQS5)
            {
                SelectRowByProperty(w => w.Keyword.PcQScore == 9 || w.Keyword.PcQScore == 10);
            }
            else if (e.Item == barButtonSelectMQS1)
            {
                // Mobile quality score buckets use the same pairing as the PC ones above, only
                // reading MQScore instead of PcQScore.
                SelectRowByProperty(w => w.Keyword.MQScore == 1 || w.Keyword.MQScore == 2);
            }
            else if (e.Item == barButtonSelectMQS2)
            {
                SelectRowByProperty(w => w.Keyword.MQScore == 3 || w.Keyword.MQScore == 4);
            }
            else if (e.Item == barButtonSelectMQS3)
            {
                SelectRowByProperty(w => w.Keyword.MQScore == 5 || w.Keyword.MQScore == 6);
            }
            else if (e.Item == barButtonSelectMQS4)
            {
                SelectRowByProperty(w => w.Keyword.MQScore == 7 || w.Keyword.MQScore == 8);
            }
            else if (e.Item == barButtonSelectMQS5)
            {
                SelectRowByProperty(w => w.Keyword.MQScore == 9 || w.Keyword.MQScore == 10);
            }
            else if (e.Item == barButtonSelectExact)
            {
                // Each match-type item selects rows whose MatchType equals exactly one
                // WordMatchType value, replacing the current selection rather than adding to it.
                SelectRowByProperty(w => w.Keyword.MatchType == WordMatchType.Exact);
            }
            else if (e.Item == barButtonSelectAbroad)
            {
                SelectRowByProperty(w => w.Keyword.MatchType == WordMatchType.Broad);
            }
            else if (e.Item == barButtonSelectPhraseCore)
            {
                SelectRowByProperty(w => w.Keyword.MatchType == WordMatchType.PhraseCore);
            }
            else if (e.Item == barButtonSelectPhraseExact)
            {
                SelectRowByProperty(w => w.Keyword.MatchType == WordMatchType.PhraseExact);
            }
            else if (e.Item == barButtonSelectPhraseSynonyms)
            {
                SelectRowByProperty(w => w.Keyword.MatchType == WordMatchType.PhraseSynonyms);
            }
        }

        /// <summary>
        /// Shorthand overload that always selects the matching rows.
        /// </summary>
        private void SelectRowByProperty(Func<AutoBidKeyword, bool> compareFunc)
        {
            SelectRowByProperty(compareFunc, true);
        }

        /// <summary>
        /// Walks every row handle from 0 to RowCount - 1, tests the AutoBidKeyword behind it, and
        /// selects or unselects matches; rows that are not AutoBidKeyword (GetRow returns null for
        /// the cast) are skipped.
        /// </summary>
        private void SelectRowByProperty(Func<AutoBidKeyword, bool> compareFunc, bool isSelect)
        {
            // BeginUpdate and EndUpdate bracket the loop so the grid repaints once at the end
            // instead of once per selected row.
            gridViewWords.BeginUpdate();
            // Clearing first makes the predicate's result the whole new selection; without it,
            // matches would be added to whatever was selected before.
            gridViewWords.ClearSelection();

            // RowCount is read once before the loop, so the loop bound stays fixed while selection
            // changes.
            int rowCount = gridViewWords.RowCount;

            for (int i = 0; i < rowCount; i++)
            {
                AutoBidKeyword item = gridViewWords.GetRow(i) as AutoBidKeyword;
                if (item != null && compareFunc(item))
                {
                    if (isSelect)
                    {
                        gridViewWords.SelectRow(i);
                    }
                    else
                    {
                        gridViewWords.UnselectRow(i);
                    } 
                }
            }

            gridViewWords.EndUpdate();
        }

        # endregion

        #region 导出

        private void ExportItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Export all turns off PrintSelectedRowsOnly and passes true; export selection turns
            // it on and passes false, so the grid option and the argument stay in step.
            if (e.Item == barButtonExportAll)
            {
                this.gridViewWords.OptionsPrint.PrintSelectedRowsOnly = false;
                ExportGridViewWords(true);
            }
            else if (e.Item == barButtonExportSelection)
            {
                this.gridViewWords.OptionsPrint.PrintSelectedRowsOnly = true;
                ExportGridViewWords(false);
            }
        }

        /// <summary>
        /// Builds a DataTable whose columns are the grid's visible column captions, fills one row
        /// per keyword, and hands it to ExcelService.Export; any failure is logged and reported in
        /// a message box rather than thrown.
        /// </summary>
        private void ExportGridViewWords(bool all = false)
        {

            string errMessage = null;
            try
            {
                // The caption list keeps the same order as dt.Columns, so the inner loop below
                // fills cells in the order the columns appear in the grid.
                List<string> visibleColumnsName = new List<string>();
                DataTable dt = new DataTable();
                GridColumnReadOnlyCollection columnsCollectionVisible = this.gridViewWords.VisibleColumns;

                // Only visible columns are exported; a column hidden through Column_ItemClick is
                // left out of the table.
                foreach (GridColumn column in columnsCollectionVisible)
                {
                    string columnName = column.Caption;
                    dt.Columns.Add(columnName);
                    visibleColumnsName.Add(columnName);
                }

                // Starts with the words GetSelectedWords returns and replaces them with every data
                // row when all is true.
                IEnumerable<AutoBidKeyword> words = GetSelectedWords();
                if (all)
                {
                    // DataRowCount counts data rows only, so group rows are not read; each row is
                    // cast to AutoBidKeyword for export.
                    int rowCount = gridViewWords.DataRowCount;
                    List<AutoBidKeyword> allWords = new List<AutoBidKeyword>();
                    for (int i = 0; i < rowCount; i++)
                    {
                        allWords.Add(gridViewWords.GetRow(i) as AutoBidKeyword);
                    }
                    words = allWords;
                }

                foreach (AutoBidKeyword word in words)
                {
                    DataRow dataRow = dt.NewRow();

                    foreach (string columnName in visibleColumnsName)
                    {
                        // Cells are chosen by caption text, so a visible column whose caption is
                        // not one of these cases keeps an empty cell, and renaming a caption
                        // without changing its case here leaves that column blank.
                        switch (columnName)
                        {
                            case "关键词名称":
                                dataRow[columnName] = word.Name;
                                break;
                            case "调价状态":
                                dataRow[columnName] = word.StatusText;
                                break;
                            case "PC原价":
                                // A displayed price of zero is written as "-"; any other value is
                                // written with ToString, so 0 becomes "-" and 1.5 becomes "1.5".
                                dataRow[columnName] = word.PcOriginalPriceDisplay == 0 ? "-" : word.PcOriginalPriceDisplay.ToString();
                                break;
                            case "PC原始排名":
                                dataRow[columnName] = word.PcOriginalPositionText;
                                break;
                            case "PC现价":
                                dataRow[columnName] = word.PcCurrentPriceDisplay == 0 ? "-" : word.PcCurrentPriceDisplay.ToString();
                                break;
                            case "PC当前排名":
                                dataRow[columnName] = word.PcCurrentPositionText;
                                break;
                            case "PC质量分":
                                dataRow[columnName] = word.PcQScoreText;
                                break;
                            case "移动质量分":
                                dataRow[columnName] = word.MQScoreText;
                                break;
                            case "匹配模式":
                                dataRow[columnName] = word.MatchTypeText;
                                break;
                            case "展示量":
                                dataRow[columnName] = word.Impressions;
                                break;
                            case "点击量":
                                dataRow[columnName] = word.Clicks;
                                break;
                            case "历史消费":
                                dataRow[columnName] = word.TotalCost;
                                break;
                            case "平均点击价格":
                                dataRow[columnName] = word.CPC;
                                break;
                            case "广告位分布":
                                dataRow[columnName] = word.PCAdDistributionText;
                                break;
                            case "上一位":
                                dataRow[columnName] = word.LastAd;
                                break;
                            case "下一位":
                                dataRow[columnName] = word.NextAd;
                                break;
                            case "计划名称":
                                dataRow[columnName] = word.PlanName;
                                break;
                            case "单元名称":
                                dataRow[columnName] = word.UnitName;
                                break;
                            case "移动出价比例":
                                dataRow[columnName] = word.MFactor;
                                break;
                            case "移动原价":
                                dataRow[columnName] = word.MobileOriginalPriceDisplay == 0 ? "-" : word.MobileOriginalPriceDisplay.ToString();
                                break;
                            case "移动原排名":
                                dataRow[columnName] = word.MobileOriginalPositionText;
                                break;
                            case "移动现价":
                                dataRow[columnName] = word.MobileCurrentPriceDisplay == 0 ? "-" : word.MobileCurrentPriceDisplay.ToString();
                                break;
                            case "移动当前排名":
                                dataRow[columnName] = word.MobileCurrentPositionText;
                                break;
                            case "是否禁止词":
                                dataRow[columnName] = word.IsBanned;
                                break;
                        }
                    }
                    dt.Rows.Add(dataRow);
                }
                // The file name is the task name, an underscore, and today's date, for example a
                // task named A exported on a given day gives A_ followed by yyyy-MM-dd.
                ExcelService.Export(this, string.Format("{0}_{1}", this.CurrentTask.Name, DateTime.Now.ToString("yyyy-MM-dd")), dt);
            }
            catch (System.IO.PathTooLongException pathTooLongEx)
            {
                LogHandlerService.DefaultLogger.WriteLog(pathTooLongEx);
                errMessage = pathTooLongEx.Message;
            }
            catch (System.IO.IOException ioEx)
            {
                LogHandlerService.DefaultLogger.WriteLog(ioEx);
                errMessage = "导出失败，无法创建文件。";
            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
                LogHandlerService.DefaultLogger.WriteLog(comEx);
                errMessage = "无法导出数据到Excel文件，你可能没有安装97或以上版本的Excel程序。";
            }
            catch (Exception ex)
            {
                LogHandlerService.DefaultLogger.WriteLog(ex);
                errMessage = "导出失败" + Environment.NewLine + Environment.NewLine + ex.Message;
            }
            finally
            {
                // errMessage stays null on success, so the message box appears only when one of
                // the catch blocks set it.
                if (!string.IsNullOrEmpty(errMessage))
                {
                    MessageBox.Show(this, errMessage, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #endregion

        #region 栏目选择


        /// <summary>
        /// Each column menu item carries its GridColumn in Tag, and its checked state becomes the
        /// column's visibility.
        /// </summary>
        private void Column_ItemClick(object sender, ItemClickEventArgs e)
        {
            BarCheckItem item = e.Item as BarCheckItem;
            GridColumn column = item.Tag as GridColumn;

            column.Visible = item.Checked;
        }

        /// <summary>
        /// Opens the column drop-down on a plain click as well as from its arrow.
        /// </summary>
        private void dropDownButtonCollumns_Click(object sender, EventArgs e)
        {
            (sender as DropDownButton).ShowDropDown();
        }

        #endregion

        #region 导入


        /// <summary>
        /// Imports keywords from a spreadsheet: finds the plan, unit and keyword header columns,
        /// stops with a message if any is missing, and otherwise opens AddingWordsForm with the
        /// table and the three header names.
        /// </summary>
        private void simpleButtonImportKeyword_Click(object sender, EventArgs e)
        {
            string planTitle = string.Empty;
            string unitTitle = string.Empty;
            string keywordTitle = string.Empty;

            Dictionary<string, string> columns = new Dictionary<string, string>();
            columns.Add("plan", "计划名");
            columns.Add("unit", "单元名");
            columns.Add("keyword", "关键词");

            // A null table ends the import at once with no message.
            DataTable dt = ExcelService.Import(this, columns, 0, 1);
            if (dt == null) return;

            // First pass accepts only exact header names; a title is set once and later columns
            // cannot change it.
            foreach (var item in dt.Columns)
            {
                if (planTitle == string.Empty)
                {
                    if (item.ToString() == "计划名" || item.ToString() == "计划名称" || item.ToString() == "推广计划" || item.ToString() == "推广计划名称" || item.ToString() == "计划")
                        planTitle = item.ToString();
                }
                if (unitTitle == string.Empty)
                {
                    if (item.ToString() == "单元名" || item.ToString() == "单元名称" || item.ToString() == "推广单元" || item.ToString() == "推广单元名称" || item.ToString() == "单元")
                        unitTitle = item.ToString();
                }
                if (keywordTitle == string.Empty)
                {
                    if (item.ToString() == "关键词" || item.ToString() == "关键词名称")
                        keywordTitle = item.ToString();
                }    
            }

            // Second pass fills any title still empty by prefix, so an exact header found above
            // wins over an earlier column that only starts with the same text; for example with
            // headers 计划名称备注 and 计划名称, the first pass picks 计划名称.
            foreach (var item in dt.Columns)
            {
                if (planTitle == string.Empty)
                {
                    if (item.ToString().StartsWith("计划名") || item.ToString().StartsWith("计划名称") || item.ToString().StartsWith("推广计划") || item.ToString().StartsWith("推广计划名称") || item.ToString().StartsWith("计划"))
                        planTitle = item.ToString();
                }
                if (unitTitle == string.Empty)
                {
                    if (item.ToString().StartsWith("单元名") || item.ToString().StartsWith("单元名称") || item.ToString().StartsWith("推广单元") || item.ToString().StartsWith("推广单元名称") || item.ToString().StartsWith("单元"))
                        unitTitle = item.ToString();
                }
                if (keywordTitle == string.Empty)
                {
                    if (item.ToString().StartsWith("关键词") || item.ToString().StartsWith("关键词名称"))
                        keywordTitle = item.ToString();
                }
            }

            // Missing titles are checked in order plan, unit, keyword, so only the first missing
            // column is reported and the import ends there.
            if (string.IsNullOrEmpty(planTitle))
            {
                CommonCenter.RunInvokeAction(() =>
                {
                    XtraMessageBox.Show(this, "未找到“计划名”列。", "导入失败", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }, this, false);
                return;
            }
            if (string.IsNullOrEmpty(unitTitle))
            {
                CommonCenter.RunInvokeAction(() =>
                {
                    XtraMessageBox.Show(this, "未找到“单元名”列。", "导入失败", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }, this, false);
                return;
            }
            if (string.IsNullOrEmpty(keywordTitle))
            {
                CommonCenter.RunInvokeAction(() =>
                {
                    XtraMessageBox.Show(this, "未找到“关键词”列。", "导入失败", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }, this, false);
                return;
            }
            // The FormClosing handler is attached before ShowDialog so it sees the form close; the
            // using block disposes the form once the modal dialog returns.
            using (AutoBid.AddingWordsForm addingForm = new AutoBid.AddingWordsForm(CurrentAccount, dt, planTitle, unitTitle, keywordTitle))
            {
                addingForm.FormClosing += new FormClosingEventHandler(addingForm_FormClosing);
                addingForm.ShowDialog(this);
            }
        }



        #endregion


        /// <summary>
        /// Builds the drop-down menu for the position button with PC and mobile entries and wires
        /// their click handlers. Each call adds another ItemClick subscription, so calling it twice
        /// would start two position refreshes per click.
        /// </summary>
        private void InitializeGridMenuPosition()
        {
            PopupMenu popupMenu = new PopupMenu();
            popupMenu.Manager = this.barManager;
            popupMenu.AddItem(barButtonGetPcPosition);
            popupMenu.AddItem(barButtonGetMobilePosition);

            barButtonGetPcPosition.ItemClick += new ItemClickEventHandler(barButtonGetPcPosition_ItemClick);

            barButtonGetMobilePosition.ItemClick += new ItemClickEventHandler(barButtonGetMobilePosition_ItemClick);

            dropDownButtonGetPosition.DropDownControl = popupMenu;
        }

        /// <summary>
        /// Both menu handlers refresh positions for all words in wordSource for the current task,
        /// differing only in the device, with the cookie check enabled.
        /// </summary>
        private void barButtonGetMobilePosition_ItemClick(object sender, ItemClickEventArgs e)
        {
            GetPosition(this.CurrentTask, wordSource, BidDevice.Mobile, true);
        }

        private void barButtonGetPcPosition_ItemClick(object sender, ItemClickEventArgs e)
        {
            GetPosition(this.CurrentTask, wordSource, BidDevice.PC, true);
        }


        #region 获取排名

        /// <summary>
        /// 获取指定关键词排名
        /// </summary>
        private void GetPosition(AutoBidTask task, IEnumerable<AutoBidKeyword> words, BidDevice device, bool isCheckCookie = true)
        {
            if (words != null && words.Any())
            {
                // The account is captured once so the cookie check and the position request below
                // use the same account even if CurrentAccount changes meanwhile.
                SEMAccountData accData = CurrentAccount;

                if (isCheckCookie)
                {
                    // checkCookieValid is set inside the lambda and read right after RunAction, so
                    // the result depends on the lambda having run by the time RunAction returns.
                    bool checkCookieValid = false;
                    AsyncMaskRunner.TaskRunnerInstance.DisplayMessage = "正在检查网络...";
                    AsyncMaskRunner.TaskRunnerInstance.RunAction(() =>
                    {

                        // An existing valid cookie is enough; only when none is valid does
                        // EnsureCookie try to obtain one, and its result decides whether the
                        // refresh goes on.
                        if (!CookieManager.CheckAnyCookieValid(accData.ID))
                        {
                            checkCookieValid = CookieManager.EnsureCookie(accData, this);
                        }
                        else
                        {
                            checkCookieValid = true;
                        }
                    });

                    if (!checkCookieValid)
                    {
                        return;
                    }
                }
                


                // Clearing is tied to isCheckCookie: when true, the original price, competitor
                // domains and ad distribution are always reset, while current position fields are
                // reset only for the device being refreshed.
                if (isCheckCookie)
                {
                    foreach (AutoBidKeyword item in words)
                    {
                        item.PcOriginalPrice = 0;
                        item.PcCompetitorDomain = new string[0];
                        item.PcAdDistribution = new int[0];

                        if (device == BidDevice.PC || device == BidDevice.PCAndMobile)
                        {
                            item.PcCurrentPositionType = 0;
                            item.PcCurrentPosition = 0;
                        }

                        if (device == BidDevice.Mobile || device == BidDevice.PCAndMobile)
                        {
                            item.MoblieCurrentPositionType = 0;
                            item.MoblieCurrentPosition = 0;
                        }
                    }

                    // Redraws the grid so the cleared values show before the new positions arrive.
                    gridViewWords.RefreshData();
                }

                AppendLog(task, string.Format("[{0}]开始获取排名...", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

                // Fetching is handed to the shared GettingPositionManager; results come back
                // through the two completion handlers below.
                AutoBid.GettingPositionManager.Instance.RefreshPosiiton(accData, task, words, device);
            }
        }

        /// <summary>
        /// Logs the end of a refresh and redraws the grid only when the finished task is the one on
        /// screen, so another task's completion does not touch the view.
        /// </summary>
        void Instance_RefreshPositionCompleted(AutoBidTask task)
        {
            AppendLog(task, string.Format("[{0}]获取排名结束。", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            if (this.IsCurrentTask(task.Id))
            {
                gridViewWords.RefreshData();
            }
        }

        /// <summary>
        /// Stores one chunk of position results: for PC or Mobile it builds one CurrentPositionInfo
        /// per keyword and saves them through TaskBll; for PCAndMobile neither branch runs, so
        /// nothing is stored and only the redraw below can happen.
        /// </summary>
        void Instance_RefreshChunkCompleted(AutoBidTask task, IEnumerable<AutoBidKeyword> words, BidDevice device)
        {
            if (device == BidDevice.PC)
            {
                // The list is sized from words.Count(), which enumerates words once before the
                // loop enumerates it again.
                List<CurrentPositionInfo> info = new List<CurrentPositionInfo>(words.Count());
                foreach (AutoBidKeyword item in words)
                {
                    info.Add(new CurrentPositionInfo()
                    {
                        AdDistribution = item.PcAdDistribution,
                        CompetitorDomain = item.PcCompetitorDomain,
                        CurrentPosition = item.PcCurrentPosition,
                        KeywordId = item.KeywordId,
                        PositionType = item.PcCurrentPositionType,
                        PcOriginalPrice = item.PcOriginalPrice,
                        Status = item.BidData.Status,
                        PcCompetitorDomain = item.PcCompetitorDomain,
                        PcAdDistribution = item.PcAdDistribution
                    });
                }
                TaskBll.Instance.UpdateKeywordPositionInfo(task.AccountId, task.Id, info, device);
            }
            else if (device == BidDevice.Mobile)
            {
                 // The mobile branch reads the Moblie position fields and MobiAdDistribution; the
                 // remaining fields are filled from the same properties as in the PC branch.
                 List<CurrentPositionInfo> info = new List<CurrentPositionInfo>(words.Count());
                foreach (AutoBidKeyword item in words)
                {
                    info.Add(new CurrentPositionInfo()
                    {
                        AdDistribution = item.MobiAdDistribution,
                        CompetitorDomain = item.PcCompetitorDomain,
                        CurrentPosition = item.MoblieCurrentPosition,
                        KeywordId = item.KeywordId,
                        PositionType = item.MoblieCurrentPositionType,
                        PcOriginalPrice = item.PcOriginalPrice,
                        Status = item.BidData.Status,
                        PcCompetitorDomain = item.PcCompetitorDomain,
                        PcAdDistribution = item.PcAdDistribution
                    });
                }
                TaskBll.Instance.UpdateKeywordPositionInfo(task.AccountId, task.Id, info, device);
            }

            // The redraw runs only for the task on screen and goes through
            // CommonCenter.RunInvokeAction with this control rather than calling the grid
            // directly.
            if (this.IsCurrentTask(task.Id))
            {
                Action action = new Action(() =>
                    {
                        gridViewWords.RefreshData();
                    });

                CommonCenter.RunInvokeAction(action, this, false);
            }
        }
        #endregion

        /// <summary>
        /// Syncs the current task's keywords: ensures a cookie, runs SyncAutoBidInfo under
        /// AsyncRunner with that cookie, then reports success or failure and redraws the grid.
        /// </summary>
        private void simpleButtonSync_Click(object sender, EventArgs e)
        {
            SEMAccountData account = this.CurrentAccount;
            // Exceptions from the background sync are kept here instead of escaping the lambda, so
            // the code after the run can log them and pick the message.
            Exception syncError = null;
            // The cookie check runs before the sync; when it fails, the sync is skipped and the
            // failure message below is shown.
            bool result = CookieManager.EnsureCookie(account);

            if (result)
            {
                BaiduAccountCookie cookieObj = CookieManager.GetCookie(CurrentAccount.ID);
                AsyncRunner.Run(CommonCenter.AppMainForm, "sync words", "正在同步当前任务关键词...", () =>
                    {
                        try
                        {
                            TaskBll.Instance.SyncAutoBidInfo(account, CurrentTask, wordSource, cookieObj.Cookie, true, false);
                        }
                        catch (Exception ex)
                        {
                            syncError = ex;
                        }
                        
                    }, false);
            }

            // Success needs both a cookie and no caught error; either failure leads to the same
            // failure message, with only a caught exception being logged.
            if (result && syncError == null)
            {
                XtraMessageBox.Show(this, "同步竞价关键词成功。", "同步关键词", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                if (syncError != null) LogHandlerService.DefaultLogger.WriteLog(syncError);
                XtraMessageBox.Show(this, "更新关键失败,请重试。", "同步失败", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // The grid is redrawn whatever the outcome.
            gridViewWords.RefreshData();
            
        }

        /// <summary>
        /// Looks through memoEditLog's child controls for the first TextBox and keeps it in
        /// logTextBox; if none is found the field is left as it was.
        /// </summary>
        private void InitilazeLogControl()
        {
            foreach (Control item in memoEditLog.Controls)
            {
                if (item is TextBox)
                { 
                    logTextBox = item as TextBox;
                    break;
                }
            }
        }

        /// <summary>
        /// Wraps a single line in a one-element array so it goes through the array overload.
        /// </summary>
        private void AppendLog(AutoBidTask task, string log)
        {
            AppendLog(task, new string[]{log});
        }
    }
}
