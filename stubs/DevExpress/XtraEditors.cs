// Stand-in for the DevExpress WinForms suite (DevExpress.XtraEditors and DevExpress.XtraTab),
// written from the project's callers on plain System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }

    public class XtraUserControl : UserControl
    {
    }

    public static class XtraMessageBox
    {
        /// <summary>
        /// Shows the plain Windows Forms message box with the same arguments, not the skinned
        /// dialog that DevExpress draws.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl()
        {
            BorderStyle = BorderStyle.FixedSingle;
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    public class SimpleButton : Button
    {
    }

    /// <summary>
    /// A button with an arrow part on its right; the arrow shows DropDownControl below the
    /// button, the rest of the button raises Click.
    /// </summary>
    public class DropDownButton : SimpleButton
    {
        private const int ArrowWidth = 16;
        private Point lastMouseDown = new Point(-1, -1);

        public DropDownButton()
        {
            Padding = new Padding(0, 0, ArrowWidth, 0);
        }

        public PopupMenu DropDownControl { get; set; }

        public void ShowDropDown()
        {
            if (DropDownControl != null)
            {
                DropDownControl.ShowPopup(PointToScreen(new Point(0, Height)));
            }
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            lastMouseDown = mevent.Location;
            base.OnMouseDown(mevent);
        }

        protected override void OnClick(EventArgs e)
        {
            bool onArrow = lastMouseDown.X >= Width - ArrowWidth;
            lastMouseDown = new Point(-1, -1);
            if (onArrow)
            {
                ShowDropDown();
                return;
            }
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            var g = pevent.Graphics;
            int x = Width - ArrowWidth;
            g.DrawLine(SystemPens.ControlDark, x, 4, x, Height - 5);
            int cx = x + ArrowWidth / 2;
            int cy = Height / 2;
            g.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText,
                new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) });
        }
    }

    public enum SplitCollapsePanel
    {
        None,
        Panel1,
        Panel2
    }

    /// <summary>
    /// Two panels with a splitter; Collapsed hides the CollapsePanel (Panel1 unless set).
    /// </summary>
    public class SplitContainerControl : SplitContainer
    {
        public SplitCollapsePanel CollapsePanel { get; set; } = SplitCollapsePanel.Panel1;

        public bool Collapsed
        {
            get { return Panel1Collapsed || Panel2Collapsed; }
            set
            {
                Panel1Collapsed = value && CollapsePanel == SplitCollapsePanel.Panel1;
                Panel2Collapsed = value && CollapsePanel == SplitCollapsePanel.Panel2;
            }
        }
    }

    /// <summary>
    /// A multi-line text editor; its text box is the one control in Controls.
    /// </summary>
    public class MemoEdit : Panel
    {
        private readonly TextBox textBox;

        public MemoEdit()
        {
            textBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
            Controls.Add(textBox);
        }

        public override string Text
        {
            get { return textBox == null ? string.Empty : textBox.Text; }
            set
            {
                if (textBox != null)
                {
                    textBox.Text = value;
                }
            }
        }

        /// <summary>Clears the edit value.</summary>
        public void Reset()
        {
            textBox.Clear();
        }
    }

    /// <summary>
    /// A drop-down list of Properties.Items; EditValue is the selected item, or the value set
    /// before the items were added.
    /// </summary>
    public class ComboBoxEdit : ComboBox
    {
        private object editValue;

        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox(this);
        }

        public RepositoryItemComboBox Properties { get; }

        public object EditValue
        {
            get { return SelectedIndex >= 0 ? SelectedItem : editValue; }
            set
            {
                editValue = value;
                SelectedIndex = value == null ? -1 : Items.IndexOf(value);
                if (SelectedIndex < 0 && DropDownStyle == ComboBoxStyle.DropDown)
                {
                    Text = Convert.ToString(value);
                }
            }
        }

        internal void ItemsAdded()
        {
            if (SelectedIndex < 0 && editValue != null && Items.IndexOf(editValue) >= 0)
            {
                SelectedIndex = Items.IndexOf(editValue);
            }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Combo,
        Ellipsis,
        Close,
        Search
    }

    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor,
        HideTextEditor
    }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; }
    }

    public class EditorButtonCollection : List<EditorButton>
    {
    }

    public class ComboBoxItemCollection
    {
        private readonly ComboBoxEdit owner;

        internal ComboBoxItemCollection(ComboBoxEdit owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return owner.Items.Count; }
        }

        public object this[int index]
        {
            get { return owner.Items[index]; }
        }

        /// <summary>Adds the item and returns its index.</summary>
        public int Add(object item)
        {
            int index = owner.Items.Add(item);
            owner.ItemsAdded();
            return index;
        }

        public void AddRange(object[] items)
        {
            owner.Items.AddRange(items);
            owner.ItemsAdded();
        }
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    /// <summary>
    /// The value typed into an in-place editor; Valid false keeps the editor open and shows
    /// ErrorText.
    /// </summary>
    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        public bool Valid { get; set; } = true;

        public string ErrorText { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemComboBox : ISupportInitialize
    {
        private readonly ComboBoxEdit owner;
        private TextEditStyles textEditStyle;

        internal RepositoryItemComboBox(ComboBoxEdit owner)
        {
            this.owner = owner;
            Items = new ComboBoxItemCollection(owner);
        }

        public ComboBoxItemCollection Items { get; }

        /// <summary>
        /// Buttons added here are only kept in this list and never drawn, whereas DevExpress shows
        /// each one as a button inside the editor.
        /// </summary>
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        /// <summary>False keeps the editor out of the tab order.</summary>
        public bool AllowFocused
        {
            // In this stub, false only clears TabStop, so a mouse click can still focus the box.
            // DevExpress keeps an editor with AllowFocused false from taking focus at all.
            get { return owner.TabStop; }
            set { owner.TabStop = value; }
        }

        /// <summary>Any style other than Standard lets the user only pick from the list.</summary>
        public TextEditStyles TextEditStyle
        {
            get { return textEditStyle; }
            set
            {
                textEditStyle = value;
                // HideTextEditor gives the same list-only box here as DisableTextEditor, whereas
                // DevExpress hides the text area itself for HideTextEditor.
                owner.DropDownStyle = value == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                owner.ItemsAdded();
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl
    {
    }

    public class XtraTabPage : TabPage
    {
    }
}
