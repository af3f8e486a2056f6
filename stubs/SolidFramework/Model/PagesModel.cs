// Stand-in for the SolidFramework PDF SDK: the editable page model behind its viewer and thumbnails
// (pages kept as references into PDF sources; PDFsharp writes them, PdfPig reads their text and draws them).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PdfSharp.Drawing;
using PdfSharp.Pdf.IO;
using SolidFramework.Forms;
using SolidFramework.Model.Pdf.Pages.Operations;
using SolidFramework.Pdf;
using SolidFramework.Plumbing;
using Sharp = PdfSharp.Pdf;

namespace SolidFramework
{
    public class PagesArray : List<int>
    {
    }
}

namespace SolidFramework.Model.Pdf.Pages
{
    // A PDF held in memory; pages refer to it by index.
    internal class Source
    {
        public byte[] Bytes;
        private UglyToad.PdfPig.PdfDocument pig;

        public UglyToad.PdfPig.Content.Page Page(int index)
        {
            if (pig == null)
                pig = UglyToad.PdfPig.PdfDocument.Open(Bytes);
            return pig.GetPage(index + 1);
        }

        public List<PageRef> Pages(bool scanned)
        {
            var list = new List<PageRef>();
            using (var doc = PdfReader.Open(new MemoryStream(Bytes), PdfDocumentOpenMode.Import))
                for (int i = 0; i < doc.PageCount; i++)
                {
                    var box = doc.Pages[i].MediaBox;
                    list.Add(new PageRef { Src = this, Index = i, Rotation = doc.Pages[i].Rotate, Scanned = scanned, X = box.X1, Y = box.Y1, W = box.Width, H = box.Height });
                }
            return list;
        }
    }

    internal class PageRef
    {
        public Source Src;
        public int Index, Rotation;
        public bool Scanned;
        public double X, Y, W, H;

        public PageRef Clone()
        {
            return (PageRef)MemberwiseClone();
        }
    }

    public interface IPageSource : IDisposable
    {
    }

    internal class PageSource : IPageSource
    {
        public List<PageRef> Pages;

        public void Dispose()
        {
        }
    }

    public interface IPageHolder
    {
        float Width { get; }
        float Height { get; }
        int Rotation { get; set; }
        int CurrentIndex { get; }
        void GenerateThumbnail();
    }

    public class PdfPageHolder : IPageHolder
    {
        private readonly PagesModelBase model;
        internal readonly PageRef Ref;

        internal PdfPageHolder(PagesModelBase model, PageRef page)
        {
            this.model = model;
            Ref = page;
        }

        // The page as shown: turned by its rotation.
        public float Width { get { return (float)(Ref.Rotation % 180 == 0 ? Ref.W : Ref.H); } }

        public float Height { get { return (float)(Ref.Rotation % 180 == 0 ? Ref.H : Ref.W); } }

        public RectangleF PdfVisibleBox { get { return new RectangleF((float)Ref.X, (float)Ref.Y, (float)Ref.W, (float)Ref.H); } }

        public int CurrentIndex { get { return model.IndexOf(Ref); } }

        public int Rotation
        {
            get { return Ref.Rotation; }
            set { model.Change("Rotate Pages", () => Ref.Rotation = PagesModelBase.NormalizeRotation(value)); }
        }

        public void GenerateThumbnail()
        {
            model.RaisePagesChanged();
        }
    }

    public class PageSelection
    {
        public PageSelection(IPageHolder page, RectangleF area)
        {
            Page = page;
            Area = area;
        }

        public IPageHolder Page { get; private set; }

        // In points of the page as shown (turned by its rotation), origin at its top left.
        public RectangleF Area { get; private set; }
    }

    public class PageSelectionsCollection : List<PageSelection>
    {
    }

    public class ReadOnlyInfo
    {
        public AuthenticationModeType AuthenticationMode { get; internal set; }
        public AccessPermissions AccessPermissions { get; internal set; } = AccessPermissions.All;
        public EncryptionAlgorithm EncryptionAlgorithm { get; internal set; }
        public string OpenPassword { get; internal set; }
    }

