using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using SolidFramework.Forms;
using Xunit;

namespace BelsaTra.Tests
{
    [Collection("UI")]
    public class ScanTests
    {
        // A scanner of the scanner stand-in: a folder of page images, in name order.
        static string Scanner(string name, params string[] pages)
        {
            string root = Path.Combine(UI.Temp, "scanners");
            Directory.CreateDirectory(Path.Combine(root, name));
            Environment.SetEnvironmentVariable("SCANNER_STANDIN_DIR", root);
            for (int i = 0; i < pages.Length; i++)
            {
                Samples.Image(Path.Combine("scanners", name, i + ".png"), pages[i]);
            }
            return root;
        }

        static int PageCount(UI ui)
        {
            return ui.Get(() => ui.Field<Thumbnails>("thumbnailsView").Model.PageCount);
        }

        // Job 16: /scan document.docx: Start Scan brings the scanner's pages in, Save to Word reads them by OCR
        // into the document and ends the program.
        [Fact]
        public void ScanToWordWritesTheScannedTextIntoTheDocument()
        {
            Scanner("Flatbed", "SCANNED LETTER", "SECOND PAGE");
            string docx = Path.Combine(UI.Temp, "scan.docx");
            using (var ui = new UI("/scan", docx))
            {
                ui.Click("toolStripSplitButtonStartScan");
                UI.Assert(() => PageCount(ui) == 2, "the scanned pages did not come in");
                ui.Idle();
                ui.Click("saveToolStripMenuItem");
                UI.Assert(() => !ui.Get(() => ui.Form.Visible), "the program did not end");
            }
            using (var document = WordprocessingDocument.Open(docx, false))
            {
                string text = document.MainDocumentPart.Document.Body.InnerText;
                Assert.Contains("SCANNED LETTER", text);
                Assert.Contains("SECOND PAGE", text);
                Assert.True(text.IndexOf("SCANNED LETTER") < text.IndexOf("SECOND PAGE"));
            }
        }
    }
}
