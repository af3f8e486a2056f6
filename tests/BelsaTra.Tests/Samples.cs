using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace BelsaTra.Tests
{
    // The files the tests open: made here, with known text.
    static class Samples
    {
        // A PDF with one page for each text; each line of a text is a line on its page.
        public static string Pdf(string name, params string[] pages)
        {
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            foreach (string text in pages)
            {
                // 595 × 842 points is A4.
                var page = builder.AddPage(595, 842);
                // PDF y counts up from the bottom, so the first line sits 62 points below the top
                // (842 − 780). Each following line is 20 points lower.
                double y = 780;
                foreach (string line in text.Split('\n'))
                {
                    // 72 points is a one-inch margin.
                    page.AddText(line, 12, new PdfPoint(72, y), font);
                    y -= 20;
                }
            }
            return Write(name, builder.Build());
        }

        // The same PDF, protected by an open password.
        public static string ProtectedPdf(string name, string password, params string[] pages)
        {
            // The PDF is rewritten in place, so the path returned is the protected file.
            string path = Pdf(name, pages);
            var document = PdfSharp.Pdf.IO.PdfReader.Open(path, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Modify);
            document.SecuritySettings.UserPassword = password;
            document.SecuritySettings.OwnerPassword = password + "-owner";
            document.Save(path);
            return path;
        }

        // A scanned-looking page: black text on white, large enough for OCR.
        public static string Image(string name, string text)
        {
            string path = Path.Combine(UI.Temp, name);
            using (var bitmap = new Bitmap(1240, 400))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 48))
            {
                graphics.Clear(Color.White);
                graphics.DrawString(text, font, Brushes.Black, 40, 120);
                // Only a .jpg name gives JPEG; any other name is saved as PNG. The name may hold
                // subfolders under the temp folder.
                bitmap.Save(path, name.EndsWith(".jpg") ? ImageFormat.Jpeg : ImageFormat.Png);
            }
            return path;
        }

        // A scan saved as PDF, in two pages: the picture on the first page, nothing on the second.
        public static string ImagePdf(string name, string picture)
        {
            string path = Path.Combine(UI.Temp, name);
            using (var document = new PdfSharp.Pdf.PdfDocument())
            {
                using (var graphics = PdfSharp.Drawing.XGraphics.FromPdfPage(document.AddPage()))
                using (var image = PdfSharp.Drawing.XImage.FromFile(picture))
                {
                    // 310 × 100 points keeps the picture's 1240 × 400 ratio of 3.1. Four pixels
                    // per point comes to about 288 dpi for OCR.
                    graphics.DrawImage(image, 72, 72, 310, 100);
                }
                // The empty second page gives the scan PDF a page with neither text nor picture.
                document.AddPage();
                document.Save(path);
            }
            return path;
        }

        public static string Write(string name, byte[] bytes)
        {
            string path = Path.Combine(UI.Temp, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        // The text of every page of a PDF, as PdfPig reads it.
        public static string TextOf(string pdf)
        {
            using (var document = UglyToad.PdfPig.PdfDocument.Open(pdf))
            {
                var text = new System.Text.StringBuilder();
                foreach (var page in document.GetPages())
                {
                    // AppendLine keeps the last word of one page from running into the first of
                    // the next.
                    text.AppendLine(page.Text);
                }
                return text.ToString();
            }
        }
    }
}
