// Stand-in for the SolidFramework imaging library: an image file and the turn the scanner applied to it.
using System;
using System.Text.RegularExpressions;

namespace SolidFramework.Imaging
{
    public class Image : IDisposable
    {
        private Image(string path)
        {
            Path = path;
        }

        public static Image Create(string path)
        {
            return new Image(path);
        }

        public string Path { get; private set; }

        // The scanner stand-in's turn is read from the file name: "rot90", "rot180" or "rot270" (= -90); else 0.
        public int WasAutoRotated
        {
            get
            {
                Match m = Regex.Match(System.IO.Path.GetFileNameWithoutExtension(Path), "rot(90|180|270)", RegexOptions.IgnoreCase);
                if (!m.Success)
                    return 0;
                int turn = int.Parse(m.Groups[1].Value);
                return turn == 270 ? -90 : turn;
            }
        }

        public void Dispose()
        {
        }
    }

    // The OCR languages the machine has (tesseract's), as the program's two-letter codes; "au" (automatic) first.
    public static class Ocr
    {
        public static StringsArray Languages
        {
            get
            {
                var languages = new StringsArray();
                var installed = SolidFramework.Pdf.PageText.InstalledLanguages();
                if (installed.Count > 0)
                    languages.Add("au");
                languages.AddRange(installed);
                return languages;
            }
        }
    }
}
