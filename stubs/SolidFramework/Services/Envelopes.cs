// Stand-in for the SolidFramework PDF SDK: the conversion jobs (PDF to Word, Text, Excel, PowerPoint, HTML, data, images, PDF and PDF/A).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SolidFramework.Converters;
using SolidFramework.Converters.Plumbing;
using SolidFramework.Imaging.Plumbing;
using SolidFramework.Pdf;
using SolidFramework.Pdf.Reports;
using SolidFramework.Plumbing;
using SolidFramework.Services.Plumbing;

namespace SolidFramework.Services
{
    public class PdfToWordJobEnvelope : JobEnvelope
    {
        public WordDocumentType OutputType { get; set; }

        public ReconstructionMode ReconstructionMode { get; set; }

        /// <summary>
        /// HeaderAndFooterMode, MarkupAnnotConversionType and AverageCharacterSpacing are never
        /// read by this stub's Run, so setting them leaves its output unchanged, whereas the SDK's
        /// converter takes its conversion options into account.
        /// </summary>
        public HeaderAndFooterMode HeaderAndFooterMode { get; set; }

        public bool DetectTables { get; set; }

        public MarkupAnnotConversionType MarkupAnnotConversionType { get; set; }

        public double AverageCharacterSpacing { get; set; }

        // Continuous: a paragraph per line; Flowing: a line joins the one above when its top is at most two of its font
        // sizes below that line's (and neither is a table row); Exact: a paragraph per line, placed where it stands on the page.
        internal override JobStatus Run()
        {
            var pages = ReadText();
            var places = Places(pages);
            for (int i = 0; ReconstructionMode == ReconstructionMode.Normal && i < pages.Count; i++)
            {
                for (int k = pages[i].Count - 1; k > 0; k--)
                {
                    double[] above = places[i][k - 1], at = places[i][k];
                    bool row = DetectTables && (pages[i][k].Count > 1 || pages[i][k - 1].Count > 1);
                    if (!row && above != null && at != null && at[1] - above[1] <= 2 * at[3])
                    {
                        pages[i][k - 1] = new List<string> { string.Join(" ", pages[i][k - 1]) + " " + string.Join(" ", pages[i][k]) };
                        pages[i].RemoveAt(k);
                    }
                }
            }
            places = ReconstructionMode == ReconstructionMode.None ? places : null;
            if (OutputType == WordDocumentType.Rtf)
                Writers.Rtf(Output(".rtf"), pages, ImageWatermarkPath, DetectTables, places);
            else
                Writers.Docx(Output(".docx"), pages, ImageWatermarkPath, DetectTables, places);
            return JobStatus.Success;
        }

        // Where each line read stands on its page, in points from the page's top left: its left, top and bottom, and its
        // font size; null for a line that is not in the page's text (read by OCR).
        private List<List<double[]>> Places(List<List<List<string>>> pages)
        {
            var places = new List<List<double[]>>();
            using (var document = Open())
            {
                var list = Pages(document);
                for (int i = 0; i < list.Count; i++)
                {
                    var lines = PageText.Lines(list[i]);
                    var found = new List<double[]>();
                    int next = 0;
                    foreach (string text in pages[i].Select(cells => string.Join(" ", cells)))
                    {
                        int at = lines.FindIndex(next, l => l.Text.Contains(text));
                        next = at < 0 ? next : at + 1;
                        var words = at < 0 ? null : lines[at].Words;
                        double height = list[i].Height;
                        found.Add(words == null ? null : new[] { words.Min(w => w.BoundingBox.Left), height - words.Max(w => w.BoundingBox.Top),
                            height - words.Min(w => w.BoundingBox.Bottom), words[0].Letters[0].PointSize > 0 ? words[0].Letters[0].PointSize : words[0].BoundingBox.Height });
                    }
                    places.Add(found);
                }
            }
            return places;
        }
    }

