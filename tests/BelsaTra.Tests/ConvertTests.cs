/*
 * Drives the running program through its Convert commands and then opens the files those commands
 * wrote to check their contents. Open starts the program with some files and switches off the
 * prompts and the launch of the output's program. Convert picks a converter, presses Convert and
 * fills in the save or folder dialog. Done then waits until the window's commands are enabled
 * again, and Status reads each file row's result. Helpers read Word text, check the order of
 * words, answer message boxes, click context menu items, send mouse events and look for the trial
 * watermark's colour in images.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BelsaTra.App.Options;
using DocumentFormat.OpenXml.Packaging;
using SlideId = DocumentFormat.OpenXml.Presentation.SlideId;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;
using Row = DocumentFormat.OpenXml.Spreadsheet.Row;
using SolidFramework.Converters.Plumbing;
using SolidFramework.Forms;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace BelsaTra.Tests
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, so these tests and the other "UI"
    /// tests never drive two program windows at once.
    /// </summary>
    [Collection("UI")]
    public class ConvertTests
    {
        // A page with a table: cells far enough apart to be read as cells.
        const string Table = "Prices\nName        Price        Count\nApple        1.50        3\nPear        2.25        7";

        /// <summary>
        /// xUnit makes a new instance for each test, so the temp folder exists before every test
        /// writes its samples or outputs there.
        /// </summary>
        public ConvertTests()
        {
            // CreateDirectory does nothing when the folder already exists, so running this for
            // every test is harmless.
            Directory.CreateDirectory(UI.Temp);
        }

        // The program with the files open, no prompt for page range or options (the options persist between runs),
        // and no launching of the output's associated program (Mono here cannot open a document: Process.Start throws).
        static UI Open(params string[] files)
        {
            // The files become the program's command line, so a leading switch such as "/pdf"
            // passes through unchanged.
            var ui = new UI(files);
            // These settings live in the shared OptionsStorage and are saved between runs, so each
            // test resets them here, whatever an earlier test left behind.
            ui.Do(() =>
            {
                OptionsStorage.Current.LaunchAssociated = false;
                ui.Field<ToolStripCheckBox>("ToolStripCheckBoxPromptPageRange").Checked = false;
                ui.Field<ToolStripCheckBox>("ToolStripCheckBoxPromptOptions").Checked = false;
            });
            return ui;
        }

        // Picks a converter from the Convert drop-down, presses Convert and answers the Save or folder dialog.
        static void Convert(UI ui, string converterItem, string output, bool folder = false)
        {
            // Null keeps the converter already chosen: the default PDF to Word, or one a test
            // picked earlier from the ribbon.
            if (converterItem != null)
            {
                ui.Click(converterItem);
                ui.Idle();
            }
            // Convert opens the save dialog and waits there, so the next step answers it by the
            // dialog's text box.
            ui.ClickButton("ToolStripConvertButton");
            // Folder outputs, such as extracted data as CSV, images and batch runs, ask for a
            // folder instead of a file name.
            if (folder)
            {
                UI.Answer<SolidFolderBrowserDialog>("textBoxFileName", output);
            }
            else
            {
                UI.Answer<SolidSaveFileDialog>("textBoxFileName", output);
            }
            // Without this wait the caller could open the output before the conversion has written
            // it.
            Done(ui);
        }

        // Waits until the command in hand has ended: the window's commands are enabled again and no dialog is open.
        static void Done(UI ui)
        {
            // disableCount is a private field of the main form; reflection reads it, and a
            // non-zero value means a command still holds the window's commands disabled.
            var count = typeof(BelsaTra.Program.MainForm).GetField("disableCount", BindingFlags.Instance | BindingFlags.NonPublic);
            // ui.Get reads the field on the window's thread, so the value is not read while the
            // form is changing it.
            UI.Assert(() => ui.Get(() => (int)count.GetValue(ui.Form)) == 0, "the command did not end");
            ui.Idle();
        }

        /// <summary>
        /// SubItems[1] is the file list's second column, the row's status text such as "Success",
        /// "No tables" or "Password"; row 0 is the first file opened.
        /// </summary>
        static string Status(UI ui, int row = 0)
        {
            return ui.Get(() => ui.Field<PdfViewer>("pdfViewer1").FileList.Items[row].SubItems[1].Text);
        }

        static string WordText(string docx)
        {
            // Each file is opened read-only, so the check does not change the output.
            using (var document = WordprocessingDocument.Open(docx, false))
            {
                // Every trial output must carry at least one image part, the watermark, or the
                // test fails here before any text is compared.
                Assert.True(document.MainDocumentPart.ImageParts.Any(), "no trial watermark in " + docx);
                // Only the body's direct Paragraph children are read, so table text is left out:
                // with tables detected, the table's lines do not show up in this text. An empty
                // paragraph becomes an empty line, which is why page breaks appear as "\n\n" in
                // the expected strings.
                return string.Join("\n", document.MainDocumentPart.Document.Body.Elements<DocumentFormat.OpenXml.Wordprocessing.Paragraph>().Select(p => p.InnerText)).Trim('\n');
            }
        }

        static void InOrder(string text, params string[] words)
        {
            // IndexOf finds each word's first occurrence, and gives -1 when the word is missing.
            int[] at = words.Select(w => text.IndexOf(w, StringComparison.Ordinal)).ToArray();
            // Every word must be found, and the positions may not go down. For "a b c" with the
            // words "b" and "a", the positions 2 and 0 fail. Equal positions pass. The whole text
            // is the failure message.
            Assert.True(at.All(i => i >= 0) && at.SequenceEqual(at.OrderBy(i => i)), text);
        }

        // Job 4: PDF to Word is the default converter; a .docx (or .rtf) with the pages' text in order and the trial watermark;
        // with Detect tables on, the table's lines become a table's rows. Flowing (the default) joins the lines of a paragraph;
        // Exact keeps each line, with its indent and the space above it.
        [Fact]
        public void ConvertToWordWritesDocxAndRtf()
        {
            // The first page's second line starts with four spaces, so Exact mode has an indent to
            // keep; the second page holds the table.
            string pdf = Samples.Pdf("word.pdf", "Alpha first page\n    its second line", Table);
            string docx = Path.Combine(UI.Temp, "word.docx"), rtf = Path.Combine(UI.Temp, "word.rtf"), exact = Path.Combine(UI.Temp, "word-exact.docx");
            using (var ui = Open(pdf))
            {
                // Detect tables is switched on for the first two outputs, so both Flowing and
                // Exact are tested with the table turned into rows.
                ui.Do(() => ui.Field<ToolStripCheckBox>("ToolStripCheckBoxDetectTables").Checked = true);
                Convert(ui, null, docx);
                Assert.Equal("Success", Status(ui));
                // Index 2 of the reconstruction mode list is the mode the assertions on `exact`
                // treat as Exact: each line stays its own paragraph.
                ui.Do(() => ui.Field<ToolStripComboBox>("ToolStripComboBoxReconstructionMode").SelectedIndex = 2);
                Convert(ui, null, exact);
                // Both settings go back to the defaults before the RTF, because the options
                // persist and the RTF check expects no table rows.
                ui.Do(() =>
                {
                    ui.Field<ToolStripComboBox>("ToolStripComboBoxReconstructionMode").SelectedIndex = 0;
                    ui.Field<ToolStripCheckBox>("ToolStripCheckBoxDetectTables").Checked = false;
                });
                Convert(ui, null, rtf);
            }
            // Flowing joins the indented second line onto the first with a single space.
            Assert.Equal("Alpha first page its second line\n\nPrices", WordText(docx));
            Assert.Equal("Alpha first page\nits second line\n\nPrices", WordText(exact));
            using (var document = WordprocessingDocument.Open(exact, false))
            {
                // The first two paragraphs that have text are the page's two lines; empty spacing
                // paragraphs are skipped.
                var lines = document.MainDocumentPart.Document.Body.Elements<DocumentFormat.OpenXml.Wordprocessing.Paragraph>().Where(p => p.InnerText.Length > 0).Take(2)
                    .Select(p => p.ParagraphProperties).ToList();
                // int.Parse needs both the indent and the spacing value to be present on these
                // paragraphs; a missing one makes the test throw rather than compare.
                Assert.True(int.Parse(lines[1].Indentation.Left) > int.Parse(lines[0].Indentation.Left), "the second line is not indented");
                Assert.True(int.Parse(lines[1].SpacingBetweenLines.Before) > 0, "no space above the second line");
            }
            using (var document = WordprocessingDocument.Open(docx, false))
            {
                // Descendants finds the rows inside tables, which the paragraph text in WordText
                // leaves out.
                var rows = document.MainDocumentPart.Document.Body.Descendants<DocumentFormat.OpenXml.Wordprocessing.TableRow>();
                Assert.Equal(new[] { "Name|Price|Count", "Apple|1.50|3", "Pear|2.25|7" }, rows.Select(r => string.Join("|", r.Elements<DocumentFormat.OpenXml.Wordprocessing.TableCell>().Select(c => c.InnerText))));
            }
            string text = File.ReadAllText(rtf);
            Assert.StartsWith(@"{\rtf1", text);
            // \trowd starts an RTF table row, so its absence shows that the table stayed as text
            // with detection switched off.
            Assert.DoesNotContain(@"\trowd", text);
            // The watermark's \pict comes before the first text, and \page separates the two
            // pages. Table lines show their columns joined by single spaces.
            InOrder(text, @"\pict", "Alpha first page", @"\page", "Prices", "Name Price Count", "Pear 2.25 7");
        }

        // Job 5: PDF to PowerPoint: a slide per page holding its text, each with the trial watermark.
        [Fact]
        public void ConvertToPowerPointMakesASlidePerPage()
        {
            // Two pages give two slides; the order of the slides is checked against the order of
            // the pages.
            string pdf = Samples.Pdf("slides.pdf", "Alpha first page", "Beta second page");
            string pptx = Path.Combine(UI.Temp, "slides.pptx");
            using (var ui = Open(pdf))
            {
                Convert(ui, "ToolStripMenuItemPDFtoPowerPoint", pptx);
            }
            using (var document = PresentationDocument.Open(pptx, false))
            {
                var part = document.PresentationPart;
                // The slide list holds relationship ids, so each one is resolved to its SlidePart
                // to keep the slides in presentation order.
                var slides = part.Presentation.SlideIdList.Elements<SlideId>().Select(id => (SlidePart)part.GetPartById(id.RelationshipId)).ToList();
                Assert.Equal(new[] { "Alpha first page", "Beta second page" }, slides.Select(slide => slide.Slide.InnerText));
                // Each slide must hold its own image part, so a watermark on the first slide alone
                // fails.
                Assert.All(slides, slide => Assert.NotEmpty(slide.ImageParts));
            }
        }

        // Job 5: PDF to Excel: the table's rows and cells (numbers as numbers), with the trial watermark; with
        // "Convert non-table content" ticked, a PDF without a table gives its lines.
        [Fact]
        public void ConvertToExcelWritesTheTableCells()
        {
            // Both PDFs are converted with "Convert non-table content" ticked: the table PDF also
            // gives its "Prices" title row, and the prose PDF gives its lines.
            string pdf = Samples.Pdf("sheet.pdf", Table), prose = Samples.Pdf("sheet-prose.pdf", "Only prose here\nand its second line");
            string xlsx = Path.Combine(UI.Temp, "sheet.xlsx"), proseXlsx = Path.Combine(UI.Temp, "sheet-prose.xlsx");
            // Each pair is [input PDF, output xlsx], and each one gets a fresh program window.
            foreach (var files in new[] { new[] { pdf, xlsx }, new[] { prose, proseXlsx } })
            {
                using (var ui = Open(files[0]))
                {
                    // The converter is picked first, because the non-table checkbox belongs to the
                    // Excel options.
                    ui.Click("ToolStripMenuItemPDFtoExcel");
                    ui.Idle();
                    ui.Do(() => ui.Field<ToolStripCheckBox>("ToolStripCheckBoxNonTableContent").Checked = true);
                    Convert(ui, null, files[1]);
                    Assert.Equal("Success", Status(ui));
                }
            }
            using (var document = SpreadsheetDocument.Open(xlsx, false))
            {
                WorksheetPart sheet = document.WorkbookPart.WorksheetParts.Single();
                var rows = sheet.Worksheet.Descendants<Row>().Select(r => string.Join("|", r.Elements<Cell>().Select(c => c.InnerText))).ToList();
                // "1.50" becomes "1.5" because the cell holds a number, not text; "2.25" is
                // unchanged.
                Assert.Equal(new[] { "Prices", "Name|Price|Count", "Apple|1.5|3", "Pear|2.25|7" }, rows);
                // The watermark sits in the sheet's drawing part, not in the workbook.
                Assert.NotEmpty(sheet.DrawingsPart.ImageParts);
            }
            using (var document = SpreadsheetDocument.Open(proseXlsx, false))
            {
                // A row's InnerText joins its cells, so each prose line is expected to be one row.
                var rows = document.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<Row>().Select(r => r.InnerText);
                Assert.Equal(new[] { "Only prose here", "and its second line" }, rows);
            }
        }

        // Job 5: PDF to HTML: an .htm with the pages' text and a _files folder for its images (here the trial watermark).
        [Fact]
        public void ConvertToHtmlWritesPageAndFilesFolder()
        {
            string pdf = Samples.Pdf("web.pdf", "Alpha first page", "Beta second page");
            string htm = Path.Combine(UI.Temp, "web.htm");
            using (var ui = Open(pdf))
            {
                Convert(ui, "ToolStripMenuItemPDFtoHTML", htm);
            }
            string html = File.ReadAllText(htm);
            // The page must refer to its web_files folder before the texts of both pages.
            InOrder(html, "web_files/", "Alpha first page", "Beta second page");
            // The folder is named after the .htm file, "web" + "_files", and must hold at least
            // one file.
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(UI.Temp, "web_files")));
        }

        // Job 5: PDF to Text, with the encoding from the ribbon and the line ending from the options asked for before converting.
        [Fact]
        public void ConvertToTextUsesChosenEncodingAndLineEnding()
        {
            string pdf = Samples.Pdf("plain.pdf", "Alpha first page", "Beta second page");
            string txt = Path.Combine(UI.Temp, "plain.txt");
            using (var ui = Open(pdf))
            {
                ui.Click("ToolStripMenuItemPDFtoText");
                ui.Idle();
                ui.Do(() =>
                {
                    var encodings = ui.Field<ToolStripComboBox>("toolStripTextOptionsEncoding");
                    // The item is found by code page, so the test does not depend on the position
                    // of UTF-16 in the list.
                    encodings.SelectedItem = encodings.Items.Cast<EncodingComboItem>().First(i => i.Encoding.CodePage == Encoding.Unicode.CodePage);
                    // Prompting for options is switched on here alone, so Convert first shows the
                    // options dialog, where the line ending is chosen.
                    ui.Field<ToolStripCheckBox>("ToolStripCheckBoxPromptOptions").Checked = true;
                });
                // The save dialog comes only after the options dialog is accepted, so the answers
                // follow in that order.
                ui.ClickButton("ToolStripConvertButton");
                var options = UI.WaitFor<OptionsForm>();
                options.Invoke(new Action(() =>
                {
                    ((ComboBox)options.Controls.Find("TextTerminator", true)[0]).SelectedItem = LineTerminator.Lf;
                    ((IButtonControl)options.AcceptButton).PerformClick();
                }));
                UI.Answer<SolidSaveFileDialog>("textBoxFileName", txt);
                Done(ui);
            }
            // The file is decoded as UTF-16 and its byte order mark trimmed. With Lf chosen, the
            // pages are separated by "\n\n" and not by CRLF.
            Assert.Equal("Alpha first page\n\nBeta second page", Encoding.Unicode.GetString(File.ReadAllBytes(txt)).TrimStart('\uFEFF'));
        }

        // Job 5: Extract Data: a folder with a .csv per table, or (another format from the ribbon) one MySQL .sql file.
        [Fact]
        public void ExtractDataWritesCsvFolderOrSqlFile()
        {
            // Page 2 has a one-row table with no header line, so a second table is expected.
            string pdf = Samples.Pdf("data.pdf", Table, "Later\nKiwi        3.00        1");
            string folder = Path.Combine(UI.Temp, "data-csv"), sql = Path.Combine(UI.Temp, "data.sql");
            using (var ui = Open(pdf))
            {
                ui.Click("ToolStripMenuItemExtractData");
                ui.Idle();
                // Index 0 of the format list gives a folder of CSV files, so Convert is told to
                // answer a folder dialog.
                ui.Do(() => ui.Field<ToolStripComboBox>("toolStripDataOptionsFormat").SelectedIndex = 0);
                Convert(ui, null, folder, true);
                // Index 2 gives the one MySQL script, which is saved through the file dialog.
                ui.Do(() => ui.Field<ToolStripComboBox>("toolStripDataOptionsFormat").SelectedIndex = 2);
                Convert(ui, null, sql);
            }
            // Sorting by path puts the first table's file first; the byte order mark is trimmed
            // before the files are compared.
            string[] csv = Directory.GetFiles(folder).OrderBy(f => f).Select(f => File.ReadAllText(f).TrimStart('\uFEFF')).ToArray();
            Assert.Equal(new[] { "Name,Price,Count\r\nApple,1.50,3\r\nPear,2.25,7\r\n", "Kiwi,3.00,1\r\n" }, csv);
            string script = File.ReadAllText(sql);
            // Each table gets its own CREATE TABLE, numbered from 1, with its rows inserted as
            // quoted strings.
            InOrder(script, "CREATE TABLE `table_1`", "INSERT INTO `table_1` VALUES ('Apple', '1.50', '3');", "CREATE TABLE `table_2`");
        }

        // Job 5: Extract Images: the embedded images, or every page as an image at the DPI chosen on the ribbon, each with the trial watermark.
        [Fact]
        public void ExtractImagesSavesEmbeddedImagesOrPageImages()
        {
            // The PDF holds one embedded picture, written beforehand as a PNG.
            string pdf = Samples.ImagePdf("pictures.pdf", Samples.Image("picture.png", "PICTURE"));
            string images = Path.Combine(UI.Temp, "pictures-images"), pages = Path.Combine(UI.Temp, "pictures-pages");
            using (var ui = Open(pdf))
            {
                ui.Click("ToolStripMenuItemExtractImages");
                ui.Idle();
                // "Images" extracts the embedded pictures; "Pages" renders each page at the DPI
                // chosen on the ribbon.
                ui.Do(() => ui.Field<ToolStripRadioButton>("ToolStripRadioButtonImageImages").Checked = true);
                Convert(ui, null, images, true);
                ui.Do(() =>
                {
                    ui.Field<ToolStripRadioButton>("ToolStripRadioButtonImagePages").Checked = true;
                    ui.Field<ToolStripComboBox>("ToolStripComboBoxImageDPI").SelectedIndex = 2;
                });
                Convert(ui, null, pages, true);
            }
            // One embedded image is expected at this size, and two page images at this size for
            // the DPI at index 2.
            Assert.Equal(new[] { new Size(1240, 400) }, Directory.GetFiles(images).Select(ImageSize));
            Assert.Equal(new[] { new Size(619, 877), new Size(619, 877) }, Directory.GetFiles(pages).Select(ImageSize));
            // Every written image, embedded or rendered, must show the watermark colour.
            Assert.All(Directory.GetFiles(images).Concat(Directory.GetFiles(pages)), f => Assert.True(Watermarked(f), "no trial watermark on " + f));
        }

        // Job 5: with nothing to extract (for Excel, tables alone asked for) the file's Status says so and a message tells the user.
        [Fact]
        public void NoTablesAndNoImagesAreReported()
        {
            string pdf = Samples.Pdf("prose.pdf", "Only prose here");
            using (var ui = Open(pdf))
            {
                ui.Do(() =>
                {
                    // Both warnings are switched on so that a message box appears; without it
                    // Message would wait for a dialog that never opens.
                    BelsaTra.App.Options.OptionsStorage.Current.WarnNoTables = true;
                    BelsaTra.App.Options.OptionsStorage.Current.WarnNoImages = true;
                });
                ui.Click("ToolStripMenuItemPDFtoExcel");
                ui.Idle();
                // With only tables asked for, a PDF of prose has nothing to put in a sheet.
                ui.Do(() => ui.Field<ToolStripCheckBox>("ToolStripCheckBoxNonTableContent").Checked = false);
                ui.ClickButton("ToolStripConvertButton");
                UI.Answer<SolidSaveFileDialog>("textBoxFileName", Path.Combine(UI.Temp, "prose.xlsx"));
                // The message box opens while the command is still running, so it is read and
                // dismissed before Done can see the command end.
                Assert.Equal("No tables were found in prose.pdf.", Message());
                Done(ui);
                Assert.Equal("No tables", Status(ui));
                ui.Click("ToolStripMenuItemExtractImages");
                ui.Idle();
                ui.Do(() => ui.Field<ToolStripRadioButton>("ToolStripRadioButtonImageImages").Checked = true);
                ui.ClickButton("ToolStripConvertButton");
                UI.Answer<SolidFolderBrowserDialog>("textBoxFileName", Path.Combine(UI.Temp, "prose-images"));
                Assert.Equal("No images were found in prose.pdf.", Message());
                Done(ui);
                Assert.Equal("No images", Status(ui));
            }
            // Finding no tables writes no workbook at all.
            Assert.False(File.Exists(Path.Combine(UI.Temp, "prose.xlsx")));
        }

        // Job 6: the page range prompt, "Convert selected pages" on the thumbnails and the selected area on the page.
        [Fact]
        public void ConvertPartOfAFile()
        {
            // The empty lines push "Alpha far below" down the page, outside the marquee that is
            // dragged later.
            string pdf = Samples.Pdf("part.pdf", "Alpha first page\n\n\nAlpha far below", "Beta second page", "Gamma third page");
            string range = Path.Combine(UI.Temp, "part-range.docx"), selected = Path.Combine(UI.Temp, "part-selected.docx"), area = Path.Combine(UI.Temp, "part-area.docx");
            string promptArea = Path.Combine(UI.Temp, "part-prompt-area.docx");
            using (var ui = Open(pdf))
            {
                var viewer = ui.Field<PdfViewer>("pdfViewer1");
                ui.Do(() => ui.Field<ToolStripCheckBox>("ToolStripCheckBoxPromptPageRange").Checked = true);
                ui.ClickButton("ToolStripConvertButton");
                var prompt = UI.WaitFor<PageRangeForm>();
                // BeginInvoke, not Invoke: OK with 7-9 opens a modal message box, and Invoke would
                // block until that box closed.
                prompt.BeginInvoke(new Action(() =>
                {
                    prompt.Controls.Find("textBoxPageRange", true)[0].Text = "7-9";
                    ((IButtonControl)prompt.AcceptButton).PerformClick();
                }));
                // The range 7-9 is refused because the PDF has three pages; the prompt stays open
                // and is answered again with 2-3.
                Assert.Contains("the document has 3 pages", Message());
                UI.Answer<PageRangeForm>("textBoxPageRange", "2-3");
                UI.Answer<SolidSaveFileDialog>("textBoxFileName", range);
                Done(ui);

                // Item 2 is the third thumbnail, so only "Gamma third page" is converted.
                ui.Do(() => viewer.Thumbnails.Items[2].Selected = true);
                ContextMenuClick(ui, viewer.ThumbnailsContextMenu, viewer.Thumbnails, "myConvertStripMenuItem");
                UI.Answer<SolidSaveFileDialog>("textBoxFileName", selected);
                Done(ui);

                // a marquee dragged round the first line of page 1 (72 dpi points, from the top left)
                ui.Do(() => viewer.Thumbnails.Items[0].Selected = true);
                ui.Idle();
                // The page view is found as the descendant control whose context menu is the
                // viewer's page menu.
                Control page = ui.Get(() => Descendants(viewer).First(c => c.ContextMenuStrip == viewer.PageViewContextMenu));
                ui.Do(() =>
                {
                    // zoom is page.Width / 595, the control's pixels per point, taking 595 points
                    // as the page width. A 1190-pixel-wide page gives zoom 2, so the drag goes
                    // from (100, 80) to (600, 140).
                    float zoom = page.Width / 595f;
                    Mouse(page, "OnMouseDown", 50 * zoom, 40 * zoom);
                    Mouse(page, "OnMouseUp", 300 * zoom, 70 * zoom);
                });
                // Converting from the page's menu uses the selected area, so only the first line
                // is converted.
                ContextMenuClick(ui, viewer.PageViewContextMenu, page, "myConvertStripMenuItem");
                UI.Answer<SolidSaveFileDialog>("textBoxFileName", area);
                Done(ui);

                // the same area chosen in the page range prompt
                ui.ClickButton("ToolStripConvertButton");
                prompt = UI.WaitFor<PageRangeForm>();
                // The prompt is reopened and "Selected area" chosen there, which reuses the
                // marquee still on page 1.
                prompt.Invoke(new Action(() =>
                {
                    ((RadioButton)prompt.Controls.Find("radioButtonSelectedArea", true)[0]).Checked = true;
                    ((IButtonControl)prompt.AcceptButton).PerformClick();
                }));
                UI.Answer<SolidSaveFileDialog>("textBoxFileName", promptArea);
                Done(ui);
            }
            Assert.Equal("Beta second page\n\nGamma third page", WordText(range));
            Assert.Equal("Gamma third page", WordText(selected));
            Assert.Equal("Alpha first page", WordText(area));
            Assert.Equal("Alpha first page", WordText(promptArea));
        }

        // Job 7: the ticked files are converted into the chosen folder and each row gets its Status.
        [Fact]
        public void BatchConvertTickedFiles()
        {
            // Three files are opened, and only the first and third are ticked.
            string one = Samples.Pdf("batch-one.pdf", "Alpha in one"), two = Samples.Pdf("batch-two.pdf", "Beta in two"), three = Samples.Pdf("batch-three.pdf", "Gamma in three");
            string folder = Path.Combine(UI.Temp, "batch");
            using (var ui = Open(one, two, three))
            {
                var list = ui.Field<PdfViewer>("pdfViewer1").FileList;
                // The button shows only its image, so it must have one.
                Assert.NotNull(ui.Get(() => ui.Field<ToolStripItem>("batchConvertButton").Image)); // the button shows only its image
                ui.Do(() =>
                {
                    list.Items[0].Checked = true;
                    list.Items[2].Checked = true;
                });
                ui.Click("batchConvertButton");
                UI.Answer<SolidFolderBrowserDialog>("textBoxFileName", folder);
                Done(ui);
                // The unticked middle row keeps an empty status.
                Assert.Equal(new[] { "Success", "", "Success" }, Enumerable.Range(0, 3).Select(i => Status(ui, i)));
            }
            // Each output is named after its input PDF with the .docx extension.
            Assert.Equal(new[] { "batch-one.docx", "batch-three.docx" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Equal("Alpha in one", WordText(Path.Combine(folder, "batch-one.docx")));
            Assert.Equal("Gamma in three", WordText(Path.Combine(folder, "batch-three.docx")));
        }

        // Job 4: a protected PDF asks for its password when it opens and converts with it; one converted without it
        // (ticked, not opened) asks when converting, marks the row Password on a wrong one, and converts with the right one.
        [Fact]
        public void ProtectedPdfConvertsWithTheRightPassword()
        {
            // Each protected PDF has its own password, so a wrong answer cannot open the other
            // file.
            string opened = Samples.ProtectedPdf("locked-opened.pdf", "secret", "Alpha locked");
            string ticked = Samples.ProtectedPdf("locked-ticked.pdf", "hidden", "Beta locked");
            string docx = Path.Combine(UI.Temp, "locked-opened.docx"), folder = Path.Combine(UI.Temp, "locked");
            // Opening the first file asks for its password during Open, so a separate thread
            // answers that dialog and the test joins the thread once Open returns.
            var thread = new System.Threading.Thread(() => UI.Answer<PasswordForm>("textBoxPassword", "secret"));
            thread.Start();
            using (var ui = Open(opened, ticked))
            {
                thread.Join();
                Convert(ui, null, docx);
                Assert.Equal("Success", Status(ui));
                // The second file is converted by ticking it in the list rather than opening it,
                // so its password is asked for only during the conversion.
                ui.Do(() => ui.Field<PdfViewer>("pdfViewer1").FileList.Items[1].Checked = true);
                ui.Click("batchConvertButton");
                UI.Answer<SolidFolderBrowserDialog>("textBoxFileName", folder);
                UI.Answer<PasswordForm>("textBoxPassword", "wrong");
                // After the wrong password the row must read "Password" before the dialog is
                // answered again with the right one.
                UI.Assert(() => Status(ui, 1) == "Password", "the row did not say Password");
                UI.Answer<PasswordForm>("textBoxPassword", "hidden");
                Done(ui);
                Assert.Equal("Success", Status(ui, 1));
            }
            Assert.Equal("Alpha locked", WordText(docx));
            Assert.Equal("Beta locked", WordText(Path.Combine(folder, "locked-ticked.docx")));
        }

        // Job 17: /pdf <file.pdf> <document.docx>: Convert writes that document without a dialog and the program ends.
        [Fact]
        public void PdfModeConvertsIntoTheDocumentAndExits()
        {
            string pdf = Samples.Pdf("addin.pdf", "Alpha from Word", "Beta from Word");
            string docx = Path.Combine(UI.Temp, "addin-target.docx");
            // The "/pdf" switch names both the PDF and the document to write, so no save dialog is
            // answered.
            using (var ui = Open("/pdf", pdf, docx))
            {
                // In this mode only the Convert-only button is shown.
                Assert.False(ui.Get(() => ui.Field<ToolStripItem>("ToolStripConvertButton").Visible));
                ui.Click("ToolStripConvertOnlyButton");
                // The test ends only after the program has closed itself.
                ui.WaitForExit();
            }
            Assert.Equal("Alpha from Word\n\nBeta from Word", WordText(docx));
        }

        /// <summary>
        /// Waits for a message box, reads its content label on the box's thread, then dismisses it,
        /// so the command that opened it can go on.
        /// </summary>
        static string Message()
        {
            var box = UI.WaitFor<SolidMessageBox>();
            string text = (string)box.Invoke(new Func<string>(() => box.Controls.Find("labelContent", true)[0].Text));
            UI.Answer<SolidMessageBox>();
            return text;
        }

        // Opens a context menu over a control, as a right click does, and clicks its named item.
        static void ContextMenuClick(UI ui, ContextMenuStrip menu, Control over, string itemName)
        {
            // The menu is shown at (10, 10) inside the control, which enables its items as a right
            // click would.
            ui.Do(() => menu.Show(over, new Point(10, 10)));
            ui.Do(() =>
            {
                // The item is looked up by name after the menu has been shown.
                ToolStripItem item = menu.Items[itemName];
                // PerformClick does nothing on a disabled item, so a disabled one is reported here
                // instead of making the test wait for a dialog.
                Assert.True(item.Enabled, itemName + " is disabled");
                menu.Close();
                item.PerformClick();
            });
        }

        /// <summary>
        /// Walks the control tree depth-first, each parent before its children.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        /// <summary>
        /// OnMouseDown and OnMouseUp are protected and reached by reflection. The coordinates are
        /// cut to whole pixels, and the event is one left click.
        /// </summary>
        static void Mouse(Control control, string method, float x, float y)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)x, (int)y, 0) });
        }

        /// <summary>
        /// The image is disposed before returning so the file is not left open.
        /// </summary>
        static Size ImageSize(string path)
        {
            using (var image = Image.FromFile(path))
            {
                return image.Size;
            }
        }

        // Whether the image shows the trial watermark: its colour (a pink, red well above green) where the samples have only greys.
        static bool Watermarked(string path)
        {
            // Every second pixel in each direction is checked; a four-times-smaller sample is
            // enough for a watermark of any real size.
            using (var image = new Bitmap(path))
            {
                for (int y = 0; y < image.Height; y += 2)
                {
                    for (int x = 0; x < image.Width; x += 2)
                    {
                        Color c = image.GetPixel(x, y);
                        // A pixel counts when it is not fully transparent and red exceeds green by
                        // more than 40. For example, (230, 100, 150) gives 130 and counts, while a
                        // grey such as (128, 128, 128) gives 0.
                        if (c.A > 0 && c.R - c.G > 40)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
    }
}
