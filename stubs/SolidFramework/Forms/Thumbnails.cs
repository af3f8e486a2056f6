// Stand-in for the SolidFramework PDF SDK: the page thumbnails control (a ListView of page pictures drawn by the stand-in renderer).
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SolidFramework.Model.Pdf.Pages;

namespace SolidFramework.Forms
{
    public class ClipboardEventArgs : EventArgs
    {
        public int Count { get; internal set; }
    }

    public class Thumbnails : ListView
    {
        private PagesModel model;
        private int thumbnailSize = 150;
        private bool syncing;

        public event EventHandler<ToolStripItemClickedEventArgs> ContextMenuItemClicked;
        public event EventHandler<ClipboardEventArgs> ClipboardChanged;

        public Thumbnails()
        {
            View = View.LargeIcon;
            HideSelection = false;
            MultiSelect = true;
            LargeImageList = new ImageList { ColorDepth = ColorDepth.Depth24Bit, ImageSize = new Size(thumbnailSize, thumbnailSize) };
            var menu = new ContextMenuStrip { Name = "ThumbnailsContextMenu" };
            ToolStripMenuItem Item(string name, string text, Action action)
            {
                var item = new ToolStripMenuItem(text) { Name = name };
                item.Click += (s, e) => { if (model != null) action(); };
                menu.Items.Add(item);
                return item;
            }
            Item("toolStripMenuItemCopy", "Copy", Copy);
            Item("toolStripMenuItemCut", "Cut", Cut);
            Item("toolStripMenuItemPaste", "Paste", Paste);
            RemoveMenuItem = Item("toolStripMenuItemRemove", "Delete", () => { if (CanCut()) model.GetOperation(ModelOperation.Delete).Execute(); });
            SelectAllMenuItem = Item("toolStripMenuItemSelectAll", "Select All", SelectAll);
            RotateLeftMenuItem = Item("toolStripMenuItemRotateLeft", "Rotate Left", () => { if (CanCut()) model.GetOperation(ModelOperation.Rotate).Execute(270); });
            RotateRightMenuItem = Item("toolStripMenuItemRotateRight", "Rotate Right", () => { if (CanCut()) model.GetOperation(ModelOperation.Rotate).Execute(90); });
            menu.Items.Add(new ToolStripSeparator());
            Item("toolStripMenuItemLargeIcon", "Large Icons", () => ThumbnailSize = 256);
            Item("toolStripMenuItemMediumIcon", "Medium Icons", () => ThumbnailSize = 150);
            Item("toolStripMenuItemSmallIcon", "Small Icons", () => ThumbnailSize = 100);
            menu.ItemClicked += (s, e) => ContextMenuItemClicked?.Invoke(this, e);
            menu.Opening += (s, e) =>
            {
                bool editable = model != null && !ReadOnly && !model.ReadOnly, selected = SelectedIndices.Count > 0;
                menu.Items["toolStripMenuItemCopy"].Enabled = CanCopy();
                menu.Items["toolStripMenuItemCut"].Enabled = CanCut();
                menu.Items["toolStripMenuItemPaste"].Enabled = CanPaste();
                RemoveMenuItem.Enabled = RotateLeftMenuItem.Enabled = RotateRightMenuItem.Enabled = editable && selected;
            };
            menu.Closed += (s, e) => { foreach (ToolStripItem item in menu.Items) item.Enabled = true; };
            ContextMenuStrip = menu;
            AllowDrop = true;
        }

        public ToolStripMenuItem RemoveMenuItem { get; private set; }
        public ToolStripMenuItem SelectAllMenuItem { get; private set; }
        public ToolStripMenuItem RotateLeftMenuItem { get; private set; }
        public ToolStripMenuItem RotateRightMenuItem { get; private set; }
        public bool ReadOnly { get; set; }

        public PagesModel Model
        {
            get { return model; }
            set
            {
                if (model != null)
                    model.PagesChanged -= Model_PagesChanged;
                model = value;
                if (model != null)
                    model.PagesChanged += Model_PagesChanged;
                Rebuild();
            }
        }