    public class PdfToPowerPointJobEnvelope : JobEnvelope
    {
        internal override JobStatus Run()
        {
            Writers.Pptx(Output(".pptx"), ReadText(), ImageWatermarkPath);
            return JobStatus.Success;
        }
    }

    public class PdfToTextJobEnvelope : JobEnvelope
    {
        public Encoding Encoding { get; set; } = Encoding.UTF8;

        public int LineLength { get; set; }

        public LineTerminator LineTerminator { get; set; }

        internal static string Terminator(LineTerminator terminator)
        {
            return terminator == LineTerminator.Lf ? "\n" : terminator == LineTerminator.Cr ? "\r" : "\r\n";
        }

        // Lines longer than LineLength are wrapped at spaces; a blank line between pages.
        internal override JobStatus Run()
        {
            var lines = new List<string>();
            foreach (var page in ReadText())
            {
                if (lines.Count > 0)
                    lines.Add("");
                foreach (string line in page.Select(cells => string.Join(" ", cells)))
                {
                    string rest = line;
                    while (LineLength > 0 && rest.Length > LineLength)
                    {
                        int cut = rest.LastIndexOf(' ', LineLength);
                        cut = cut > 0 ? cut : LineLength;
                        lines.Add(rest.Substring(0, cut));
                        rest = rest.Substring(cut).TrimStart();
                    }
                    lines.Add(rest);
                }
            }
            File.WriteAllText(Output(".txt"), string.Join(Terminator(LineTerminator), lines), Encoding);
            return JobStatus.Success;
        }
    }

    // The table work shared by Excel and data extraction: a table is a run of lines of two or more cells.
    public abstract class PdfToTablesJobEnvelope : JobEnvelope
    {
        public bool AutoDetectSeparators { get; set; }

        public DecimalSeparator DecimalSeparator { get; set; }

        public ThousandsSeparator ThousandsSeparator { get; set; }

        internal double? Number(string cell)
        {
            string s = cell.Trim();
            char dec = DecimalSeparator == DecimalSeparator.Comma ? ',' : '.';
            char group = ThousandsSeparator == ThousandsSeparator.Comma ? ',' : ThousandsSeparator == ThousandsSeparator.Period ? '.' : ' ';
            if (AutoDetectSeparators)
            {
                dec = s.LastIndexOf(',') > s.LastIndexOf('.') ? ',' : '.';
                group = dec == ',' ? '.' : ',';
            }
            s = s.Replace(group.ToString(), "").Replace(dec, '.');
            return Regex.IsMatch(s, @"^-?\d+(\.\d+)?$") ? double.Parse(s, System.Globalization.CultureInfo.InvariantCulture) : (double?)null;
        }

        internal static List<List<List<string>>> Tables(List<List<List<string>>> pages, DelimiterOptions grouping)
        {
            var tables = new List<List<List<string>>>();
            List<List<string>> table = null;
            foreach (var page in pages)
            {
                if (grouping != DelimiterOptions.Paragraph)
                    table = null;
                foreach (var line in page)
                {
                    if (line.Count < 2)
                    {
                        if (grouping == DelimiterOptions.Default)
                            table = null;
                        continue;
                    }
                    if (table == null)
                        tables.Add(table = new List<List<string>>());
                    table.Add(line);
                }
            }
            return tables;
        }
    }

    public class PdfToExcelJobEnvelope : PdfToTablesJobEnvelope
    {
        public ExcelTablesOnSheet SingleTable { get; set; }

        public bool KeepNonTableContent { get; set; }

