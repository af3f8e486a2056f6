using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BelsaTra.Program
{
    static class Program
    {
        /// <summary>
        /// BelsaTra.exe [file ...]: the files are opened once the window shows.
        /// BelsaTra.exe /scan document | /image document: started by the Word add-in to scan into the document.
        /// BelsaTra.exe /pdf file.pdf document: converts the PDF into the document and exits.
        /// BelsaTra.exe /r: the program's own restart.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            OfficeCalledType calledType = OfficeCalledType.None;
            string officeFileName = null;
            List<string> loadFiles = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i].ToLowerInvariant();
                if ((arg == "/scan" || arg == "/image") && i + 1 < args.Length)
                {
                    calledType = arg == "/scan" ? OfficeCalledType.Scan : OfficeCalledType.Image;
                    officeFileName = args[++i];
                }
                else if (arg == "/pdf" && i + 2 < args.Length)
                {
                    calledType = OfficeCalledType.Pdf;
                    loadFiles.Add(System.IO.Path.GetFullPath(args[++i]));
                    officeFileName = args[++i];
                }
                else if (arg != "/r")
                {
                    loadFiles.Add(System.IO.Path.GetFullPath(args[i]));
                }
            }

            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(BelsaTra.App.Options.OptionsStorage.Current.LanguageCode);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(calledType, officeFileName, loadFiles.Count > 0 ? loadFiles.ToArray() : null));
            BelsaTra.App.Options.OptionsStorage.Current.Save();
        }
    }
}
