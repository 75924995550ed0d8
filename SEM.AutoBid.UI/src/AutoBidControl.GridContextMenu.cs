/*
 * Handles the keyword grid's context-menu actions and double-click, and enables each menu item
 * according to the selected words and the current task's status. A bulk price edit builds new PC
 * prices from each word's current price and uploads them with the account cookie. It then writes
 * only the successful ids to local storage and to the in-memory rows before refreshing the grid.
 * Replacement-word edits update the server behind the async mask and then the row. Web-locate and
 * live-position open modal dialogs for one word. RefreshGridContextMenuStatus must run before the
 * popup is shown, because it works from the selection at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Net;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using SEM.Autobid.Common.Common;
using SEM.Autobid.Common.TaskModel;
using SEM.Common;
using SEM.Autobid.Common;
using SEM.AutoBid.Engine;
using DevExpress.XtraTreeList.Columns;
using SEM.Autobid.Common.KeywordModel;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraBars;
using SEM.Autobid.Common.Cookie;
using SEM.AutoBid.Business;
using SEM.AutoBid.UI.AutoBid.Editing;
using SEM.API.Service;
using SEM.AutoBid.UI.AutoBid.Logging;

namespace SEM.AutoBid.UI
{
    public partial class AutoBidControl : XtraUserControl
    {


        #region UI操作
        private void barButtonGridEditPrice_ItemClick(object sender, ItemClickEventArgs e)
        {
            var selectedObjs = GetSelectedWords();
            if (selectedObjs != null && selectedObjs.Any())
            {
                using (var dlg = new EditWordPcPriceForm())
                {
                    dlg.ShowDialog(this);
                    if (dlg.DialogResult == DialogResult.OK)
                    {
                        var currentAccount = this.CurrentAccount;
                        var isUploaded = false;
                        //关键字id、价格
                        var dicNewPrice = new Dictionary<long, float>(selectedObjs.Count());
                        var failedIds = new List<long>();
                        foreach (var item in selectedObjs)
                        {
                            // The dialog works out each new price from that word's own current PC
                            // price, so a bulk edit can give each word a different result.
                            dicNewPrice.Add(item.KeywordId, dlg.GetNewPrice(item.PcCurrentPrice));
                        }
                        AsyncMaskRunner.TaskRunnerInstance.DisplayMessage = "正在更新所选词出价...";
                        AsyncMaskRunner.TaskRunnerInstance.RunAction(() =>//根据关键词id更新出价
                        {
                            isUploaded = UpdateKeywordPrice(ETermType.PC, dicNewPrice, failedIds, currentAccount);
                        });
                        // A false result means no valid cookie was obtained. Nothing is changed
                        // locally, and no message is shown here.
                        if (!isUploaded) return;
                        var refreshDic = new Dictionary<long, float>();
                        //排除失败的关键词
                        foreach (var item in dicNewPrice)
                        {
                            if (!failedIds.Contains(item.Key))
                            {
                                refreshDic.Add(item.Key, item.Value);
                            }
                        }
                        if (refreshDic.Any())
                        {
                            LocalDataBLL.Default.UpdateKeywordPrice(currentAccount.ID, refreshDic);
                            foreach (var model in selectedObjs)
                            {
                                if (refreshDic.ContainsKey(model.KeywordId))
                                {
                                    // The row model's Keyword.Price is set directly so the grid
                                    // shows the new price without reloading from storage.
                                    model.Keyword.Price = dicNewPrice[model.KeywordId];
                                }
                            }
                            gridViewWords.RefreshData();
                        }
                        if (failedIds.Any())
                        {
                            // The warning comes after the successful words have been refreshed, so
                            // a partial failure still keeps the successful updates.
                            XtraMessageBox.Show(this, "存在更新失败的关键词", "消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 用账户的cookie上传关键词出价，上传失败的关键词Id放入failedIds；没有有效cookie时返回false。
        /// 关键词只有一个出价（计算机出价，移动出价按计划的比例换算），termType 不影响上传。
        /// </summary>
        private bool UpdateKeywordPrice(ETermType termType, Dictionary<long, float> prices, List<long> failedIds, SEMAccountData account)
        {
            // termType is not used in the upload, as the summary says. failedIds is appended to,
            // not cleared, so the caller supplies an empty list.
            if (!CookieManager.EnsureCookie(account, this))
            {
                return false;
            }
            List<long> errorIds;
            TaskBll.Instance.UploadPrice(account, CookieManager.GetCookie(account.ID).Cookie, prices, out errorIds);
            failedIds.AddRange(errorIds);
            return true;
        }

        private void barButtonGridSetReplaceWord_ItemClick(object sender, ItemClickEventArgs e)
        {
            var word = this.CurrentWord;
            if (word != null)
            {
                using (var dlg = new EditWordReplaceWordForm(word.Name, word.ReplaceKeyword))
                {
                    dlg.ShowDialog(this);
                    if (dlg.DialogResult == DialogResult.OK)
                    {
                        var replaceWord = dlg.ReplaceWord;
                        var currentAccount = this.CurrentAccount;
                        AsyncMaskRunner.TaskRunnerInstance.DisplayMessage = "正在更新所选词替换词...";
                        AsyncMaskRunner.TaskRunnerInstance.RunAction(() =>
                        {
                            // The remote update runs under the mask; the row's ReplaceKeyword is
                            // set and the grid refreshed only after RunAction returns.
                            TaskBll.Instance.UpdateReplaceKeyword(currentAccount.ID, CurrentTask.Id, word.KeywordId, replaceWord);
                        });
                        word.ReplaceKeyword = replaceWord;
                        gridViewWords.RefreshData();
                    }
                }
            }
        }

        private void barButtonGridLocateWeb_ItemClick(object sender, ItemClickEventArgs e)
        {
            var word = this.CurrentWord;
            if (word != null)
            {
                // This EnsureCookie call takes no control argument. When no valid cookie is
                // available, the handler does nothing and shows no message.
                var validCookies = CookieManager.EnsureCookie(this.CurrentAccount);
                if (validCookies)//获取关键词pc有效排名
                {
                    BaiduAccountCookie cookieInfo = SEM.Autobid.Common.Cookie.CookieManager.GetCookie(CurrentAccount.ID);
                    using (var dlg = new LocateWordForm(word.Keyword, cookieInfo.Cookie))
                    {
                        dlg.ShowDialog();
                    }
                }
            }
        }
        /// <summary>
        /// 查看实时排名
        /// </summary>
        private void barButtonGridLivePosition_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenLivePosition(CurrentWord);
        }
        private void gridViewWords_DoubleClick(object sender, EventArgs e)
        {
            var gridView = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
            var gridPoint = gridView.GridControl.PointToClient(Control.MousePosition);
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = gridView.CalcHitInfo(gridPoint);
            if (hitInfo == null) return;///必须判断是否在 在空白处返回null
            // Only row or cell hits open the dialog. The as cast leaves keyword null for any row
            // object that is not an AutoBidKeyword.
            if (hitInfo.InRow || hitInfo.InRowCell)
            {
                var keyword = gridViewWords.GetRow(hitInfo.RowHandle) as AutoBidKeyword;
                if (keyword != null)
                {
                    OpenLivePosition(keyword);
                }
            }
        }
        private void OpenLivePosition(AutoBidKeyword word)
        {
            // The dialog gets the current account and task along with the word and is shown
            // modally; using disposes it when it closes.
            using (var dlg = new LivePositionForm(this.CurrentAccount, this.CurrentTask, word))
            {
                dlg.ShowDialog(this);
            }
        }
        /// <summary>
        /// 打开表格上下文菜单
        /// </summary>
        private void OpenGridContexMenu()
        {
            RefreshGridContextMenuStatus();
            // The popup appears at the screen mouse position, not at a grid cell.
            popupMenuGrid.ShowPopup(Control.MousePosition);
        }
        /// <summary>
        /// 刷新表格上下文菜单的相关状态
        /// </summary>
        private void RefreshGridContextMenuStatus()
        {
            var words = this.GetSelectedWords();
            // words may be null; a null selection is counted as zero.
            int selectedWordsCount = words == null ? 0 : words.Count();
            bool taskUnrun = this.CurrentTask.TaskStatus == TaskStatus.Idle;
            // isSelectedWordsInProcess is true when nothing is selected or any selected word is
            // NormalWaitBid or 竞价中. Example: two selected words, one 竞价中, disable position, price,
            // match-type, pause and replace-word edits, while copy and export stay enabled.
            bool isSelectedWordsInProcess = selectedWordsCount == 0 || words.Any(w => w.BidData.Status == AutoBidKeywordStatus.NormalWaitBid || w.BidData.Status == AutoBidKeywordStatus.竞价中);

            // Removing words and auto-bidding the selection need the task to be Idle, so they are
            // off while the task runs.
            barButtonGridRemoveSelection.Enabled = selectedWordsCount > 0 && taskUnrun;

            barButtonGridCopySelection.Enabled = selectedWordsCount > 0;
            barButtonGridExportSelection.Enabled = selectedWordsCount > 0;
            barButtonGridAutoBidSelection.Enabled = selectedWordsCount > 0 && taskUnrun;
            barButtonGridGetPosition.Enabled = selectedWordsCount > 0 && !isSelectedWordsInProcess;

            // Live position and web locate act on a single word, so they need exactly one selected
            // row.
            barButtonGridLivePosition.Enabled = selectedWordsCount == 1;
            barButtonGridLocateWeb.Enabled = selectedWordsCount == 1;

            // Restoring the old price also needs at least one selected word with PcOriginalPrice
            // above zero.
            barButtonGridSetOldPrice.Enabled = selectedWordsCount > 0 && words.Any(w => w.PcOriginalPrice > 0) && !isSelectedWordsInProcess;
            barButtonGridEditPrice.Enabled = selectedWordsCount > 0 && !isSelectedWordsInProcess;
            // Editing the factor needs exactly one word and an Idle task; the replace-word edit
            // also needs exactly one word.
            barButtonGridEditFactor.Enabled = selectedWordsCount == 1 && taskUnrun;
            barSubGridEditMatchType.Enabled = selectedWordsCount > 0 && !isSelectedWordsInProcess;
            barSubGridEditPause.Enabled = selectedWordsCount > 0 && !isSelectedWordsInProcess;
            barButtonGridSetReplaceWord.Enabled = selectedWordsCount == 1 && !isSelectedWordsInProcess;
        }
        #endregion
    }
}
