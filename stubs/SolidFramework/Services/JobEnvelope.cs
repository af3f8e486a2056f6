// Stand-in for the SolidFramework PDF SDK: the job envelope (a job's options and results) and the shared text reading of its jobs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using SolidFramework.Converters.Plumbing;
using SolidFramework.Pdf;
using UglyToad.PdfPig.Content;

namespace SolidFramework.Services.Plumbing
{
    public abstract class JobEnvelope : IDisposable
    {
        private string folder;

        internal volatile bool Cancelled;
        internal double Done;
        internal Action<double> Progressed;

        public string SourcePath { get; set; }

        public string Password { get; set; }

        public object CustomData { get; set; }

        /// <summary>
        /// DoProgress is never read in this stub: Report always calls Progressed, whatever this
        /// property is set to.
        /// </summary>
        public bool DoProgress { get; set; }

        public JobStatus Status { get; internal set; }

        public List<string> OutputPaths { get; } = new List<string>();

        public PageRange PageRange { get; set; }

        public SelectedAreas SelectedAreas { get; set; }

        public string ImageWatermarkPath { get; set; }

        public TextWatermark TextWatermark { get; set; }

        /// <summary>
        /// AutoRotate, KeepBackgroundColorText, KeepInvisibleText, GraphicsAsImages and DetectLists
        /// are never read in this stub, so ReadText gives the same lines whatever they are set to,
        /// whereas in the SDK they are conversion options that take part in the job.
        /// </summary>
        public bool AutoRotate { get; set; }

        public bool KeepBackgroundColorText { get; set; }

        public bool KeepInvisibleText { get; set; }

        public bool GraphicsAsImages { get; set; }

        public bool DetectLists { get; set; }

        public string TextRecoveryLanguage { get; set; }

        public TextRecovery TextRecoveryType { get; set; }

        /// <summary>
        /// TextRecoveryNseType is never read in this stub; only TextRecoveryType decides whether
        /// Recover runs.
        /// </summary>
        public TextRecoveryNSE TextRecoveryNseType { get; set; }

        internal void Execute()
        {
            OutputPaths.Clear();
            try
            {
                if (Cancelled)
                    throw new OperationCanceledException();
                Status = Run();
            }
            catch (PasswordRequiredException)
            {
                Status = JobStatus.Password;
            }
            catch (Exception)
            {
                Status = JobStatus.Failure;
            }
            Report(1);
        }

        internal abstract JobStatus Run();

        internal void Report(double fraction)
        {
            Done = fraction;
            Progressed?.Invoke(fraction);
            if (Cancelled && fraction < 1)
                throw new OperationCanceledException();
        }

        // A new file in the job's temporary folder, listed in OutputPaths.
        internal string Output(string extension, string name = null)
        {
            if (folder == null)
                Directory.CreateDirectory(folder = Path.Combine(Path.GetTempPath(), "SolidJob_" + Guid.NewGuid().ToString("N")));
            string path = Path.Combine(folder, (name ?? Path.GetFileNameWithoutExtension(SourcePath)) + extension);
            OutputPaths.Add(path);
            return path;
        }

        internal UglyToad.PdfPig.PdfDocument Open()
        {
            return PageText.Open(SourcePath, Password);
        }

        // The pages the job covers: the page range, else the pages with selected areas, else all.
        internal List<Page> Pages(UglyToad.PdfPig.PdfDocument document)
        {
            int count = document.NumberOfPages;
            IEnumerable<int> numbers = PageRange != null ? PageRange.ToArray(count)
                : SelectedAreas != null && SelectedAreas.Count > 0 ? SelectedAreas.Select(a => a.Page).Where(p => p <= count).Distinct()
                : Enumerable.Range(1, count);
            return numbers.Select(document.GetPage).ToList();
        }