    public enum ModelOperation
    {
        Insert,
        Delete,
        Rotate,
        Undo,
        Redo,
    }

    public enum ModelChangedEvent
    {
        Changed,
        BackgroundWorkBegan,
        BackgroundWorkEnded,
    }

    public class ModelChangedEventArgs : EventArgs
    {
        public ModelChangedEvent Event { get; internal set; }
    }

    public class PagesChangedEventArgs : EventArgs
    {
    }

    public class Operation
    {
        private readonly PagesModelBase model;
        private readonly ModelOperation kind;

        internal Operation(PagesModelBase model, ModelOperation kind, string name)
        {
            this.model = model;
            this.kind = kind;
            Name = name;
        }

        public string Name { get; private set; }

        public bool Enabled
        {
            get
            {
                switch (kind)
                {
                    case ModelOperation.Undo: return model.UndoStack.Count > 0;
                    case ModelOperation.Redo: return model.RedoStack.Count > 0;
                    case ModelOperation.Insert: return !model.ReadOnly;
                    default: return !model.ReadOnly && model.Selection.Count > 0;
                }
            }
        }

        public void Execute()
        {
            Execute(null);
        }

        // Insert takes an InsertParameter; Rotate an optional angle (90 by default).
        public void Execute(object parameter)
        {
            switch (kind)
            {
                case ModelOperation.Undo: model.Undo(); break;
                case ModelOperation.Redo: model.Redo(); break;
                case ModelOperation.Delete: model.DeletePages(model.Selection.ToList()); break;
                case ModelOperation.Rotate: model.RotatePages(model.Selection.ToList(), parameter is int angle ? angle : 90); break;
                case ModelOperation.Insert:
                    var insert = (InsertParameter)parameter;
                    model.InsertPages(insert.Position, ((PageSource)insert.Source).Pages, Name);
                    break;
            }
        }
    }

    public class Transaction
    {
        internal List<PageRef> Pages;

        public Operation Operation { get; internal set; }
    }

    public class PagesModelBase : IDisposable
    {
        private List<PageRef> pages = new List<PageRef>();
        private static List<PageRef> clipboard = new List<PageRef>();
        private bool modified;
        private string title, author, subject, keywords, version = "1.4";

        public event EventHandler<ModelChangedEventArgs> Changed;
        public event EventHandler<PagesChangedEventArgs> PagesChanged;
        public event EventHandler<CreatorOptionsRequestArgs> CreatorOptionsRequest;

