// Stand-in for the DevExpress WinForms suite (DevExpress.XtraGrid), written from the project's
// callers on plain System.Windows.Forms: a GridControl paints the rows of its DataSource
// through the columns of its GridView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Hosts the view; DataSource is an IList (or IListSource) whose items are the rows.
    /// </summary>
    public class GridControl : RowsControlBase
    {
        public const int InvalidRowHandle = int.MinValue;

        private object dataSource;
        private BaseView mainView;
        private int resizeColumn = -1;

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                if (value != null && value.GridControl != this)
                {
                    value.GridControl = this;
                }
                RefreshDataSource();
            }
        }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                RefreshDataSource();
            }
        }

        private GridView View
        {
            get { return mainView as GridView; }
        }

        internal IList DataList
        {
            get
            {
                var source = dataSource as IListSource;
                return source != null ? source.GetList() : dataSource as IList;
            }
        }

        /// <summary>Reads the rows again from DataSource.</summary>
        public void RefreshDataSource()
        {
            if (View != null)
            {
                View.RefreshData();
            }
        }

        internal override int ShownRowCount
        {
            get { return View == null ? 0 : View.RowCount; }
        }

        internal override int ContentWidth
        {
            get { return View == null ? 0 : View.ContentWidth; }
        }

        internal override void PaintHeader(Graphics g, Rectangle bounds)
        {
            if (View != null)
            {
                View.PaintHeader(g, bounds);
            }
        }

        internal override void PaintRow(Graphics g, int index, Rectangle bounds)
        {
            View.PaintRow(g, index, bounds);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (View == null)
            {
                return;
            }
            // A press near a column's right header edge starts a resize. Any other header click
            // does not sort here, unlike DevExpress, which by default sorts the view by the
            // clicked column.
            resizeColumn = e.Button == MouseButtons.Left && e.Y < RowHeight ? View.ColumnEdgeAt(e.X) : -1;
            if (resizeColumn < 0)
            {
                View.OnRowMouseDown(e);
            }
            // The view's MouseDown handlers run only after the press has already changed focus and
            // selection. DevExpress raises the view's MouseDown first, so a handler there can
            // still see the old state and stop the default handling.
            View.RaiseMouseEvent(e, true, false);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (View == null)
            {
                return;
            }
            if (resizeColumn >= 0 && e.Button == MouseButtons.Left)
            {
                View.ResizeColumn(resizeColumn, e.X);
                return;
            }
            Cursor = e.Y < RowHeight && View.ColumnEdgeAt(e.X) >= 0 ? Cursors.VSplit : Cursors.Default;
            View.RaiseMouseEvent(e, false, false);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            resizeColumn = -1;
            if (View != null)
            {
                View.RaiseMouseEvent(e, false, true);
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (View != null)
            {
                View.RaiseDoubleClick(e);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (View != null && !e.Handled)
            {
                View.OnKey(e);
            }
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn : DataColumnBase
    {
        private ColumnFilterInfo filterInfo;

        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        /// <summary>Shows only the rows whose value in this column equals the filter value.</summary>
        public ColumnFilterInfo FilterInfo
        {
            get { return filterInfo; }
            set
            {
                filterInfo = value;
                var grid = Owner == null ? null : Owner() as GridControl;
                if (grid != null)
                {
                    grid.RefreshDataSource();
                }
            }
        }

        public void ClearFilter()
        {
            FilterInfo = null;
        }
    }

    public class ColumnFilterInfo
    {
        public ColumnFilterInfo(GridColumn column, object value)
        {
            Column = column;
            Value = value;
        }

        public GridColumn Column { get; }

        public object Value { get; }

        internal bool Fits(object cellValue)
        {
            return Equals(cellValue, Value);
        }
    }

    public class GridColumnReadOnlyCollection : System.Collections.ObjectModel.ReadOnlyCollection<GridColumn>
    {
        internal GridColumnReadOnlyCollection(IList<GridColumn> columns)
            : base(columns)
        {
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl gridControl;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                gridControl = value;
                if (value != null && value.MainView != this)
                {
                    value.MainView = this;
                }
            }
        }

        /// <summary>Gives the input focus to the grid control showing this view.</summary>
        public void Focus()
        {
            if (gridControl != null)
            {
                gridControl.Focus();
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    /// <summary>
    /// One cell about to be painted; the DisplayText and Appearance left here are painted.
    /// </summary>
    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(Graphics graphics, Rectangle bounds, GridColumn column, int rowHandle, object cellValue, string displayText, AppearanceObject appearance)
        {
            Graphics = graphics;
            Bounds = bounds;
            Column = column;
            RowHandle = rowHandle;
            CellValue = cellValue;
            DisplayText = displayText;
            Appearance = appearance;
        }

        public Graphics Graphics { get; }

        public Rectangle Bounds { get; }

        public GridColumn Column { get; }

        public int RowHandle { get; }

        public object CellValue { get; }

        public string DisplayText { get; set; }

        public AppearanceObject Appearance { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;

        public GridColumn Column { get; internal set; }

        public bool InRow { get; internal set; }

        public bool InRowCell { get; internal set; }
    }

    public class GridViewRects
    {
        /// <summary>The rows area in grid control coordinates.</summary>
        public Rectangle Rows { get; internal set; }
    }

    public class GridViewInfo
    {
        public GridViewRects ViewRects { get; } = new GridViewRects();
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum RowVisibleState
    {
        Hidden,
        Visible,
        Partially
    }

    /// <summary>
    /// The rows of the grid's DataSource that pass the column filters, in list order. A row
    /// handle is the index of a row among those shown rows.
    /// </summary>
    public class GridView : BaseView
    {
        private const int IndicatorWidth = 14;

        private readonly List<object> rows = new List<object>();
        private readonly List<int> rowSourceIndexes = new List<int>();
        private readonly HashSet<object> selected = new HashSet<object>(ReferenceComparer.Instance);
        private object focusedRow;
        private int selectionLock;
        private bool selectionChanged;
        private int updateLock;

        public GridView()
        {
            Columns = new ColumnCollection<GridColumn>(() => GridControl);
        }

        public ColumnCollection<GridColumn> Columns { get; }

        public OptionsBehavior OptionsBehavior { get; } = new OptionsBehavior();

        public OptionsCustomization OptionsCustomization { get; } = new OptionsCustomization();

        public OptionsMenu OptionsMenu { get; } = new OptionsMenu();

        public OptionsPrint OptionsPrint { get; } = new OptionsPrint();

        public OptionsSelection OptionsSelection { get; } = new OptionsSelection();

        public OptionsView OptionsView { get; } = new OptionsView();

        public event RowCellCustomDrawEventHandler CustomDrawCell;

        public event SelectionChangedEventHandler SelectionChanged;

        public event MouseEventHandler MouseDown;

        public event MouseEventHandler MouseUp;

        public event MouseEventHandler MouseMove;

        public event EventHandler DoubleClick;

        public GridColumnReadOnlyCollection VisibleColumns
        {
            get { return new GridColumnReadOnlyCollection(Columns.VisibleInOrder()); }
        }

        public int RowCount
        {
            get { return rows.Count; }
        }

        public int DataRowCount
        {
            get { return rows.Count; }
        }

        public int SelectedRowsCount
        {
            get { return GetSelectedRows().Length; }
        }

        public int FocusedRowHandle
        {
            get
            {
                int index = focusedRow == null ? -1 : IndexOfRow(focusedRow);
                return index >= 0 ? index : GridControl.InvalidRowHandle;
            }
            set
            {
                focusedRow = IsValid(value) ? rows[value] : null;
                if (GridControl != null && IsValid(value))
                {
                    GridControl.MakeRowVisible(value);
                }
                Invalidate();
            }
        }

        /// <summary>Index of the first row shown at the top of the grid.</summary>
        public int TopRowIndex
        {
            get { return GridControl == null ? 0 : GridControl.TopIndex; }
            set
            {
                if (GridControl != null)
                {
                    GridControl.TopIndex = value;
                }
            }
        }

        public object GetRow(int rowHandle)
        {
            return IsValid(rowHandle) ? rows[rowHandle] : null;
        }

        public object GetFocusedRow()
        {
            return GetRow(FocusedRowHandle);
        }

        private object GetRowCellValue(int rowHandle, GridColumn column)
        {
            return Fields.Get(GetRow(rowHandle), column.FieldName);
        }

        /// <summary>The handle of the row at this index of DataSource, or InvalidRowHandle.</summary>
        public int GetRowHandle(int dataSourceIndex)
        {
            int handle = rowSourceIndexes.IndexOf(dataSourceIndex);
            return handle >= 0 ? handle : GridControl.InvalidRowHandle;
        }

        public int GetVisibleRowHandle(int rowVisibleIndex)
        {
            return IsValid(rowVisibleIndex) ? rowVisibleIndex : GridControl.InvalidRowHandle;
        }

        public RowVisibleState IsRowVisible(int rowHandle)
        {
            if (GridControl == null || !IsValid(rowHandle))
            {
                return RowVisibleState.Hidden;
            }
            var rowsArea = GridControl.RowsBounds;
            var row = GridControl.RowBounds(rowHandle);
            if (row.Bottom <= rowsArea.Top || row.Top >= rowsArea.Bottom)
            {
                return RowVisibleState.Hidden;
            }
            return row.Top >= rowsArea.Top && row.Bottom <= rowsArea.Bottom ? RowVisibleState.Visible : RowVisibleState.Partially;
        }

        public GridViewInfo GetViewInfo()
        {
            var info = new GridViewInfo();
            info.ViewRects.Rows = GridControl == null ? Rectangle.Empty : GridControl.RowsBounds;
            return info;
        }

        public GridHitInfo CalcHitInfo(Point point)
        {
            var info = new GridHitInfo();
            int index = GridControl == null ? -1 : GridControl.RowAt(point);
            if (index >= 0)
            {
                info.RowHandle = index;
                info.InRow = true;
                info.Column = ColumnAt(point.X);
                info.InRowCell = info.Column != null;
            }
            return info;
        }

        #region Selection

        public void SelectRow(int rowHandle)
        {
            if (!IsValid(rowHandle))
            {
                return;
            }
            if (!OptionsSelection.MultiSelect)
            {
                selected.Clear();
            }
            selected.Add(rows[rowHandle]);
            OnSelectionChanged();
        }

        public void UnselectRow(int rowHandle)
        {
            if (IsValid(rowHandle) && selected.Remove(rows[rowHandle]))
            {
                OnSelectionChanged();
            }
        }

        public void SelectAll()
        {
            if (!OptionsSelection.MultiSelect)
            {
                return;
            }
            selected.UnionWith(rows);
            OnSelectionChanged();
        }

        public void ClearSelection()
        {
            if (selected.Count > 0)
            {
                selected.Clear();
                OnSelectionChanged();
            }
        }

        public void SelectRange(int startRowHandle, int endRowHandle)
        {
            BeginSelection();
            for (int i = Math.Min(startRowHandle, endRowHandle); i <= Math.Max(startRowHandle, endRowHandle); i++)
            {
                SelectRow(i);
            }
            EndSelection();
        }

        /// <summary>Handles of the selected rows, in ascending order.</summary>
        public int[] GetSelectedRows()
        {
            var handles = new List<int>();
            for (int i = 0; i < rows.Count; i++)
            {
                if (selected.Contains(rows[i]))
                {
                    handles.Add(i);
                }
            }
            return handles.ToArray();
        }

        public bool IsRowSelected(int rowHandle)
        {
            return IsValid(rowHandle) && selected.Contains(rows[rowHandle]);
        }

        /// <summary>Changes until EndSelection raise one SelectionChanged.</summary>
        public void BeginSelection()
        {
            selectionLock++;
        }

        public void EndSelection()
        {
            if (selectionLock > 0 && --selectionLock == 0 && selectionChanged)
            {
                OnSelectionChanged();
            }
        }

        private void OnSelectionChanged()
        {
            selectionChanged = true;
            if (selectionLock > 0)
            {
                return;
            }
            selectionChanged = false;
            Invalidate();
            var handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, new SelectionChangedEventArgs());
            }
        }

        #endregion

        #region Data

        public void BeginUpdate()
        {
            updateLock++;
            if (GridControl != null)
            {
                GridControl.BeginUpdate();
            }
        }

        public void EndUpdate()
        {
            if (updateLock == 0)
            {
                return;
            }
            updateLock--;
            if (GridControl != null)
            {
                GridControl.EndUpdate();
            }
        }

        /// <summary>
        /// Reads the rows from the data source again and applies the column filters; rows no
        /// longer shown leave the selection.
        /// </summary>
        public void RefreshData()
        {
            rows.Clear();
            rowSourceIndexes.Clear();
            var list = GridControl == null ? null : GridControl.DataList;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (PassesFilters(list[i]))
                    {
                        rows.Add(list[i]);
                        rowSourceIndexes.Add(i);
                    }
                }
            }
            int selectedBefore = selected.Count;
            selected.IntersectWith(rows);
            if (focusedRow == null || IndexOfRow(focusedRow) < 0)
            {
                focusedRow = rows.Count > 0 ? rows[0] : null;
            }
            if (GridControl != null)
            {
                GridControl.RefreshView();
            }
            if (selected.Count != selectedBefore)
            {
                OnSelectionChanged();
            }
        }

        public void RefreshRow(int rowHandle)
        {
            if (GridControl != null && IsValid(rowHandle) && !GridControl.IsUpdating)
            {
                GridControl.Invalidate(GridControl.RowBounds(rowHandle));
            }
        }

        private bool PassesFilters(object row)
        {
            foreach (var column in Columns)
            {
                if (column.FilterInfo != null && !column.FilterInfo.Fits(Fields.Get(row, column.FieldName)))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Layout

        /// <summary>Writes each column's visibility, visible index and width.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            var text = new StringBuilder();
            foreach (var column in Columns)
            {
                // Writes one line per column with tab-separated key, visibility, visible index and
                // width. This is not the XML layout that DevExpress writes, so only these values
                // are saved and restored.
                text.AppendFormat(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}\t{3}\n", LayoutKey(column), column.Visible, column.VisibleIndex, column.Width);
            }
            var bytes = Encoding.UTF8.GetBytes(text.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Applies a layout written by SaveLayoutToStream; unknown columns are skipped.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            string text;
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                text = reader.ReadToEnd().TrimEnd('\0');
            }
            foreach (var line in text.Split('\n'))
            {
                var parts = line.Split('\t');
                if (parts.Length < 4)
                {
                    continue;
                }
                foreach (var column in Columns)
                {
                    if (LayoutKey(column) == parts[0])
                    {
                        column.VisibleIndex = bool.Parse(parts[1]) ? int.Parse(parts[2], CultureInfo.InvariantCulture) : -1;
                        column.Width = int.Parse(parts[3], CultureInfo.InvariantCulture);
                    }
                }
            }
            Invalidate();
        }

        private static string LayoutKey(GridColumn column)
        {
            return string.IsNullOrEmpty(column.Name) ? column.FieldName : column.Name;
        }

        #endregion

        #region Painting and mouse (called by GridControl)

        internal int ContentWidth
        {
            get
            {
                if (OptionsView.ColumnAutoWidth)
                {
                    return 0;
                }
                int width = IndicatorOffset;
                foreach (var column in Columns.VisibleInOrder())
                {
                    width += Math.Max(column.MinWidth, column.Width);
                }
                return width;
            }
        }

        private int IndicatorOffset
        {
            get { return OptionsView.ShowIndicator ? IndicatorWidth : 0; }
        }

        private List<KeyValuePair<GridColumn, Rectangle>> CellBounds(Rectangle row)
        {
            var visible = Columns.VisibleInOrder();
            var available = GridControl.RowsBounds.Width - IndicatorOffset;
            var widths = Columns.LayoutWidths(visible, available, OptionsView.ColumnAutoWidth);
            var cells = new List<KeyValuePair<GridColumn, Rectangle>>();
            int x = row.X + IndicatorOffset;
            for (int i = 0; i < visible.Count; i++)
            {
                cells.Add(new KeyValuePair<GridColumn, Rectangle>(visible[i], new Rectangle(x, row.Y, widths[i], row.Height)));
                x += widths[i];
            }
            return cells;
        }

        internal void PaintHeader(Graphics g, Rectangle bounds)
        {
            if (IndicatorOffset > 0)
            {
                GridControl.DrawHeaderCell(g, string.Empty, new Rectangle(bounds.X, bounds.Y, IndicatorOffset, bounds.Height));
            }
            foreach (var cell in CellBounds(bounds))
            {
                GridControl.DrawHeaderCell(g, cell.Key.Caption, cell.Value);
            }
        }

        internal void PaintRow(Graphics g, int rowHandle, Rectangle bounds)
        {
            bool isSelected = IsRowSelected(rowHandle);
            bool isFocused = rowHandle == FocusedRowHandle;
            var font = GridControl.Font;
            if (isSelected)
            {
                g.FillRectangle(SystemBrushes.Highlight, bounds);
            }
            else if (isFocused)
            {
                g.FillRectangle(Brushes.AliceBlue, bounds);
            }
            if (IndicatorOffset > 0)
            {
                var indicator = new Rectangle(bounds.X, bounds.Y, IndicatorOffset, bounds.Height);
                g.FillRectangle(SystemBrushes.Control, indicator);
                RowsControlBase.DrawGridLines(g, indicator);
                if (isFocused)
                {
                    int cy = indicator.Y + indicator.Height / 2;
                    g.FillPolygon(Brushes.Black, new[] { new Point(indicator.X + 4, cy - 4), new Point(indicator.X + 9, cy), new Point(indicator.X + 4, cy + 4) });
                }
            }
            foreach (var cell in CellBounds(bounds))
            {
                object value = GetRowCellValue(rowHandle, cell.Key);
                var appearance = new AppearanceObject
                {
                    BackColor = Color.Empty,
                    ForeColor = isSelected ? SystemColors.HighlightText : GridControl.ForeColor,
                    Font = font
                };
                var args = new RowCellCustomDrawEventArgs(g, cell.Value, cell.Key, rowHandle, value, cell.Key.DisplayFormat.GetDisplayText(value), appearance);
                var handler = CustomDrawCell;
                if (handler != null)
                {
                    // The default painting below always runs after the handler. These event args
                    // have no Handled flag, which DevExpress offers so that a handler that draws
                    // the cell itself can skip the default painting.
                    handler(this, args);
                }
                if (!appearance.BackColor.IsEmpty)
                {
                    using (var brush = new SolidBrush(appearance.BackColor))
                    {
                        g.FillRectangle(brush, cell.Value);
                    }
                }
                if (value is bool && args.DisplayText == cell.Key.DisplayFormat.GetDisplayText(value))
                {
                    var box = new Rectangle(cell.Value.X + (cell.Value.Width - 13) / 2, cell.Value.Y + (cell.Value.Height - 13) / 2, 13, 13);
                    RowsControlBase.DrawCheck(g, box, (bool)value ? CheckState.Checked : CheckState.Unchecked);
                }
                else
                {
                    RowsControlBase.DrawText(g, args.DisplayText, appearance.Font ?? font, appearance.ForeColor, cell.Value);
                }
                RowsControlBase.DrawGridLines(g, cell.Value);
            }
        }

        private GridColumn ColumnAt(int x)
        {
            foreach (var cell in CellBounds(GridControl.RowBounds(0)))
            {
                if (x >= cell.Value.Left && x < cell.Value.Right)
                {
                    return cell.Key;
                }
            }
            return null;
        }

        /// <summary>The visible column whose right header edge is at x, or -1.</summary>
        internal int ColumnEdgeAt(int x)
        {
            var cells = CellBounds(GridControl.RowBounds(0));
            for (int i = 0; i < cells.Count; i++)
            {
                if (Math.Abs(cells[i].Value.Right - x) <= 3)
                {
                    return i;
                }
            }
            return -1;
        }

        internal void ResizeColumn(int visibleIndex, int x)
        {
            var cells = CellBounds(GridControl.RowBounds(0));
            if (visibleIndex < cells.Count)
            {
                var column = cells[visibleIndex].Key;
                column.Width = Math.Max(column.MinWidth, x - cells[visibleIndex].Value.Left);
                GridControl.RefreshView();
            }
        }

        /// <summary>
        /// A click selects the row under the mouse; with Ctrl it toggles the row and with Shift
        /// it selects the range from the focused row.
        /// </summary>
        internal void OnRowMouseDown(MouseEventArgs e)
        {
            int handle = GridControl.RowAt(e.Location);
            if (e.Button != MouseButtons.Left || handle < 0)
            {
                return;
            }
            var modifiers = Control.ModifierKeys;
            BeginSelection();
            if ((modifiers & Keys.Control) != 0 && OptionsSelection.MultiSelect)
            {
                if (IsRowSelected(handle))
                {
                    UnselectRow(handle);
                }
                else
                {
                    SelectRow(handle);
                }
            }
            else if ((modifiers & Keys.Shift) != 0 && OptionsSelection.MultiSelect && IsValid(FocusedRowHandle))
            {
                ClearSelection();
                SelectRange(FocusedRowHandle, handle);
            }
            else
            {
                ClearSelection();
                SelectRow(handle);
            }
            FocusedRowHandle = handle;
            EndSelection();
        }

        internal void OnKey(KeyEventArgs e)
        {
            // Only Ctrl+A, Up and Down are handled here. Shift with an arrow does not extend the
            // selection, and Page Up, Page Down, Home and End do nothing, unlike in the DevExpress
            // grid.
            if (e.KeyCode == Keys.A && e.Control)
            {
                SelectAll();
            }
            else if ((e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) && rows.Count > 0)
            {
                int handle = IsValid(FocusedRowHandle) ? FocusedRowHandle : 0;
                handle = Math.Max(0, Math.Min(rows.Count - 1, handle + (e.KeyCode == Keys.Up ? -1 : 1)));
                BeginSelection();
                ClearSelection();
                SelectRow(handle);
                FocusedRowHandle = handle;
                EndSelection();
            }
        }

        internal void RaiseMouseEvent(MouseEventArgs e, bool down, bool up)
        {
            var handler = down ? MouseDown : up ? MouseUp : MouseMove;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void RaiseDoubleClick(EventArgs e)
        {
            if (DoubleClick != null)
            {
                DoubleClick(this, e);
            }
        }

        #endregion

        private bool IsValid(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < rows.Count;
        }

        private int IndexOfRow(object row)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                if (ReferenceEquals(rows[i], row))
                {
                    return i;
                }
            }
            return -1;
        }

        private void Invalidate()
        {
            if (GridControl != null && !GridControl.IsUpdating)
            {
                GridControl.Invalidate();
            }
        }
    }
}