        // Single: every table row (and other lines when kept, with or without a table) on one sheet; Multiple: a sheet per page.
        internal override JobStatus Run()
        {
            var pages = ReadText();
            if (!KeepNonTableContent && Tables(pages, DelimiterOptions.Default).Count == 0)
                return JobStatus.Failure | JobStatus.NoTables;
            var rows = pages.Select(p => p.Where(l => KeepNonTableContent || l.Count > 1).ToList()).ToList();
            var sheets = SingleTable == ExcelTablesOnSheet.Single
                ? new List<KeyValuePair<string, List<List<string>>>> { new KeyValuePair<string, List<List<string>>>("Sheet1", rows.SelectMany(r => r).ToList()) }
                : rows.Select((r, i) => new KeyValuePair<string, List<List<string>>>("Page " + (i + 1), r)).Where(s => s.Value.Count > 0).ToList();
            Writers.Xlsx(Output(".xlsx"), sheets, ImageWatermarkPath, Number);
            return JobStatus.Success;
        }
    }

    public class PdfToDataJobEnvelope : PdfToTablesJobEnvelope
    {
        public DataExportFormat ExportFormat { get; set; }

        public DelimiterOptions DelimiterOption { get; set; }

        public Encoding Encoding { get; set; } = Encoding.UTF8;

        public LineTerminator LineTerminator { get; set; }

        // CSV: a file per table; Excel: a sheet per table; MySQL / MS SQL: CREATE TABLE and INSERT statements.
        internal override JobStatus Run()
        {
            var tables = Tables(ReadText(), DelimiterOption);
            if (tables.Count == 0)
                return JobStatus.Failure | JobStatus.NoTables;
            string end = PdfToTextJobEnvelope.Terminator(LineTerminator);
            if (ExportFormat == DataExportFormat.Excel)
            {
                Writers.Xlsx(Output(".xlsx"), tables.Select((t, i) => new KeyValuePair<string, List<List<string>>>("Table " + (i + 1), t)).ToList(), ImageWatermarkPath, Number);
                return JobStatus.Success;
            }
            if (ExportFormat == DataExportFormat.CommaSeparatedValues)
            {
                for (int i = 0; i < tables.Count; i++)
                {
                    File.WriteAllText(Output(".csv", "table_" + (i + 1)), string.Concat(tables[i].Select(row => string.Join(",",
                        row.Select(c => c.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + c.Replace("\"", "\"\"") + "\"" : c)) + end)), Encoding);
                }
                return JobStatus.Success;
            }
            bool my = ExportFormat == DataExportFormat.MySQL;
            Func<string, string> name = n => my ? "`" + n + "`" : "[" + n + "]";
            var sql = new StringBuilder();
            for (int i = 0; i < tables.Count; i++)
            {
                int columns = tables[i].Max(r => r.Count);
                string table = name("table_" + (i + 1));
                sql.Append("CREATE TABLE " + table + " (" + string.Join(", ", Enumerable.Range(1, columns).Select(c => name("column_" + c) + (my ? " VARCHAR(255)" : " NVARCHAR(255)"))) + ");" + end);
                foreach (var row in tables[i])
                    sql.Append("INSERT INTO " + table + " VALUES (" + string.Join(", ", Enumerable.Range(0, columns).Select(c => c < row.Count
                        ? (my ? "'" : "N'") + (my ? row[c].Replace("\\", "\\\\") : row[c]).Replace("'", "''") + "'" : "NULL")) + ");" + end);
                sql.Append(end);
            }
            File.WriteAllText(Output(".sql"), sql.ToString(), Encoding);
            return JobStatus.Success;
        }
    }

    public class PdfToHtmlJobEnvelope : JobEnvelope
    {
        /// <summary>
        /// ExactMode, HtmlNavigation and HtmlSplittingUsing are never read in this stub: the output
        /// is always the single .htm built in Run, whereas the SDK's converter uses these options
        /// in shaping its HTML.
        /// </summary>
        public bool ExactMode { get; set; }

        public string OutputFileName { get; set; }

        public HtmlNavigation HtmlNavigation { get; set; }

        public HtmlNavigation HtmlSplittingUsing { get; set; }

        public HtmlImages Images { get; set; }

        public ImageDocumentType ImageType { get; set; }

