// Stand-in for the DevExpress WinForms suite (DevExpress.XtraTreeList), written from the
// project's callers on plain System.Windows.Forms: a TreeList builds its nodes from a flat list
// through KeyFieldName and ParentFieldName and paints them with three-state check boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn : DataColumnBase
    {
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; }
    }

    public class TreeListNodes : ReadOnlyCollection<TreeListNode>
    {
        internal TreeListNodes()
            : base(new List<TreeListNode>())
        {
        }

        internal void Add(TreeListNode node)
        {
            Items.Add(node);
        }

        internal void Clear()
        {
            Items.Clear();
        }
    }

    public class TreeListNode
    {
        private bool expanded;
        private CheckState checkState;

        internal TreeListNode(TreeList treeList, object record)
        {
            TreeList = treeList;
            Record = record;
        }

        internal TreeList TreeList { get; }

        public TreeListNodes Nodes { get; } = new TreeListNodes();

        public TreeListNode ParentNode { get; internal set; }

        internal int Level
        {
            get { return ParentNode == null ? 0 : ParentNode.Level + 1; }
        }

        internal object Record { get; }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                expanded = value;
                TreeList.LayoutChanged();
            }
        }

        /// <summary>Setting the state from code raises no check events.</summary>
        public CheckState CheckState
        {
            get { return checkState; }
            set
            {
                checkState = value;
                TreeList.Invalidate();
            }
        }

        public bool Checked
        {
            get { return checkState == CheckState.Checked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        public void ExpandAll()
        {
            expanded = true;
            foreach (var node in Nodes)
            {
                node.ExpandAll();
            }
            TreeList.LayoutChanged();
        }
    }
}

namespace DevExpress.XtraTreeList
{
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public delegate void CheckNodeEventHandler(object sender, CheckNodeEventArgs e);

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public delegate void BeforeFocusNodeEventHandler(object sender, BeforeFocusNodeEventArgs e);

    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    public delegate void CustomDrawNodeCheckBoxEventHandler(object sender, CustomDrawNodeCheckBoxEventArgs e);

    /// <summary>A click on a check box: State is the state to set, CanCheck false stops it.</summary>
    public class CheckNodeEventArgs : NodeEventArgs
    {
        public CheckNodeEventArgs(TreeListNode node, CheckState prevState, CheckState state)
            : base(node)
        {
            PrevState = prevState;
            State = state;
        }

        public CheckState PrevState { get; }

        public CheckState State { get; set; }

        public bool CanCheck { get; set; } = true;
    }

