// Stand-in for the SolidFramework PDF SDK: file and text helpers.
using System;
using System.IO;

namespace SolidFramework.Plumbing
{
    public static class Utilities
    {
        public static string CreateUniqueTempFileName(string extension)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }

        public static void FileCopy(string source, string destination, bool overwrite)
        {
            if (overwrite && File.Exists(destination))
                File.SetAttributes(destination, FileAttributes.Normal);
            File.Copy(source, destination, overwrite);
        }

        public static bool FileDelete(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.SetAttributes(path, FileAttributes.Normal);
                    File.Delete(path);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // A temp folder for one process's work, created on demand.
        public static string GetWorkerTempFolder(int processId)
        {
            string folder = Path.Combine(Path.GetTempPath(), "SolidWorker" + processId);
            Directory.CreateDirectory(folder);
            return folder;
        }

        // Fills a resource text's {0}-style placeholders and turns literal "\n" into line breaks.
        public static string ProcessResourceTags(this string text, params object[] args)
        {
            if (text == null)
                return string.Empty;
            text = text.Replace("\\n", Environment.NewLine);
            return args != null && args.Length > 0 ? string.Format(text, args) : text;
        }

        public static string ValidationModeToString(ValidationMode mode)
        {
            switch (mode)
            {
                case ValidationMode.Pdfa1a: return "PDF/A-1a";
                case ValidationMode.Pdfa1b: return "PDF/A-1b";
                case ValidationMode.Pdfa2a: return "PDF/A-2a";
                case ValidationMode.Pdfa2b: return "PDF/A-2b";
                case ValidationMode.Pdfa2u: return "PDF/A-2u";
                case ValidationMode.Pdfa3a: return "PDF/A-3a";
                case ValidationMode.Pdfa3b: return "PDF/A-3b";
                case ValidationMode.Pdfa3u: return "PDF/A-3u";
                case ValidationMode.Pdfa4: return "PDF/A-4";
                case ValidationMode.NonPDF: return "Not a PDF";
                default: return "PDF";
            }
        }
    }
}
