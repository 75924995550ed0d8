// Stand-in for the DevExpress WinForms suite (DevExpress.XtraBars), written from the project's
// callers on plain System.Windows.Forms: bar items are shown as context menus.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    public class BarManager : Component
    {
        public BarManager()
        {
        }

        public BarManager(IContainer container)
        {
            container.Add(this);
        }
    }

    public class BarDockControl : Control
    {
    }

    /// <summary>
    /// One menu entry; a link with BeginGroup gets a separator before it.
    /// </summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
            : this(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; }

        public bool BeginGroup { get; }
    }

    public class LinksInfo : List<LinkPersistInfo>
    {
        internal void AddTo(ToolStripItemCollection target)
        {
            foreach (var link in this)
            {
                if (link.BeginGroup && target.Count > 0)
                {
                    target.Add(new ToolStripSeparator());
                }
                target.Add(link.Item.CreateMenuItem());
            }
        }
    }

    public abstract class BarItem : Component
    {
        public string Caption { get; set; } = string.Empty;

        public Image Glyph { get; set; }

        public bool Enabled { get; set; } = true;

        public object Tag { get; set; }

        public event ItemClickEventHandler ItemClick;

        internal virtual ToolStripMenuItem CreateMenuItem()
        {
            var menuItem = new ToolStripMenuItem(Caption, Glyph) { Enabled = Enabled, Tag = this };
            menuItem.Click += (s, e) => OnClick(menuItem);
            return menuItem;
        }

        internal virtual void OnClick(ToolStripMenuItem menuItem)
        {
            var handler = ItemClick;
            if (handler != null)
            {
                handler(this, new ItemClickEventArgs(this));
            }
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    /// <summary>
    /// A menu entry with a check mark that a click toggles before ItemClick is raised.
    /// </summary>
    public class BarCheckItem : BarItem
    {
        public BarCheckItem(BarManager manager, bool check)
        {
            Checked = check;
        }

        public bool Checked { get; set; }

        /// <summary>False keeps the menu open after a click.</summary>
        public bool CloseSubMenuOnClick { get; set; } = true;

        internal override ToolStripMenuItem CreateMenuItem()
        {
            var menuItem = base.CreateMenuItem();
            menuItem.Checked = Checked;
            return menuItem;
        }

        internal override void OnClick(ToolStripMenuItem menuItem)
        {
            Checked = !Checked;
            menuItem.Checked = Checked;
            base.OnClick(menuItem);
        }
    }

    public class BarSubItem : BarItem
    {
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();

        internal override ToolStripMenuItem CreateMenuItem()
        {
            var menuItem = base.CreateMenuItem();
            LinksPersistInfo.AddTo(menuItem.DropDownItems);
            PopupMenu.KeepOpenForCheckItems(menuItem.DropDown);
            return menuItem;
        }

        internal override void OnClick(ToolStripMenuItem menuItem)
        {
        }
    }

    /// <summary>
    /// A context menu built from its links each time it is shown, so captions, glyphs and
    /// Enabled are read at that moment.
    /// </summary>
    public class PopupMenu : Component
    {
        private ContextMenuStrip menu;

        public BarManager Manager { get; set; }

        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();

        public void AddItem(BarItem item)
        {
            LinksPersistInfo.Add(new LinkPersistInfo(item));
        }

        /// <summary>Shows the menu at a point in screen coordinates.</summary>
        public void ShowPopup(Point point)
        {
            if (menu != null)
            {
                menu.Dispose();
            }
            menu = new ContextMenuStrip();
            LinksPersistInfo.AddTo(menu.Items);
            KeepOpenForCheckItems(menu);
            menu.Show(point);
        }

        /// <summary>
        /// Mono closes the menu before it raises ItemClicked and raises no click for a cancelled
        /// close, so after a click on such an item the menu is shown again where it was.
        /// </summary>
        internal static void KeepOpenForCheckItems(ToolStripDropDown dropDown)
        {
            bool keepOpen = false;
            dropDown.Closing += (s, e) =>
            {
                var clicked = dropDown.GetItemAt(dropDown.PointToClient(Control.MousePosition));
                var item = clicked == null ? null : clicked.Tag as BarCheckItem;
                keepOpen = item != null && !item.CloseSubMenuOnClick && e.CloseReason == ToolStripDropDownCloseReason.ItemClicked;
            };
            dropDown.Closed += (s, e) =>
            {
                if (keepOpen)
                {
                    var location = dropDown.Location;
                    dropDown.BeginInvoke(new Action(() => dropDown.Show(location)));
                }
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && menu != null)
            {
                menu.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