    /// <summary>
    /// DevExpress focus-change arguments also carry OldNode, the node that lost focus. Here only
    /// the new node is passed, so a handler cannot read the previous focus from these arguments.
    /// </summary>
    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode node)
            : base(node)
        {
        }
    }

    public class BeforeFocusNodeEventArgs : FocusedNodeChangedEventArgs
    {
        public BeforeFocusNodeEventArgs(TreeListNode node)
            : base(node)
        {
        }

        public bool CanFocus { get; set; } = true;
    }

    /// <summary>One cell about to be painted; the CellText and Appearance left here are painted.</summary>
    public class CustomDrawNodeCellEventArgs : NodeEventArgs
    {
        /// <summary>
        /// DevExpress cell-drawing arguments also have Handled, which skips the default painting.
        /// These have none, so PaintRow always draws the cell text after the handler returns.
        /// </summary>
        public CustomDrawNodeCellEventArgs(TreeListNode node, TreeListColumn column, Graphics graphics, Rectangle bounds, string cellText, AppearanceObject appearance)
            : base(node)
        {
            Column = column;
            Graphics = graphics;
            Bounds = bounds;
            CellText = cellText;
            Appearance = appearance;
        }

        public TreeListColumn Column { get; }

        public Graphics Graphics { get; }

        public Rectangle Bounds { get; }

        public string CellText { get; set; }

        public AppearanceObject Appearance { get; }
    }

    /// <summary>A check box about to be painted; Handled true skips the default painting.</summary>
    public class CustomDrawNodeCheckBoxEventArgs : NodeEventArgs
    {
        public CustomDrawNodeCheckBoxEventArgs(TreeListNode node, Graphics graphics, Rectangle bounds)
            : base(node)
        {
            Graphics = graphics;
            Bounds = bounds;
        }

        public Graphics Graphics { get; }

        public Rectangle Bounds { get; }

        public bool Handled { get; set; }
    }

    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }

        public TreeListColumn Column { get; internal set; }
    }

    public class TreeListAppearanceCollection
    {
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();

        public AppearanceObject FocusedRow { get; } = new AppearanceObject();

        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();

        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
    }

    /// <summary>
    /// A tree over a flat list: each record whose ParentFieldName value equals another record's
    /// KeyFieldName value is that record's child; the others are root nodes. The image of a
    /// node is the SelectImageList image at the index read from ImageIndexFieldName.
    /// </summary>
    public class TreeList : RowsControlBase
    {
        private const int Indent = 18;
        private const int BoxSize = 13;

        private readonly List<TreeListNode> shown = new List<TreeListNode>();
        private object dataSource;
        private TreeListNode focusedNode;
        private TextBox editor;
        private ToolTip editorTip;

        public TreeList()
        {
            Columns = new ColumnCollection<TreeListColumn>(() => this);
        }

        public ColumnCollection<TreeListColumn> Columns { get; }

        public TreeListNodes Nodes { get; } = new TreeListNodes();

        public string KeyFieldName { get; set; } = "ID";

        public string ParentFieldName { get; set; } = "ParentID";

        public string ImageIndexFieldName { get; set; } = "ImageIndex";

        public ImageList SelectImageList { get; set; }

        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();

        public OptionsBehavior OptionsBehavior { get; } = new OptionsBehavior();

        public OptionsLayout OptionsLayout { get; } = new OptionsLayout();

        public OptionsMenu OptionsMenu { get; } = new OptionsMenu();

        public OptionsPrint OptionsPrint { get; } = new OptionsPrint();

        public OptionsSelection OptionsSelection { get; } = new OptionsSelection();

        public OptionsView OptionsView { get; } = new OptionsView();

        public event CheckNodeEventHandler BeforeCheckNode;

        public event NodeEventHandler AfterCheckNode;

        public event BeforeFocusNodeEventHandler BeforeFocusNode;

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;

        public event CustomDrawNodeCheckBoxEventHandler CustomDrawNodeCheckBox;

        public event CancelEventHandler ShowingEditor;

        public event BaseContainerValidateEditorEventHandler ValidatingEditor;

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                RefreshDataSource();
            }
        }

        public TreeListNode FocusedNode
        {
            get { return focusedNode; }
            set { SetFocusedNode(value); }
        }

        public object GetDataRecordByNode(TreeListNode node)
        {
            return node == null ? null : node.Record;
        }

        /// <summary>
        /// Builds the nodes again from the data source. A record that was shown before keeps its
        /// node, so its expanded and check states and the focus stay.
        /// </summary>
        public void RefreshDataSource()
        {
            CloseEditor(false);
            var oldNodes = new Dictionary<object, TreeListNode>(ReferenceComparer.Instance);
            CollectNodes(Nodes, oldNodes);
            Nodes.Clear();
            var newNodes = new List<TreeListNode>();
            var byKey = new Dictionary<string, TreeListNode>();
            var source = dataSource as IListSource;
            var list = source != null ? source.GetList() : dataSource as IList;
            if (list != null)
            {
                foreach (var record in list)
                {
                    TreeListNode node;
                    if (!oldNodes.TryGetValue(record, out node))
                    {
                        node = new TreeListNode(this, record);
                    }
                    node.Nodes.Clear();
                    node.ParentNode = null;
                    newNodes.Add(node);
                    string key = KeyOf(record, KeyFieldName);
                    if (key != null && !byKey.ContainsKey(key))
                    {
                        byKey.Add(key, node);
                    }
                }
            }
            foreach (var node in newNodes)
            {
                TreeListNode parent;
                string parentKey = KeyOf(node.Record, ParentFieldName);
                if (parentKey != null && byKey.TryGetValue(parentKey, out parent) && parent != node && !IsAncestor(node, parent))
                {
                    node.ParentNode = parent;
                    parent.Nodes.Add(node);
                }
                else
                {
                    Nodes.Add(node);
                }
            }
            var oldFocus = focusedNode;
            if (focusedNode != null && !newNodes.Contains(focusedNode))
            {
                focusedNode = null;
            }
            if (focusedNode == null && Nodes.Count > 0)
            {
                focusedNode = Nodes[0];
            }
            LayoutChanged();
            if (oldFocus != focusedNode)
            {
                var handler = FocusedNodeChanged;
                if (handler != null)
                {
                    handler(this, new FocusedNodeChangedEventArgs(focusedNode));
                }
            }
        }

        public void ExpandAll()
        {
            foreach (var node in Nodes)
            {
                node.ExpandAll();
            }
        }

        /// <summary>Focuses the node, showing it, and raises FocusedNodeChanged if it changed.</summary>
        public void SetFocusedNode(TreeListNode node)
        {
            if (node == focusedNode)
            {
                return;
            }
            var before = new BeforeFocusNodeEventArgs(node);
            if (BeforeFocusNode != null)
            {
                BeforeFocusNode(this, before);
            }
            if (!before.CanFocus)
            {
                return;
            }
            CloseEditor(true);
            focusedNode = node;
            for (var parent = node == null ? null : node.ParentNode; parent != null; parent = parent.ParentNode)
            {
                parent.Expanded = true;
            }
            int index = shown.IndexOf(node);
            if (index >= 0)
            {
                MakeRowVisible(index);
            }
            Invalidate();
            if (FocusedNodeChanged != null)
            {
                FocusedNodeChanged(this, new FocusedNodeChangedEventArgs(node));
            }
        }

        /// <summary>
        /// Only Node and Column are filled here. DevExpress hit info also reports which part of the
        /// control was hit (HitInfoType), and this stub has no such member.
        /// </summary>
        public TreeListHitInfo CalcHitInfo(Point point)
        {
            var info = new TreeListHitInfo();
            int index = RowAt(point);
            if (index >= 0)
            {
                info.Node = shown[index];
                foreach (var cell in CellBounds(RowBounds(index)))
                {
                    if (point.X >= cell.Value.Left && point.X < cell.Value.Right)
                    {
                        info.Column = cell.Key;
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Opens a text box over the focused node's first column; Enter validates and saves the
        /// value into the record, Escape cancels.
        /// </summary>
        public void ShowEditor()
        {
            // The editor always opens on the first visible column. DevExpress opens it on the
            // focused column, which this stub does not track.
            int index = shown.IndexOf(focusedNode);
            var column = Columns.VisibleInOrder().Count > 0 ? Columns.VisibleInOrder()[0] : null;
            if (index < 0 || column == null || !OptionsBehavior.Editable)
            {
                return;
            }
            var showing = new CancelEventArgs();
            if (ShowingEditor != null)
            {
                ShowingEditor(this, showing);
            }
            if (showing.Cancel)
            {
                return;
            }
            CloseEditor(false);
            MakeRowVisible(index);
            var cell = CellBounds(RowBounds(index))[0].Value;
            int textLeft = TextLeft(focusedNode, cell);
            editor = new TextBox
            {
                Text = Convert.ToString(Fields.Get(focusedNode.Record, column.FieldName), CultureInfo.CurrentCulture),
                Bounds = new Rectangle(textLeft, cell.Y, Math.Max(40, cell.Right - textLeft), cell.Height),
                Tag = column
            };
            editor.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
                {
                    e.SuppressKeyPress = true;
                    CloseEditor(e.KeyCode == Keys.Enter);
                }
            };
            editor.Leave += (s, e) => CloseEditor(true);
            Controls.Add(editor);
            editor.Focus();
            editor.SelectAll();
        }

        private void CloseEditor(bool save)
        {
            var box = editor;
            if (box == null)
            {
                return;
            }
            if (save)
            {
                var args = new BaseContainerValidateEditorEventArgs(box.Text);
                if (ValidatingEditor != null)
                {
                    ValidatingEditor(this, args);
                }
                if (!args.Valid)
                {
                    if (box.Focused)
                    {
                        editorTip = editorTip ?? new ToolTip();
                        editorTip.Show(args.ErrorText ?? string.Empty, box, 0, box.Height, 3000);
                        return;
                    }
                }
                else
                {
                    Fields.Set(focusedNode.Record, ((TreeListColumn)box.Tag).FieldName, args.Value);
                }
            }
            editor = null;
            Controls.Remove(box);
            box.Dispose();
            Invalidate();
            Focus();
        }

        internal void LayoutChanged()
        {
            shown.Clear();
            AddShown(Nodes);
            RefreshView();
        }

        private void AddShown(TreeListNodes nodes)
        {
            foreach (var node in nodes)
            {
                shown.Add(node);
                if (node.Expanded)
                {
                    AddShown(node.Nodes);
                }
            }
        }

        private static void CollectNodes(TreeListNodes nodes, Dictionary<object, TreeListNode> into)
        {
            foreach (var node in nodes)
            {
                if (node.Record != null && !into.ContainsKey(node.Record))
                {
                    into.Add(node.Record, node);
                }
                CollectNodes(node.Nodes, into);
            }
        }

        private static bool IsAncestor(TreeListNode node, TreeListNode of)
        {
            for (var parent = of.ParentNode; parent != null; parent = parent.ParentNode)
            {
                if (parent == node)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Keys compare by invariant text, so 5 (int) and 5L (long) match.</summary>
        private static string KeyOf(object record, string field)
        {
            var value = Fields.Get(record, field);
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        #region Painting and input

        internal override int ShownRowCount
        {
            get { return shown.Count; }
        }

        internal override int ContentWidth
        {
            get { return 0; }
        }

        private List<KeyValuePair<TreeListColumn, Rectangle>> CellBounds(Rectangle row)
        {
            var visible = Columns.VisibleInOrder();
            var widths = Columns.LayoutWidths(visible, RowsBounds.Width, true);
            var cells = new List<KeyValuePair<TreeListColumn, Rectangle>>();
            int x = row.X;
            for (int i = 0; i < visible.Count; i++)
            {
                cells.Add(new KeyValuePair<TreeListColumn, Rectangle>(visible[i], new Rectangle(x, row.Y, widths[i], row.Height)));
                x += widths[i];
            }
            return cells;
        }

        private int NodeLeft(TreeListNode node, Rectangle cell)
        {
            return cell.X + 2 + (node.Level + (OptionsView.ShowRoot ? 1 : 0)) * Indent;
        }

        private Rectangle CheckBoxBounds(TreeListNode node, Rectangle cell)
        {
            return new Rectangle(NodeLeft(node, cell), cell.Y + (cell.Height - BoxSize) / 2, BoxSize, BoxSize);
        }

        private int ImageIndex(TreeListNode node)
        {
            if (SelectImageList == null || string.IsNullOrEmpty(ImageIndexFieldName))
            {
                return -1;
            }
            var value = Fields.Get(node.Record, ImageIndexFieldName);
            int index = value == null ? -1 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
            return index < SelectImageList.Images.Count ? index : -1;
        }

        private int TextLeft(TreeListNode node, Rectangle cell)
        {
            int x = NodeLeft(node, cell) + (OptionsView.ShowCheckBoxes ? BoxSize + 4 : 0);
            return x + (ImageIndex(node) >= 0 ? SelectImageList.ImageSize.Width + 3 : 0);
        }

        internal override void PaintHeader(Graphics g, Rectangle bounds)
        {
            foreach (var cell in CellBounds(bounds))
            {
                DrawHeaderCell(g, cell.Key.Caption, cell.Value);
            }
        }

        internal override void PaintRow(Graphics g, int index, Rectangle bounds)
        {
            var node = shown[index];
            bool isFocused = node == focusedNode;
            var focusedBack = Appearance.FocusedRow.Options.UseBackColor ? Appearance.FocusedRow.BackColor : SystemColors.Highlight;
            if (isFocused)
            {
                using (var brush = new SolidBrush(focusedBack))
                {
                    g.FillRectangle(brush, bounds);
                }
            }
            var cells = CellBounds(bounds);
            for (int i = 0; i < cells.Count; i++)
            {
                var column = cells[i].Key;
                var cell = cells[i].Value;
                int textLeft = cell.X;
                if (i == 0)
                {
                    PaintNodeParts(g, node, cell);
                    textLeft = TextLeft(node, cell);
                }
                bool lightBack = !isFocused || Appearance.FocusedRow.Options.UseBackColor;
                var appearance = new AppearanceObject
                {
                    ForeColor = lightBack ? ForeColor : SystemColors.HighlightText,
                    Font = Font
                };
                var value = Fields.Get(node.Record, column.FieldName);
                var args = new CustomDrawNodeCellEventArgs(node, column, g, cell, Convert.ToString(value, CultureInfo.CurrentCulture), appearance);
                if (CustomDrawNodeCell != null)
                {
                    CustomDrawNodeCell(this, args);
                }
                if (!appearance.BackColor.IsEmpty)
                {
                    using (var brush = new SolidBrush(appearance.BackColor))
                    {
                        g.FillRectangle(brush, Rectangle.FromLTRB(textLeft, cell.Top, cell.Right, cell.Bottom));
                    }
                }
                DrawText(g, args.CellText, appearance.Font ?? Font, appearance.ForeColor, Rectangle.FromLTRB(textLeft, cell.Top, cell.Right, cell.Bottom));
            }
        }

        private void PaintNodeParts(Graphics g, TreeListNode node, Rectangle cell)
        {
            int left = NodeLeft(node, cell);
            if (node.Nodes.Count > 0 && (OptionsView.ShowRoot || node.Level > 0))
            {
                var button = new Rectangle(left - Indent + 4, cell.Y + (cell.Height - 9) / 2, 9, 9);
                g.FillRectangle(Brushes.White, button);
                g.DrawRectangle(Pens.Gray, button);
                int cy = button.Y + 4;
                g.DrawLine(Pens.Black, button.X + 2, cy, button.Right - 2, cy);
                if (!node.Expanded)
                {
                    g.DrawLine(Pens.Black, button.X + 4, button.Y + 2, button.X + 4, button.Bottom - 2);
                }
            }
            if (OptionsView.ShowCheckBoxes)
            {
                var box = CheckBoxBounds(node, cell);
                var args = new CustomDrawNodeCheckBoxEventArgs(node, g, box);
                if (CustomDrawNodeCheckBox != null)
                {
                    CustomDrawNodeCheckBox(this, args);
                }
                if (!args.Handled)
                {
                    DrawCheck(g, box, node.CheckState);
                }
                left += BoxSize + 4;
            }
            int image = ImageIndex(node);
            if (image >= 0)
            {
                g.DrawImage(SelectImageList.Images[image], left, cell.Y + (cell.Height - SelectImageList.ImageSize.Height) / 2);
            }
        }

        /// <summary>
        /// A click on the expand button toggles the node, a click on the check box checks it
        /// through BeforeCheckNode and AfterCheckNode, any click focuses the node.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int index = RowAt(e.Location);
            if (index < 0)
            {
                return;
            }
            var node = shown[index];
            var cell = CellBounds(RowBounds(index))[0].Value;
            int left = NodeLeft(node, cell);
            if (e.Button == MouseButtons.Left && node.Nodes.Count > 0 && e.X >= left - Indent && e.X < left)
            {
                node.Expanded = !node.Expanded;
                return;
            }
            SetFocusedNode(node);
            if (e.Button == MouseButtons.Left && OptionsView.ShowCheckBoxes && CheckBoxBounds(node, cell).Contains(e.Location))
            {
                var prev = node.CheckState;
                var args = new CheckNodeEventArgs(node, prev, prev == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked);
                if (BeforeCheckNode != null)
                {
                    BeforeCheckNode(this, args);
                }
                if (args.CanCheck)
                {
                    node.CheckState = args.State;
                    if (AfterCheckNode != null)
                    {
                        AfterCheckNode(this, new NodeEventArgs(node));
                    }
                }
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (focusedNode != null && focusedNode.Nodes.Count > 0)
            {
                focusedNode.Expanded = !focusedNode.Expanded;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            int index = shown.IndexOf(focusedNode);
            if (e.Handled || shown.Count == 0)
            {
                return;
            }
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                SetFocusedNode(shown[Math.Max(0, Math.Min(shown.Count - 1, index + (e.KeyCode == Keys.Up ? -1 : 1)))]);
            }
            else if ((e.KeyCode == Keys.Left || e.KeyCode == Keys.Right) && focusedNode != null)
            {
                focusedNode.Expanded = e.KeyCode == Keys.Right;
            }
            else if (e.KeyCode == Keys.F2)
            {
                ShowEditor();
            }
        }

        #endregion
    }
}