        public int WidthLimit { get; set; }

        // One .htm with the pages' text; the watermark and page images follow it in OutputPaths (or are inline).
        internal override JobStatus Run()
        {
            var pages = ReadText();
            string name = Path.GetFileNameWithoutExtension(OutputFileName ?? SourcePath);
            string htm = Output(".htm", name);
            var html = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>" + Writers.X(name) + "</title></head><body>\n");
            int count = 0;
            Action<Image> add = original =>
            {
                Image image = WidthLimit > 0 && original.Width > WidthLimit ? new Bitmap(original, WidthLimit, Math.Max(1, original.Height * WidthLimit / original.Width)) : original;
                string file = "image" + ++count + Writers.Extension(ImageType);
                if (Images == HtmlImages.Inline)
                {
                    using (var stream = new MemoryStream())
                    {
                        Writers.SaveImage(image, stream, ImageType);
                        html.AppendFormat("<img src=\"data:image/{0};base64,{1}\"/>\n", Writers.Extension(ImageType).Substring(1), Convert.ToBase64String(stream.ToArray()));
                    }
                }
                else
                {
                    Writers.SaveImage(image, Output("", file), ImageType);
                    html.AppendFormat("<img src=\"{0}_files/{1}\"/>\n", Uri.EscapeDataString(name), file);
                }
                if (image != original)
                    image.Dispose();
            };
            if (ImageWatermarkPath != null)
            {
                using (var image = Image.FromFile(ImageWatermarkPath))
                    add(image);
            }
            using (var document = Open())
            {
                var list = Pages(document);
                for (int i = 0; i < list.Count; i++)
                {
                    html.Append("<div class=\"page\">\n");
                    foreach (var line in pages[i])
                        html.Append("<p>" + Writers.X(string.Join(" ", line)) + "</p>\n");
                    if (Images != HtmlImages.None)
                    {
                        foreach (Bitmap image in Writers.EmbeddedImages(list[i]))
                        {
                            add(image);
                            image.Dispose();
                        }
                    }
                    html.Append("</div>\n<hr/>\n");
                }
            }
            File.WriteAllText(htm, html.Append("</body></html>\n").ToString(), new UTF8Encoding(false));
            return JobStatus.Success;
        }
    }

    public class PdfToImagesJobEnvelope : JobEnvelope
    {
        public ImageConversionType ConversionType { get; set; }

        public ImageDocumentType OutputType { get; set; }

        public int PageDPI { get; set; } = 150;

        // Intelligent: the embedded images; PageToImage and SinglePage: each page drawn at PageDPI.
        internal override JobStatus Run()
        {
            using (var document = Open())
            {
                var pages = Pages(document);
                int n = 0;
                foreach (var page in pages)
                {
                    var images = ConversionType == ImageConversionType.Intelligent ? Writers.EmbeddedImages(page) : new List<Bitmap> { PageText.Render(page, PageDPI) };
                    foreach (Bitmap image in images)
                    {
                        Writers.Stamp(image, ImageWatermarkPath);
                        Writers.SaveImage(image, Output(Writers.Extension(OutputType), "image_" + ++n), OutputType);
                        image.Dispose();
                    }
                    Report(0.95 * page.Number / pages.Count);
                }
                return n == 0 ? JobStatus.Failure | JobStatus.NoImages : JobStatus.Success;
            }
        }
    }

    // PDF to PDF: a copy, tagged when asked; the searchable variants add the OCR text of pages without text.
    public class ToPdfJobEnvelope : JobEnvelope
    {
        internal bool Searchable;

        public bool CreateTagged { get; set; }

        public string OcrLanguage
        {
            get { return TextRecoveryLanguage; }
            set { TextRecoveryLanguage = value; }
        }

        /// <summary>
        /// OcrImageCompression is never read in this stub, so the copied PDF is the same whatever
        /// it is set to, whereas in the SDK it is a setting that takes part in the conversion.
        /// </summary>
        public ImageCompression OcrImageCompression { get; set; }

