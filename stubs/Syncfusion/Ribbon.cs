// Stand-in for Syncfusion's Windows Forms tools: the ribbon (header with the Office menu button, quick access bar
// and tab headers; one panel of groups per tab), its tab items, quick access items and Office menu.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public delegate void DropDownEventHandler(object sender, DropDownEventArgs e);

    public class DropDownEventArgs : EventArgs
    {
        public DropDownEventArgs(ToolStripDropDown dropDown)
        {
            DropDown = dropDown;
        }

        public ToolStripDropDown DropDown { get; }
    }

    public class RibbonControlAdv : Control, ISupportInitialize
    {
        public delegate void OnRightClick(object sender, DropDownEventArgs e);

        private readonly ToolStrip header = new ToolStrip();
        private readonly ToolStripButton menuButton = new ToolStripButton();
        private readonly ToolStripDropDownButton customizeButton = new ToolStripDropDownButton();
        private readonly ToolStripButton helpButton = new ToolStripButton();
        private readonly Panel body = new Panel();
        private readonly Dictionary<Component, bool> inQuickMenu = new Dictionary<Component, bool>();
        /// <summary>
        /// The stub has no quick access customize dialog, unlike Syncfusion's ribbon; here a false
        /// entry keeps "Add to Quick Access Toolbar" off an item's context menu, and an item with
        /// no entry may still be added.
        /// </summary>
        private readonly Dictionary<Component, bool> inQuickDialog = new Dictionary<Component, bool>();
        private ToolStripTabItem selectedTab;
        private bool collapsed;

        public RibbonControlAdv()
        {
            Header = new RibbonHeader(this);
            Dock = DockStyle.Top;
            header.GripStyle = ToolStripGripStyle.Hidden;
            header.CanOverflow = false;
            header.Items.AddRange(new ToolStripItem[] { menuButton, customizeButton, new ToolStripSeparator(), helpButton });
            menuButton.Text = "File";
            customizeButton.DisplayStyle = ToolStripItemDisplayStyle.None;
            customizeButton.AutoToolTip = false;
            customizeButton.DropDownOpening += (s, e) => FillCustomizeDropDown();
            customizeButton.DropDownItems.Add(new ToolStripSeparator()); // filled when it opens
            helpButton.Alignment = ToolStripItemAlignment.Right;
            helpButton.Visible = false;
            body.Dock = DockStyle.Fill;
            Controls.Add(body);
            Controls.Add(header);
            menuButton.Click += (s, e) => OfficeMenu.Show(header, new Point(menuButton.Bounds.Left, menuButton.Bounds.Bottom));
            header.ItemClicked += (s, e) =>
            {
                if (e.ClickedItem is ToolStripTabItem tab)
                {
                    SelectedTab = tab;
                }
            };
            header.MouseUp += (s, e) =>
            {
                if (e.Button == MouseButtons.Right)
                {
                    ShowItemMenu(header, header.GetItemAt(e.Location), e.Location);
                }
            };
        }

        public event OnRightClick BeforeContextMenuOpen;
        public event DropDownEventHandler BeforeCustomizeDropDownPopup;

        public RibbonHeader Header { get; }
        public OfficeMenu OfficeMenu { get; } = new OfficeMenu();
        public RibbonSystemText SystemText { get; } = new RibbonSystemText();

        public bool AllowCollapse { get; set; } = true;
        /// <summary>
        /// These appearance settings are only stored; nothing in this stub reads them, whereas
        /// Syncfusion's ribbon uses them when it draws itself.
        /// </summary>
        public Font CaptionFont { get; set; }
        public Font MenuButtonFont { get; set; }
        public Color MenuColor { get; set; }
        public Color TitleColor { get; set; }
        public ToolStripEx.ColorScheme OfficeColorScheme { get; set; }
        public PictureBoxSizeMode QuickPanelImageLayout { get; set; }
        public RibbonHeaderImage RibbonHeaderImage { get; set; }
        public bool ShowMinimizeButton { get; set; }
        public bool ShowRibbonDisplayOptionButton { get; set; }

        public Image MenuButtonImage
        {
            get { return menuButton.Image; }
            set { menuButton.Image = value; }
        }

        public string MenuButtonText
        {
            get { return menuButton.Text; }
            set { menuButton.Text = string.IsNullOrEmpty(value) && menuButton.Image == null ? "File" : value; }
        }

        public ToolStripTabItem SelectedTab
        {
            get { return selectedTab; }
            set
            {
                selectedTab = value;
                foreach (ToolStripItem item in header.Items)
                {
                    if (item is ToolStripTabItem tab)
                    {
                        tab.Checked = tab == value;
                        tab.Panel.Visible = tab == value;
                    }
                }
            }
        }

        protected override Size DefaultSize => new Size(600, 25 + ToolStripEx.GroupHeight + 4);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                OfficeMenu.Dispose();
            }
            base.Dispose(disposing);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void SetUseInCustomQuickAccessDialog(Component item, bool value) => inQuickDialog[item] = value;

        public void SetUseInQuickAccessMenu(ToolStripItem item, bool value) => inQuickMenu[item] = value;

        public void SetDescription(ToolStripItem item, string description)
        {
            if (string.IsNullOrEmpty(item.ToolTipText))
            {
                item.ToolTipText = description;
            }
        }

        // The quick access bar is rebuilt by the program at each start; nothing else needs keeping.
        public void SaveState()
        {
        }

        internal static RibbonControlAdv Of(Control control)
        {
            while (control != null && !(control is RibbonControlAdv))
            {
                control = control.Parent;
            }
            return (RibbonControlAdv)control;
        }

        internal void AddTab(ToolStripTabItem tab)
        {
            header.Items.Add(tab);
            tab.Panel.Visible = selectedTab == null;
            body.Controls.Add(tab.Panel);
            if (selectedTab == null)
            {
                SelectedTab = tab;
            }
        }

        internal void AddQuick(ToolStripItem item)
        {
            header.Items.Insert(1 + Header.QuickItems.Count, item);
            Header.QuickItems.Add(item);
        }

        internal void ShowHelpButton(bool show, Image image, Action click)
        {
            helpButton.Visible = show;
            helpButton.Image = image;
            helpButton.Text = image == null ? "?" : "";
            helpButton.Click += (s, e) => click();
        }

        private ToolStripItem QuickItemOf(ToolStripItem source)
        {
            return Header.QuickItems.Find(q => q == source || (q as QuickButtonReflectable)?.Source == source || (q as QuickSplitButtonReflectable)?.Source == source);
        }

        private void ToggleQuick(ToolStripItem source)
        {
            ToolStripItem quick = QuickItemOf(source);
            if (quick != null)
            {
                Header.QuickItems.Remove(quick);
                header.Items.Remove(quick);
            }
            else if (source is ToolStripSplitButton split)
            {
                AddQuick(new QuickSplitButtonReflectable(split));
            }
            else if (source is ToolStripButton button)
            {
                AddQuick(new QuickButtonReflectable(button));
            }
        }

        private ToolStripMenuItem MinimizeItem()
        {
            return new ToolStripMenuItem("Mi&nimize the Ribbon", null, (s, e) =>
            {
                collapsed = !collapsed;
                body.Visible = !collapsed;
                Height = header.Height + (collapsed ? 0 : ToolStripEx.GroupHeight + 4);
            }) { Checked = collapsed };
        }

        private void FillCustomizeDropDown()
        {
            ToolStripItemCollection items = customizeButton.DropDownItems;
            items.Clear();
            items.Add(new ToolStripLabel(LocalizationProvider.Say("QuickAccessCustomizeMenu", "Customize Quick Access Toolbar")) { Font = new Font(Font, FontStyle.Bold) });
            foreach (KeyValuePair<Component, bool> entry in inQuickMenu)
            {
                if (entry.Value && entry.Key is ToolStripItem source)
                {
                    items.Add(new ToolStripMenuItem(source.Text, source.Image, (s, e) => ToggleQuick(source)) { Checked = QuickItemOf(source) != null });
                }
            }
            if (AllowCollapse)
            {
                items.Add(MinimizeItem());
            }
            BeforeCustomizeDropDownPopup?.Invoke(this, new DropDownEventArgs(customizeButton.DropDown));
        }

        // Right click on an item of the header or of a group: add it to or remove it from the quick access bar.
        internal void ShowItemMenu(ToolStrip strip, ToolStripItem item, Point location)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            if (item != null && Header.QuickItems.Contains(item))
            {
                menu.Items.Add(LocalizationProvider.Say("QuickAccessRemoveItem", "Remove from Quick Access Toolbar"), null, (s, e) =>
                {
                    Header.QuickItems.Remove(item);
                    header.Items.Remove(item);
                });
            }
            else if ((item is ToolStripButton || item is ToolStripSplitButton) && !(item is ToolStripTabItem) && QuickItemOf(item) == null &&
                (!inQuickDialog.TryGetValue(item, out bool allowed) || allowed))
            {
                menu.Items.Add(LocalizationProvider.Say("QuickAccessAddItem", "Add to Quick Access Toolbar"), null, (s, e) => ToggleQuick(item));
            }
            if (AllowCollapse)
            {
                menu.Items.Add(MinimizeItem());
            }
            BeforeContextMenuOpen?.Invoke(this, new DropDownEventArgs(menu));
            if (menu.Items.Count > 0)
            {
                menu.Show(strip, location);
            }
        }
    }

    public class RibbonHeader
    {
        private readonly RibbonControlAdv ribbon;

        internal RibbonHeader(RibbonControlAdv ribbon)
        {
            this.ribbon = ribbon;
        }

        public List<ToolStripItem> QuickItems { get; } = new List<ToolStripItem>();

        public void AddMainItem(ToolStripTabItem tab) => ribbon.AddTab(tab);

        public void AddQuickItem(ToolStripItem item) => ribbon.AddQuick(item);
    }

    public class RibbonSystemText
    {
        public string QuickAccessDialogDropDownName { get; set; }
        public string RenameDisplayLabelText { get; set; }
    }

    // The panel of one tab: its groups side by side.
    public class RibbonPanel : FlowLayoutPanel
    {
        public RibbonPanel()
        {
            Dock = DockStyle.Fill;
            WrapContents = false;
            Padding = new Padding(2);
        }

        public int ScrollPosition { get; set; }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            e.Control.Dock = DockStyle.None;
            base.OnControlAdded(e);
        }
    }

    // A tab header; clicking it shows its panel.
    public class ToolStripTabItem : ToolStripButton
    {
        public RibbonPanel Panel { get; } = new RibbonPanel();
        public int Position { get; set; }
    }

    // Quick access copies of a button: same image and state, a click clicks the original.
    public class QuickButtonReflectable : ToolStripButton
    {
        public QuickButtonReflectable(ToolStripButton source)
        {
            Source = source;
            Reflect(this, source);
        }

        internal ToolStripItem Source { get; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ((ToolStripButton)Source).PerformClick();
        }

        internal static void Reflect(ToolStripItem quick, ToolStripItem source)
        {
            EventHandler copy = (s, e) =>
            {
                quick.Image = source.Image;
                quick.DisplayStyle = source.Image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.Image;
                quick.Text = source.Text;
                quick.ToolTipText = source.ToolTipText;
                quick.Enabled = source.Enabled;
            };
            quick.AutoToolTip = false;
            copy(null, null);
            source.EnabledChanged += copy;
            source.TextChanged += copy;
        }
    }

    public class QuickSplitButtonReflectable : ToolStripSplitButton
    {
        public QuickSplitButtonReflectable(ToolStripSplitButton source)
        {
            Source = source;
            QuickButtonReflectable.Reflect(this, source);
        }

        internal ToolStripSplitButton Source { get; }

        protected override void OnButtonClick(EventArgs e)
        {
            base.OnButtonClick(e);
            Source.PerformClick();
            Source.PerformButtonClick();
        }

        // The original fills and owns the drop-down; it is shown under this copy.
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Enabled && DropDownButtonBounds.Contains(e.Location) && Owner != null)
            {
                Source.ShowDropDown();
                Source.DropDown.Show(Owner, new Point(Bounds.Left, Bounds.Bottom));
                return;
            }
            base.OnMouseDown(e);
        }
    }

    // The Office menu: the main commands on the left, the auxiliary list (recent files) on the right.
    public class OfficeMenu : ToolStripDropDown
    {
        private readonly Panel body = new Panel();
        private readonly ToolStripControlHost host;

        public OfficeMenu()
        {
            foreach (ToolStrip strip in new[] { MainPanel, AuxPanel, SystemPanel })
            {
                strip.GripStyle = ToolStripGripStyle.Hidden;
                strip.CanOverflow = false;
                strip.ItemAdded += (s, e) => e.Item.TextAlign = ContentAlignment.MiddleLeft;
                strip.ItemClicked += (s, e) =>
                {
                    if (!(e.ClickedItem is ToolStripLabel) && !(e.ClickedItem is ToolStripSeparator))
                    {
                        Close(ToolStripDropDownCloseReason.ItemClicked);
                    }
                };
            }
            MainPanel.LayoutStyle = AuxPanel.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            MainPanel.Dock = DockStyle.Left;
            MainPanel.AutoSize = false;
            AuxPanel.Dock = DockStyle.Fill;
            SystemPanel.Dock = DockStyle.Bottom;
            body.Controls.Add(AuxPanel);
            body.Controls.Add(MainPanel);
            body.Controls.Add(SystemPanel);
            host = new ToolStripControlHost(body) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
            Items.Add(host);
            Padding = Padding.Empty;
        }

        public ToolStrip MainPanel { get; } = new ToolStrip();
        public ToolStrip AuxPanel { get; } = new ToolStrip();
        public ToolStrip SystemPanel { get; } = new ToolStrip();

        public ToolStripItemCollection MainItems => MainPanel.Items;
        public ToolStripItemCollection AuxItems => AuxPanel.Items;

        protected override void OnOpening(CancelEventArgs e)
        {
            base.OnOpening(e);
            Size main = MainPanel.GetPreferredSize(Size.Empty), aux = AuxPanel.GetPreferredSize(Size.Empty);
            bool hasAux = AuxItems.Count > 0, hasSystem = SystemPanel.Items.Count > 0;
            SystemPanel.Visible = hasSystem;
            AuxPanel.Visible = hasAux;
            MainPanel.Width = Math.Max(main.Width + 10, MainPanel.MinimumSize.Width);
            body.Size = new Size(MainPanel.Width + (hasAux ? Math.Max(aux.Width, 200) : 0),
                Math.Max(main.Height, hasAux ? aux.Height : 0) + (hasSystem ? SystemPanel.Height : 0));
            host.Size = body.Size;
            body.Location = Point.Empty;
        }
    }
}
