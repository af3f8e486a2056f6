using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using SolidFramework.Forms;
using Xunit;

namespace BelsaTra.Tests
{
    // Job 16: Scan to Word, as the Word add-in starts it (/scan document.docx), with the scanner stand-in.
    [Collection("UI")]
    public class ScanTests : IDisposable
    {
        // The other tests run without scanners.
        public void Dispose()
        {
            // xUnit calls Dispose after each test. The variable is process-wide and would
            // otherwise give later tests scanners.
            Environment.SetEnvironmentVariable("SCANNER_STANDIN_DIR", null);
        }

        // A scanner of the scanner stand-in (in the test's own set of scanners): a folder whose page images are scanned in name order.
        static string Scanner(string set, string name, params string[] pages)
        {
            string root = Path.Combine(UI.Temp, set);
            string folder = Path.Combine(root, name);
            Directory.CreateDirectory(folder);
            // Each test uses its own set folder, so scanners from earlier tests are not listed.
            Environment.SetEnvironmentVariable("SCANNER_STANDIN_DIR", root);
            for (int i = 0; i < pages.Length; i++)
            {
                // Pages are named 0.png, 1.png and so on under the temp folder, so their name
                // order is their scan order.
                Samples.Image(Path.Combine(set, name, i + ".png"), pages[i]);
            }
            return folder;
        }

        static int PageCount(UI ui)
        {
            return ui.Get(() => ui.Field<Thumbnails>("thumbnailsView").Model.PageCount);
        }

        static void Press(Form dialog, string button)
        {
            dialog.Invoke(new Action(() => ((Button)dialog.Controls.Find(button, true)[0]).PerformClick()));
        }

        // Start Scan, then Scan with options, bring the pages in, at the end or before the selected page (one the scanner turned is turned back);
        // Save to Word reads them by OCR into the document and ends the program.
        [Fact]
        public void ScanToWordWritesTheScannedTextIntoTheDocument()
        {
            string folder = Scanner("scan", "Flatbed", "SCANNED LETTER");
            using (var image = Image.FromFile(Samples.Image("turned.png", "SECOND PAGE")))
            {
                // The picture is saved upside down. The document must still read SECOND PAGE, so
                // the page has to be turned back before OCR.
                image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                image.Save(Path.Combine(folder, "1_rot180.png"));
            }
            string docx = Path.Combine(UI.Temp, "scan.docx");
            using (var ui = new UI("/scan", docx))
            {
                ui.ClickButton("toolStripSplitButtonStartScan");
                // One scan gives two pages, 0.png and 1_rot180.png.
                UI.Assert(() => PageCount(ui) == 2, "the scanned pages did not come in");
                ui.Idle();
                // Selecting the second page, SECOND PAGE, puts the next two pages before it:
                // LETTER, LETTER, SECOND, SECOND.
                ui.Do(() => ui.Field<Thumbnails>("thumbnailsView").Items[1].Selected = true);
                ui.Click("scanWithOptionsToolStripMenuItem");
                // The options dialog is the form with comboBoxScanner as a direct child.
                Press(UI.WaitFor<Form>(f => f.Controls.Find("comboBoxScanner", false).Length == 1), "buttonOK");
                UI.Assert(() => PageCount(ui) == 4, "the scanned pages did not come in at the selected page");
                ui.Idle();
                ui.ClickButton("toolStripSavetoWord");
                ui.WaitForExit();
            }
            using (var document = WordprocessingDocument.Open(docx, false))
            {
                string text = document.MainDocumentPart.Document.Body.InnerText;
                Assert.Matches("SCANNED LETTER.*SCANNED LETTER.*SECOND PAGE.*SECOND PAGE", text);
            }
        }

        // A scanner that delivers no page says so; the scanner used last is chosen again at the next start.
        [Fact]
        public void EmptyScannerSaysSoAndIsChosenAgainNextTime()
        {
            // The names sort A before B, so index 1 below is B-Empty.
            Scanner("empty", "A-Feeder", "PAGE");
            Scanner("empty", "B-Empty");
            string docx = Path.Combine(UI.Temp, "empty.docx");
            using (var ui = new UI("/scan", docx))
            {
                ui.Do(() => ui.Field<ToolStripComboBox>("toolStripScannersComboBox").SelectedIndex = 1);
                ui.ClickButton("toolStripSplitButtonStartScan");
                var box = UI.WaitFor<SolidMessageBox>();
                Assert.Contains("The scanner delivered no image.", box.Content);
                Press(box, "buttonOK");
                ui.Idle();
                Assert.Equal(0, PageCount(ui));
            }
            // A second start of the program must restore the scanner chosen in the first.
            using (var ui = new UI("/scan", docx))
            {
                Assert.Equal("B-Empty", ui.Get(() => ui.Field<ToolStripComboBox>("toolStripScannersComboBox").Text));
            }
            // Nothing was saved, so no document may exist.
            Assert.False(File.Exists(docx));
        }

        // Cancel with scanned pages not saved asks first: Cancel keeps the window, its pages and its scanner working,
        // No closes without saving.
        [Fact]
        public void CancelAsksBeforeDroppingUnsavedPages()
        {
            Scanner("cancel", "Flatbed", "UNSAVED PAGE");
            string docx = Path.Combine(UI.Temp, "unsaved.docx");
            using (var ui = new UI("/scan", docx))
            {
                ui.ClickButton("toolStripSplitButtonStartScan");
                UI.Assert(() => PageCount(ui) == 1, "the scanned page did not come in");
                ui.Idle();
                ui.Click("toolStripButtonCancel");
                Press(UI.WaitFor<SolidMessageBox>(), "buttonCancel");
                ui.Idle();
                Assert.Equal(1, PageCount(ui));
                ui.ClickButton("toolStripSplitButtonStartScan");
                // The page kept after the cancelled close plus one new page gives 2.
                UI.Assert(() => PageCount(ui) == 2, "the scanner stopped working after the close was cancelled");
                ui.Idle();
                ui.Click("toolStripButtonCancel");
                // No closes without saving, so no document is written.
                Press(UI.WaitFor<SolidMessageBox>(), "buttonNo");
                ui.WaitForExit();
            }
            Assert.False(File.Exists(docx));
        }
    }
}