        internal virtual ValidationMode Mode
        {
            get { return ValidationMode.None; }
        }

        internal override JobStatus Run()
        {
            Dictionary<int, List<string>> ocr = null;
            using (var document = Open())
            {
                if (Searchable)
                {
                    ocr = new Dictionary<int, List<string>>();
                    foreach (var page in document.GetPages())
                    {
                        if (!page.GetWords().Any())
                        {
                            using (Bitmap image = PageText.Render(page, 300))
                                ocr[page.Number] = PageText.Ocr(image, OcrLanguage).Split('\n').Where(l => l.Trim().Length > 0).ToList();
                        }
                        Report(0.8 * page.Number / document.NumberOfPages);
                    }
                }
            }
            string pdf = Output(".pdf");
            bool added = Writers.Pdf(SourcePath, Password, pdf, Mode, CreateTagged, ocr, TextWatermark);
            PdfAReport.Write(Output(".xml"), Mode, added, ocr?.Count ?? 0);
            return JobStatus.Success;
        }
    }

    public class ToSearchablePdfJobEnvelope : ToPdfJobEnvelope
    {
        public ToSearchablePdfJobEnvelope()
        {
            Searchable = true;
        }
    }

    public class ToFullOcrPdfJobEnvelope : ToSearchablePdfJobEnvelope
    {
    }

    public class ToPdfAJobEnvelope : ToPdfJobEnvelope
    {
        public ValidationMode ValidationMode { get; set; } = ValidationMode.Pdfa2b;

        public PdfAConversionStatus PdfAStatus { get; internal set; }

        internal override ValidationMode Mode
        {
            get { return ValidationMode; }
        }

        internal override JobStatus Run()
        {
            try
            {
                return base.Run();
            }
            catch (PasswordRequiredException)
            {
                PdfAStatus = PdfAConversionStatus.EncryptedPDF;
                throw;
            }
            catch (BadDataException)
            {
                PdfAStatus = PdfAConversionStatus.NonPdfAndCorrupt;
                throw;
            }
        }
    }

    public class ToSearchablePdfAJobEnvelope : ToPdfAJobEnvelope
    {
        public ToSearchablePdfAJobEnvelope()
        {
            Searchable = true;
        }
    }

    // A plain stand-in for validation: it reports the PDF/A conformance the file claims in its metadata.
    public class ValidatePdfAJobEnvelope : JobEnvelope
    {
        /// <summary>
        /// VerifyOnly is never read in this stub, since Run only reads the metadata claim and
        /// writes nothing, so true and false behave alike.
        /// </summary>
        public bool VerifyOnly { get; set; }

        public ValidationMode PdfType { get; internal set; }

        public PdfAConversionStatus PdfAStatus { get; internal set; }

        internal override JobStatus Run()
        {
            PdfType = ValidationMode.NonPDF;
            try
            {
                using (var document = Open())
                {
                    if (document.TryGetXmpMetadata(out var xmp))
                    {
                        string xml = Encoding.UTF8.GetString(xmp.GetXmlBytes().ToArray());
                        var part = Regex.Match(xml, @"pdfaid:part(?:>|=['""])\s*(\d)");
                        var level = Regex.Match(xml, @"pdfaid:conformance(?:>|=['""])\s*([ABUabu])");
                        if (part.Success && Enum.TryParse("Pdfa" + part.Groups[1].Value + level.Groups[1].Value.ToLowerInvariant(), true, out ValidationMode mode))
                            PdfType = mode;
                    }
                }
            }
            catch (PasswordRequiredException)
            {
                PdfAStatus = PdfAConversionStatus.EncryptedPDF;
            }
            catch (BadDataException)
            {
                PdfAStatus = PdfAConversionStatus.NonPdfAndCorrupt;
            }
            return JobStatus.Success;
        }
    }
}
