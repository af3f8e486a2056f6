using Microsoft.Win32;

namespace BelsaTra.App
{
    public static class SystemInfo
    {
        // Microsoft Office Document Imaging (MODI): its version, or empty when it is not installed.
        public static string GetModiVersion()
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"MODI.Document\CurVer"))
            {
                return key == null ? string.Empty : key.GetValue(null) as string ?? string.Empty;
            }
        }

        public static bool PdfViewerInstalled()
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(".pdf"))
            {
                return key != null && !string.IsNullOrEmpty(key.GetValue(null) as string);
            }
        }
    }
}