        public string OriginalPath { get; private set; }
        public bool IsUntitled { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool EmptyModelAllowed { get; set; }
        public bool Working { get; private set; }
        public string PopupTitle { get; set; }
        public Form OwnerForm { get; set; }
        public ReadOnlyInfo ReadOnlyInfo { get; private set; } = new ReadOnlyInfo();
        public ValidationMode ClaimedValidationMode { get; set; }
        public PagesArray Selection { get; set; } = new PagesArray();
        public PageSelectionsCollection PageSelections { get; } = new PageSelectionsCollection();
        public List<Transaction> UndoStack { get; } = new List<Transaction>();
        public List<Transaction> RedoStack { get; } = new List<Transaction>();

        public int PageCount { get { return pages.Count; } }

        public bool Modified { get { return modified; } }

        internal static int ClipboardCount { get { return clipboard.Count; } }

        internal string Title { get { return title; } }
        internal string Author { get { return author; } }
        internal string Subject { get { return subject; } }
        internal string Keywords { get { return keywords; } }
        internal string Version { get { return version; } }

        public PageRange SelectedPageRange
        {
            get { return Selection.Count == 0 ? null : PageRange.Parse(string.Join(",", Selection.OrderBy(i => i).Select(i => i + 1))); }
        }

        public static int NormalizeRotation(int rotation)
        {
            return ((rotation % 360) + 360) % 360;
        }

        public void OpenPDF(string path)
        {
            OpenPDF(path, null);
        }

        // Throws PasswordRequiredException for a missing or wrong password, BadDataException for a damaged file.
        public void OpenPDF(string path, string password)
        {
            var info = new ReadOnlyInfo { OpenPassword = password };
            var source = Load(path, password, info);
            pages = source.Pages(false);
            ReadOnlyInfo = info;
            ReadOnly = info.AuthenticationMode == AuthenticationModeType.Owner && (info.AccessPermissions & AccessPermissions.Insert) == 0;
            OriginalPath = path;
            IsUntitled = false;
            modified = false;
            UndoStack.Clear();
            RedoStack.Clear();
            Selection = new PagesArray();
            PageSelections.Clear();
            RaisePagesChanged();
        }

        internal Source Load(string path, string password, ReadOnlyInfo info)
        {
            var source = new Source();
            using (var doc = new SolidFramework.Pdf.PdfDocument(path))
            {
                doc.Open(password);
                if (info != null)
                {
                    info.AuthenticationMode = doc.AuthenticationMode;
                    info.AccessPermissions = doc.AccessPermissions;
                    info.EncryptionAlgorithm = doc.EncryptionAlgorithm;
                    title = doc.Info.Title;
                    author = doc.Info.Author;
                    subject = doc.Info.Subject;
                    keywords = doc.Info.Keywords;
                    version = doc.Version;
                }
                if (!doc.IsEncrypted)
                    source.Bytes = File.ReadAllBytes(path);
                else
                {
                    // Keep a decrypted copy of the pages.
                    var plain = new Sharp.PdfDocument();
                    foreach (Sharp.PdfPage page in PdfReader.Open(new MemoryStream(File.ReadAllBytes(path)), password ?? "", PdfDocumentOpenMode.Import).Pages)
                        plain.AddPage(page);
                    var ms = new MemoryStream();
                    plain.Save(ms, false);
                    source.Bytes = ms.ToArray();
                }
            }
            if (info != null)
            {
                Match m = Regex.Match(System.Text.Encoding.ASCII.GetString(source.Bytes), "pdfaid:part(?:>|=\")(\\d)[\\s\\S]{0,200}?pdfaid:conformance(?:>|=\")([ABUabu])");
                ValidationMode mode;
                ClaimedValidationMode = m.Success && Enum.TryParse("Pdfa" + m.Groups[1].Value + m.Groups[2].Value.ToLowerInvariant(), out mode) ? mode : ValidationMode.None;
            }
            return source;
        }

        // A PDF, an image (a page per frame) or a text file, as pages; asks for the password of a protected PDF.
        internal List<PageRef> LoadPages(string path, string password)
        {
            string ext = Path.GetExtension(path).ToLowerInvariant();
            if (ext == ".pdf")
            {
                while (true)
                {
                    try
                    {
                        return Load(path, password, null).Pages(false);
                    }
                    catch (PasswordRequiredException)
                    {
                        using (var form = new PasswordForm(Path.GetFileName(path)))
                        {
                            if (form.ShowDialog(OwnerForm) != DialogResult.OK)
                                throw;
                            password = form.Password;
                        }
                    }
                }
            }
            var source = new Source();
            if (ext == ".txt")
                source.Bytes = TextToPdf(File.ReadAllLines(path));
            else
            {
                var doc = new Sharp.PdfDocument();
                try
                {
                    using (var image = System.Drawing.Image.FromFile(path))
                    {
                        var dimension = new FrameDimension(image.FrameDimensionsList[0]);
                        int frames = image.GetFrameCount(dimension);
                        for (int f = 0; f < frames; f++)
                        {
                            image.SelectActiveFrame(dimension, f);
                            var png = new MemoryStream();
                            image.Save(png, ImageFormat.Png);
                            png.Position = 0;
                            float dpiX = image.HorizontalResolution > 1 ? image.HorizontalResolution : 96, dpiY = image.VerticalResolution > 1 ? image.VerticalResolution : 96;
                            var page = doc.AddPage();
                            page.Width = XUnit.FromPoint(image.Width * 72.0 / dpiX);
                            page.Height = XUnit.FromPoint(image.Height * 72.0 / dpiY);
                            using (var gfx = XGraphics.FromPdfPage(page))
                            using (var ximage = XImage.FromStream(png))
                                gfx.DrawImage(ximage, 0, 0, page.Width.Point, page.Height.Point);
                        }
                    }
                }
                catch (Exception e) when (e is ArgumentException || e is OutOfMemoryException || e is ExternalException)
                {
                    throw new InvalidOperationException("Unsupported file type: " + Path.GetFileName(path));
                }
                var ms = new MemoryStream();
                doc.Save(ms, false);
                source.Bytes = ms.ToArray();
            }
            return source.Pages(ext != ".txt");
        }

        private static byte[] TextToPdf(string[] lines)
        {
            var builder = new UglyToad.PdfPig.Writer.PdfDocumentBuilder();
            var font = builder.AddStandard14Font(UglyToad.PdfPig.Fonts.Standard14Fonts.Standard14Font.Helvetica);
            UglyToad.PdfPig.Writer.PdfPageBuilder page = null;
            double y = 0;
            var wrapped = lines.SelectMany(l => Regex.Matches(l.Length == 0 ? " " : l, ".{1,95}(\\s|$)|.{95}").Cast<Match>().Select(m => m.Value.TrimEnd()));
            foreach (string line in wrapped)
            {
                if (page == null || y < 50)
                {
                    page = builder.AddPage(UglyToad.PdfPig.Content.PageSize.A4);
                    y = 790;
                }
                string text = new string(line.Select(c => c >= 32 && c < 127 ? c : ' ').ToArray());
                if (text.Trim().Length > 0)
                    page.AddText(text, 10, new UglyToad.PdfPig.Core.PdfPoint(50, y), font);
                y -= 13;
            }
            if (page == null)
                builder.AddPage(UglyToad.PdfPig.Content.PageSize.A4);
            return builder.Build();
        }

        internal int IndexOf(PageRef page)
        {
            return pages.IndexOf(page);
        }

        public IPageHolder GetPageHolder(int index)
        {
            return new PdfPageHolder(this, pages[index]);
        }

        // Null when the file cannot be used; the user is told why.
        public IPageSource CreateSource(string path, AccessPermissions permissions, string password)
        {
            try
            {
                return new PageSource { Pages = LoadPages(path, password) };
            }
            catch (Exception e) when (e is InvalidOperationException || e is IOException || e is UnauthorizedAccessException)
            {
                Warn(OwnerForm, PopupTitle, path, e);
                return null;
            }
        }

        // Why a file cannot be used, in a warning as the program gives them.
        internal static void Warn(IWin32Window owner, string title, string path, Exception e)
        {
            string text = e is BadDataException ? Path.GetFileName(path) + " is damaged or is not a PDF file." : e.Message;
            SolidMessageBox.Show(owner, text, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public IPageSource GetAllPages()
        {
            return new PageSource { Pages = pages.Select(p => p.Clone()).ToList() };
        }

        public Operation GetOperation(ModelOperation operation)
        {
            string[] names = { "Insert Pages", "Delete Pages", "Rotate Pages", "Undo", "Redo" };
            return new Operation(this, operation, names[(int)operation]);
        }

        public void InsertRange(int position, IPageSource source)
        {
            InsertPages(position, ((PageSource)source).Pages, "Insert Pages");
        }

        public void InsertRange(int position, string path, bool createAlways)
        {
            var request = new CreatorOptionsRequestArgs { Paths = new List<string> { path } };
            if (!path.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                CreatorOptionsRequest?.Invoke(this, request);
            if (!request.Cancel)
                InsertPages(position, LoadPages(path, null), "Insert Pages");
        }

        public void InsertRange(int position, StringsArray paths, bool createAlways)
        {
            foreach (string path in paths)
            {
                int count = PageCount;
                InsertRange(position, path, createAlways);
                position += PageCount - count;
            }
        }

        // Inserts a file's pages; those of images count as scanned pages.
        public void InsertFile(int position, string path, bool scanned)
        {
            var list = LoadPages(path, null);
            if (scanned)
                list.ForEach(p => p.Scanned = true);
            InsertPages(position, list, "Insert Pages");
        }

        // The selected pages stay selected: their indexes move past the inserted pages.
        internal void InsertPages(int position, List<PageRef> list, string name)
        {
            int at = Math.Max(0, Math.Min(position, pages.Count));
            Change(name, () =>
            {
                pages.InsertRange(at, list.Select(p => p.Clone()));
                var selection = new PagesArray();
                selection.AddRange(Selection.Select(i => i >= at ? i + list.Count : i));
                Selection = selection;
            });
        }

        internal void DeletePages(List<int> indexes)
        {
            var gone = indexes.Where(i => i >= 0 && i < pages.Count).Select(i => pages[i]).ToList();
            Change("Delete Pages", () =>
            {
                pages.RemoveAll(gone.Contains);
                Selection = new PagesArray();
            });
        }

        internal void RotatePages(List<int> indexes, int angle)
        {
            Change("Rotate Pages", () => indexes.ForEach(i => pages[i].Rotation = NormalizeRotation(pages[i].Rotation + angle)));
        }

        internal void MovePages(List<int> indexes, int position)
        {
            var moved = indexes.OrderBy(i => i).Select(i => pages[i]).ToList();
            Change("Move Pages", () =>
            {
                int before = indexes.Count(i => i < position);
                pages.RemoveAll(moved.Contains);
                pages.InsertRange(Math.Min(position - before, pages.Count), moved);
            });
        }

        public void ToClipboard(string name)
        {
            clipboard = Selection.OrderBy(i => i).Where(i => i < pages.Count).Select(i => pages[i].Clone()).ToList();
        }

        internal static void ClearClipboard()
        {
            clipboard = new List<PageRef>();
        }

        internal void Paste()
        {
            int position = Selection.Count > 0 ? Selection.Min() : pages.Count;
            InsertPages(position, clipboard, "Paste");
        }

        // Records an undo step named after the operation, then changes the pages.
        internal void Change(string name, Action change)
        {
            UndoStack.Insert(0, new Transaction { Operation = new Operation(this, ModelOperation.Undo, name), Pages = Snapshot() });
            RedoStack.Clear();
            change();
            WasModified();
        }

        private List<PageRef> Snapshot()
        {
            return pages.Select(p => p.Clone()).ToList();
        }

        public void Undo()
        {
            Step(UndoStack, RedoStack);
        }

        public void Redo()
        {
            Step(RedoStack, UndoStack);
        }

        private void Step(List<Transaction> from, List<Transaction> to)
        {
            if (from.Count == 0)
                return;
            Transaction t = from[0];
            from.RemoveAt(0);
            to.Insert(0, new Transaction { Operation = t.Operation, Pages = Snapshot() });
            pages = t.Pages;
            Selection = new PagesArray();
            WasModified();
        }

        public void WasModified()
        {
            modified = true;
            PageSelections.Clear();
            RaisePagesChanged();
            Changed?.Invoke(this, new ModelChangedEventArgs { Event = ModelChangedEvent.Changed });
        }

        internal void RaisePagesChanged()
        {
            PagesChanged?.Invoke(this, new PagesChangedEventArgs());
        }

        public bool HasVisibleNewScannedPages()
        {
            return pages.Any(p => p.Scanned);
        }

        // Pages from image files, and PDF pages that hold images and no text.
        public bool HasSelectedScannedPages()
        {
            return Selection.Concat(PageSelections.Select(s => s.Page.CurrentIndex)).Where(i => i >= 0 && i < pages.Count).Any(i =>
            {
                UglyToad.PdfPig.Content.Page page = pages[i].Src.Page(pages[i].Index);
                return pages[i].Scanned || (!page.GetWords().Any() && page.GetImages().Any());
            });
        }

        internal string GetPageText(int index)
        {
            return PageText.Text(pages[index].Src.Page(pages[index].Index));
        }

        // The stand-in renderer's picture of the page, turned by the page's rotation.
        internal Bitmap RenderPage(int index, float dpi)
        {
            PageRef p = pages[index];
            Bitmap bitmap = PageText.Render(p.Src.Page(p.Index), dpi);
            int turn = NormalizeRotation(p.Rotation - p.Src.Page(p.Index).Rotation.Value);
            bitmap.RotateFlip(turn == 90 ? RotateFlipType.Rotate90FlipNone : turn == 180 ? RotateFlipType.Rotate180FlipNone : turn == 270 ? RotateFlipType.Rotate270FlipNone : RotateFlipType.RotateNoneFlipNone);
            return bitmap;
        }

        internal Sharp.PdfDocument Build(bool selectedOnly)
        {
            var doc = new Sharp.PdfDocument();
            doc.Info.Title = title;
            doc.Info.Author = author;
            doc.Info.Subject = subject;
            doc.Info.Keywords = keywords;
            var opened = new Dictionary<Source, Sharp.PdfDocument>();
            var list = selectedOnly ? Selection.OrderBy(i => i).Select(i => pages[i]) : pages;
            foreach (PageRef p in list)
            {
                if (!opened.TryGetValue(p.Src, out Sharp.PdfDocument src))
                    opened[p.Src] = src = PdfReader.Open(new MemoryStream(p.Src.Bytes), PdfDocumentOpenMode.Import);
                doc.AddPage(src.Pages[p.Index]).Rotate = p.Rotation;
            }
            return doc;
        }

        public void Save(string path)
        {
            Save(path, false, false, false);
        }

        public void Save(string path, bool selectedOnly)
        {
            Save(path, selectedOnly, false, false);
        }

        public void Save(string path, bool selectedOnly, bool copy)
        {
            Save(path, selectedOnly, copy, false);
        }

        // Writes all pages, or the selected ones, to path; unless it is a copy or a part, path becomes the document's file.
        public void Save(string path, bool selectedOnly, bool copy, bool unused)
        {
            Working = true;
            try
            {
                using (var doc = Build(selectedOnly))
                {
                    var ms = new MemoryStream();
                    doc.Save(ms, false);
                    File.WriteAllBytes(path, ms.ToArray());
                }
                if (!selectedOnly && !copy)
                {
                    OriginalPath = path;
                    modified = false;
                    Changed?.Invoke(this, new ModelChangedEventArgs { Event = ModelChangedEvent.Changed });
                }
            }
            finally
            {
                Working = false;
            }
        }

        // The document as a SolidFramework PdfDocument (a temporary copy), for reading its pages.
        public SolidFramework.Pdf.PdfDocument GetSinglePDFSource()
        {
            string temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            Save(temp, false, true);
            var doc = new SolidFramework.Pdf.PdfDocument(temp);
            doc.Open();
            return doc;
        }

        public void Clear()
        {
            pages = new List<PageRef>();
            Selection = new PagesArray();
            UndoStack.Clear();
            RedoStack.Clear();
            modified = false;
            RaisePagesChanged();
            Changed?.Invoke(this, new ModelChangedEventArgs { Event = ModelChangedEvent.Changed });
        }

        public void Close()
        {
            pages = new List<PageRef>();
            Selection = new PagesArray();
            PageSelections.Clear();
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class PagesModel : PagesModelBase
    {
    }
}

namespace SolidFramework.Model.Pdf.Pages.Operations
{
    public class InsertParameter
    {
        public InsertParameter(int position, IPageSource source)
        {
            Position = position;
            Source = source;
        }

        public int Position { get; private set; }

        public IPageSource Source { get; private set; }
    }
}

namespace SolidFramework.Model.Pdf.Pages.Plumbing
{
    public enum PageLayout
    {
        SinglePage,
        Continuous,
        CoverPage,
        Facing,
        ContinuousFacing,
        ContinuousCoverPage,
    }

    public enum PageMagnification
    {
        Default,
        ActualSize,
        ZoomView,
        FullPage,
        FitWidth,
        FitHeight,
        FitBox,
    }

    public enum WindowShow
    {
        Disabled,
    }

    public enum NavigationTab
    {
        None,
        Bookmarks,
        Thumbnails,
        Layers,
        Attachments,
    }
}
