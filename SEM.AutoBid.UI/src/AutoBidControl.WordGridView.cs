/*
 * Manages the keyword grid of the auto-bid control. It marks keywords whose names collide, styles
 * each cell by its column and the keyword's bid state, stores a separate grid layout for each bid
 * device, lets the user drag the mouse to select rows with timer-driven auto-scroll, and builds
 * the selection drop-down menu. RefreshDuplicatedWords sets IsDuplicated on the items in
 * wordSource, and gridViewWords_CustomDrawCell reads that flag when it draws the name column.
 * Layouts are files under the application base directory, written as a 4-byte length followed by
 * the grid's layout bytes. Switching devices saves the old device's layout before loading the new
 * one. For drag selection, MouseDown records the start row, and MouseMove or the timer extends the
 * selection from there.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using SEM.CrawlerEngine.Entity;
using SEM.CrawlerEngine.Service;
using SEM.Autobid.Common.KeywordModel;
using SEM.Common;
using SEM.Autobid.Common.Common;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraBars;
using System.Security.Cryptography;
using System.IO;
using SEM.Autobid.Common.TaskModel;
using SEM.CrawlerComm;

namespace SEM.AutoBid.UI
{
    public partial class AutoBidControl
    {
        #region 刷新重复词
        /// <summary>
        /// 刷新重复词
        /// </summary>
        /// <param name="currentTask"></param>
        private void RefreshDuplicatedWords(AutoBidTask currentTask)
        {
            // Reads the shared wordSource once. When it is null or empty, no flags change, but the
            // grid is still refreshed.
            var words = wordSource;
            if (words != null && words.Any())
            {
                // Names are grouped with AutoBidKeywordNameComparer.Default, so that comparer
                // decides which names count as equal. Example: if two of three keywords have names
                // the comparer treats as equal, they form a group of 2 and are flagged, and the
                // third forms a group of 1 and is cleared.
                var query = words.GroupBy(w => w.Name, AutoBidKeywordNameComparer.Default);
                foreach (var group in query)
                {
                    // Every member of a group gets the same flag. A word flagged earlier is reset
                    // to false once no other word shares its name.
                    bool duplicated = group.Count() > 1;
                    foreach (var word in group)
                    {
                        word.IsDuplicated = duplicated;
                    }
                }
            }

            // Redraws the grid so that gridViewWords_CustomDrawCell picks up the new IsDuplicated
            // values for the bold name column.
            gridViewWords.RefreshData();
        }
        #endregion

        #region 词列表显示设置
        /// <summary>
        /// 自定义显示词列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridViewWords_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            //原始出价
            if (e.Column == gridColumnMobileOriginalPrice || e.Column == gridColumnOriginalPcPrice)
            {
                // Converts the cell value to a float. Convert.ToSingle turns a null cell into 0,
                // so null, zero and negative original prices all show "-".
                float cpc = Convert.ToSingle(e.CellValue);
                if (cpc <= 0)
                {
                    e.DisplayText = "-";
                    return;
                }
            }
            else if (e.Column == gridColumnMQS || e.Column == gridColumnPcQS)  //质量度的颜色
            {
                // Only the text colour changes for quality-score columns. The value and background
                // stay as they are.
                e.Appearance.ForeColor = Color.Orange;
            }
            else if (e.Column == gridColumnCurrentPcPrice)     //当前价格
            {
                // When the row is not an AutoBidKeyword, the cast gives null and the cell is drawn
                // with no changes.
                AutoBidKeyword word = gridViewWords.GetRow(e.RowHandle) as AutoBidKeyword;
                if (word != null)
                {
                    //推广结果同步完成或正在同步之前，不显示价格
                    if (!CommonConfigManager.InternalConfig.IsShowPriceChangeOnGrid)
                    {
                        // When the config hides price changes, a word that is still Waiting or
                        // Uploading shows "-" with no background, so its price is not coloured
                        // before its results are in.
                        if (word.BidData.Status == AutoBidKeywordStatus.Waiting || word.BidData.Status == AutoBidKeywordStatus.Uploading)
                        {
                            e.DisplayText = "-";
                            e.Appearance.BackColor = Color.Empty;
                            return;
                        }
                    }
                    // Colour is applied only when both prices are positive. If the original is
                    // higher, the price went down and gets the first background; if it is lower,
                    // the price went up and gets the second. Example: original 2.0 and current 1.5
                    // takes the first branch; 1.5 and 2.0 takes the second.
                    if (word.PcOriginalPrice > 0 && word.PcCurrentPrice > 0 && word.PcOriginalPrice > word.PcCurrentPrice)//出价标绿
                    {
                        e.Appearance.BackColor = Color.FromArgb(0, 126, 192);
                        return;
                    }
                    else if (word.PcOriginalPrice > 0 && word.PcCurrentPrice > 0 && word.PcOriginalPrice < word.PcCurrentPrice)//出价标红
                    {
                        e.Appearance.BackColor = Color.FromArgb(254, 128, 129);
                        return;
                    }
                    else
                    {
                        // Equal prices, or a non-positive value on either side, clear the
                        // background. Only a non-positive original also replaces the text with
                        // "-". A positive original with a current price of 0 keeps its number but
                        // gets no colour.
                        if (word.PcOriginalPrice <= 0)//如果原始出价为0的话，也显示暂无数据
                        {
                            e.DisplayText = "-";
                        }
                        e.Appearance.BackColor = Color.Empty;
                        return;
                    }
                }
            }
            else if (e.Column == gridColumnMobileCurrentPrice)     //当前价格
            {
                // Applies the same status and price-direction rules as the PC column, using the
                // mobile prices.
                AutoBidKeyword word = gridViewWords.GetRow(e.RowHandle) as AutoBidKeyword;
                if (word != null)
                {
                    //推广结果同步完成或正在同步之前，不显示价格
                    if (!CommonConfigManager.InternalConfig.IsShowPriceChangeOnGrid)
                    {
                        if (word.BidData.Status == AutoBidKeywordStatus.Waiting || word.BidData.Status == AutoBidKeywordStatus.Uploading)
                        {
                            e.DisplayText = "-";
                            e.Appearance.BackColor = Color.Empty;
                            return;
                        }
                    }
                    if (word.MobileOriginalPrice > 0 && word.MobileCurrentPrice > 0 && word.MobileOriginalPrice > word.MobileCurrentPrice)//出价标绿
                    {
                        e.Appearance.BackColor = Color.FromArgb(0, 126, 192);
                        return;
                    }
                    else if (word.MobileOriginalPrice > 0 && word.MobileCurrentPrice > 0 && word.MobileOriginalPrice < word.MobileCurrentPrice)//出价标红
                    {
                        e.Appearance.BackColor = Color.FromArgb(254, 128, 129);
                        return;
                    }
                    else
                    {
                        if (word.MobileOriginalPrice <= 0)//如果原始出价为0的话，也显示暂无数据
                        {
                            e.DisplayText = "-";
                        }
                        e.Appearance.BackColor = Color.Empty;
                        return;
                    }
                }
            }
            else if (e.Column == gridColumnWordName)
            {
                AutoBidKeyword word = gridViewWords.GetRow(e.RowHandle) as AutoBidKeyword;
                if (word != null)
                {
                    if (word.IsDuplicated)
                    {
                        // Builds a new font from the cell's current family, size and style, adding
                        // or removing only the Bold bit. Other style bits, such as italic, are
                        // kept.
                        e.Appearance.Font = new Font(e.Appearance.Font.FontFamily, e.Appearance.Font.Size, e.Appearance.Font.Style | System.Drawing.FontStyle.Bold);
                    }
                    else
                    {
                        e.Appearance.Font = new Font(e.Appearance.Font.FontFamily, e.Appearance.Font.Size, e.Appearance.Font.Style & ~System.Drawing.FontStyle.Bold);
                    }
                }
            }
            else if (e.Column == gridColumnCurrentPcPosition)     //当前排名
            {
                // Position columns follow only the Waiting/Uploading rule. In every other case the
                // cell keeps its default text and appearance.
                AutoBidKeyword word = gridViewWords.GetRow(e.RowHandle) as AutoBidKeyword;
                if (word != null)
                {
                    //推广结果同步完成或正在同步之前，不显示排名
                    if (!CommonConfigManager.InternalConfig.IsShowPriceChangeOnGrid)
                    {
                        if (word.BidData.Status == AutoBidKeywordStatus.Waiting || word.BidData.Status == AutoBidKeywordStatus.Uploading)
                        {
                            e.DisplayText = "-";
                            e.Appearance.BackColor = Color.Empty;
                            return;
                        }
                    }
                }
            }
            else if (e.Column == gridColumnMobileCurrentPosition)     //当前排名
            {
                AutoBidKeyword word = gridViewWords.GetRow(e.RowHandle) as AutoBidKeyword;
                if (word != null)
                {
                    //推广结果同步完成或正在同步之前，不显示排名
                    if (!CommonConfigManager.InternalConfig.IsShowPriceChangeOnGrid)
                    {
                        if (word.BidData.Status == AutoBidKeywordStatus.Waiting || word.BidData.Status == AutoBidKeywordStatus.Uploading)
                        {
                            e.DisplayText = "-";
                            e.Appearance.BackColor = Color.Empty;
                            return;
                        }
                    }
                }
            }
            else if (e.Column == gridColumnAutoBidState)       //词的状态
            {
                AutoBidKeyword word = gridViewWords.GetRow(e.RowHandle) as AutoBidKeyword;
                if (word != null)
                {
                    // Complete words get the success background. Skipped words are split further
                    // by DetailInfoCode. Any other status keeps the default appearance.
                    if (word.BidData.Status == AutoBidKeywordStatus.Complete)
                    {
                        e.Appearance.BackColor = Color.FromArgb(0, 200, 111);
                        return;
                    }
                    else if (word.BidData.Status == AutoBidKeywordStatus.Skipped)
                    {
                        // A skipped word whose code is in this set of sync, upload, save, price,
                        // rank, quota and not-found reasons gets the warning background. A skip
                        // for any other reason gets the same background as Complete.
                        if (word.BidData.DetailInfoCode == DetailInfo.SynchronizeNotComplete || word.BidData.DetailInfoCode == DetailInfo.SynchronizeFailed ||
                            word.BidData.DetailInfoCode == DetailInfo.SynchronizePriceFailed || word.BidData.DetailInfoCode == DetailInfo.QualityScoreNotMatch ||
                            word.BidData.DetailInfoCode == DetailInfo.SaveFailed || word.BidData.DetailInfoCode==DetailInfo.ServerException ||
                            word.BidData.DetailInfoCode == DetailInfo.KeywordWithException || word.BidData.DetailInfoCode == DetailInfo.UpLoading ||
                            word.BidData.DetailInfoCode == DetailInfo.UpdatePriceException || word.BidData.DetailInfoCode == DetailInfo.RealTimePriceNotFound ||
                            word.BidData.DetailInfoCode == DetailInfo.RemoveFailed || word.BidData.DetailInfoCode == DetailInfo.TodayLocalVisitNotMatch || 
                            word.BidData.DetailInfoCode == DetailInfo.RealTimeRankChangeToStart || word.BidData.DetailInfoCode == DetailInfo.RealTimeRankChangeToEnd ||
                            word.BidData.DetailInfoCode == DetailInfo.WaitingForSynchronizeAllComplete || word.BidData.DetailInfoCode == DetailInfo.StartPriceNotFound||
                            word.BidData.DetailInfoCode == DetailInfo.UploadNotComplete || word.BidData.DetailInfoCode == DetailInfo.RealTimeOriginalRankNotMatch ||
                            word.BidData.DetailInfoCode == DetailInfo.RealTimeRankNotFound || word.BidData.DetailInfoCode == DetailInfo.ApiQuotaExceeded ||
                            word.BidData.DetailInfoCode == DetailInfo.KeywordNotFound)
                        {
                            e.Appearance.BackColor = Color.FromArgb(220, 140, 1);
                            return;
                        }
                        e.Appearance.BackColor = Color.FromArgb(0, 200, 111);
                        return;
                    }
                }
            }
        }
        #endregion

        #region 列表布局
        /// <summary>
        /// 加载界面列表的布局
        /// </summary>
        private void LoadLayout()
        {
            try
            {
                string pcLayoutPath = this.GetWordsViewLayoutPath(BidDevice.PC.ToString() + ".layout");
                string mobileLayoutPath = this.GetWordsViewLayoutPath(BidDevice.Mobile.ToString() + ".layout");
                // A version that was never saved reads as -1, so on first run it differs from
                // NewAutoBidUIVersion and the layout files are removed. This method does not
                // restore any layout itself.
                int currentVersion = CustomConfig.Instance.Get<int>("CurrentAutoBidKeywordUIVersion", -1);
                if (currentVersion != NewAutoBidUIVersion)
                {
                    // The new version is saved before the files are deleted. If a delete throws,
                    // the exception is only logged, and later calls skip the deletion because the
                    // versions already match.
                    CustomConfig.Instance.Set<int>("CurrentAutoBidKeywordUIVersion", NewAutoBidUIVersion);
                    CustomConfig.Instance.Save();
                    if (File.Exists(pcLayoutPath))
                    {
                        File.Delete(pcLayoutPath);
                    }
                    if (File.Exists(mobileLayoutPath))
                    {
                        File.Delete(mobileLayoutPath);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the config or file calls is logged and swallowed, so startup
                // goes on without a layout reset.
                LogHandlerService.DefaultLogger.WriteLog(ex);
            }
        }

        /// <summary>
        /// 获取单元组文件布局路径
        /// </summary>
        /// <param name="layoutFileName"></param>
        /// <returns></returns>
        private string GetWordsViewLayoutPath(string layoutFileName)
        {
            // Each call creates the layout folder under the base directory if it is missing, so
            // callers can open the returned path right away.
            string directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, mainGridLayoutFolder);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            return Path.Combine(directory, layoutFileName);
        }

        /// <summary>
        /// 保存列表的布局到指定的流中
        /// </summary>
        private void SaveLayout(Stream stream)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                gridViewWords.SaveLayoutToStream(ms);
                // ToArray copies only the bytes the grid wrote, without the stream's unused
                // capacity. The prefix counts them, so the reader reads exactly those bytes.
                byte[] buffer = ms.ToArray();
                int length = buffer.Length;
                byte[] size = new byte[4];
                // Writes the length as 4 bytes, most significant first. Example: 300 (0x12C) is
                // written as 00 00 01 2C.
                size[0] = (byte)((length & 0xff000000) >> 24);
                size[1] = (byte)((length & 0x00ff0000) >> 16);
                size[2] = (byte)((length & 0x0000ff00) >> 8);
                size[3] = (byte)((length & 0x000000ff));
                // The prefix is written before the layout bytes. LoadLayout(Stream) reads them
                // back in that same order.
                stream.Write(size, 0, 4);
                stream.Write(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// 保存列表的布局到设备布局文件
        /// </summary>
        private void SaveLayout(string fileName)
        {
            // FileMode.Create truncates any existing file, so each save fully replaces that
            // device's previous layout.
            using (Stream stream = File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                SaveLayout(stream);
            }
        }

        /// <summary>
        /// 从指定的流中读取列表的布局
        /// </summary>
        private void LoadLayout(Stream stream)
        {
            // The stream must start with a prefix written by SaveLayout(Stream). The four bytes
            // are read most significant first, to match the writer.
            int highest = stream.ReadByte();
            int second = stream.ReadByte();
            int third = stream.ReadByte();
            int lowest = stream.ReadByte();
            // Shifts each byte back into place. Example: 00 00 01 2C becomes (1 << 8) + 44 = 300.
            int length = (highest << 24) + (second << 16) + (third << 8) + lowest;
            byte[] buffer = new Byte[length];
            // Reads the layout bytes that follow the prefix in a single Read call, then hands
            // exactly that buffer to the grid.
            stream.Read(buffer, 0, buffer.Length);
            using (MemoryStream ms = new MemoryStream(buffer))
            {
                gridViewWords.RestoreLayoutFromStream(ms);
            }
        }

        /// <summary>
        /// 从设备布局文件中读取列表的布局
        /// </summary>
        /// <param name="fileName"></param>
        private void LoadLayout(string fileName)
        {
            // FileShare.None blocks any other open of the same layout file while it is being read.
            using (Stream stream = File.Open(fileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.None))
            {
                LoadLayout(stream);
            }
        }

        /// <summary>
        /// 保存列表的布局到设备布局文件
        /// </summary>
        public void SaveLayout()
        {
            // Needs CurrentTask to be set. The file is named after its device, such as PC.layout,
            // which matches the names that LoadLayout and LoadLayoutForBidDeviceChanged use.
            string path = this.GetWordsViewLayoutPath(this.CurrentTask.BidDevice.ToString() + ".layout");
            this.SaveLayout(path);//保存布局到设备布局

        }

        /// <summary>
        /// 加载列表的布局
        /// </summary>
        public void LoadLayoutForBidDeviceChanged(BidDevice device)
        {
            // When the device is unchanged, nothing happens, not even the column-menu refresh.
            if (this.LastLayoutDevice != device)
            {
                try
                {
                    string deviceName = this.LastLayoutDevice.ToString() + ".layout";
                    string path = this.GetWordsViewLayoutPath(deviceName);
                    // BidDevice.None as the previous device means no device layout was on screen,
                    // so nothing is saved. The new device's file is loaded only if it exists;
                    // otherwise the grid keeps its current layout.
                    if (this.LastLayoutDevice != BidDevice.None)
                    {
                        this.SaveLayout(path);//保存布局到设备布局
                    }
                    // LastLayoutDevice is updated before the load. If the load throws, the error
                    // is only logged and the switch still counts as done.
                    this.LastLayoutDevice = device;
                    deviceName = this.LastLayoutDevice.ToString() + ".layout";
                    path = this.GetWordsViewLayoutPath(deviceName);
                    if (File.Exists(path))
                    {
                        this.LoadLayout(path);//加载新的设备布局
                    }
                }
                catch (Exception ex)
                {
                    LogHandlerService.DefaultLogger.WriteLog(ex);
                }
                // Rebuilds the column menu after every switch, even when saving or loading failed,
                // so it matches whatever columns the grid now shows.
                this.InitializeGridMenuColumn();//设置菜单显示列
            }
        }
        #endregion

        //用鼠标拖动选择词
        #region 用鼠标拖动选择词

        private void OnTimerTick(object sender, EventArgs e)
        {
            // The timer runs while the pointer is outside the row area. It replays MouseMove with
            // the current pointer position and buttons, so the selection and scrolling keep going
            // without real mouse events.
            Point point = gridControlWords.PointToClient(Control.MousePosition);
            this.gridViewWords_MouseMove(this.gridViewWords, new MouseEventArgs(Control.MouseButtons, 1, point.X, point.Y, 0));
        }

        /// <summary>
        /// A drag needs the left button held and a start row of 0 or more. Otherwise both handles
        /// are reset to -1 and the timer stops, which ends auto-scroll once the button is released.
        /// </summary>
        private void gridViewWords_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && StartRowHandle >= 0)
            {
                int rowHandle = GetRowAt(sender as GridView, e.X, e.Y);
                // Reselects only when the row under the pointer changes, so repeated events over
                // the same row do no work.
                if (CurrentRowHandle != rowHandle)
                {
                    CurrentRowHandle = rowHandle;
                    SelectRows(sender as GridView, StartRowHandle, CurrentRowHandle);
                }
            }
            else
            {
                timer1.Stop();
                CurrentRowHandle = -1;
                StartRowHandle = -1;
            }
        }

        private void gridViewWords_MouseDown(object sender, MouseEventArgs e)
        {
            // Records the row under the pointer as the drag anchor. If the press is outside the
            // rows, GetRowAt may also scroll the view and start the timer.
            StartRowHandle = GetRowAt(sender as GridView, e.X, e.Y);
        }
        /// <summary>
        /// 重新获取行
        /// </summary>
        /// <param name="view"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private int GetRowAt(GridView view, int x, int y)
        {
            // The hit test gives the row under the point. Outside the row area it returns
            // InvalidRowHandle, and the branch below picks a row just past the visible edge and
            // scrolls toward it.
            int rowHandle = view.CalcHitInfo(new Point(x, y)).RowHandle;
            if (rowHandle == GridControl.InvalidRowHandle)
            {
                // When the pointer is above the rows, takes the top visible row's handle and moves
                // it one step: down by 1 for data rows, up by 1 for negative group handles. It
                // then scrolls up one row.
                if (((GridViewInfo)view.GetViewInfo()).ViewRects.Rows.Top > y)
                {
                    rowHandle = view.GetVisibleRowHandle(view.TopRowIndex);
                    rowHandle += rowHandle >= 0 ? -1 : 1;
                    view.TopRowIndex += -1;
                }
                else
                {
                    // When the pointer is below the rows, walks visible indexes from the top row
                    // until it reaches one reported Hidden. It uses that first row past the
                    // visible area and scrolls down one row.
                    int rowIndex = view.TopRowIndex;
                    while (view.IsRowVisible(view.GetVisibleRowHandle(rowIndex)) != RowVisibleState.Hidden)
                    {
                        rowIndex += rowIndex >= 0 ? 1 : -1;
                    }
                    rowHandle = view.GetVisibleRowHandle(rowIndex);
                    view.TopRowIndex += 1;
                }
                // Starts the timer in both cases so that scrolling repeats while the pointer stays
                // outside the rows.
                timer1.Start();
            }
            return rowHandle;
        }

        private void SelectRows(GridView view, int startRow, int endRow)
        {
            // Negative handles, meaning no row or a group row, leave the existing selection
            // unchanged.
            if (startRow > -1 && endRow > -1)
            {
                // Wrapping the clear and the range select in Begin/EndSelection makes them count
                // as one selection change instead of two.
                view.BeginSelection();
                view.ClearSelection();
                view.SelectRange(startRow, endRow);
                view.EndSelection();
            }
        }

        /// <summary>
        /// Builds each toolbar menu in turn. The column menu is also rebuilt later, on every device
        /// switch.
        /// </summary>
        private void InitializeGridMenu()
        {
            this.InitializeGridMenuSelect();//选择菜单
            this.InitializeGridMenuRemove();//删除菜单
            this.InitializeGridMenuExport();//导出菜单
            this.InitializeGridMenuColumn();//显示列菜单
            this.InitializeGridMenuPosition();//显示排名菜单
            this.InitializeGridMenuContext();//右键菜单
        }
        //选择菜单
        private void InitializeGridMenuSelect()
        {
            // The selection drop-down holds select-all, cancel and invert, plus submenus of five
            // items each for PC quality score, mobile quality score and match type.
            PopupMenu popupMenu = new PopupMenu();
            popupMenu.Manager = this.barManager;
            popupMenu.AddItem(this.barButtonSelectAll);
            popupMenu.AddItem(this.barButtonSelectCancel);
            popupMenu.AddItem(this.barButtonSelectInvert);
            // Adds links each time it runs. Calling this method more than once would add duplicate
            // submenu entries.
            this.barSubSelectPcQS.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(this.barButtonSelectPcQS1), new LinkPersistInfo(this.barButtonSelectPcQS2), new LinkPersistInfo(this.barButtonSelectPcQS3), new LinkPersistInfo(this.barButtonSelectPcQS4), new LinkPersistInfo(this.barButtonSelectPcQS5) });
            popupMenu.AddItem(this.barSubSelectPcQS);
            this.barSubSelectMQS.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(this.barButtonSelectMQS1), new LinkPersistInfo(this.barButtonSelectMQS2), new LinkPersistInfo(this.barButtonSelectMQS3), new LinkPersistInfo(this.barButtonSelectMQS4), new LinkPersistInfo(this.barButtonSelectMQS5) });
            popupMenu.AddItem(this.barSubSelectMQS);
            this.barSubSelectMatchType.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(this.barButtonSelectExact), new LinkPersistInfo(this.barButtonSelectAbroad), new LinkPersistInfo(this.barButtonSelectPhraseCore), new LinkPersistInfo(this.barButtonSelectPhraseSynonyms), new LinkPersistInfo(this.barButtonSelectPhraseExact) });
            popupMenu.AddItem(this.barSubSelectMatchType);
            // All eighteen items share SelectItem_ItemClick, so that one handler receives every
            // click from this menu. Each call to this method subscribes them again.
            barButtonSelectAll.ItemClick += SelectItem_ItemClick;
            barButtonSelectCancel.ItemClick += SelectItem_ItemClick;
            barButtonSelectInvert.ItemClick += SelectItem_ItemClick;
            barButtonSelectPcQS1.ItemClick += SelectItem_ItemClick;
            barButtonSelectPcQS2.ItemClick += SelectItem_ItemClick;
            barButtonSelectPcQS3.ItemClick += SelectItem_ItemClick;
            barButtonSelectPcQS4.ItemClick += SelectItem_ItemClick;
            barButtonSelectPcQS5.ItemClick += SelectItem_ItemClick;
            barButtonSelectMQS1.ItemClick += SelectItem_ItemClick;
            barButtonSelectMQS2.ItemClick += SelectItem_ItemClick;
            barButtonSelectMQS3.ItemClick += SelectItem_ItemClick;
            barButtonSelectMQS4.ItemClick += SelectItem_ItemClick;
            barButtonSelectMQS5.ItemClick += SelectItem_ItemClick;
            barButtonSelectExact.ItemClick += SelectItem_ItemClick;
            barButtonSelectAbroad.ItemClick += SelectItem_ItemClick;
            barButtonSelectPhraseCore.ItemClick += SelectItem_ItemClick;
            barButtonSelectPhraseSynonyms.ItemClick += SelectItem_ItemClick;
            barButtonSelectPhraseExact.ItemClick += SelectItem_ItemClick;
            // Attaches the finished menu as the drop-down of dropDownButtonSelect.
            this.dropDownButtonSelect.DropDownControl = popupMenu;
        }
        #endregion
    }
}