        public int ThumbnailSize
        {
            get { return thumbnailSize; }
            set
            {
                thumbnailSize = Math.Max(16, Math.Min(256, value));
                LargeImageList.ImageSize = new Size(thumbnailSize, thumbnailSize);
                Rebuild();
            }
        }

        private void Model_PagesChanged(object sender, PagesChangedEventArgs e)
        {
            if (InvokeRequired)
                BeginInvoke(new Action(Rebuild));
            else
                Rebuild();
        }

        // One item per page, its picture fitted into the thumbnail square; the model's selection is kept.
        private void Rebuild()
        {
            syncing = true;
            BeginUpdate();
            Items.Clear();
            foreach (Image image in LargeImageList.Images)
                image.Dispose();
            LargeImageList.Images.Clear();
            if (model != null)
            {
                for (int i = 0; i < model.PageCount; i++)
                {
                    IPageHolder page = model.GetPageHolder(i);
                    float dpi = 72f * thumbnailSize / Math.Max(1, Math.Max(page.Width, page.Height));
                    var square = new Bitmap(thumbnailSize, thumbnailSize);
                    using (Bitmap picture = model.RenderPage(i, dpi))
                    using (Graphics g = Graphics.FromImage(square))
                    {
                        g.Clear(BackColor);
                        g.DrawImage(picture, (thumbnailSize - picture.Width) / 2, (thumbnailSize - picture.Height) / 2, picture.Width, picture.Height);
                        g.DrawRectangle(Pens.Gray, (thumbnailSize - picture.Width) / 2, (thumbnailSize - picture.Height) / 2, picture.Width - 1, picture.Height - 1);
                    }
                    LargeImageList.Images.Add(square);
                    var item = Items.Add((i + 1).ToString(), i);
                    item.Selected = model.Selection.Contains(i);
                }
            }
            EndUpdate();
            syncing = false;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (model != null && !syncing)
            {
                var selection = new PagesArray();
                selection.AddRange(SelectedIndices.Cast<int>().OrderBy(i => i));
                model.Selection = selection;
            }
            base.OnSelectedIndexChanged(e);
        }

        // Dragging thumbnails moves their pages before the page dropped on.
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (CanCut())
            {
                var moved = new PagesArray();
                moved.AddRange(model.Selection);
                DoDragDrop(moved, DragDropEffects.Move);
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            if (e.Data.GetDataPresent(typeof(PagesArray)))
                e.Effect = DragDropEffects.Move;
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            if (model == null || !(e.Data.GetData(typeof(PagesArray)) is PagesArray moved))
                return;
            Point point = PointToClient(new Point(e.X, e.Y));
            ListViewItem target = GetItemAt(point.X, point.Y);
            model.MovePages(moved, target == null ? model.PageCount : target.Index);
        }

        public new void SelectAll()
        {
            foreach (ListViewItem item in Items)
                item.Selected = true;
        }

        public void ClearSelections()
        {
            SelectedItems.Clear();
            model?.Selection.Clear();
        }

        public bool CanCopy()
        {
            return model != null && model.Selection.Count > 0;
        }

        public bool CanCut()
        {
            return CanCopy() && !ReadOnly && !model.ReadOnly;
        }

        public bool CanPaste()
        {
            return model != null && !ReadOnly && !model.ReadOnly && PagesModelBase.ClipboardCount > 0;
        }

        public void Copy()
        {
            if (!CanCopy())
                return;
            model.ToClipboard("Copy");
            RaiseClipboardChanged();
        }

        public void Cut()
        {
            if (!CanCut())
                return;
            model.ToClipboard("Cut");
            model.GetOperation(ModelOperation.Delete).Execute();
            RaiseClipboardChanged();
        }

        public void Paste()
        {
            if (CanPaste())
                model.Paste();
        }

        public void ClearClipboard()
        {
            PagesModelBase.ClearClipboard();
            RaiseClipboardChanged();
        }

        private void RaiseClipboardChanged()
        {
            ClipboardChanged?.Invoke(this, new ClipboardEventArgs { Count = PagesModelBase.ClipboardCount });
        }
    }
}
