// Stand-in for the SolidFramework PDF SDK: the writers of its converters' outputs (Word, RTF, PowerPoint, Excel, images, PDF).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;
using SolidFramework.Plumbing;
using UglyToad.PdfPig.Content;

namespace SolidFramework.Converters.Plumbing
{
    internal static class Writers
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        private const string A = "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"";
        private const string P = "xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\" " + A;
        private const string Tree = "<p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/>";

        internal static string X(string text)
        {
            return SecurityElement.Escape(new string((text ?? "").Where(c => c >= ' ' || c == '\t').ToArray()));
        }

        private static void Feed(OpenXmlPart part, string xml)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
                part.FeedData(stream);
        }

        // A picture element (pic:, p: or xdr:) showing the image of relationship rid, at most 6 inches wide.
        private static string Picture(string prefix, string rid, string path)
        {
            long cx, cy;
            using (var image = Image.FromFile(path))
            {
                double scale = Math.Min(1, 576.0 / image.Width);
                cx = (long)(image.Width * scale * 9525);
                cy = (long)(image.Height * scale * 9525);
            }
            string xmlns = prefix == "pic" ? " xmlns:pic=\"http://schemas.openxmlformats.org/drawingml/2006/picture\"" : "";
            string nvPr = prefix == "p" ? "<p:nvPr/>" : "";
            return string.Format("<{0}:pic{1}><{0}:nvPicPr><{0}:cNvPr id=\"1000\" name=\"Watermark\"/><{0}:cNvPicPr/>{2}</{0}:nvPicPr>" +
                "<{0}:blipFill><a:blip r:embed=\"{3}\"/><a:stretch><a:fillRect/></a:stretch></{0}:blipFill><{0}:spPr><a:xfrm><a:off x=\"0\" y=\"0\"/>" +
                "<a:ext cx=\"{4}\" cy=\"{5}\"/></a:xfrm><a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></{0}:spPr></{0}:pic>|{4}|{5}", prefix, xmlns, nvPr, rid, cx, cy);
        }

        private static string AddImage(OpenXmlPartContainer owner, string path, string prefix)
        {
            ImagePart part = owner is MainDocumentPart m ? m.AddImagePart(ImagePartType.Png, "rIdW")
                : owner is SlidePart s ? s.AddImagePart(ImagePartType.Png, "rIdW") : ((DrawingsPart)owner).AddImagePart(ImagePartType.Png, "rIdW");
            using (var stream = File.OpenRead(path))
                part.FeedData(stream);
            return Picture(prefix, "rIdW", path);
        }

        // Whether line k of a page is a table row: tables are detected and it has two or more cells.
        private static bool Row(List<List<string>> page, int k, bool tables)
        {
            return tables && k >= 0 && k < page.Count && page[k].Count > 1;
        }

        // Exact layout: the indent of line k of page i and the space above it (from the page's top for the first line), in
        // twips, both less Word's one inch margin; null when no places are given or the line's is not known.
        private static int[] Place(List<List<double[]>> places, int i, int k)
        {
            double[] at = places?[i][k];
            if (at == null)
                return null;
            double above = k > 0 && places[i][k - 1] != null ? places[i][k - 1][2] : 72;
            return new[] { (int)(Math.Max(0, at[0] - 72) * 20), (int)(Math.Max(0, at[1] - above) * 20) };
        }

        // Word: the watermark picture first, then a paragraph per line (a table per run of rows) and a page break between pages.
        internal static void Docx(string path, List<List<List<string>>> pages, string watermark, bool tables, List<List<double[]>> places)
        {
            // Each line becomes one run of plain text with its words joined by spaces, and no
            // fonts, sizes, colours or images of the page are written apart from the watermark,
            // whereas the SDK's Word converter rebuilds that formatting from the PDF.
            using (var document = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                MainDocumentPart main = document.AddMainDocumentPart();
                var body = new StringBuilder();
                if (watermark != null)
                {
                    string[] pic = AddImage(main, watermark, "pic").Split('|');
                    body.AppendFormat("<w:p><w:r><w:drawing><wp:inline><wp:extent cx=\"{1}\" cy=\"{2}\"/><wp:docPr id=\"1\" name=\"Watermark\"/><a:graphic>" +
                        "<a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/picture\">{0}</a:graphicData></a:graphic></wp:inline></w:drawing></w:r></w:p>", pic[0], pic[1], pic[2]);
                }
                for (int i = 0; i < pages.Count; i++)
                {
                    if (i > 0)
                        body.Append("<w:p><w:r><w:br w:type=\"page\"/></w:r></w:p>");
                    for (int k = 0; k < pages[i].Count; k++)
                    {
                        // A table here is only a run of consecutive lines that each have two or
                        // more cells, written as an auto-width table with one plain paragraph per
                        // cell; for example, lines with 1, 3, 2 and 1 cells give a paragraph, a
                        // two-row table and a paragraph.
                        if (!Row(pages[i], k, tables))
                        {
                            int[] place = Place(places, i, k);
                            body.Append("<w:p>" + (place == null ? "" : "<w:pPr><w:spacing w:before=\"" + place[1] + "\"/><w:ind w:left=\"" + place[0] + "\"/></w:pPr>") +
                                "<w:r><w:t xml:space=\"preserve\">" + X(string.Join(" ", pages[i][k])) + "</w:t></w:r></w:p>");
                            continue;
                        }
                        if (!Row(pages[i], k - 1, tables))
                            body.Append("<w:tbl><w:tblPr><w:tblW w:w=\"0\" w:type=\"auto\"/></w:tblPr><w:tblGrid/>");
                        body.Append("<w:tr>" + string.Concat(pages[i][k].Select(c => "<w:tc><w:p><w:r><w:t xml:space=\"preserve\">" + X(c) + "</w:t></w:r></w:p></w:tc>")) + "</w:tr>");
                        if (!Row(pages[i], k + 1, tables))
                            body.Append("</w:tbl>");
                    }
                }
                Feed(main, "<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" " +
                    "xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\" " + A + "><w:body>" + body + "</w:body></w:document>");
            }
        }

        /// <summary>
        /// The RTF uses Arial at 11 point throughout, and every table column is 2000 twips wide;
        /// for example, a row of three cells gets boundaries at 2000, 4000 and 6000 twips, whatever
        /// the PDF's fonts and column widths are.
        /// </summary>
        internal static void Rtf(string path, List<List<List<string>>> pages, string watermark, bool tables, List<List<double[]>> places)
        {
            var rtf = new StringBuilder(@"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0 Arial;}}\f0\fs22 ");
            if (watermark != null)
            {
                using (var image = Image.FromFile(watermark))
                    rtf.AppendFormat(@"{{\pict\pngblip\picw{0}\pich{1}\picwgoal{2}\pichgoal{3} ", image.Width, image.Height, image.Width * 15, image.Height * 15);
                rtf.Append(BitConverter.ToString(File.ReadAllBytes(watermark)).Replace("-", "")).Append(@"}\par ");
            }
            for (int i = 0; i < pages.Count; i++)
            {
                if (i > 0)
                    rtf.Append(@"\page ");
                for (int k = 0; k < pages[i].Count; k++)
                {
                    bool row = Row(pages[i], k, tables);
                    int[] place = Place(places, i, k);
                    if (!row && place != null)
                        rtf.Append(@"\pard\li" + place[0] + @"\sb" + place[1] + " ");
                    if (row)
                        rtf.Append(@"\trowd").Append(string.Concat(pages[i][k].Select((c, n) => @"\cellx" + 2000 * (n + 1)))).Append(@"\intbl ");
                    foreach (char c in string.Join(row ? "\\cell " : " ", pages[i][k].Select(t => t.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}"))))
                        rtf.Append(c > 127 ? @"\u" + (short)c + "?" : c.ToString());
                    rtf.Append(row ? "\\cell\\row\r\n" : "\\par\r\n");
                }
            }
            File.WriteAllText(path, rtf.Append('}').ToString(), Encoding.ASCII);
        }

        // PowerPoint: a slide per page holding its text (and the watermark picture).
        internal static void Pptx(string path, List<List<List<string>>> pages, string watermark)
        {
            // Every slide is 10 by 7.5 inches and gets one text box at a fixed place, holding all
            // of the page's lines at 12 point, so the page layout and any images other than the
            // watermark are not kept, unlike in the SDK's PowerPoint converter.
            using (var document = PresentationDocument.Create(path, DocumentFormat.OpenXml.PresentationDocumentType.Presentation))
            {
                PresentationPart presentation = document.AddPresentationPart();
                var master = presentation.AddNewPart<SlideMasterPart>("rIdM");
                var layout = master.AddNewPart<SlideLayoutPart>("rIdL");
                layout.AddPart(master, "rIdM");
                var theme = master.AddNewPart<ThemePart>("rIdT");
                presentation.AddPart(theme, "rIdT");
                Feed(theme, "<a:theme " + A + " name=\"Office\"><a:themeElements><a:clrScheme name=\"Office\">" +
                    string.Concat(new[] { "dk1", "lt1", "dk2", "lt2", "accent1", "accent2", "accent3", "accent4", "accent5", "accent6", "hlink", "folHlink" }
                        .Select((n, k) => "<a:" + n + "><a:srgbClr val=\"" + (k == 1 || k == 3 ? "FFFFFF" : k < 4 ? "000000" : "4F81BD") + "\"/></a:" + n + ">")) +
                    "</a:clrScheme><a:fontScheme name=\"Office\">" + string.Concat(new[] { "major", "minor" }.Select(f => "<a:" + f + "Font><a:latin typeface=\"Arial\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:" + f + "Font>")) +
                    "</a:fontScheme><a:fmtScheme name=\"Office\">" + string.Concat(new[] { "fillStyleLst", "lnStyleLst", "effectStyleLst", "bgFillStyleLst" }.Select((n, k) => "<a:" + n + ">" +
                        string.Concat(Enumerable.Repeat(k == 1 ? "<a:ln w=\"9525\"><a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill></a:ln>" : k == 2 ? "<a:effectStyle><a:effectLst/></a:effectStyle>" : "<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>", 3)) + "</a:" + n + ">")) +
                    "</a:fmtScheme></a:themeElements></a:theme>");
                Feed(master, "<p:sldMaster " + P + "><p:cSld><p:spTree>" + Tree + "</p:spTree></p:cSld><p:clrMap bg1=\"lt1\" tx1=\"dk1\" bg2=\"lt2\" tx2=\"dk2\" accent1=\"accent1\" accent2=\"accent2\" " +
                    "accent3=\"accent3\" accent4=\"accent4\" accent5=\"accent5\" accent6=\"accent6\" hlink=\"hlink\" folHlink=\"folHlink\"/><p:sldLayoutIdLst><p:sldLayoutId id=\"2147483649\" r:id=\"rIdL\"/></p:sldLayoutIdLst></p:sldMaster>");
                Feed(layout, "<p:sldLayout " + P + "><p:cSld><p:spTree>" + Tree + "</p:spTree></p:cSld><p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sldLayout>");
                var ids = new StringBuilder();
                for (int i = 0; i < pages.Count; i++)
                {
                    var slide = presentation.AddNewPart<SlidePart>("rIdS" + i);
                    slide.AddPart(layout, "rIdL");
                    string pic = watermark != null ? AddImage(slide, watermark, "p").Split('|')[0] : "";
                    string text = string.Concat(pages[i].Select(l => "<a:p><a:r><a:rPr lang=\"en-US\" sz=\"1200\"/><a:t>" + X(string.Join(" ", l)) + "</a:t></a:r></a:p>"));
                    Feed(slide, "<p:sld " + P + "><p:cSld><p:spTree>" + Tree + pic + "<p:sp><p:nvSpPr><p:cNvPr id=\"2\" name=\"Text\"/><p:cNvSpPr txBox=\"1\"/><p:nvPr/></p:nvSpPr>" +
                        "<p:spPr><a:xfrm><a:off x=\"457200\" y=\"457200\"/><a:ext cx=\"8229600\" cy=\"5943600\"/></a:xfrm><a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></p:spPr>" +
                        "<p:txBody><a:bodyPr wrap=\"square\"><a:normAutofit/></a:bodyPr><a:lstStyle/>" + (text.Length > 0 ? text : "<a:p/>") + "</p:txBody></p:sp></p:spTree></p:cSld>" +
                        "<p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sld>");
                    ids.AppendFormat("<p:sldId id=\"{0}\" r:id=\"rIdS{1}\"/>", 256 + i, i);
                }
                Feed(presentation, "<p:presentation " + P + "><p:sldMasterIdLst><p:sldMasterId id=\"2147483648\" r:id=\"rIdM\"/></p:sldMasterIdLst>" +
                    (ids.Length > 0 ? "<p:sldIdLst>" + ids + "</p:sldIdLst>" : "") + "<p:sldSz cx=\"9144000\" cy=\"6858000\"/><p:notesSz cx=\"6858000\" cy=\"9144000\"/></p:presentation>");
            }
        }

        // Excel: one worksheet per (name, rows); a cell is a number when number() reads one, else text.
        internal static void Xlsx(string path, List<KeyValuePair<string, List<List<string>>>> sheets, string watermark, Func<string, double?> number)
        {
            // The workbook has no styles, column widths or number formats, only the cell values,
            // and a cell counts as numeric only when the supplied number function returns a value
            // for it.
            using (var document = SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbook = document.AddWorkbookPart();
                var list = new StringBuilder();
                for (int i = 0; i < sheets.Count; i++)
                {
                    var sheet = workbook.AddNewPart<WorksheetPart>("rIdS" + i);
                    string drawing = "";
                    if (watermark != null)
                    {
                        var part = sheet.AddNewPart<DrawingsPart>("rIdD");
                        string[] pic = AddImage(part, watermark, "xdr").Split('|');
                        Feed(part, "<xdr:wsDr xmlns:xdr=\"http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing\" " + A + "><xdr:oneCellAnchor><xdr:from><xdr:col>0</xdr:col>" +
                            "<xdr:colOff>0</xdr:colOff><xdr:row>0</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:from><xdr:ext cx=\"" + pic[1] + "\" cy=\"" + pic[2] + "\"/>" + pic[0] +
                            "<xdr:clientData/></xdr:oneCellAnchor></xdr:wsDr>");
                        drawing = "<drawing r:id=\"rIdD\"/>";
                    }
                    string rows = string.Concat(sheets[i].Value.Select(row => "<row>" + string.Concat(row.Select(cell => number(cell) is double d
                        ? "<c><v>" + d.ToString(System.Globalization.CultureInfo.InvariantCulture) + "</v></c>"
                        : "<c t=\"inlineStr\"><is><t xml:space=\"preserve\">" + X(cell) + "</t></is></c>")) + "</row>"));
                    Feed(sheet, "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" " + A + "><sheetData>" + rows + "</sheetData>" + drawing + "</worksheet>");
                    list.AppendFormat("<sheet name=\"{0}\" sheetId=\"{1}\" r:id=\"rIdS{2}\"/>", X(sheets[i].Key), i + 1, i);
                }
                Feed(workbook, "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" " + A + "><sheets>" + list + "</sheets></workbook>");
            }
        }

        internal static string Extension(ImageDocumentType type)
        {
            return type == ImageDocumentType.Jpeg ? ".jpg" : type == ImageDocumentType.Tiff ? ".tif" : "." + type.ToString().ToLowerInvariant();
        }

        // The watermark drawn at the top left of an image, made smaller when the image is.
        internal static void Stamp(Image image, string watermark)
        {
            if (watermark == null)
                return;
            using (var mark = Image.FromFile(watermark))
            using (var graphics = Graphics.FromImage(image))
            {
                float scale = Math.Min(1, Math.Min((float)image.Width / mark.Width, (float)image.Height / mark.Height));
                graphics.DrawImage(mark, 0, 0, mark.Width * scale, mark.Height * scale);
            }
        }

        internal static void SaveImage(Image image, Stream stream, ImageDocumentType type)
        {
            image.Save(stream, new[] { ImageFormat.Png, ImageFormat.Jpeg, ImageFormat.Bmp, ImageFormat.Gif, ImageFormat.Tiff }[(int)type]);
        }

        internal static void SaveImage(Image image, string path, ImageDocumentType type)
        {
            using (var stream = File.Create(path))
                SaveImage(image, stream, type);
        }

        // The images embedded in a page that System.Drawing can read.
        internal static List<Bitmap> EmbeddedImages(Page page)
        {
            var images = new List<Bitmap>();
            foreach (IPdfImage image in page.GetImages())
            {
                try
                {
                    byte[] data = image.TryGetPng(out byte[] png) ? png : image.RawBytes.ToArray();
                    using (var stream = new MemoryStream(data))
                    using (var read = Image.FromStream(stream))
                        images.Add(new Bitmap(read));
                }
                catch (Exception)
                {
                }
            }
            return images;
        }

        // A copy of a PDF: invisible OCR text on the pages given, the text watermark on every page, tags and the
        // PDF/A conformance claim when asked. Returns whether tags were added because the source had none.
        internal static bool Pdf(string source, string password, string target, ValidationMode mode, bool tagged,
            Dictionary<int, List<string>> ocr, TextWatermark watermark)
        {
            using (PdfSharp.Pdf.PdfDocument document = string.IsNullOrEmpty(password) ? PdfReader.Open(source, PdfDocumentOpenMode.Modify)
                : PdfReader.Open(source, password, PdfDocumentOpenMode.Modify))
            {
                for (int i = 0; i < document.PageCount; i++)
                {
                    PdfPage page = document.Pages[i];
                    double w = page.Width.Point, h = page.Height.Point;
                    var content = new StringBuilder();
                    // The OCR lines are drawn as invisible Helvetica text 12 points apart,
                    // starting 36 points from the left and 48 from the top, and not over the
                    // places of the words in the page image as in a searchable PDF from the SDK.
                    // For example, on a 792-point-high page the third line sits at y 720.
                    if (ocr != null && ocr.TryGetValue(i + 1, out List<string> lines))
                        for (int k = 0; k < lines.Count; k++)
                            content.AppendFormat("BT /SFText 10 Tf 3 Tr 1 0 0 1 36 {0} Tm {1} Tj ET\n", N(h - 48 - 12 * k), PdfString(lines[k]));
                    if (watermark != null && !string.IsNullOrEmpty(watermark.Text))
                    {
                        double size = Math.Min(60, 1.6 * w / Math.Max(1, watermark.Text.Length)), a = watermark.Angle * Math.PI / 180;
                        double cos = Math.Cos(a), sin = Math.Sin(a), half = watermark.Text.Length * size * 0.25;
                        content.AppendFormat("q {0} {1} {2} rg {0} {1} {2} RG BT /SFText {3} Tf {4} Tr {5} {6} {7} {5} {8} {9} Tm {10} Tj ET Q\n",
                            N(watermark.Color.R / 255.0), N(watermark.Color.G / 255.0), N(watermark.Color.B / 255.0), N(size), watermark.Stroke ? 1 : 0,
                            N(cos), N(sin), N(-sin), N(w / 2 - half * cos), N(h / 2 - half * sin), PdfString(watermark.Text));
                    }
                    if (content.Length == 0)
                        continue;
                    var fonts = page.Resources.Elements.GetDictionary("/Font");
                    if (fonts == null)
                        page.Resources.Elements["/Font"] = fonts = new PdfDictionary(document);
                    var font = new PdfDictionary(document);
                    font.Elements["/Type"] = new PdfName("/Font");
                    font.Elements["/Subtype"] = new PdfName("/Type1");
                    font.Elements["/BaseFont"] = new PdfName("/Helvetica");
                    font.Elements["/Encoding"] = new PdfName("/WinAnsiEncoding");
                    fonts.Elements["/SFText"] = font;
                    page.Contents.PrependContent().CreateStream(Encoding.ASCII.GetBytes("q\n"));
                    page.Contents.AppendContent().CreateStream(Encoding.ASCII.GetBytes("Q\n" + content));
                }
                PdfCatalog catalog = document.Internals.Catalog;
                int part = 0;
                string conformance = "";
                var name = System.Text.RegularExpressions.Regex.Match(mode.ToString(), @"(\d)([abu]?)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (name.Success)
                {
                    part = int.Parse(name.Groups[1].Value);
                    conformance = name.Groups[2].Value.ToUpperInvariant();
                }
                bool added = false;
                // The structure tree root added here has no structure elements, and no content is
                // marked, so the file claims to be tagged without a tag tree over its content,
                // which the SDK's tagging builds.
                if ((tagged || conformance == "A") && !catalog.Elements.ContainsKey("/StructTreeRoot"))
                {
                    var root = new PdfDictionary(document);
                    root.Elements["/Type"] = new PdfName("/StructTreeRoot");
                    document.Internals.AddObject(root);
                    catalog.Elements["/StructTreeRoot"] = root.Reference;
                    var mark = new PdfDictionary(document);
                    mark.Elements["/Marked"] = new PdfBoolean(true);
                    catalog.Elements["/MarkInfo"] = mark;
                    added = true;
                }
                // PDF/A is only claimed here, in the metadata written by PDFsharp, and nothing
                // checks the content against the chosen level, while the SDK's PDF/A converter
                // validates the result and reports on it.
                if (part == 0)
                {
                    document.Save(target);
                    return added;
                }
                // PDFsharp writes its own XMP metadata, claiming PDF/A-1a when asked; the claim is set to the chosen level.
                document.SetPdfA();
                using (var stream = new MemoryStream())
                {
                    document.Save(stream, false);
                    // The replacement conformance text has the same length as the one it replaces,
                    // and Latin-1 maps each byte to one character and back, so byte offsets in the
                    // saved file stay unchanged.
                    string pdf = Latin1.GetString(stream.ToArray()).Replace("<pdfaid:part>1</pdfaid:part>", "<pdfaid:part>" + part + "</pdfaid:part>")
                        .Replace("<pdfaid:conformance>A</pdfaid:conformance>", conformance.Length > 0 ? "<pdfaid:conformance>" + conformance + "</pdfaid:conformance>" : "<!--" + new string(' ', 35) + "-->");
                    File.WriteAllBytes(target, Latin1.GetBytes(pdf));
                }
                return added;
            }
        }

        private static string N(double value)
        {
            return value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
        }

        private static string PdfString(string text)
        {
            var s = new StringBuilder("(");
            foreach (char c in text)
                s.Append(c == '(' || c == ')' || c == '\\' ? "\\" + c : c < ' ' || c > '~' ? (c < 256 && c > 160 ? "\\" + Convert.ToString(c, 8) : "?") : c.ToString());
            return s.Append(')').ToString();
        }
    }
}