        // The covered pages' text: per page its lines, each line its cells (words split at wide gaps).
        internal List<List<List<string>>> ReadText()
        {
            using (var document = Open())
            {
                var pages = new List<List<List<string>>>();
                List<Page> list = Pages(document);
                foreach (Page page in list)
                {
                    var areas = SelectedAreas?.Where(a => a.Page == page.Number).ToList() ?? new List<SelectedArea>();
                    var lines = new List<List<string>>();
                    foreach (PageText.Line line in PageText.Lines(page))
                    {
                        var words = line.Words.Where(w => areas.Count == 0 || areas.Any(a => Inside(page, a, w))).ToList();
                        if (words.Count > 0)
                            lines.Add(Cells(words));
                    }
                    if (TextRecoveryType == TextRecovery.Always || (lines.Count == 0 && TextRecoveryType != TextRecovery.Disable))
                        lines = Recover(page, areas);
                    pages.Add(lines);
                    Report(0.9 * pages.Count / list.Count);
                }
                return pages;
            }
        }

        private static bool Inside(Page page, SelectedArea area, Word word)
        {
            return Shown(page, area).Contains((float)word.BoundingBox.Centroid.X, (float)(page.Height - word.BoundingBox.Centroid.Y));
        }

        // A selected area (PDF points of the unturned page, origin bottom left) on the page as PdfPig gives it
        // (turned by its rotation), origin top left.
        internal static RectangleF Shown(Page page, SelectedArea area)
        {
            float x = area.Location.X, y = area.Location.Y, w = (float)page.Width, h = (float)page.Height;
            switch (page.Rotation.Value)
            {
                case 90: return new RectangleF(y, x, area.Height, area.Width);
                case 180: return new RectangleF(w - x - area.Width, y, area.Width, area.Height);
                case 270: return new RectangleF(w - y - area.Height, h - x - area.Width, area.Height, area.Width);
                default: return new RectangleF(x, h - y - area.Height, area.Width, area.Height);
            }
        }

        private static List<string> Cells(List<Word> words)
        {
            double charWidth = words.Sum(w => w.BoundingBox.Width) / Math.Max(1, words.Sum(w => w.Text.Length));
            var cells = new List<string> { words[0].Text };
            for (int i = 1; i < words.Count; i++)
            {
                if (words[i].BoundingBox.Left - words[i - 1].BoundingBox.Right > 2 * charWidth)
                    cells.Add(words[i].Text);
                else
                    cells[cells.Count - 1] += " " + words[i].Text;
            }
            return cells;
        }

        // Text recovery: the page's image (or each selected area of it) read by OCR; cells split at runs of spaces.
        private List<List<string>> Recover(Page page, List<SelectedArea> areas)
        {
            const float dpi = 300;
            var lines = new List<List<string>>();
            using (Bitmap image = PageText.Render(page, dpi))
            {
                var parts = areas.Count == 0 ? new List<Rectangle> { new Rectangle(0, 0, image.Width, image.Height) }
                    : areas.Select(a => Shown(page, a)).Select(a => Rectangle.Intersect(new Rectangle(0, 0, image.Width, image.Height),
                        new Rectangle((int)(a.X * dpi / 72), (int)(a.Y * dpi / 72), (int)(a.Width * dpi / 72), (int)(a.Height * dpi / 72)))).ToList();
                foreach (Rectangle part in parts.Where(r => r.Width > 0 && r.Height > 0))
                {
                    using (Bitmap piece = image.Clone(part, image.PixelFormat))
                    {
                        foreach (string line in PageText.Ocr(piece, TextRecoveryLanguage).Split('\n').Where(l => l.Trim().Length > 0))
                            lines.Add(System.Text.RegularExpressions.Regex.Split(line.Trim(), @"\s{2,}|\t").ToList());
                    }
                }
            }
            return lines;
        }

        public void Dispose()
        {
            if (folder != null && Directory.Exists(folder))
            {
                try
                {
                    Directory.Delete(folder, true);
                }
                catch (IOException)
                {
                }
            }
            folder = null;
        }
    }
}
