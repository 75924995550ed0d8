// Stand-in for the DevExpress WinForms suite (DevExpress.Utils, DevExpress.Data), written from
// the project's callers on plain System.Windows.Forms. RowsControlBase is this stand-in's own
// painter shared by GridControl and TreeList.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DevExpress.Data
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    /// <summary>
    /// Carries no data in this stub, unlike the DevExpress class, whose arguments report the kind
    /// of change and the row it concerns.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
    }
}

namespace DevExpress.Utils
{
    public enum FormatType
    {
        None,
        Numeric,
        DateTime,
        Custom
    }

    public class FormatInfo
    {
        public string FormatString { get; set; } = string.Empty;

        public FormatType FormatType { get; set; }

        /// <summary>
        /// Internal in this stub, whereas DevExpress exposes GetDisplayText on FormatInfo publicly,
        /// so only code inside this assembly can call it here.
        /// </summary>
        internal string GetDisplayText(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }
            var formattable = value as IFormattable;
            if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString) && formattable != null)
            {
                return formattable.ToString(FormatString, CultureInfo.CurrentCulture);
            }
            return value.ToString();
        }
    }

    /// <summary>
    /// Holds only UseBackColor in this stub; the DevExpress class also has flags such as
    /// UseForeColor and UseFont.
    /// </summary>
    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
    }

    /// <summary>
    /// Colours and font of a painted part; Color.Empty means "leave the default".
    /// </summary>
    public class AppearanceObject
    {
        /// <summary>
        /// Setting BackColor leaves Options.UseBackColor as it was in this stub, whereas in
        /// DevExpress assigning an appearance colour turns its matching Use option on.
        /// </summary>
        public Color BackColor { get; set; }

        public Color ForeColor { get; set; }

        public Font Font { get; set; }

        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class OptionsBehavior
    {
        public bool Editable { get; set; } = true;

        public bool ReadOnly { get; set; }

        public bool ExpandNodeOnDrag { get; set; } = true;
    }

    public class OptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;

        public bool AllowFilter { get; set; } = true;

        public bool AllowQuickHideColumns { get; set; } = true;
    }

    public class OptionsLayout
    {
        public bool AddNewColumns { get; set; } = true;
    }

    public class OptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;

        public bool EnableFooterMenu { get; set; } = true;
    }

    public class OptionsPrint
    {
        public bool AutoWidth { get; set; } = true;

        public bool PrintHorzLines { get; set; } = true;

        public bool PrintImages { get; set; } = true;

        public bool PrintPageHeader { get; set; } = true;

        public bool PrintReportFooter { get; set; } = true;

        public bool PrintSelectedRowsOnly { get; set; }

        public bool PrintTree { get; set; } = true;

        public bool PrintVertLines { get; set; } = true;
    }

    public class OptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;

        public bool MultiSelect { get; set; }
    }

    public class OptionsView
    {
        public bool ColumnAutoWidth { get; set; } = true;

        public bool ShowCheckBoxes { get; set; }

        public bool ShowFocusedFrame { get; set; } = true;

        public bool ShowGroupPanel { get; set; } = true;

        public bool ShowIndicator { get; set; } = true;

        public bool ShowRoot { get; set; } = true;
    }

    /// <summary>
    /// A column of a grid or tree: caption, bound field, visibility, order and width.
    /// </summary>
    public abstract class DataColumnBase
    {
        private int visibleIndex = -1;

        public string Caption { get; set; } = string.Empty;

        public string FieldName { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        public int Width { get; set; } = 75;

        public int MinWidth { get; set; } = 20;

        internal Func<RowsControlBase> Owner { get; set; }

        internal IEnumerable<DataColumnBase> Siblings { get; set; }

        /// <summary>
        /// A hidden column has index -1; showing a column puts it after the visible ones.
        /// </summary>
        public bool Visible
        {
            get { return visibleIndex >= 0; }
            set
            {
                if (value == Visible)
                {
                    return;
                }
                int next = 0;
                if (value && Siblings != null)
                {
                    foreach (var column in Siblings)
                    {
                        next = Math.Max(next, column.visibleIndex + 1);
                    }
                }
                VisibleIndex = value ? next : -1;
            }
        }

        public int VisibleIndex
        {
            get { return visibleIndex; }
            set
            {
                visibleIndex = value < 0 ? -1 : value;
                var owner = Owner == null ? null : Owner();
                if (owner != null)
                {
                    owner.RefreshView();
                }
            }
        }

        public override string ToString()
        {
            return Caption;
        }
    }

    public class ColumnCollection<T> : System.Collections.ObjectModel.Collection<T> where T : DataColumnBase
    {
        private readonly Func<RowsControlBase> owner;

        internal ColumnCollection(Func<RowsControlBase> owner)
        {
            this.owner = owner;
        }

        public void AddRange(T[] columns)
        {
            foreach (var column in columns)
            {
                Add(column);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.Siblings = this;
            item.Owner = owner;
        }

        internal List<T> VisibleInOrder()
        {
            var list = new List<T>();
            foreach (var column in this)
            {
                if (column.Visible)
                {
                    list.Add(column);
                }
            }
            // A stable order: by visible index, then by position in the collection.
            var positions = new List<T>(list);
            list.Sort((a, b) => a.VisibleIndex != b.VisibleIndex
                ? a.VisibleIndex.CompareTo(b.VisibleIndex)
                : positions.IndexOf(a).CompareTo(positions.IndexOf(b)));
            return list;
        }

        /// <summary>
        /// Column widths for the painted area; with autoWidth they are stretched to fill it.
        /// </summary>
        internal int[] LayoutWidths(List<T> visible, int available, bool autoWidth)
        {
            var widths = new int[visible.Count];
            int total = 0;
            for (int i = 0; i < widths.Length; i++)
            {
                widths[i] = Math.Max(visible[i].MinWidth, visible[i].Width);
                total += widths[i];
            }
            if (autoWidth && total > 0 && available > 0)
            {
                int used = 0;
                for (int i = 0; i < widths.Length; i++)
                {
                    widths[i] = i == widths.Length - 1 ? available - used : widths[i] * available / total;
                    used += widths[i];
                }
            }
            return widths;
        }
    }

    internal sealed class ReferenceComparer : IEqualityComparer<object>
    {
        public static readonly ReferenceComparer Instance = new ReferenceComparer();

        public new bool Equals(object x, object y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(object obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }

    internal static class Fields
    {
        public static object Get(object record, string field)
        {
            var property = Find(record, field);
            return property == null ? null : property.GetValue(record);
        }

        public static void Set(object record, string field, object value)
        {
            var property = Find(record, field);
            if (property != null && !property.IsReadOnly)
            {
                property.SetValue(record, Convert.ChangeType(value, property.PropertyType, CultureInfo.CurrentCulture));
            }
        }

        private static PropertyDescriptor Find(object record, string field)
        {
            if (record == null || string.IsNullOrEmpty(field))
            {
                return null;
            }
            return TypeDescriptor.GetProperties(record).Find(field, true);
        }
    }

    /// <summary>
    /// Paints a header and a list of rows with scroll bars; GridControl and TreeList supply the
    /// rows.
    /// </summary>
    public abstract class RowsControlBase : Control, ISupportInitialize
    {
        private readonly VScrollBar vScroll = new VScrollBar();
        private readonly HScrollBar hScroll = new HScrollBar();
        private int topIndex;
        private int updateCount;

        protected RowsControlBase()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            vScroll.Dock = DockStyle.Right;
            hScroll.Dock = DockStyle.Bottom;
            vScroll.Visible = hScroll.Visible = false;
            vScroll.ValueChanged += (s, e) => { topIndex = vScroll.Value; Invalidate(); };
            hScroll.ValueChanged += (s, e) => Invalidate();
            Controls.Add(vScroll);
            Controls.Add(hScroll);
        }

        internal abstract int ShownRowCount { get; }

        internal abstract int ContentWidth { get; }

        internal abstract void PaintHeader(Graphics g, Rectangle bounds);

        internal abstract void PaintRow(Graphics g, int index, Rectangle bounds);

        internal int RowHeight
        {
            get { return Font.Height + 6; }
        }

        internal int ScrollX
        {
            get { return hScroll.Visible ? hScroll.Value : 0; }
        }

        /// <summary>The rows area in client coordinates, below the header.</summary>
        internal Rectangle RowsBounds
        {
            get
            {
                int width = ClientSize.Width - (vScroll.Visible ? vScroll.Width : 0);
                int height = ClientSize.Height - RowHeight - (hScroll.Visible ? hScroll.Height : 0);
                return new Rectangle(0, RowHeight, Math.Max(0, width), Math.Max(0, height));
            }
        }

        internal int RowCapacity
        {
            get { return Math.Max(1, RowsBounds.Height / RowHeight); }
        }

        internal int TopIndex
        {
            get { return topIndex; }
            set
            {
                topIndex = Math.Max(0, Math.Min(value, ShownRowCount - RowCapacity));
                UpdateScrollBars();
                Invalidate();
            }
        }

        internal bool IsUpdating
        {
            get { return updateCount > 0; }
        }

        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
            {
                RefreshView();
            }
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, while DevExpress controls hold off layout
        /// between the two calls and apply it on EndInit; here a property change refreshes at once
        /// unless BeginUpdate is in effect.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        internal void RefreshView()
        {
            if (updateCount == 0)
            {
                UpdateScrollBars();
                Invalidate();
            }
        }

        /// <summary>Index of the shown row under the point, or -1.</summary>
        internal int RowAt(Point point)
        {
            var rows = RowsBounds;
            if (!rows.Contains(point))
            {
                return -1;
            }
            int index = topIndex + (point.Y - rows.Top) / RowHeight;
            return index < ShownRowCount ? index : -1;
        }

        internal Rectangle RowBounds(int index)
        {
            var rows = RowsBounds;
            return new Rectangle(rows.Left - ScrollX, rows.Top + (index - topIndex) * RowHeight,
                Math.Max(ContentWidth, rows.Width), RowHeight);
        }

        internal void MakeRowVisible(int index)
        {
            if (index < topIndex)
            {
                TopIndex = index;
            }
            else if (index >= topIndex + RowCapacity)
            {
                TopIndex = index - RowCapacity + 1;
            }
        }

        private void UpdateScrollBars()
        {
            hScroll.Visible = ContentWidth > ClientSize.Width;
            vScroll.Visible = ShownRowCount > RowCapacity;
            hScroll.Visible = ContentWidth > RowsBounds.Width;
            topIndex = Math.Max(0, Math.Min(topIndex, ShownRowCount - RowCapacity));
            if (vScroll.Visible)
            {
                vScroll.Maximum = ShownRowCount - 1;
                vScroll.LargeChange = RowCapacity;
                vScroll.Value = topIndex;
            }
            if (hScroll.Visible)
            {
                hScroll.Maximum = ContentWidth;
                hScroll.LargeChange = Math.Max(1, RowsBounds.Width);
                hScroll.Value = Math.Min(hScroll.Value, Math.Max(0, ContentWidth - RowsBounds.Width));
            }
            else
            {
                hScroll.Value = 0;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);
            var rows = RowsBounds;
            g.SetClip(rows);
            for (int i = topIndex; i < ShownRowCount && RowBounds(i).Top < rows.Bottom; i++)
            {
                PaintRow(g, i, RowBounds(i));
            }
            g.SetClip(new Rectangle(0, 0, rows.Width, RowHeight));
            PaintHeader(g, new Rectangle(-ScrollX, 0, Math.Max(ContentWidth, rows.Width), RowHeight));
            g.ResetClip();
            ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            base.OnPaint(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBars();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            TopIndex -= e.Delta / 120 * 3;
            base.OnMouseWheel(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            var key = keyData & Keys.KeyCode;
            return key == Keys.Up || key == Keys.Down || key == Keys.Left || key == Keys.Right || base.IsInputKey(keyData);
        }

        internal static void DrawText(Graphics g, string text, Font font, Color color, Rectangle bounds)
        {
            TextRenderer.DrawText(g, text, font, Rectangle.Inflate(bounds, -3, 0), color,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis
                | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
        }

        internal void DrawHeaderCell(Graphics g, string caption, Rectangle bounds)
        {
            g.FillRectangle(SystemBrushes.Control, bounds);
            ControlPaint.DrawBorder(g, bounds, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            DrawText(g, caption, Font, SystemColors.ControlText, bounds);
        }

        internal static void DrawGridLines(Graphics g, Rectangle cell)
        {
            g.DrawLine(Pens.Gainsboro, cell.Right - 1, cell.Top, cell.Right - 1, cell.Bottom - 1);
            g.DrawLine(Pens.Gainsboro, cell.Left, cell.Bottom - 1, cell.Right - 1, cell.Bottom - 1);
        }

        internal static void DrawCheck(Graphics g, Rectangle box, CheckState state)
        {
            g.FillRectangle(Brushes.White, box);
            g.DrawRectangle(SystemPens.ControlDarkDark, box.X, box.Y, box.Width - 1, box.Height - 1);
            if (state == CheckState.Checked)
            {
                using (var pen = new Pen(Color.Black, 2))
                {
                    g.DrawLines(pen, new[]
                    {
                        new Point(box.X + 3, box.Y + box.Height / 2),
                        new Point(box.X + box.Width / 2 - 1, box.Bottom - 4),
                        new Point(box.Right - 3, box.Y + 3)
                    });
                }
            }
            else if (state == CheckState.Indeterminate)
            {
                g.FillRectangle(Brushes.DimGray, Rectangle.Inflate(box, -3, -3));
            }
        }
    }
}
