// Stand-in for the SolidFramework PDF SDK: shared page helpers (text lines, stand-in page image, OCR via tesseract, opening).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Exceptions;

namespace SolidFramework.Pdf
{
    internal static class PageText
    {
        public class Line
        {
            public List<Word> Words = new List<Word>();
            public string Text;
            public double Top;
            public double Bottom;
        }

        // Words top to bottom, left to right; a word joins a line when it overlaps the line's height.
        public static List<Line> Lines(Page page)
        {
            var lines = new List<Line>();
            foreach (Word w in page.GetWords().Where(w => !string.IsNullOrWhiteSpace(w.Text)).OrderByDescending(w => w.BoundingBox.Top))
            {
                double mid = (w.BoundingBox.Top + w.BoundingBox.Bottom) / 2;
                Line line = lines.FirstOrDefault(l => mid <= l.Top && mid >= l.Bottom);
                if (line == null)
                {
                    line = new Line { Top = w.BoundingBox.Top, Bottom = w.BoundingBox.Bottom };
                    lines.Add(line);
                }
                line.Words.Add(w);
            }
            foreach (Line l in lines)
            {
                l.Words.Sort((a, b) => a.BoundingBox.Left.CompareTo(b.BoundingBox.Left));
                l.Text = string.Join(" ", l.Words.Select(x => x.Text));
            }
            return lines;
        }

        public static string Text(Page page)
        {
            return string.Join(Environment.NewLine, Lines(page).Select(l => l.Text));
        }

        // The stand-in renderer: a white page with the words at their positions and the embedded images in their bounds.
        public static Bitmap Render(Page page, float dpi)
        {
            float k = dpi / 72f;
            var bmp = new Bitmap(Math.Max(1, (int)(page.Width * k)), Math.Max(1, (int)(page.Height * k)));
            bmp.SetResolution(dpi, dpi);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                foreach (IPdfImage image in page.GetImages())
                {
                    byte[] data = image.TryGetPng(out byte[] png) ? png : image.RawMemory.ToArray();
                    try
                    {
                        using (var ms = new MemoryStream(data))
                        using (var img = Image.FromStream(ms))
                        {
                            // The image's corners as the page shows them (turned with the page's rotation).
                            var b = image.Bounds;
                            PointF At(UglyToad.PdfPig.Core.PdfPoint p) => new PointF((float)(p.X * k), (float)((page.Height - p.Y) * k));
                            g.DrawImage(img, new[] { At(b.TopLeft), At(b.TopRight), At(b.BottomLeft) });
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                FontFamily family = FontFamily.GenericSansSerif;
                float ascent = (float)family.GetCellAscent(FontStyle.Regular) / family.GetEmHeight(FontStyle.Regular);
                foreach (Word w in page.GetWords())
                {
                    Letter first = w.Letters[0];
                    double points = first.PointSize > 0 ? first.PointSize : w.BoundingBox.Height;
                    float size = (float)Math.Max(1, points * k);
                    float width = (float)(w.BoundingBox.Width * k);
                    using (var probe = new Font(family, size, GraphicsUnit.Pixel))
                    {
                        float measured = g.MeasureString(w.Text, probe, PointF.Empty, StringFormat.GenericTypographic).Width;
                        if (measured > width && width > 0)
                            size = Math.Max(1, size * width / measured);
                    }
                    using (var font = new Font(family, size, GraphicsUnit.Pixel))
                        g.DrawString(w.Text, font, Brushes.Black, (float)(w.BoundingBox.Left * k), (float)((page.Height - first.StartBaseLine.Y) * k) - size * ascent, StringFormat.GenericTypographic);
                }
            }
            return bmp;
        }

        static readonly Dictionary<string, string> languages = new Dictionary<string, string>
        {
            { "au", "eng" }, { "en", "eng" }, { "de", "deu" }, { "fr", "fra" }, { "es", "spa" }, { "it", "ita" },
            { "pt", "por" }, { "nl", "nld" }, { "ru", "rus" }, { "ja", "jpn" }, { "zh", "chi_sim" }, { "zt", "chi_tra" }, { "pl", "pol" },
            { "sv", "swe" }, { "da", "dan" }, { "fi", "fin" }, { "no", "nor" }, { "cs", "ces" }, { "hu", "hun" },
            { "tr", "tur" }, { "el", "ell" }, { "ko", "kor" },
        };

        private static string TesseractLanguage(string code)
        {
            return code != null && languages.TryGetValue(code.ToLowerInvariant(), out string t) ? t : "eng";
        }

        // The program's codes for the languages tesseract has.
        public static List<string> InstalledLanguages()
        {
            var codes = new List<string>();
            foreach (string line in Run("--list-langs").Split('\n').Skip(1))
            {
                string t = line.Trim();
                foreach (var pair in languages)
                    if (pair.Value == t && pair.Key != "au" && !codes.Contains(pair.Key))
                        codes.Add(pair.Key);
            }
            return codes;
        }

        public static string Ocr(Bitmap image, string language)
        {
            string png = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            image.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            try
            {
                return Run("\"" + png + "\" stdout -l " + TesseractLanguage(language)).Replace("\f", "").TrimEnd();
            }
            finally
            {
                File.Delete(png);
            }
        }

        static string Run(string arguments)
        {
            var info = new ProcessStartInfo("tesseract", arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                CreateNoWindow = true,
            };
            try
            {
                using (Process p = Process.Start(info))
                {
                    p.ErrorDataReceived += (s, e) => { };
                    p.BeginErrorReadLine();
                    string text = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    return text;
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
                return "";
            }
        }

        public static UglyToad.PdfPig.PdfDocument Open(string path, string password)
        {
            try
            {
                var options = new ParsingOptions();
                if (!string.IsNullOrEmpty(password))
                    options.Password = password;
                return UglyToad.PdfPig.PdfDocument.Open(path, options);
            }
            catch (PdfDocumentEncryptedException)
            {
                throw new PasswordRequiredException();
            }
            catch (Exception e) when (!(e is IOException || e is UnauthorizedAccessException))
            {
                throw new BadDataException(e.Message);
            }
        }
    }
}
