/*
 * Declares the fields of a partial DevExpress user control and its Dispose override. The visual
 * fields are a task tree, a second tree (treeListAddingWord), a keyword grid with columns for
 * price, position, QS, match type and traffic figures, a log tab, and the buttons, drop-downs, bar
 * items and popup menus around them. One BarManager backs the bar items and both popup menus, and
 * four dock controls sit at its edges. The other fields hold two CustomThread references, a
 * loading controller, the last task, a few scalar flags, and delegate fields that attach and
 * detach handlers or back events. Dispose frees the designer container before the base control.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using SEM.Autobid.Common.TaskModel;
using SEM.AutoBid.UI.AutoBid.Nodes;
using SEM.Common;
using SEM.CrawlerComm;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SEM.AutoBid.UI
{
    public partial class AutoBidControl : XtraUserControl
    {
        /// <summary>
        /// Holds the designer-created components that Dispose frees when disposing is true. It may
        /// stay null.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Each SplitContainerControl divides its area into two panels, Panel1 and Panel2, with a
        /// movable splitter, and either panel can be collapsed. Three are declared, so the layout
        /// can have up to six split panels.
        /// </summary>
        private SplitContainerControl splitContainerTask;
        private SplitContainerControl splitContainerAccount;
        private PanelControl panelControl2;
        private PanelControl panelControl5;
        private SplitContainerControl splitContainerLog;
        /// <summary>
        /// One TreeListColumn field is declared for each of the two trees: treeListTaskColumnName
        /// here and treeListAccountColumnName for treeListAddingWord. A TreeList shows node values
        /// only through the columns in its Columns collection.
        /// </summary>
        private TreeList treeListTask;
        private TreeListColumn treeListTaskColumnName;
        private PanelControl panelControl7;
        private SimpleButton buttonEditTask;
        private SimpleButton buttonDeleteTask;
        private SimpleButton buttonAddTask;
        private PanelControl panelControl1;
        /// <summary>
        /// GridControl only hosts the data. gridViewWords is the view that draws the rows. The
        /// GridColumn fields below reach the screen only after they are added to that view's
        /// Columns collection with a FieldName.
        /// </summary>
        private GridControl gridControlWords;
        private GridView gridViewWords;
        private PanelControl panelControl6;
        private SearchTextBox searchTextBoxWordsData;
        private PanelControl panelControl4;
        private PanelControl panelControl3;
        private SimpleButton buttonRefreshAccountTree;
        private SimpleButton buttonSearchAddWords;
        private SearchTextBox searchTextBoxAddWords;
        private PanelControl panelControl8;
        private Label label1;
        private Label labelAccountTreeTitle;
        private Label label3;
        private SimpleButton simpleButton1;
        private Label labelHideAccountTree;
        /// <summary>
        /// This is a plain WinForms CheckBox, not a DevExpress editor, so its CheckState uses the
        /// same System.Windows.Forms.CheckState type as previousCheckState.
        /// </summary>
        private CheckBox checkBoxExactSearch;
        private DropDownButton dropDownButtonColumn;
        private DropDownButton dropDownButtonExport;
        private DropDownButton dropDownButtonRemove;
        private DropDownButton dropDownButtonSelect;
        private SimpleButton simpleButtonSyncWords;
        private TreeList treeListAddingWord;
        private TreeListColumn treeListAccountColumnName;
        /// <summary>
        /// XtraTabControl shows one XtraTabPage at a time, and xtraTabPageLog is the only page
        /// field declared. memoEditLog is a multi-line DevExpress text editor.
        /// </summary>
        private XtraTabControl xtraTabControlLogSummary;
        private XtraTabPage xtraTabPageLog;
        private MemoEdit memoEditLog;
        private GridColumn gridColumnWordName;
        private GridColumn gridColumnOriginalPcPrice;
        private GridColumn gridColumnCurrentPcPrice;
        private GridColumn gridColumnOriginalPcPosition;
        private GridColumn gridColumnCurrentPcPosition;
        /// <summary>
        /// BarManager owns every BarButtonItem and BarSubItem declared below, as well as
        /// popupMenuGrid and popupMenuTask. The four BarDockControls are the top, bottom, left and
        /// right containers it docks bars into.
        /// </summary>
        private BarManager barManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarButtonItem barButtonSelectAll;
        private BarButtonItem barButtonSelectCancel;
        private BarButtonItem barButtonSelectInvert;
        /// <summary>
        /// A BarSubItem runs no action of its own and only opens a nested submenu built from links
        /// to other bar items. barSubSelectPcQS, barSubSelectMQS and barSubSelectMatchType
        /// therefore act as submenu holders, not commands.
        /// </summary>
        private BarSubItem barSubSelectPcQS;
        private BarButtonItem barButtonSelectPcQS1;
        private BarButtonItem barButtonSelectPcQS2;
        private BarButtonItem barButtonSelectPcQS3;
        private BarSubItem barSubSelectMQS;
        private BarButtonItem barButtonSelectMQS1;
        private BarButtonItem barButtonSelectMQS2;
        private BarButtonItem barButtonSelectMQS3;
        private BarSubItem barSubSelectMatchType;
        private BarButtonItem barButtonSelectExact;
        private BarButtonItem barButtonSelectAbroad;
        private BarButtonItem barButtonSelectPhraseCore;
        private BarButtonItem barButtonSelectPhraseSynonyms;
        private BarButtonItem barButtonSelectPhraseExact;
        private BarButtonItem barButtonRemoveSelection;
        private BarButtonItem barButtonRemoveOthers;
        private BarButtonItem barButtonRemoveAll;
        private BarSubItem barSubRemovePcQS;
        private BarButtonItem barButtonRemovePcQS1;
        private BarButtonItem barButtonRemovePcQS2;
        private BarButtonItem barButtonRemovePcQS3;
        private BarSubItem barSubRemoveMQS;
        private BarButtonItem barButtonRemoveMQS1;
        private BarButtonItem barButtonRemoveMQS2;
        private BarButtonItem barButtonRemoveMQS3;
        private BarSubItem barSubRemoveMatchType;
        private BarButtonItem barButtonRemoveExact;
        private BarButtonItem barButtonRemoveAbroad;
        private BarButtonItem barButtonRemovePhraseCore;
        private BarButtonItem barButtonRemovePhraseSynonyms;
        private BarButtonItem barButtonRemovePhraseExact;
        private BarSubItem barSubRemoveDuplicate;
        private BarButtonItem barButtonRemoveDuplicatePCQS;
        private BarButtonItem barButtonRemoveDuplicateMQS;
        private BarButtonItem barButtonRemoveDuplicateClicks;
        private BarButtonItem barButtonExportSelection;
        private BarButtonItem barButtonExportAll;
        private GridColumn gridColumnAutoBidState;
        private GridColumn gridColumnPcQS;
        private GridColumn gridColumnMQS;
        private GridColumn gridColumnMatchType;
        private GridColumn gridColumnImpression;
        private GridColumn gridColumnClicks;
        private GridColumn gridColumnTotalCost;
        private GridColumn gridColumnCPC;
        private GridColumn gridColumnPCAdDistribution;
        private GridColumn gridColumnLastAd;
        private GridColumn gridColumnNextAd;
        private GridColumn gridColumnPlanName;
        private GridColumn gridColumnUnitName;
        private GridColumn gridColumnMobileOriginalPrice;
        private GridColumn gridColumnMobileOriginalPosition;
        private GridColumn gridColumnMobileCurrentPrice;
        private GridColumn gridColumnMobileCurrentPosition;
        /// <summary>
        /// A PopupMenu is shown on demand, for example at the cursor, and is not docked. Its
        /// entries are links to bar items of the same BarManager, so one BarButtonItem can appear
        /// in several menus.
        /// </summary>
        private PopupMenu popupMenuGrid;
        private BarButtonItem barButtonGridRemoveSelection;
        private BarButtonItem barButtonGridCopySelection;
        private BarButtonItem barButtonGridExportSelection;
        private BarButtonItem barButtonGridAutoBidSelection;
        private BarButtonItem barButtonGridGetPosition;
        private BarButtonItem barButtonGridLivePosition;
        private BarButtonItem barButtonGridLocateWeb;
        private BarButtonItem barButtonGridEditPrice;
        private BarButtonItem barButtonGridEditFactor;
        private BarButtonItem barButtonGridEditMatchType;
        private BarButtonItem barButtonGridSetExact;
        private BarButtonItem barButtonGridSetAboard;
        private BarButtonItem barButtonGridSetPhraseCore;
        private BarButtonItem barButtonGridSetPhraseSynonyms;
        private BarButtonItem barButtonGridSetPhraseExact;
        private BarSubItem barSubGridEditPause;
        private BarButtonItem barButtonGridSetReplaceWord;
        private BarSubItem barSubGridEditMatchType;
        private BarButtonItem barButtonGridNotPaused;
        private BarButtonItem barButtonGridPaused;
        private GridColumn gridColumnMFactor;
        private Label labelSelectedCount;
        private GridColumn gridColumnMobileAdDistribution;
        private DropDownButton dropDownButtonGetPosition;
        private BarButtonItem barButtonGetPcPosition;
        private BarButtonItem barButtonGetMobilePosition;
        private SimpleButton simpleButtonBidDetail;
        private SimpleButton simpleButtonHistory;
        private SimpleButton simpleButtonLogFolder;
        private GridColumn gridColumnIsBanned;
        private BarButtonItem barButtonAddTask;
        private BarButtonItem barButtonDeleteTask;
        private BarButtonItem barButtonRenameTask;
        private BarButtonItem barButtonRunTask;
        private PopupMenu popupMenuTask;
        /// <summary>
        /// Levels 4 and 5 for PC and mobile QS, in both select and remove forms, are declared apart
        /// from levels 1 to 3. They are the same BarButtonItem type and belong to the same
        /// BarManager.
        /// </summary>
        private BarButtonItem barButtonSelectPcQS4;
        private BarButtonItem barButtonSelectPcQS5;
        private BarButtonItem barButtonSelectMQS4;
        private BarButtonItem barButtonSelectMQS5;
        private BarButtonItem barButtonRemovePcQS4;
        private BarButtonItem barButtonRemovePcQS5;
        private BarButtonItem barButtonRemoveMQS4;
        private BarButtonItem barButtonRemoveMQS5;
        private BarButtonItem barButtonGridSetOldPrice;
        private SimpleButton simpleButtonImport;
        private BarButtonItem barButtonCopyTask;

        /// <summary>
        /// This is a public field, not a property, so it raises no change notification and cannot
        /// be a WinForms data-binding source. It starts false.
        /// </summary>
        public bool IsAutoBidPageLoaded;

        /// <summary>
        /// A delegate kept in a field is one fixed instance, so the same reference can be passed to
        /// both += and -=. A fresh lambda at unsubscribe time would not match and would leave the
        /// handler attached.
        /// </summary>
        private Action<CustomTaskNode> taskLogChangedHandler;

        /// <summary>
        /// accountTreeThread and wordThread are two separate CustomThread references, so each can
        /// be held or replaced on its own. Both start null.
        /// </summary>
        private CustomThread accountTreeThread;
        /// <summary>
        /// Starts at 0, so 0 is the value read before any assignment.
        /// </summary>
        private long lastTreeAccountId;
        /// <summary>
        /// Starts false until something assigns it.
        /// </summary>
        private bool IsResetingAddingTree;
        /// <summary>
        /// Holds a System.Windows.Forms.CheckState, the type that TreeList nodes and CheckBox use
        /// for their three-state check. Its default is Unchecked, the enum's zero value.
        /// </summary>
        private CheckState previousCheckState;

        private SEM.Common.LoadingControler wordLoading;
        private CustomThread wordThread;

        /// <summary>
        /// Starts null, so any read before the first assignment gets null.
        /// </summary>
        private AutoBidTask lastTask;
        /// <summary>
        /// This is a plain WinForms TextBox, separate from the DevExpress memoEditLog declared
        /// above.
        /// </summary>
        private TextBox logTextBox;

        /// <summary>
        /// Kept as a field for the same reason as taskLogChangedHandler: detaching needs the
        /// identical delegate instance.
        /// </summary>
        private Action<AutoBidTask> taskStateChangedHandler;

        /// <summary>
        /// Kept as a field so the identical delegate instance can be detached later.
        /// </summary>
        private Action<AutoBidTask, int, int> taskRegionChangedHandler;

        /// <summary>
        /// Kept as a field so the identical delegate instance can be detached later.
        /// </summary>
        private Action<int> taskStartChangedHandler;

        /// <summary>
        /// Backing fields of the events TaskTreeSelectedChanged, AutoBidTaskStatusChanged (raised
        /// by OnTaskStatusChanged), TaskProgressChanged and waitingGetRank, in that order.
        /// </summary>
        private Action<CustomTaskNode> taskTreeSelectedChanged;
        /// <summary>
        /// This field has the same Action&lt;AutoBidTask&gt; type as taskStateChangedHandler, and
        /// taskProgressChanged below matches taskRegionChangedHandler. Delegates of each pair can
        /// therefore be combined with += and matched for removal with -=.
        /// </summary>
        private Action<AutoBidTask> autoBidTaskStatusChanged;
        private Action<AutoBidTask, int, int> taskProgressChanged;
        private Action<int> waitingGetRankChanged;

        /// <summary>
        /// Designer-created components are freed here, not by the base class, so they are released
        /// before the base control tears down.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Skip when called from the finalizer (disposing is false), since other managed
            // objects may already be finalized. Also skip when no components were ever created,
            // which leaves the field null.
            if (disposing && components != null)
            {
                // Disposing the container disposes each component registered in it, so those
                // components need no separate Dispose calls.
                components.Dispose();
            }
            // The base call comes last so the base control is still valid while this control
            // releases its own resources.
            base.Dispose(disposing);
        }
    }
}
