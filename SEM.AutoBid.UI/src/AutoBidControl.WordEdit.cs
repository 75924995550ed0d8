/*
 * Builds the right-click menu of the keyword grid and handles its commands on the selected
 * keywords. Remove, copy, export, auto-bid and position lookup hand the selection to other methods
 * of the control. The edit commands (pause state, match type, mobile price factor and reverting to
 * the original price) all follow the same sequence. First the remote update runs behind the
 * AsyncMaskRunner wait mask, after CookieManager.EnsureCookie, and the handler stops silently if
 * no cookie is obtained. Then the change is written to local storage through LocalDataBLL and onto
 * the in-memory keyword objects, and finally gridViewWords.RefreshData redraws the grid.
 * InitializeGridMenuContext must run before the menu is shown, because it attaches the items and
 * all the click handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SEM.Autobid.Common;
using SEM.AutoBid.UI.AutoBid.Editing;
using SEM.AutoBid.Business;
using SEM.Autobid.Common.KeywordModel;
using SEM.Autobid.Common.TaskModel;
using SEM.Autobid.Common.Cookie;
using SEM.Common;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using SEM.Autobid.Common.Common;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;


namespace SEM.AutoBid.UI
{
    public partial class AutoBidControl
    {
        private void InitializeGridMenuContext()
        {
            // The popup menu needs a BarManager before its links can be shown.
            popupMenuGrid.Manager = barManager;

            // The five match-type buttons and the two pause buttons are placed in sub-menus. Each
            // group shares one handler below, which tells the buttons apart by e.Item.
            barSubGridEditMatchType.LinksPersistInfo.AddRange(
                new LinkPersistInfo[] { 
                new LinkPersistInfo(barButtonGridSetExact), 
                new LinkPersistInfo(barButtonGridSetAboard), 
                new LinkPersistInfo(barButtonGridSetPhraseCore), 
                new LinkPersistInfo(barButtonGridSetPhraseExact),
                new LinkPersistInfo(barButtonGridSetPhraseSynonyms)
                });
            barSubGridEditPause.LinksPersistInfo.AddRange(
                new LinkPersistInfo[] { new LinkPersistInfo(barButtonGridPaused), 
                new LinkPersistInfo(barButtonGridNotPaused) 
                });

            // The true argument starts a new group, so a separator appears before the auto-bid
            // item and before the revert-price item.
            popupMenuGrid.LinksPersistInfo.AddRange(
            new LinkPersistInfo[] { 
                new LinkPersistInfo(barButtonGridRemoveSelection),
                new LinkPersistInfo(barButtonGridCopySelection),
                new LinkPersistInfo(barButtonGridExportSelection),
                new LinkPersistInfo(barButtonGridAutoBidSelection, true),
                new LinkPersistInfo(barButtonGridGetPosition),
                new LinkPersistInfo(barButtonGridLivePosition),
                new LinkPersistInfo(barButtonGridLocateWeb),
                new LinkPersistInfo(barButtonGridSetOldPrice,true),

                new LinkPersistInfo(barButtonGridEditPrice), 
                new LinkPersistInfo(barButtonGridEditFactor),
                new LinkPersistInfo(barSubGridEditMatchType), 
                new LinkPersistInfo(barSubGridEditPause),
                new LinkPersistInfo(barButtonGridSetReplaceWord)
            });

            barButtonGridRemoveSelection.Glyph = Properties.Resources.Delete_16;
            barButtonGridCopySelection.Glyph = Properties.Resources.Copy_16;
            barButtonGridExportSelection.Glyph = Properties.Resources.Export_16;
            barButtonGridAutoBidSelection.Glyph = Properties.Resources.Run_16;
            barButtonGridGetPosition.Glyph = Properties.Resources.GetPoaition_16;
            barButtonGridLivePosition.Glyph = Properties.Resources.LivePosition_16;
            barButtonGridLocateWeb.Glyph = Properties.Resources.Locate_Word_16;
            barButtonGridSetOldPrice.Glyph = Properties.Resources.Undo_16;
            barButtonGridEditPrice.Glyph = Properties.Resources.Edit_16;
            barButtonGridEditFactor.Glyph = Properties.Resources.Edit_16;
            barSubGridEditMatchType.Glyph = Properties.Resources.Edit_16;
            barSubGridEditPause.Glyph = Properties.Resources.Edit_16;
            barButtonGridSetReplaceWord.Glyph = Properties.Resources.Edit_16;

            barButtonGridRemoveSelection.ItemClick += barButtonGridRemoveSelection_ItemClick;
            barButtonGridCopySelection.ItemClick += barButtonGridCopySelection_ItemClick;
            barButtonGridExportSelection.ItemClick += barButtonGridExportSelection_ItemClick;
            barButtonGridAutoBidSelection.ItemClick += barButtonGridAutoBidSelection_ItemClick;
            barButtonGridGetPosition.ItemClick += barButtonGridGetPosition_ItemClick;
            barButtonGridLivePosition.ItemClick += barButtonGridLivePosition_ItemClick;
            barButtonGridLocateWeb.ItemClick += barButtonGridLocateWeb_ItemClick;
            barButtonGridSetOldPrice.ItemClick += barButtonGridSetOldPrice_ItemClick;
            barButtonGridEditPrice.ItemClick += barButtonGridEditPrice_ItemClick;
            barButtonGridEditFactor.ItemClick += barButtonGridEditFactor_ItemClick;
            barButtonGridSetExact.ItemClick += barButtonGridEditMatchType_ItemClick;
            barButtonGridSetAboard.ItemClick += barButtonGridEditMatchType_ItemClick;
            barButtonGridSetPhraseCore.ItemClick += barButtonGridEditMatchType_ItemClick;
            barButtonGridSetPhraseExact.ItemClick += barButtonGridEditMatchType_ItemClick;
            barButtonGridSetPhraseSynonyms.ItemClick += barButtonGridEditMatchType_ItemClick;
            barButtonGridPaused.ItemClick += barButtonGridEditPause_ItemClick;
            barButtonGridNotPaused.ItemClick += barButtonGridEditPause_ItemClick;
            barButtonGridSetReplaceWord.ItemClick += barButtonGridSetReplaceWord_ItemClick;
        }
       
        #region 删除

        void barButtonGridRemoveSelection_ItemClick(object sender, ItemClickEventArgs e)
        {
            var selectedWords = GetSelectedWords();
            // Words are removed from the task by KeywordId only.
            RemoveWordsFromTask(selectedWords.Select(w => w.KeywordId), false);
        }
        #endregion

        #region 复制

        private void barButtonGridCopySelection_ItemClick(object sender, ItemClickEventArgs e)
        {
            var selectedWords = GetSelectedWords();
            CopyWords(selectedWords);
        }
        private void CopyWords(IEnumerable<AutoBidKeyword> words)
        {
            // A null or empty selection leaves the clipboard unchanged.
            if (words != null && words.Count() > 0)
            {
                try
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (var word in words)
                    {
                        // Each name is followed by a newline, including the last one.
                        sb.AppendFormat("{0}{1}", word.Name, Environment.NewLine);
                    }

                    // Passing copy=true keeps the text on the clipboard after the program exits.
                    // The call is retried once after 100 ms if the clipboard is busy.
                    Clipboard.SetDataObject(sb.ToString(), true, 1, 100);
                }
                catch (Exception ex)
                {
                    // A clipboard failure is logged and reported to the user instead of being
                    // thrown on.
                    LogHandlerService.DefaultLogger.WriteLog(ex);
                    XtraMessageBox.Show(this, "复制关键词操作失败，请重试!", "复制失败", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
        }
        #endregion

        #region excel导出

        private void barButtonGridExportSelection_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The flag limits the export to the selected rows of gridViewWords.
            this.gridViewWords.OptionsPrint.PrintSelectedRowsOnly = true;
            ExportGridViewWords(false);
        }
        #endregion

        #region 选词初始出价
        private void barButtonGridAutoBidSelection_ItemClick(object sender, ItemClickEventArgs e)
        {
            var selectedWords = GetSelectedWords();
            if (selectedWords != null && selectedWords.Any())
            {
                // The selection is copied into a list before it is passed on. An empty selection
                // starts nothing.
                RunAutoBid(CurrentAccount, CurrentTask, selectedWords.ToList(), false);
            }
        }
        #endregion

        #region 初始排名

        private void barButtonGridGetPosition_ItemClick(object sender, ItemClickEventArgs e)
        {
            var selectedWords = GetSelectedWords();
            // Positions are looked up for the device stored on the current task. This handler does
            // not check for an empty selection.
            GetPosition(CurrentTask, selectedWords, CurrentTask.BidDevice, true);
        }
        #endregion

        #region 修改暂停启用状态
        private void barButtonGridEditPause_ItemClick(object sender, ItemClickEventArgs e)
        {
            var words = GetSelectedWords();
            if (words != null && words.Any())
            {
                // The default of false applies to any item other than the two pause buttons.
                bool isPause = false;
                if (e.Item == barButtonGridPaused)
                {
                    isPause = true;
                }
                else if (e.Item == barButtonGridNotPaused)
                {
                    isPause = false;
                }

                // The account is captured once, so the remote call and the local write use the
                // same account ID.
                var currentAccount = CurrentAccount;
                bool hasCookie = false;
                bool successed = false;
                // The remote call runs behind a wait mask; hasCookie and successed are read after
                // RunAction, so this code relies on RunAction returning only after the action
                // ends.
                AsyncMaskRunner.TaskRunnerInstance.DisplayMessage = "正在更新所选词的暂停启用状态...";
                AsyncMaskRunner.TaskRunnerInstance.RunAction(() =>
                {
                    hasCookie = CookieManager.EnsureCookie(currentAccount, this);
                    if (!hasCookie)
                    {
                        return;
                    }

                    var cookie = CookieManager.GetCookie(CurrentAccount.ID);
                    // One bool covers the whole batch, so any failure counts as failure for every
                    // selected word.
                    successed = TaskBll.Instance.UploadKeywordPauseStatus(currentAccount, words.Select(w => w.KeywordId), isPause);
                });

                // Without a cookie, the handler returns without changing any local data and
                // without showing a message.
                if (!hasCookie)
                {
                    return;
                }

                if (successed)
                {
                    // Local storage is written only after the remote update succeeds. The
                    // in-memory keywords change only if that local write also succeeds. A failed
                    // local write shows no message.
                    bool result = LocalDataBLL.Default.UpdateKeywordBaseProperty(currentAccount.ID,
                        WordProperty.Pause.ToString(), words.Select(w => w.KeywordId), isPause);
                    if (result)
                    {
                        words.ToList().ForEach(w => { w.Keyword.Pause = isPause; });
                        gridViewWords.RefreshData();
                    }
                }
                else
                {
                    // This warning appears only when the remote update reports failure.
                    XtraMessageBox.Show(this, "存在更新失败的关键词", "消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        #endregion

        #region 修改匹配类型
        private void barButtonGridEditMatchType_ItemClick(object sender, ItemClickEventArgs e)
        {
            var words = GetSelectedWords();
            if (words != null && words.Any())
            {
                // Exact is the fallback when e.Item matches none of the five buttons.
                WordMatchType editMatchType = WordMatchType.Exact;
                if (e.Item == barButtonGridSetExact)
                {
                    editMatchType = WordMatchType.Exact;
                }
                else if (e.Item == barButtonGridSetAboard)
                {
                    editMatchType = WordMatchType.Broad;
                }
                else if (e.Item == barButtonGridSetPhraseCore)
                {
                    editMatchType = WordMatchType.PhraseCore;
                }
                else if (e.Item == barButtonGridSetPhraseExact)
                {
                    editMatchType = WordMatchType.PhraseExact;
                }
                else if (e.Item == barButtonGridSetPhraseSynonyms)
                {
                    editMatchType = WordMatchType.PhraseSynonyms;
                }

                var currentAccount = CurrentAccount;
                bool hasCookie = false;
                AsyncMaskRunner.TaskRunnerInstance.DisplayMessage = "正在更新所选词的匹配类型...";
                AsyncMaskRunner.TaskRunnerInstance.RunAction(() =>
                {
                    hasCookie = CookieManager.EnsureCookie(currentAccount, this);
                    if (!hasCookie)
                    {
                        return;
                    }

                    var cookie = CookieManager.GetCookie(CurrentAccount.ID);
                    // No result is read from this upload. The local write below follows whenever a
                    // cookie was obtained.
                    TaskBll.Instance.UploadMatchType(currentAccount, cookie.Cookie, words.Select(w => w.KeywordId), editMatchType);
                });

                if (!hasCookie)
                {
                    return;
                }

                // The property to update is named by the enum's string form. Grid rows change only
                // if the local store reports success.
                bool result = LocalDataBLL.Default.UpdateKeywordBaseProperty(currentAccount.ID, WordProperty.MatchType.ToString(), words.Select(w => w.KeywordId), editMatchType);
                if (result)
                {
                    words.ToList().ForEach(w =>
                    {
                        w.Keyword.MatchType = editMatchType;
                    });

                    gridViewWords.RefreshData();
                }
            }
        }

        #endregion

        #region 移动端溢价

        private void barButtonGridEditFactor_ItemClick(object sender, ItemClickEventArgs e)
        {
            // This command acts on the focused word, not the selection. The factor belongs to the
            // word's plan, so it applies to every keyword in that plan.
            var currentWord = CurrentWord;
            if (currentWord == null)
            {
                return;
            }

            using (EditWordMFactorForm f = new EditWordMFactorForm(currentWord.PlanName))
            {
                f.ShowDialog(this);
                // Closing the dialog with anything other than OK changes nothing.
                if (f.DialogResult == DialogResult.OK)
                {
                    float newFactor = f.GetNewMFactor();
                    var currentAccount = CurrentAccount;
                    bool hasCookie = false;
                    AsyncMaskRunner.TaskRunnerInstance.DisplayMessage = "正在更新所选词移动初级比例...";
                    AsyncMaskRunner.TaskRunnerInstance.RunAction(() =>
                    {
                        hasCookie = CookieManager.EnsureCookie(currentAccount, this);
                        if (!hasCookie)
                        {
                            return;
                        }
                        var cookie = CookieManager.GetCookie(CurrentAccount.ID);
                        TaskBll.Instance.UploadMPriceFactor(currentAccount, cookie.Cookie, currentWord.Keyword.PlanID, newFactor);

                    });

                    if (!hasCookie)
                    {
                        return;
                    }

                    // The factor is stored per plan, keyed by the focused word's PlanID.
                    LocalDataBLL.Default.UpdatePlanBaseProperty(currentAccount.ID,
                        PlanProperty.MPriceFactor.ToString(), new long[] { currentWord.Keyword.PlanID }, newFactor);

                    // Every task of this account in the task tree is updated, so cached words of
                    // the same plan show the new factor in all tasks, not only the current one.
                    var tasks = this.GetTasksFromTaskTree(currentAccount.ID);
                    AutoBidWordCacheManager.UpdatePlanFactor(tasks.Select(t => t.Id), currentWord.Keyword.PlanID, newFactor);
                    gridViewWords.RefreshData();
                }
            }
        }

        #endregion

        #region 撤销出价
        private void barButtonGridSetOldPrice_ItemClick(object sender, ItemClickEventArgs e)
        {
            var words = GetSelectedWords();
            if (words != null && words.Any())
            {
                //修改出价
                Dictionary<long, float> dicNewPrice = new Dictionary<long, float>(words.Count());
                foreach (var word in words)
                {
                    // Only words with a positive original price are reverted. For example, if
                    // three words are selected and one has PcOriginalPrice 0, two prices are
                    // uploaded and the third word is left unchanged.
                    if (word.PcOriginalPrice > 0)
                    {
                        dicNewPrice.Add(word.KeywordId, word.PcOriginalPrice);
                    }
                }

                var currentAccount = CurrentAccount;
                bool hasCookie = false;
                // The list starts empty, so the filter below works even if the upload adds no
                // failures.
                List<long> failedIds = new List<long>();
                AsyncMaskRunner.TaskRunnerInstance.DisplayMessage = "正在更新所选词出价...";
                AsyncMaskRunner.TaskRunnerInstance.RunAction(() =>
                {
                    hasCookie = CookieManager.EnsureCookie(currentAccount, this);
                    if (!hasCookie)
                    {
                        return;
                    }
                    var cookie = CookieManager.GetCookie(CurrentAccount.ID);
                    TaskBll.Instance.UploadPrice(currentAccount, cookie.Cookie, dicNewPrice, out failedIds);
                });

                if (!hasCookie)
                {
                    return;
                }

                // Failed IDs are dropped before anything is written locally. For example, with
                // prices {1: 2.5, 2: 3.0} and failedIds [2], only keyword 1 is saved and updated
                // in memory, and the warning below is shown.
                Dictionary<long, float> successDicNewPrice = new Dictionary<long, float>();
                foreach (var item in dicNewPrice)
                {
                    if (!failedIds.Contains(item.Key))
                    {
                        successDicNewPrice.Add(item.Key, item.Value);
                    }
                }

                if (successDicNewPrice.Any())
                {
                    LocalDataBLL.Default.UpdateKeywordPrice(currentAccount.ID, successDicNewPrice);
                    //修正
                    foreach (var w in words)
                    {
                        if (successDicNewPrice.ContainsKey(w.KeywordId))
                        {
                            // For every key in successDicNewPrice, this value is the same as in
                            // that dictionary, because it holds only entries copied from
                            // dicNewPrice.
                            w.Keyword.Price = dicNewPrice[w.KeywordId];
                        }
                    }
                    gridViewWords.RefreshData();
                }

                // A partial failure still keeps the successful updates and then shows the warning.
                if (failedIds.Any())
                {
                    XtraMessageBox.Show(this, "存在更新失败的关键词", "消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        #endregion
    }
}
