/*
 * Builds the three drop-down menus above the keyword grid and handles clicks on the remove menu:
 * one removes keywords, one exports, one shows or hides columns. Each Initialize method creates a
 * PopupMenu on barManager, adds bar items, attaches ItemClick handlers with +=, and sets the menu
 * as a button's DropDownControl. If one of these methods were called a second time, its handlers
 * would be attached twice, so each click would run twice. All remove buttons share one handler. It
 * chooses a subset of wordSource by which button was clicked and passes that subset to
 * RemoveWordsFromTask with false. The duplicate entries go through
 * RemoveDuplicatedWordsByProperty, which keeps one keyword per name.
 */
namespace SEM.AutoBid.UI
{
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using SEM.Autobid.Common.KeywordModel;
    using SEM.Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class AutoBidControl : XtraUserControl
    {
        /// <summary>
        /// The remove menu has three direct entries and four submenus: computer quality score
        /// bands, mobile quality score bands, match types and duplicates.
        /// </summary>
        private void InitializeGridMenuRemove()
        {
            PopupMenu removeMenu = new PopupMenu();
            removeMenu.Manager = this.barManager;
            removeMenu.AddItem(this.barButtonRemoveSelection);
            removeMenu.AddItem(this.barButtonRemoveOthers);
            removeMenu.AddItem(this.barButtonRemoveAll);

            // Each submenu gets its links through LinksPersistInfo and is then added to removeMenu
            // as a single item.
            this.barSubRemovePcQS.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(this.barButtonRemovePcQS1),
                new LinkPersistInfo(this.barButtonRemovePcQS2),
                new LinkPersistInfo(this.barButtonRemovePcQS3),
                new LinkPersistInfo(this.barButtonRemovePcQS4),
                new LinkPersistInfo(this.barButtonRemovePcQS5)});
            removeMenu.AddItem(this.barSubRemovePcQS);

