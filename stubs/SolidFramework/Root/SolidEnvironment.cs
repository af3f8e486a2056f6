// Stand-in for the SolidFramework PDF SDK: what the machine offers. Word, Excel and PowerPoint are not installed here.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace SolidFramework
{
    public static class SolidEnvironment
    {
        public static string Word { get { return null; } }

        public static string Excel { get { return null; } }

        public static string PowerPoint { get { return null; } }

        public static FileVersionInfo WordVersion { get { return null; } }

        // The file types that can become PDF: extension -> description.
        public static Dictionary<string, string> SupportedFileTypes
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { ".pdf", "PDF Files" },
                    { ".tif", "TIFF Images" },
                    { ".tiff", "TIFF Images" },
                    { ".jpg", "JPEG Images" },
                    { ".jpeg", "JPEG Images" },
                    { ".png", "PNG Images" },
                    { ".bmp", "Bitmap Images" },
                    { ".gif", "GIF Images" },
                    { ".txt", "Text Files" },
                };
            }
        }

        // One filter per description, then (when allSupported) one of every supported type; excluded extensions are left out.
        public static string GetSupportedFileFilters(bool allSupported, params string[] excluded)
        {
            var types = SupportedFileTypes.Where(t => !excluded.Contains(t.Key)).ToList();
            var filters = types.GroupBy(t => t.Value)
                .Select(g => string.Format("{0} ({1})|{1}", g.Key, string.Join(";", g.Select(t => "*" + t.Key))))
                .ToList();
            if (allSupported)
                filters.Add(string.Format("All Supported Files|{0}", string.Join(";", types.Select(t => "*" + t.Key))));
            return string.Join("|", filters);
        }
    }
}
