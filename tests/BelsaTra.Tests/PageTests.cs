/*
 * Drives the running program through its page features and checks the results outside it. Inserted
 * PDFs and images must show up in page order in the converted .docx. Menu inserts and deletes must
 * leave the right text in a saved copy. Copies must reach the clipboard folder in every format,
 * and an unsupported file must be refused with the pages kept. Each test starts the program
 * through UI, acts on the main window's fields and the dialogs it opens, and waits with Idle
 * between steps. Most tests end by closing without saving, because the changed pages make the
 * program ask first.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using BelsaTra.App;
using BelsaTra.App.Options;
using SolidFramework.Forms;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace BelsaTra.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so only one program and one set of
    /// open forms exists at a time; UI.WaitFor searches all of the process's open forms.
    /// </summary>
    [Collection("UI")]
    public class PageTests
    {
        public PageTests()
        {
            // Samples writes into UI.Temp without creating it, and the tests call Samples before
            // they start a UI, so the folder must already exist.
            Directory.CreateDirectory(UI.Temp);
        }

        // The pages changed: closing asks to save them; No.
        static void CloseWithoutSaving(UI ui)
        {
            // BeginInvoke rather than Invoke, because Close shows a modal question; Invoke would
            // block the test's thread until someone answered it.
            ui.Form.BeginInvoke(new Action(ui.Form.Close));
            var box = UI.WaitFor<SolidMessageBox>();
            var no = (Button)box.Controls.Find("buttonNo", true)[0];
            // IsDisposed is checked first, since Invoke on a disposed box fails; the click repeats
            // while the box is still visible after it.
            UI.Assert(() => box.IsDisposed || !(bool)box.Invoke(new Func<bool>(() => { no.PerformClick(); return box.Visible; })), "the question stayed");
            ui.WaitForExit();
        }

        // The options persist between runs: PDF to Word, no prompts, no launching of Word (Mono cannot open a document).
        static void ToWord(UI ui)
        {
            // With both prompts off, the later Convert goes straight to the save dialog, which the
            // Insert test answers with no other step.
            ui.Do(() =>
            {
                OptionsStorage.Current.LaunchAssociated = false;
                ui.Field<ToolStripCheckBox>("ToolStripCheckBoxPromptPageRange").Checked = false;
                ui.Field<ToolStripCheckBox>("ToolStripCheckBoxPromptOptions").Checked = false;
            });
            ui.Click("ToolStripConvertMenuItemPDFtoWord");
            ui.Idle();
        }

        /// <summary>
        /// InnerText joins the text of every run with no separators, so callers look for words by
        /// position rather than by whole lines.
        /// </summary>
        static string TextOfDocx(string path)
        {
            using (var document = WordprocessingDocument.Open(path, false))
            {
                return document.MainDocumentPart.Document.Body.InnerText;
            }
        }

        // Opens a context menu as a right click does (the program adds its items as it opens), then clicks the named item.
        internal static void MenuClick(UI ui, ContextMenuStrip menu, Control owner, string itemName)
        {
            // A failed Assert inside Invoke is passed back to the test's thread, where it fails
            // the test.
            ui.Do(() =>
            {
                menu.Show(owner, new Point(20, 20));
                ToolStripItem item = menu.Items[itemName];
                Assert.True(item != null && item.Enabled, itemName);
                item.PerformClick();
                menu.Close();
            });
        }

        /// <summary>
        /// Finds the control by name anywhere inside the dialog and acts on it on the dialog's
        /// thread; a missing name throws at [0].
        /// </summary>
        static void Choose<T>(T dialog, string name, Action<T, Control> choose) where T : Form
        {
            dialog.Invoke(new Action(() => choose(dialog, dialog.Controls.Find(name, true)[0])));
        }

        // Job 8: Insert PDF at the selected page and Insert Image at the end; Convert then holds every page's text.
        [Fact]
        public void InsertPdfAndImageAddPagesThatConvertIncludes()
        {
            string pdf = Samples.Pdf("insert-main.pdf", "Alpha first", "Beta second");
            string other = Samples.Pdf("insert-other.pdf", "Gamma inserted");
            string image = Samples.Image("insert-scan.png", "DELTA SCANNED");
            string docx = Path.Combine(UI.Temp, "insert-main.docx");
            using (var ui = new UI(pdf))
            {
                var viewer = ui.Field<PdfViewer>("pdfViewer1");
                ToWord(ui);
                // The final order check expects Gamma between Alpha and Beta, so the PDF goes in
                // at the selected second page.
                ui.Do(() => viewer.Thumbnails.Items[1].Selected = true);
                ui.Click("ToolStripInsertPDF");
                UI.Answer<SolidOpenFileDialog>("textBoxFileName", other);
                ui.Idle();
                // With nothing selected, the image is expected to go at the end, which puts DELTA
                // last.
                ui.Do(() => viewer.Thumbnails.SelectedItems.Clear());
                ui.Click("ToolStripButtonInsertImage");
                UI.Answer<SolidOpenFileDialog>("textBoxFileName", image);
                ui.Idle();
                // 2 own pages + 1 inserted page + 1 image = 4 thumbnails.
                Assert.Equal(4, ui.Get(() => viewer.Thumbnails.Items.Count));
                ui.ClickButton("ToolStripConvertButton");
                UI.Answer<SolidSaveFileDialog>("textBoxFileName", docx);
                // Polls for up to 60 seconds, because the .docx is written while the program keeps
                // running.
                UI.Assert(() => File.Exists(docx), "no .docx was written");
                ui.Idle();
                // a close cancelled at the question leaves the window working: Copy follows the selection again
                ui.Form.BeginInvoke(new Action(ui.Form.Close));
                var question = UI.WaitFor<SolidMessageBox>();
                // buttonCancel leaves the program open, so unlike CloseWithoutSaving this does not
                // wait for an exit.
                question.Invoke(new Action(((Button)question.Controls.Find("buttonCancel", true)[0]).PerformClick));
                ui.Idle();
                // Selecting and then clearing the first page checks that Copy turns on and off
                // again after the cancelled close.
                foreach (bool selected in new[] { true, false })
                {
                    ui.Do(() => viewer.Thumbnails.Items[0].Selected = selected);
                    ui.Idle();
                    Assert.Equal(selected, ui.Get(() => ui.Field<ToolStripItem>("ToolStripButtonCopy").Enabled));
                }
                CloseWithoutSaving(ui);
            }
            string text = TextOfDocx(docx);
            // Each word's index in the text, for example 0, 12, 26, 38; a missing word gives -1.
            int[] at = new[] { "Alpha", "Gamma", "Beta", "DELTA" }.Select(word => text.IndexOf(word)).ToArray();
            // Passes only if every word is found and the indices are already in ascending order,
            // that is Alpha, Gamma, Beta, DELTA.
            Assert.True(at.All(i => i >= 0) && at.SequenceEqual(at.OrderBy(i => i)), text);
        }

        // Job 8: the thumbnails' menu inserts another PDF before a chosen page and deletes a page range.
        [Fact]
        public void ThumbnailsMenuInsertsAndDeletesPages()
        {
            string pdf = Samples.Pdf("menu-main.pdf", "Alpha first", "Beta second", "Omega third");
            string other = Samples.Pdf("menu-other.pdf", "Gamma inserted");
            string copy = Path.Combine(UI.Temp, "menu-copy.pdf");
            using (var ui = new UI(pdf))
            {
                var viewer = ui.Field<PdfViewer>("pdfViewer1");
                MenuClick(ui, viewer.ThumbnailsContextMenu, viewer.Thumbnails, "myInsertPagesMenuItem");
                UI.Answer<SolidOpenFileDialog>("textBoxFileName", other);
                // The file dialog comes first, then the dialog that asks where the pages go.
                var inserter = UI.WaitFor<InsertPagesDialog>();
                Choose(inserter, "BeforeRadioButton", (d, c) => ((RadioButton)c).Checked = true);
                Choose(inserter, "PageComboBox", (d, c) => ((ComboBox)c).SelectedIndex = 1);
                Choose(inserter, "OKButton", (d, c) => ((Button)c).PerformClick());
                ui.Idle();
                MenuClick(ui, viewer.ThumbnailsContextMenu, viewer.Thumbnails, "myDeletePagesMenuItem");
                // After the insert the order is Alpha, Gamma, Beta, Omega, so deleting 3-4 removes
                // Beta and Omega and leaves two pages.
                UI.Answer<PageRangeForm>("textBoxPageRange", "3-4");
                ui.Idle();
                Assert.Equal(2, ui.Get(() => viewer.Thumbnails.Items.Count));
                // The copy is read with PdfPig after the program has closed.
                ui.Do(() => viewer.Model.Save(copy, false, true));
                CloseWithoutSaving(ui);
            }
            string text = Samples.TextOf(copy);
            Assert.True(text.IndexOf("Alpha first") < text.IndexOf("Gamma inserted") && !text.Contains("Beta") && !text.Contains("Omega"), text);
        }

        // Job 9: Copy puts the selected page, then the page's context menu Copy puts a dragged area, on the clipboard in each format;
        // the page of a scan saved as PDF is read by OCR.
        [Fact]
        public void CopyPutsSelectedPageAndAreaOnClipboard()
        {
            string pdf = Samples.Pdf("copy-main.pdf", "Alpha first", "Beta second");
            string scan = Samples.ImagePdf("copy-scan.pdf", Samples.Image("copy-scan.png", "SCANNED WORDS"));
            string clip = Path.Combine(UI.Temp, "clipboard");
            Directory.CreateDirectory(clip);
            // This must be set before the UI starts, because the program runs in this process and
            // reads it there; each clipboard format is then expected as a file named after it in
            // that folder.
            Environment.SetEnvironmentVariable("CLIPBOARD_STANDIN_DIR", clip);
            string Format(string name) => Path.Combine(clip, name);
            using (var ui = new UI(pdf, scan))
            {
                var viewer = ui.Field<PdfViewer>("pdfViewer1");
                ui.Do(() => viewer.Thumbnails.Items[1].Selected = true);
                ui.Click("ToolStripButtonCopy");
                // The Rich Text file serves as the signal that the copy has been written; the
                // other formats are read after Idle.
                UI.Assert(() => File.Exists(Format("Rich Text Format")), "the pages did not reach the clipboard");
                ui.Idle();
                Assert.Contains("Beta second", Encoding.Unicode.GetString(File.ReadAllBytes(Format("CF_UNICODETEXT"))));
                Assert.Contains("Beta second", File.ReadAllText(Format("Rich Text Format")));
                using (var image = new Bitmap(Format("CF_BITMAP")))
                {
                    // A whole portrait page: over 1000 pixels wide and taller than wide, like the
                    // 595 by 842 sample page.
                    Assert.True(image.Width > 1000 && image.Height > image.Width);
                }

                var pageBox = typeof(PdfViewer).GetField("pageBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewer);
                // Calls the control's protected mouse handlers by reflection; MethodInfo.Invoke
                // dispatches to pageBox's own overrides.
                void Mouse(string handler, int x, int y) => typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(pageBox, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
                ui.Do(() =>
                {
                    // A drag from (60, 40) to (300, 75) selects an area much wider than it is
                    // tall, which the first check below relies on.
                    Mouse("OnMouseDown", 60, 40);
                    Mouse("OnMouseUp", 300, 75);
                });
                MenuClick(ui, viewer.PageViewContextMenu, (Control)pageBox, "myCopyStripMenuItem");
                UI.Assert(() => File.Exists(Format("HTML Format")), "the area did not reach the clipboard");
                ui.Idle();
                Assert.Contains("Beta second", File.ReadAllText(Format("HTML Format")));
                Assert.Contains("Beta second", Encoding.Unicode.GetString(File.ReadAllBytes(Format("CF_UNICODETEXT"))));
                // The area is 40 to 75 points from the page's top; the line's letters stand about 53 to 62 points from it.
                using (var image = new Bitmap(Format("CF_BITMAP")))
                {
                    Assert.True(image.Width > image.Height);
                    // Maps each row with any pixel darker than half brightness to points from the
                    // page's top: with a height of 70, row 28 gives 40 + 35 × 28 / 70 = 54.
                    var dark = Enumerable.Range(0, image.Height).Where(y => Enumerable.Range(0, image.Width).Any(x => image.GetPixel(x, y).GetBrightness() < 0.5f))
                        .Select(y => 40 + 35.0 * y / image.Height).ToArray();
                    // Every dark row must lie between 50 and 65 points, which holds the line's
                    // letters and nothing above or below them.
                    Assert.True(dark.Length > 0 && dark.Min() > 50 && dark.Max() < 65, "the picture is not the area: " + string.Join(" ", dark));
                }

                ui.Do(() => viewer.FileList.Items[1].Selected = true);
                // Selecting the second file loads it in the background, so the test polls until
                // the viewer's OriginalPath is the scan.
                UI.Assert(() => ui.Get(() => viewer.OriginalPath) == scan, "the scan did not show");
                ui.Do(() => viewer.Thumbnails.Items[0].Selected = true);
                // Clears the earlier copy's files, so the wait below sees only the scanned page's
                // bitmap.
                Array.ForEach(Directory.GetFiles(clip), File.Delete);
                ui.Click("ToolStripButtonCopy");
                UI.Assert(() => File.Exists(Format("CF_BITMAP")), "the scanned page did not reach the clipboard");
                ui.Idle();
                Assert.Contains("SCANNED WORDS", Encoding.Unicode.GetString(File.ReadAllBytes(Format("CF_UNICODETEXT"))));
            }
        }

        // A file that is neither a PDF nor an image: the program says the type is not supported and the pages stay.
        [Fact]
        public void InsertingUnsupportedFileSaysSo()
        {
            string pdf = Samples.Pdf("unsupported-main.pdf", "Alpha first");
            string notes = Path.Combine(UI.Temp, "notes.xyz");
            File.WriteAllText(notes, "not an image");
            using (var ui = new UI(pdf))
            {
                ui.Click("ToolStripButtonInsertImage");
                UI.Answer<SolidOpenFileDialog>("textBoxFileName", notes);
                var box = UI.WaitFor<SolidMessageBox>();
                // The message text is read on the box's own thread.
                Assert.Equal("This file type is not supported.", box.Invoke(new Func<string>(() => box.Controls.Find("labelContent", true)[0].Text)));
                UI.Answer<SolidMessageBox>();
                ui.Idle();
                // The single page of the PDF is still the only one.
                Assert.Equal(1, ui.Get(() => ui.Field<PdfViewer>("pdfViewer1").Thumbnails.Items.Count));
            }
        }
    }
}