            this.barSubRemoveMQS.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(this.barButtonRemoveMQS1),
                new LinkPersistInfo(this.barButtonRemoveMQS2),
                new LinkPersistInfo(this.barButtonRemoveMQS3),
                new LinkPersistInfo(this.barButtonRemoveMQS4),
                new LinkPersistInfo(this.barButtonRemoveMQS5)});
            removeMenu.AddItem(this.barSubRemoveMQS);

            this.barSubRemoveMatchType.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(this.barButtonRemoveExact),
                new LinkPersistInfo(this.barButtonRemoveAbroad),
                new LinkPersistInfo(this.barButtonRemovePhraseCore),
                new LinkPersistInfo(this.barButtonRemovePhraseSynonyms),
                new LinkPersistInfo(this.barButtonRemovePhraseExact)});
            removeMenu.AddItem(this.barSubRemoveMatchType);

            this.barSubRemoveDuplicate.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(this.barButtonRemoveDuplicatePCQS),
                new LinkPersistInfo(this.barButtonRemoveDuplicateMQS),
                new LinkPersistInfo(this.barButtonRemoveDuplicateClicks)});
            removeMenu.AddItem(this.barSubRemoveDuplicate);

            // All 21 remove buttons share RemoveItem_ItemClick, which tells them apart by
            // reference. A new button needs a line here and a branch there, or clicking it does
            // nothing.
            this.barButtonRemoveSelection.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemoveOthers.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemoveAll.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemovePcQS1.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemovePcQS2.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemovePcQS3.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemovePcQS4.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemovePcQS5.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemoveMQS1.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemoveMQS2.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemoveMQS3.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemoveMQS4.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemoveMQS5.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemoveExact.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemoveAbroad.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemovePhraseCore.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemovePhraseSynonyms.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemovePhraseExact.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemoveDuplicatePCQS.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemoveDuplicateMQS.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);
            this.barButtonRemoveDuplicateClicks.ItemClick += new ItemClickEventHandler(RemoveItem_ItemClick);

            this.dropDownButtonRemove.DropDownControl = removeMenu;
        }


        /// <summary>
        /// Both export entries share ExportItem_ItemClick, which receives the clicked item in
        /// e.Item.
        /// </summary>
        private void InitializeGridMenuExport()
        {
            PopupMenu exportMenu = new PopupMenu();
            exportMenu.Manager = this.barManager;
            exportMenu.AddItem(this.barButtonExportSelection);
            exportMenu.AddItem(this.barButtonExportAll);

            this.barButtonExportSelection.ItemClick += new ItemClickEventHandler(ExportItem_ItemClick);
            this.barButtonExportAll.ItemClick += new ItemClickEventHandler(ExportItem_ItemClick);

            this.dropDownButtonExport.DropDownControl = exportMenu;
        }

        /// <summary>
        /// Gives the column menu one check item for each grid column, so the user can change which
        /// columns are visible.
        /// </summary>
        private void InitializeGridMenuColumn()
        {
            PopupMenu columnMenu = new PopupMenu();
            columnMenu.Manager = this.barManager;

            foreach (GridColumn col in this.gridViewWords.Columns)
            {
                // The word name column and the banned column get no entry, so this menu cannot
                // hide them.
                if (!col.FieldName.Equals(gridColumnWordName.FieldName) && !col.FieldName.Equals(gridColumnIsBanned.FieldName))
                {
                    // The check state starts from the column's Visible value at the moment this
                    // method runs.
                    BarCheckItem checkItem = new BarCheckItem(this.barManager, col.Visible);
                    checkItem.Caption = col.Caption;
                    // Keeps the menu open after a click, so several columns can be toggled in a
                    // row.
                    checkItem.CloseSubMenuOnClick = false;
                    // The Tag holds the GridColumn itself, which is the only link from the check
                    // item back to its column.
                    checkItem.Tag = col;
                    columnMenu.AddItem(checkItem);
                    checkItem.ItemClick += new ItemClickEventHandler(Column_ItemClick);
                }
            }
            this.dropDownButtonColumn.DropDownControl = columnMenu;
        }

        /// <summary>
        /// The branches compare e.Item with each button in turn, and the first match wins. An item
        /// that matches no branch removes nothing, and every branch passes false to
        /// RemoveWordsFromTask.
        /// </summary>
        private void RemoveItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (e.Item == barButtonRemoveAll)
            {
                // This branch and the next two pass keyword ids, while the filter branches below
                // pass the AutoBidKeyword objects themselves.
                var words = wordSource.Select(w => w.KeywordId);
                RemoveWordsFromTask(words, false);
            }
            else if (e.Item == barButtonRemoveSelection)
            {
                var words = GetSelectedWords();
                RemoveWordsFromTask(words.Select(w => w.KeywordId), false);
            }
            else if (e.Item == barButtonRemoveOthers)
            {
                // Gets the words through GetWordsBySelectedState with false, instead of through
                // GetSelectedWords as the branch above does.
                var words = GetWordsBySelectedState(false);
                RemoveWordsFromTask(words.Select(w => w.KeywordId), false);
            }
            else if (e.Item == barButtonRemovePcQS1)
            {
                // Each PcQS button N covers two score values, 2N-1 and 2N. For example, PcQS3
                // removes keywords scoring 5 or 6. A score outside 1 to 10, such as 0, matches no
                // button.
                RemoveWordsFromTask(wordSource.Where(w => w.Keyword.PcQScore == 1 || w.Keyword.PcQScore == 2), false);
            }
            else if (e.Item == barButtonRemovePcQS2)
            {
                RemoveWordsFromTask(wordSource.Where(w => w.Keyword.PcQScore == 3 || w.Keyword.PcQScore == 4), false);
            }
            else if (e.Item == barButtonRemovePcQS3)
            {
                RemoveWordsFromTask(wordSource.Where(w => w.Keyword.PcQScore == 5 || w.Keyword.PcQScore == 6), false);
            }
            else if (e.Item == barButtonRemovePcQS4)
            {
                RemoveWordsFromTask(wordSource.Where(w => w.Keyword.PcQScore == 7 || w.Keyword.PcQScore == 8), false);
            }
            else if (e.Item == barButtonRemovePcQS5)
            {
                RemoveWordsFromTask(wordSource.Where(w => w.Keyword.PcQScore == 9 || w.Keyword.PcQScore == 10), false);
            }
            else if (e.Item == barButtonRemoveMQS1)
            {
                // The MQS buttons use the same two-value bands on MQScore, so MQS5 removes scores
                // 9 and 10.
                RemoveWordsFromTask(wordSource.Where(w => w.Keyword.MQScore == 1 || w.Keyword.MQScore == 2), false);
            }
            else if (e.Item == barButtonRemoveMQS2)
            {
                RemoveWordsFromTask(wordSource.Where(w => w.Keyword.MQScore == 3 || w.Keyword.MQScore == 4), false);
            }
            else if (e.Item == barButtonRemoveMQS3)
            {
                RemoveWordsFromTask(wordSource.Where(w => w.Keyword.MQScore == 5 || w.Keyword.MQScore == 6), false);
            }
            else if (e.Item == barButtonRemoveMQS4)
            {
                RemoveWordsFromTask(wordSource.Where(w => w.Keyword.MQScore == 7 || w.Keyword.MQScore == 8), false);
            }
            else if (e.Item == barButtonRemoveMQS5)
            {
                RemoveWordsFromTask(wordSource.Where(w => w.Keyword.MQScore == 9 || w.Keyword.MQScore == 10), false);
            }
            else if (e.Item == barButtonRemoveExact)
            {
                // Each match-type button removes every keyword whose WordMatchType equals its
                // value. barButtonRemoveAbroad is the one that filters WordMatchType.Broad.
                RemoveWordsFromTask(wordSource.Where(w => w.Keyword.MatchType == WordMatchType.Exact), false);
            }
            else if (e.Item == barButtonRemoveAbroad)
            {
                RemoveWordsFromTask(wordSource.Where(w => w.Keyword.MatchType == WordMatchType.Broad), false);
            }
            else if (e.Item == barButtonRemovePhraseCore)
            {
                RemoveWordsFromTask(wordSource.Where(w => w.Keyword.MatchType == WordMatchType.PhraseCore), false);
            }
            else if (e.Item == barButtonRemovePhraseExact)
            {
                RemoveWordsFromTask(wordSource.Where(w => w.Keyword.MatchType == WordMatchType.PhraseExact), false);
            }
            else if (e.Item == barButtonRemovePhraseSynonyms)
            {
                RemoveWordsFromTask(wordSource.Where(w => w.Keyword.MatchType == WordMatchType.PhraseSynonyms), false);
            }
            else if (e.Item == barButtonRemoveDuplicateClicks)
            {
                // The three duplicate entries differ only in the key used to order each group of
                // same-named keywords.
                RemoveDuplicatedWordsByProperty(w => w.Clicks);
            }
            else if (e.Item == barButtonRemoveDuplicateMQS)
            {
                RemoveDuplicatedWordsByProperty(w => w.Keyword.MQScore);
            }
            else if (e.Item == barButtonRemoveDuplicatePCQS)
            {
                RemoveDuplicatedWordsByProperty(w => w.Keyword.PcQScore);
            }
        }

        /// <summary>
        /// Groups wordSource by KeywordName using AutoBidKeywordNameComparer.Default. It sorts each
        /// group in ascending order by orderFunc and removes all but the last, so the keyword with
        /// the highest value stays. For example, three copies with Clicks 5, 12 and 8 sort to 5, 8,
        /// 12, and Take(2) removes 5 and 8. OrderBy is stable, so on a tie the copy that comes
        /// later in wordSource stays: for Clicks 7 and 7, the first is removed.
        /// </summary>
        private void RemoveDuplicatedWordsByProperty<T>(Func<AutoBidKeyword, T> orderFunc)
        {
            // Reads the field once, so the null check and the grouping use the same reference. A
            // null or empty source does nothing.
            var source = this.wordSource;
            if (source != null && source.Any())
            {
                var removedWords = new List<AutoBidKeyword>();
                var groupWords = source.GroupBy<AutoBidKeyword, string>(w => w.KeywordName, AutoBidKeywordNameComparer.Default);
                foreach (var words in groupWords)
                {
                    // A group with one keyword has no duplicate and is skipped.
                    var count = words.Count();
                    if (count > 1)
                    {
                        var waitRemove = words.OrderBy(orderFunc).Take(count - 1).ToArray();
                        removedWords.AddRange(waitRemove);
                    }
                }
                // Collects the duplicates from all groups and removes them in one call. No call is
                // made when no name occurs more than once.
                if (removedWords.Any())
                {
                    this.RemoveWordsFromTask(removedWords, false);
                }
            }
        }
    }
}
