// Stand-in for the SolidFramework PDF SDK: the PDF viewer control (file list, thumbnails, page view with zoom,
// search and area selection, properties, printing to the printer stand-in).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SolidFramework.Model.Pdf.Pages;
using SolidFramework.Model.Pdf.Pages.Plumbing;
using SolidFramework.Pdf;

namespace SolidFramework.Forms
{
    public class FileListData
    {
        public string Path { get; set; }
        public string Password { get; set; }
        public bool BadItem { get; set; }
    }

    public class PostSaveProcessingEventArgs : EventArgs
    {
        public PagesModel Model { get; internal set; }
        public bool WasUntitled { get; internal set; }
    }

    // Asks the program for its PDF creation options before files that are not PDFs become pages.
    public class CreatorOptionsRequestArgs : EventArgs
    {
        public IList<string> Paths { get; internal set; }
        public bool Cancel { get; set; }
    }

    public class MarqueEventArgs : EventArgs
    {
        public PageSelection Selection { get; internal set; }
    }

    public class MRUListUpdateArgs : EventArgs
    {
        public string Path { get; internal set; }
        public bool Remove { get; internal set; }
    }

    public class PdfViewer : UserControl
    {
        private static readonly int[] zooms = { 10, 25, 33, 50, 66, 75, 100, 125, 150, 200, 400 };
        private readonly SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Size = new Size(1000, 700), SplitterDistance = 220, FixedPanel = FixedPanel.Panel1 };
        private readonly SplitContainer leftSplit = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, Size = new Size(220, 700), SplitterDistance = 120 };
        private readonly Panel pageArea = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.Gray };
        private readonly PictureBox pageBox = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize, Location = new Point(8, 8) };
        private readonly ToolStrip toolBar = new ToolStrip { Name = "PdfViewerToolBar" };
        private readonly ToolStrip searchBar = new ToolStrip { Name = "SearchToolBar", Visible = false };
        private readonly ToolStripTextBox searchText = new ToolStripTextBox { Name = "SearchTextBox" };
        private readonly ToolStripLabel searchStatus = new ToolStripLabel();
        private readonly ToolStripLabel pageLabel = new ToolStripLabel();
        private PagesModel model;
        private int currentPage, currentFile = -1;
        private float zoom = 1f;
        private Point? dragStart;
        private Rectangle marquee;

        public event EventHandler<ModelChangedEventArgs> Changed;
        public event EventHandler<PagesChangedEventArgs> PagesChanged;
        public event EventHandler<MarqueEventArgs> MarqueeSelected;
        public event EventHandler<CreatorOptionsRequestArgs> CreatorOptionsRequest;
        public event EventHandler<PostSaveProcessingEventArgs> PostSaveProcessing;
        public event EventHandler<MRUListUpdateArgs> MRUListUpdate;
        public event EventHandler<EventArgs> OpenClicked;

        public PdfViewer()
        {
            FileList = new ListView { Name = "FileList", Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            FileList.Columns.Add("File", 140);
            FileList.Columns.Add("Status", 70);
            FileList.SelectedIndexChanged += (s, e) =>
            {
                if (FileList.SelectedIndices.Count == 1 && FileList.SelectedIndices[0] != currentFile)
                    BeginInvoke(new Action(() => { if (FileList.SelectedIndices.Count == 1) SetCurrentFile(FileList.SelectedIndices[0]); }));
            };
            FileListToolBar = new ToolStrip { Name = "FileListToolBar", Dock = DockStyle.Top };
            FileListToolBar.Items.Add(new ToolStripButton("Open", null, (s, e) => OpenClicked?.Invoke(this, EventArgs.Empty)) { Name = "ButtonOpen" });
            leftSplit.Panel1.Controls.Add(FileList);
            leftSplit.Panel1.Controls.Add(FileListToolBar);
            Thumbnails = new Thumbnails { Name = "Thumbnails", Dock = DockStyle.Fill };
            Thumbnails.SelectedIndexChanged += (s, e) =>
            {
                if (Thumbnails.SelectedIndices.Count > 0 && model != null && model.PageSelections.Count > 0)
                    ClearSelections();
                if (Thumbnails.SelectedIndices.Count > 0 && Thumbnails.SelectedIndices[0] != currentPage)
                    CurrentPage = Thumbnails.SelectedIndices[0];
            };
            leftSplit.Panel2.Controls.Add(Thumbnails);
            split.Panel1.Controls.Add(leftSplit);
            pageArea.Controls.Add(pageBox);
            split.Panel2.Controls.Add(pageArea);

            ToolStripButton Button(string name, string text, Action action)
            {
                var button = new ToolStripButton(text) { Name = name };
                button.Click += (s, e) => action();
                toolBar.Items.Add(button);
                return button;
            }
            FirstPageButton = Button("FirstPageButton", "|<", () => CurrentPage = 0);
            PreviousPageButton = Button("PreviousPageButton", "<", () => CurrentPage = currentPage - 1);
            toolBar.Items.Add(pageLabel);
            NextPageButton = Button("NextPageButton", ">", () => CurrentPage = currentPage + 1);
            LastPageButton = Button("LastPageButton", ">|", () => CurrentPage = PageCount - 1);
            toolBar.Items.Add(new ToolStripSeparator());
            ZoomOutButton = Button("ZoomOutButton", "-", () => SetZoom(zoom / 1.25f));
            ZoomScaleComboBox = new ToolStripComboBox { Name = "ZoomScaleComboBox", DropDownStyle = ComboBoxStyle.DropDownList };
            ZoomScaleComboBox.Items.AddRange(zooms.Select(z => (object)(z + "%")).ToArray());
            ZoomScaleComboBox.SelectedIndexChanged += (s, e) => { if (ZoomScaleComboBox.SelectedIndex >= 0) SetZoom(zooms[ZoomScaleComboBox.SelectedIndex] / 100f); };
            toolBar.Items.Add(ZoomScaleComboBox);
            ZoomInButton = Button("ZoomInButton", "+", () => SetZoom(zoom * 1.25f));
            FitPageButton = Button("FitPageButton", "Fit Page", () => Fit(false));
            FitWidthButton = Button("FitWidthButton", "Fit Width", () => Fit(true));
            Button("SearchButton", "Search", ShowSearchToolbar);

            searchBar.Items.Add(new ToolStripLabel("Find:"));
            searchBar.Items.Add(searchText);
            // The tool bar sizes the box as its text box asks: an empty one would be 1 pixel wide.
            searchText.TextBox.MinimumSize = new Size(200, 0);
            searchText.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Find(); };
            searchBar.Items.Add(new ToolStripButton("Find Next", null, (s, e) => Find()) { Name = "FindNextButton" });
            searchBar.Items.Add(searchStatus);

            PageViewContextMenu = new ContextMenuStrip { Name = "PageViewContextMenu" };
            PageViewContextMenu.Items.Add("Zoom In", null, (s, e) => SetZoom(zoom * 1.25f)).Name = "ZoomInMenuItem";
            PageViewContextMenu.Items.Add("Zoom Out", null, (s, e) => SetZoom(zoom / 1.25f)).Name = "ZoomOutMenuItem";
            pageBox.ContextMenuStrip = PageViewContextMenu;
            // As on Windows, the closed menu's shortcut keys do nothing, the page never having the focus (Mono would still run them).
            PageViewContextMenu.Closed += (s, e) => BeginInvoke(new Action(() =>
            {
                foreach (var item in PageViewContextMenu.Items.OfType<ToolStripMenuItem>().Where(i => i.ShortcutKeys != Keys.None))
                    item.Enabled = false;
            }));
            pageBox.MouseDown += PageBox_MouseDown;
            pageBox.MouseMove += (s, e) => { if (dragStart.HasValue) { marquee = Rect(dragStart.Value, e.Location); pageBox.Invalidate(); } };
            pageBox.MouseUp += PageBox_MouseUp;
            pageBox.Paint += (s, e) => { if (marquee.Width > 0) using (var pen = new Pen(Color.Blue) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash }) e.Graphics.DrawRectangle(pen, marquee); };

            Controls.Add(split);
            Controls.Add(searchBar);
            Controls.Add(toolBar);
            ZoomScaleComboBox.SelectedIndex = 6;
        }

        public ListView FileList { get; private set; }
        public ToolStrip FileListToolBar { get; private set; }
        public Thumbnails Thumbnails { get; private set; }
        public ContextMenuStrip PageViewContextMenu { get; private set; }
        public ContextMenuStrip ThumbnailsContextMenu { get { return Thumbnails.ContextMenuStrip; } }
        public ToolStripComboBox ZoomScaleComboBox { get; private set; }
        public ToolStripItem ZoomInButton { get; private set; }
        public ToolStripItem ZoomOutButton { get; private set; }
        public ToolStripItem FitPageButton { get; private set; }
        public ToolStripItem FitWidthButton { get; private set; }
        public ToolStripItem FirstPageButton { get; private set; }
        public ToolStripItem LastPageButton { get; private set; }
        public ToolStripItem PreviousPageButton { get; private set; }
        public ToolStripItem NextPageButton { get; private set; }

        public bool AlwaysShowFileList { get; set; }
        public bool DisableConformancePanel { get; set; }
        public bool VerifiedPdfA { get; set; }
        public bool Silent { get; set; }
        public Form OwnerForm { get; set; }
        public string PopupTitle { get; set; }
        public string Producer { get; set; }
        public PageLayout PageLayout { get; set; }
        public PageMagnification PageMagnification { get; set; }

        public bool PanelVisible
        {
            get { return !split.Panel1Collapsed; }
            set { split.Panel1Collapsed = !value; }
        }

        public bool ReadOnly
        {
            get { return Thumbnails.ReadOnly; }
            set { Thumbnails.ReadOnly = value; }
        }

        public PagesModel Model
        {
            get { return model; }
            set
            {
                if (model != null)
                {
                    model.Changed -= Model_Changed;
                    model.PagesChanged -= Model_PagesChanged;
                    model.CreatorOptionsRequest -= Model_CreatorOptionsRequest;
                }
                model = value;
                if (model != null)
                {
                    model.Changed += Model_Changed;
                    model.PagesChanged += Model_PagesChanged;
                    model.CreatorOptionsRequest += Model_CreatorOptionsRequest;
                    model.OwnerForm = OwnerForm ?? FindForm();
                    model.PopupTitle = PopupTitle;
                    Visible = true;
                }
                Thumbnails.Model = model;
                currentPage = 0;
                ShowPage();
            }
        }

        public int PageCount { get { return model == null ? 0 : model.PageCount; } }
        public bool Modified { get { return model != null && model.Modified; } }
        public bool CanUndo { get { return model != null && model.UndoStack.Count > 0; } }
        public bool CanRedo { get { return model != null && model.RedoStack.Count > 0; } }
        public string OriginalPath { get { return model == null ? null : model.OriginalPath; } }

        public string DocumentTitle
        {
            get { return model == null ? "" : " - " + (model.IsUntitled || model.OriginalPath == null ? "Untitled" : Path.GetFileName(model.OriginalPath)); }
        }

        public int CurrentPage
        {
            get { return currentPage; }
            set
            {
                currentPage = Math.Max(0, Math.Min(value, PageCount - 1));
                ShowPage();
            }
        }

        private void Model_Changed(object sender, ModelChangedEventArgs e)
        {
            Changed?.Invoke(this, e);
        }

        private void Model_PagesChanged(object sender, PagesChangedEventArgs e)
        {
            currentPage = Math.Max(0, Math.Min(currentPage, PageCount - 1));
            ShowPage();
            PagesChanged?.Invoke(this, e);
        }

        private void Model_CreatorOptionsRequest(object sender, CreatorOptionsRequestArgs e)
        {
            CreatorOptionsRequest?.Invoke(this, e);
        }

        // Draws the current page: a white page with its words (the stand-in renderer), at the zoom.
        private void ShowPage()
        {
            Image old = pageBox.Image;
            pageBox.Image = PageCount == 0 ? null : model.RenderPage(currentPage, 72f * zoom);
            old?.Dispose();
            marquee = Rectangle.Empty;
            pageLabel.Text = PageCount == 0 ? "" : (currentPage + 1) + " / " + PageCount;
        }

        private void SetZoom(float value)
        {
            zoom = Math.Max(0.05f, Math.Min(8f, value));
            ShowPage();
        }

        private void Fit(bool widthOnly)
        {
            if (PageCount == 0)
                return;
            IPageHolder page = model.GetPageHolder(currentPage);
            float byWidth = (pageArea.ClientSize.Width - 24) / page.Width, byHeight = (pageArea.ClientSize.Height - 24) / page.Height;
            SetZoom(widthOnly ? byWidth : Math.Min(byWidth, byHeight));
        }

        private static Rectangle Rect(Point a, Point b)
        {
            return new Rectangle(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(a.X - b.X), Math.Abs(a.Y - b.Y));
        }

        private void PageBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || PageCount == 0)
                return;
            dragStart = e.Location;
            marquee = Rectangle.Empty;
            model.PageSelections.Clear();
        }

        // A dragged rectangle becomes the model's area selection, in points of the page as shown (origin top left).
        private void PageBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (!dragStart.HasValue)
                return;
            marquee = Rect(dragStart.Value, e.Location);
            dragStart = null;
            if (marquee.Width < 3 || marquee.Height < 3)
            {
                marquee = Rectangle.Empty;
                pageBox.Invalidate();
                return;
            }
            var selection = new PageSelection(model.GetPageHolder(currentPage), new RectangleF(marquee.X / zoom, marquee.Y / zoom, marquee.Width / zoom, marquee.Height / zoom));
            Thumbnails.ClearSelections();
            model.PageSelections.Clear();
            model.PageSelections.Add(selection);
            pageBox.Invalidate();
            MarqueeSelected?.Invoke(this, new MarqueEventArgs { Selection = selection });
        }

        public void ClearSelections()
        {
            model?.PageSelections.Clear();
            marquee = Rectangle.Empty;
            pageBox.Invalidate();
        }

        public void ThumbnailsPanelShow(bool show)
        {
            PanelVisible = show;
        }

        public void ShowSearchToolbar()
        {
            searchBar.Visible = true;
            searchText.Focus();
        }

        // Finds the search text on the pages after the current one (wrapping round) and goes to that page.
        private void Find()
        {
            string text = searchText.Text.Trim();
            if (PageCount == 0 || text.Length == 0)
                return;
            for (int n = 1; n <= PageCount; n++)
            {
                int index = (currentPage + n) % PageCount;
                if (model.GetPageText(index).IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    CurrentPage = index;
                    searchStatus.Text = "Found on page " + (index + 1);
                    return;
                }
            }
            searchStatus.Text = "Not found";
        }

        private FileListData Data(int index)
        {
            return (FileListData)FileList.Items[index].Tag;
        }

        private int AddFile(string path, string password)
        {
            for (int i = 0; i < FileList.Items.Count; i++)
                if (string.Equals(Data(i).Path, path, StringComparison.OrdinalIgnoreCase))
                {
                    if (password != null)
                        Data(i).Password = password;
                    return i;
                }
            var item = new ListViewItem(new[] { Path.GetFileName(path), "" }) { Tag = new FileListData { Path = path, Password = password } };
            FileList.Items.Add(item);
            return item.Index;
        }

        // Marks a file-list row bad and, unless Silent, tells the user why the file cannot be used.
        private void MarkBad(int index, string status, Exception e)
        {
            Data(index).BadItem = true;
            FileList.Items[index].SubItems[1].Text = status;
            MRUListUpdate?.Invoke(this, new MRUListUpdateArgs { Path = Data(index).Path, Remove = true });
            if (!Silent)
                PagesModelBase.Warn(OwnerForm ?? FindForm(), PopupTitle, Data(index).Path, e);
        }

        // Adds the files to the file list (a damaged or non-PDF file is marked bad) and shows the first good one.
        public void OpenPDFFiles(IList<string> paths)
        {
            int first = -1;
            foreach (string path in paths)
            {
                int index = AddFile(path, null);
                try
                {
                    using (PageText.Open(path, Data(index).Password))
                    {
                    }
                }
                catch (PasswordRequiredException)
                {
                }
                catch (Exception e)
                {
                    MarkBad(index, "Bad file", e);
                    continue;
                }
                if (first < 0)
                    first = index;
            }
            if (first >= 0)
                SetCurrentFile(first);
        }

        public void OpenPDFFile(string path)
        {
            OpenPDFFile(path, null);
        }

        public void OpenPDFFile(string path, string password)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => OpenPDFFile(path, password)));
                return;
            }
            int index = AddFile(path, password);
            currentFile = -1;
            SetCurrentFile(index);
        }

        public void Reload(string password)
        {
            if (currentFile < 0)
                return;
            int index = currentFile;
            Data(index).Password = password;
            currentFile = -1;
            SetCurrentFile(index);
        }

        public int GetCurrentFile()
        {
            return Math.Max(0, currentFile);
        }

        // Shows the file of a file-list row; a protected file asks for its password.
        public void SetCurrentFile(int index)
        {
            if ((index == currentFile && model != null) || index < 0 || index >= FileList.Items.Count)
                return;
            if (model != null && OfferSaveIfModified() == DialogResult.Cancel)
            {
                if (currentFile >= 0 && currentFile < FileList.Items.Count)
                    FileList.Items[currentFile].Selected = true;
                return;
            }
            model?.Close();
            Model = null;
            currentFile = index;
            FileListData data = Data(index);
            var opened = new PagesModel { OwnerForm = OwnerForm ?? FindForm(), PopupTitle = PopupTitle };
            while (true)
            {
                try
                {
                    opened.OpenPDF(data.Path, data.Password);
                    break;
                }
                catch (PasswordRequiredException)
                {
                    using (var form = new PasswordForm(data.Path))
                    {
                        if (form.ShowDialog(OwnerForm ?? FindForm()) != DialogResult.OK)
                        {
                            FileList.Items[index].SubItems[1].Text = "Password";
                            Changed?.Invoke(this, new ModelChangedEventArgs { Event = ModelChangedEvent.Changed });
                            return;
                        }
                        data.Password = form.Password;
                    }
                }
                catch (Exception e) when (e is BadDataException || e is IOException || e is UnauthorizedAccessException)
                {
                    MarkBad(index, "Bad file", e);
                    Changed?.Invoke(this, new ModelChangedEventArgs { Event = ModelChangedEvent.Changed });
                    return;
                }
            }
            data.BadItem = false;
            FileList.Items[index].SubItems[1].Text = "";
            Model = opened;
            FileList.Items[index].Selected = true;
            Show();
            MRUListUpdate?.Invoke(this, new MRUListUpdateArgs { Path = data.Path });
            Changed?.Invoke(this, new ModelChangedEventArgs { Event = ModelChangedEvent.Changed });
        }

        // Inserts a PDF's or an image's pages at position; with no document open, into a new untitled one.
        public void InsertFile(int position, string path, bool createAlways)
        {
            InsertFile(position, path, createAlways, false);
        }

        public void InsertFile(int position, string path, bool createAlways, bool scanned)
        {
            if (model == null)
            {
                FileList.Items.Insert(0, new ListViewItem(new[] { "Untitled", "" }) { Tag = new FileListData { Path = "" } });
                currentFile = 0;
                Model = new PagesModel { EmptyModelAllowed = true };
                Show();
            }
            model.InsertFile(position, path, scanned || !Path.GetExtension(path).Equals(".pdf", StringComparison.OrdinalIgnoreCase));
            CurrentPage = position;
        }

        public bool Save(string path, bool selectedOnly)
        {
            try
            {
                model.Save(path, selectedOnly);
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            if (!selectedOnly && currentFile >= 0 && currentFile < FileList.Items.Count)
            {
                Data(currentFile).Path = path;
                FileList.Items[currentFile].Text = Path.GetFileName(path);
            }
            MRUListUpdate?.Invoke(this, new MRUListUpdateArgs { Path = path });
            return true;
        }

        // Asks whether to save a changed document: Yes saves it (an untitled one through the Save dialog).
        public DialogResult OfferSaveIfModified()
        {
            if (model == null || !model.Modified || Silent)
                return DialogResult.No;
            string name = model.IsUntitled || string.IsNullOrEmpty(model.OriginalPath) ? "Untitled" : Path.GetFileName(model.OriginalPath);
            DialogResult result = SolidMessageBox.Show(FindForm(), "Save changes to " + name + "?", PopupTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (result != DialogResult.Yes)
                return result;
            string path = model.OriginalPath;
            bool wasUntitled = model.IsUntitled || string.IsNullOrEmpty(path);
            if (wasUntitled)
            {
                using (var dialog = new SolidSaveFileDialog(FindForm()) { Filter = "PDF Files (*.pdf)|*.pdf", FileName = "Untitled.pdf" })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return DialogResult.Cancel;
                    path = dialog.FileName;
                }
            }
            if (!Save(path, false))
                return DialogResult.Cancel;
            model.IsUntitled = false;
            PostSaveProcessing?.Invoke(this, new PostSaveProcessingEventArgs { Model = model, WasUntitled = wasUntitled });
            return DialogResult.Yes;
        }

        public void Close()
        {
            model?.Close();
            Model = null;
            currentFile = -1;
        }

        public void DocumentProperties(DocumentPropertiesTab tab)
        {
            if (model == null)
                return;
            using (var form = new DocumentPropertiesForm(model, model.OriginalPath))
                form.ShowDialog(FindForm());
        }

        // The printer stand-in: each page as a numbered PNG in PRINTER_STANDIN_DIR (else the temp folder).
        public void FitAndPrint()
        {
            if (PageCount == 0)
                return;
            string folder = Environment.GetEnvironmentVariable("PRINTER_STANDIN_DIR");
            if (string.IsNullOrEmpty(folder))
                folder = Path.GetTempPath();
            Directory.CreateDirectory(folder);
            string name = model.IsUntitled || string.IsNullOrEmpty(model.OriginalPath) ? "Untitled" : Path.GetFileNameWithoutExtension(model.OriginalPath);
            for (int i = 0; i < PageCount; i++)
                using (Bitmap page = model.RenderPage(i, 150))
                    page.Save(Path.Combine(folder, name + "_" + (i + 1).ToString("D3") + ".png"), ImageFormat.Png);
        }
    }
}
