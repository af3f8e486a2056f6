/*
 * Ribbon event handlers, keyboard shortcuts, drag-and-drop and closing logic for the main form,
 * most of which write a user choice straight into OptionsStorage.Current. Almost every option
 * handler sets IsModified only when the inUpdateUI counter is zero, so values pushed into controls
 * while that counter is raised do not count as user edits. Heavier work, such as converting,
 * inserting or creating PDFs, is queued with BeginInvoke so the clicked handler returns first.
 * Thumbnail imports share one insertion routine that keeps pages from several files in order. The
 * closing handler releases the model, scanners and temp folders in a fixed order and can cancel
 * before any of them are released.
 */
using System;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

using SolidFramework;
using SolidFramework.Forms;
using SolidFramework.Imaging;
using SolidFramework.Converters;
using SolidFramework.Model.Pdf.Pages;
using SolidFramework.Model.Pdf.Pages.Operations;
using SolidFramework.Plumbing;
using SolidFramework.Pdf;

using BelsaTra.App;
using BelsaTra.App.Options;

namespace BelsaTra.Program
{
    //main form
    public partial class MainForm : RibbonForm
    {
        /// <summary>
        /// Stores the chosen HTML split mode and refreshes the UI; the cast yields null for
        /// anything that is not an HtmlNavigationComboItem, in which case the stored mode is left
        /// as it was.
        /// </summary>
        private void ToolStripComboBoxHTMLSplit_SelectedIndexChanged(object sender, EventArgs e)
        {
            HtmlNavigationComboItem item = ToolStripComboBoxHTMLSplit.SelectedItem as HtmlNavigationComboItem;

            if (item != null)
            {
                OptionsStorage.Current.HtmlNavigation = item.Mode;
            }

            // IsModified is raised only for a user change; while inUpdateUI is non-zero the same
            // handler runs without marking the options dirty.
            if (inUpdateUI == 0)
            {
                OptionsStorage.Current.IsModified = true;
            }

            // UpdateUI runs before the check below, so the dependent controls already reflect the
            // new mode when the pages box is forced on.
            UpdateUI();

            //if changed not to single, force pages option to be selected
            if (item != null && item.Mode != SolidFramework.Converters.HtmlNavigation.Single && OptionsStorage.Current.HtmlSingleUsing == HtmlNavigation.None && inUpdateUI == 0)
            {
                // Checking this box fires ToolStripCheckBoxHTMLPages_CheckedChanged, which adds
                // the Pages flag, so a multi-file mode never stays paired with an empty flag set.
                ToolStripCheckBoxHTMLPages.Checked = true;
            }
        }

        /// <summary>
        /// HtmlSingleUsing is a flag set that the three check boxes edit one bit each with |= and
        /// &amp;= ~; for example Pages|Bookmarks with Pages unchecked leaves just Bookmarks.
        /// </summary>
        private void ToolStripCheckBoxHTMLPages_CheckedChanged(object sender, EventArgs e)
        {
            if(ToolStripCheckBoxHTMLPages.Checked)
            {
                OptionsStorage.Current.HtmlSingleUsing |= HtmlNavigation.Pages;
            }
            else
            {
                OptionsStorage.Current.HtmlSingleUsing &= ~HtmlNavigation.Pages;
            }

            if (inUpdateUI == 0)
            {
                OptionsStorage.Current.IsModified = true;
            }

            //if all are unchecked, force "single" setting
            if (OptionsStorage.Current.HtmlSingleUsing == HtmlNavigation.None && inUpdateUI == 0)
            {
                // Index 0 is the first split mode in the combo; changing it reruns
                // ToolStripComboBoxHTMLSplit_SelectedIndexChanged, which stores that mode and
                // calls UpdateUI.
                ToolStripComboBoxHTMLSplit.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Same pattern as the pages box, toggling only the Bookmarks flag and falling back to the
        /// first split mode once no flag is left.
        /// </summary>
        private void ToolStripCheckBoxHTMLBookmarks_CheckedChanged(object sender, EventArgs e)
        {
            if (ToolStripCheckBoxHTMLBookmarks.Checked)
            {
                OptionsStorage.Current.HtmlSingleUsing |= HtmlNavigation.Bookmarks;
            }
            else
            {
                OptionsStorage.Current.HtmlSingleUsing &= ~HtmlNavigation.Bookmarks;
            }

            if (inUpdateUI == 0)
            {
                OptionsStorage.Current.IsModified = true;
            }

            //if all are unchecked, force "single" setting
            if (OptionsStorage.Current.HtmlSingleUsing == HtmlNavigation.None && inUpdateUI == 0)
            {
                ToolStripComboBoxHTMLSplit.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Same pattern again for the Headings flag.
        /// </summary>
        private void ToolStripCheckBoxHTMLHeadings_CheckedChanged(object sender, EventArgs e)
        {
            if (ToolStripCheckBoxHTMLHeadings.Checked)
            {
                OptionsStorage.Current.HtmlSingleUsing |= HtmlNavigation.Headings;
            }
            else
            {
                OptionsStorage.Current.HtmlSingleUsing &= ~HtmlNavigation.Headings;
            }

            if (inUpdateUI == 0)
            {
                OptionsStorage.Current.IsModified = true;
            }

            //if all are unchecked, force "single" setting
            if (OptionsStorage.Current.HtmlSingleUsing == HtmlNavigation.None && inUpdateUI == 0)
            {
                ToolStripComboBoxHTMLSplit.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// HtmlMultipleUsing holds exactly one value, unlike HtmlSingleUsing; the Checked test
        /// matters because the radio button being cleared also raises CheckedChanged, and without
        /// it that event would overwrite the new choice.
        /// </summary>
        private void ToolStripRadioButtonHTMLSplitPages_CheckedChanged(object sender, EventArgs e)
        {
            if (ToolStripRadioButtonHTMLSplitPages.Checked)
            {
                OptionsStorage.Current.HtmlMultipleUsing = HtmlNavigation.Pages;
                if (inUpdateUI == 0)
                {
                    OptionsStorage.Current.IsModified = true;
                }
            }
        }

        /// <summary>
        /// Same single-value rule as the pages radio button, storing Bookmarks only when this
        /// button becomes checked.
        /// </summary>
        private void ToolStripRadioButtonHTMLSplitBookmarks_CheckedChanged(object sender, EventArgs e)
        {
            if (ToolStripRadioButtonHTMLSplitBookmarks.Checked)
            {
                OptionsStorage.Current.HtmlMultipleUsing = HtmlNavigation.Bookmarks;
                if (inUpdateUI == 0)
                {
                    OptionsStorage.Current.IsModified = true;
                }
            }
        }

        /// <summary>
        /// Same single-value rule, storing Headings only when this button becomes checked.
        /// </summary>
        private void ToolStripRadioButtonHTMLSplitHeadings_CheckedChanged(object sender, EventArgs e)
        {
            if (ToolStripRadioButtonHTMLSplitHeadings.Checked)
            {
                OptionsStorage.Current.HtmlMultipleUsing = HtmlNavigation.Headings;
                if (inUpdateUI == 0)
                {
                    OptionsStorage.Current.IsModified = true;
                }
            }
        }

        /// <summary>
        /// Clicking the main part of the split button starts a conversion with the currently
        /// selected converter; the drop-down part picks a different one instead.
        /// </summary>
        private void ToolStripConvertButton_ButtonClick(object sender, EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(DoConvert));
        }

        private void ToolStripConvertButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each time the menu opens, all eight converter items are first re-enabled and then the
        /// one matching the active converterType is disabled, so the current converter cannot be
        /// picked again; a converterType outside these cases leaves all eight enabled.
        /// </summary>
        private void ToolStripConvertButton_DropDownOpening(object sender, EventArgs e)
        {
            //isolate acceptable items
            this.ToolStripConvertMenuItemPDFtoWord.Enabled = true;
            this.ToolStripMenuItemPDFtoPowerPoint.Enabled = true;
            this.ToolStripMenuItemPDFtoExcel.Enabled = true;
            this.ToolStripMenuItemPDFtoText.Enabled = true;
            this.ToolStripMenuItemPDFtoHTML.Enabled = true;
            this.ToolStripMenuItemExtractData.Enabled = true;
            this.ToolStripMenuItemExtractImages.Enabled = true;
            this.ToolStripMenuItemPDFtoPDFA.Enabled = true;
            switch (this.converterType)
            {
                case ConverterType.PDFtoWord:
                    this.ToolStripConvertMenuItemPDFtoWord.Enabled = false;
                    break;
                case ConverterType.PDFtoExcel:
                    this.ToolStripMenuItemPDFtoExcel.Enabled = false;
                    break;
                case ConverterType.PDFtoText:
                    this.ToolStripMenuItemPDFtoText.Enabled = false;
                    break;
                case ConverterType.PDFtoHTML:
                    this.ToolStripMenuItemPDFtoHTML.Enabled = false;
                    break;
                case ConverterType.ExtractData:
                    this.ToolStripMenuItemExtractData.Enabled = false;
                    break;
                case ConverterType.ExtractImages:
                    this.ToolStripMenuItemExtractImages.Enabled = false;
                    break;
                case ConverterType.PDFtoPowerPoint:
                    this.ToolStripMenuItemPDFtoPowerPoint.Enabled = false;
                    break;
                case ConverterType.PDFtoPDFA:
                    this.ToolStripMenuItemPDFtoPDFA.Enabled = false;
                    break;
            }
        }

        private void ToolStripConvertOnlyButton_Click(object sender, EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(DoConvert));
        }

        /// <summary>
        /// The converter menu items only switch the active converter through SetConverter and do
        /// not start a conversion themselves.
        /// </summary>
        private void ToolStripConvertMenuItemPDFtoWord_Click(object sender, EventArgs e)
        {
            SetConverter(ConverterType.PDFtoWord);
        }

        private void ToolStripMenuItemPDFtoPowerPoint_Click(object sender, EventArgs e)
        {
            SetConverter(ConverterType.PDFtoPowerPoint);
        }

        private void ToolStripMenuItemPDFtoExcel_Click(object sender, EventArgs e)
        {
            SetConverter(ConverterType.PDFtoExcel);
        }

        private void ToolStripMenuItemPDFtoHTML_Click(object sender, EventArgs e)
        {
            SetConverter(ConverterType.PDFtoHTML);
        }

        private void ToolStripMenuItemPDFtoText_Click(object sender, EventArgs e)
        {
            SetConverter(ConverterType.PDFtoText);
        }

        private void ToolStripMenuItemExtractData_Click(object sender, EventArgs e)
        {
            SetConverter(ConverterType.ExtractData);
        }

        private void ToolStripMenuItemExtractImages_Click(object sender, EventArgs e)
        {
            SetConverter(ConverterType.ExtractImages);
        }

        private void ToolStripMenuItemPDFtoPDFA_Click(object sender, EventArgs e)
        {
            SetConverter(ConverterType.PDFtoPDFA);
        }

        private void ToolStripInsertPDF_Click(object sender, EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(this.InsertPDF));
        }

        private void ToolStripButtonInsertImage_Click(object sender, EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(this.InsertImage));
        }

        /// <summary>
        /// Writes the searchable-layer option and calls UpdateUI, since other ribbon controls may
        /// depend on it.
        /// </summary>
        private void ToolStripCheckBoxScanSearchable_CheckedChanged(object sender, EventArgs e)
        {
            OptionsStorage.Current.PdfAAddSearchableLayer = ToolStripCheckBoxScanSearchable.Checked;
            if (inUpdateUI == 0)
            {
                OptionsStorage.Current.IsModified = true;
            }

            UpdateUI();
        }

        private void ToolStripCheckBoxScanTagged_CheckedChanged(object sender, EventArgs e)
        {
            OptionsStorage.Current.PdfTagged = ToolStripCheckBoxScanTagged.Checked;
            if (inUpdateUI == 0)
            {
                OptionsStorage.Current.IsModified = true;
            }

            UpdateUI();
        }

        /// <summary>
        /// This combo and ToolStripComboBoxScanScanOCR both write the same OcrLanguageID, so
        /// whichever was changed last decides the OCR language; a null item leaves the language
        /// unchanged but still marks the options modified.
        /// </summary>
        private void ToolStripComboBoxScanOCR_SelectedIndexChanged(object sender, EventArgs e)
        {
            OcrComboItem languageItem = ToolStripComboBoxScanOCR.SelectedItem as OcrComboItem;

            if (languageItem != null)
            {
                OptionsStorage.Current.OcrLanguageID = languageItem.Code;
            }

            if (inUpdateUI == 0)
            {
                OptionsStorage.Current.IsModified = true;
            }
        }

        private void ToolStripComboBoxScanScanOCR_SelectedIndexChanged(object sender, EventArgs e)
        {
            OcrComboItem languageItem = ToolStripComboBoxScanScanOCR.SelectedItem as OcrComboItem;

            if (languageItem != null)
            {
                OptionsStorage.Current.OcrLanguageID = languageItem.Code;
            }

            if (inUpdateUI == 0)
            {
                OptionsStorage.Current.IsModified = true;
            }
        }

        /// <summary>
        /// The two image radio buttons share one boolean: this one sets ExtractImages to its own
        /// checked state, and the pages button sets the inverse of its state, so both events leave
        /// the same value behind when the choice moves from one button to the other.
        /// </summary>
        private void ToolStripRadioButtonImageImages_CheckedChanged(object sender, EventArgs e)
        {
            OptionsStorage.Current.ExtractImages = ToolStripRadioButtonImageImages.Checked;
            if (inUpdateUI == 0)
            {
                OptionsStorage.Current.IsModified = true;
            }

            UpdateUI();
        }

        private void ToolStripRadioButtonImagePages_CheckedChanged(object sender, EventArgs e)
        {
            OptionsStorage.Current.ExtractImages = !ToolStripRadioButtonImagePages.Checked;
            if (inUpdateUI == 0)
            {
                OptionsStorage.Current.IsModified = true;
            }

            UpdateUI();
        }

        /// <summary>
        /// The selected index itself is stored, not a resolution value, so the stored setting
        /// depends on the order of items in the DPI combo.
        /// </summary>
        private void ToolStripComboBoxImageDPI_SelectedIndexChanged(object sender, EventArgs e)
        {
            OptionsStorage.Current.ComboBoxImageDPIIndex = ToolStripComboBoxImageDPI.SelectedIndex;

            if (inUpdateUI == 0)
            {
                OptionsStorage.Current.IsModified = true;
            }
        }

        private void MenuPanelButtonCreate_Click(object sender, EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(CreatePDFUI));
        }

        private void StartButtonCreatePDF_Click(object sender, EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(CreatePDFUI));
        }

        private void StartButtonCombinePDF_Click(object sender, EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(CombinePDFUI));
        }

        /// <summary>
        /// Wraps OpenPDFFiles(true) in a method with no arguments so it fits the MethodNoArguments
        /// delegate used by BeginInvoke.
        /// </summary>
        private void DoOpenFilesMultiple()
        {
            OpenPDFFiles(true);
        }

        private void StartButtonOpen_Click(object sender, EventArgs e)
        {
            //perf: use BeginInvoke so the Ribbon will update before trying to load the file
            BeginInvoke(new MethodNoArguments(DoOpenFilesMultiple));
        }

        private void ToolStripConvertExitButton_Click(object sender, EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(Exit));
        }

        #region File/Open
        /// <summary>
        /// Forwards the saved model and its untitled flag to PostSaveProcessing together with the
        /// stored PDF/A creation and validation options, which are read at the moment of saving.
        /// </summary>
        private void pdfViewer1_PostSaveProcessing(object sender, PostSaveProcessingEventArgs e)
        {
            PostSaveProcessing(e.Model, e.WasUntitled, OptionsStorage.Current.PdfACreateAlways, OptionsStorage.Current.PdfAValidationMode);
        }
        #endregion

        /// <summary>
        /// Does nothing while the form is disabled, for example while commands are switched off
        /// during an import; the F1 shortcut reaches here through ProcessCmdKey.
        /// </summary>
        private void DoHelp()
        {
            if (!Enabled)
            {
                return;
            }

            // Logging can be switched inside the About dialog, so the setting is captured before
            // the dialog and compared after it returns; only a real change triggers the relayout
            // and pushes the new state to the app and any open scanners.
            bool oldLogging = this.app.AppData.EnableLogging;

            About about = new About(app, capabilities, "www.pdfvendor.example", "http://www.pdfvendor.example/products.htm?product=" + capabilities.SolidApplication.ToString(), "http://www.pdfvendor.example/documentation.htm?product=" + capabilities.SolidApplication.ToString());
            about.ShowDialog(this);
            bool newLogging = this.app.AppData.EnableLogging;
            if (oldLogging != newLogging)
            {
                this.startupControl.Relayout();
                this.app.UpdateLogging();
                if (this.scanners != null)
                {
                    scanners.EnableLogging(newLogging);
                }
            }

            UpdateUI();
        }

        /// <summary>
        /// A drop is offered only when drag-and-drop is enabled, the data holds file paths and
        /// OfficeCalledType is None; any other case falls through to DragDropEffects.None at the
        /// end.
        /// </summary>
        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            if (dragAndDropEnabled && e.Data.GetDataPresent(DataFormats.FileDrop) && OfficeCalledType == OfficeCalledType.None)
            {
                bool accept = false;
                Array droppedFiles = (Array)e.Data.GetData(DataFormats.FileDrop);
                List<string> droppableTypes = GetDroppableTypes();

                // true if one or more dropped files cannot be viewed natively
                // should not be printed unless SDPC detected
                bool printCheck = false;

                // SDAM, only 1 allowed
                int sdamCount = 0;

                // A file is accepted when its lowercase extension is in the droppable list, when
                // it is not handled but exists and its shell registration lists a PRINT verb while
                // printCheck is set, or when it has a .sdam extension.
                foreach (String s in droppedFiles)
                {
                    string extension = Path.GetExtension(s).ToLower(CultureInfo.InvariantCulture);
                    bool handled = false;

                    if (droppableTypes.Contains(extension))
                    {
                        accept = true;
                        handled = true;
                    }

                    // printCheck is recomputed for each non-PDF file from the Word, PowerPoint and
                    // creator capabilities; PDF files leave its current value unchanged.
                    if (extension.ToLower() != ".pdf")
                    {
                        // Word/PowerPoint/SDPC can print
                        printCheck = capabilities.WordtoPDF || capabilities.PowerPointtoPDF || capabilities.SolidPDFCreator;
                    }

                    if (!handled && printCheck)
                    {
                        // if not, try to print
                        ProcessStartInfo info = new ProcessStartInfo(s);

                        if (File.Exists(s))
                        {
                            foreach (string verb in info.Verbs)
                            {
                                if (verb.ToUpperInvariant() == "PRINT")
                                {
                                    accept = true;
                                    handled = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (extension.ToUpperInvariant() == ".SDAM")
                    {
                        accept = true;
                        sdamCount++;
                    }
                }

                // More than one .sdam file rejects the whole drop even if other files were
                // acceptable; for example two .sdam files give sdamCount 2 and the effect ends as
                // None.
                if (sdamCount > 1)
                {
                    accept = false;
                }

                if (accept)
                {
                    // Copy is used when printing may be involved or the source does not allow
                    // Move; otherwise the drop is shown as a Move.
                    e.Effect = printCheck || (e.AllowedEffect & DragDropEffects.Move) == 0 ? DragDropEffects.Copy : DragDropEffects.Move;
                    return;
                }
            }

            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Builds the path list for HandleDroppedFiles with the same extension, print-verb and
        /// .sdam rules as MainForm_DragEnter, and calls it only when at least one path qualifies.
        /// </summary>
        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            //e.Effect handled as part of DragEnter
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                if (OfficeCalledType == OfficeCalledType.None && dragAndDropEnabled)
                {
                    Array droppedFiles = (Array)e.Data.GetData(DataFormats.FileDrop);
                    if (droppedFiles != null)
                    {
                        List<string> paths = new List<string>();
                        List<string> droppableTypes = GetDroppableTypes();
                        for (int i = 0; i < droppedFiles.Length; i++)
                        {
                            // GetValue(i).ToString() turns each entry of the untyped array into a
                            // path string before its extension is checked.
                            string path = droppedFiles.GetValue(i).ToString();
                            string extension = Path.GetExtension(path).ToLower(CultureInfo.InvariantCulture);
                            if (droppableTypes.Contains(extension))
                            {
                                if (!string.IsNullOrEmpty(path))
                                {
                                    paths.Add(path);
                                }
                            }
                            else
                            {
                                ProcessStartInfo info = new ProcessStartInfo(path);

                                if (File.Exists(path))
                                {
                                    foreach (string verb in info.Verbs)
                                    {
                                        if (verb.ToUpperInvariant() == "PRINT")
                                        {
                                            paths.Add(path);
                                            break;
                                        }
                                    }
                                }
                            }

                            if (extension.ToUpperInvariant() == ".SDAM")
                            {
                                paths.Add(path);
                            }
                        }

                        if (paths.Count > 0)
                        {
                            HandleDroppedFiles(paths);
                        }
                    }
                }
            }
        }

        private void MainPanelButtonUnlock_Click(object sender, EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(DoMainPanelButtonUnlock));
        }

        /// <summary>
        /// Shows the input dialog modally and then refreshes the UI, so any change made in the
        /// dialog is reflected in the enabled commands.
        /// </summary>
        private void DoMainPanelButtonUnlock()
        {
            UserInput userInput = new UserInput(app);
            userInput.ShowDialog();
            UpdateUI();
        }

        /// <summary>
        /// Shortcuts here are tried only after the base class declines the key, and none are
        /// handled while disableCount is above zero, so keys cannot start new work during a
        /// disabled operation.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message message, Keys keys)
        {
            if (base.ProcessCmdKey(ref message, keys))
            {
                return true;
            }

            if (disableCount > 0)
            {
                return false;
            }

            // The modifier mask must be exactly zero, so Escape or F1 pressed together with Shift,
            // Ctrl or Alt is not handled here.
            if ((keys & Keys.Modifiers) == 0)
            {
                if ((keys & Keys.KeyCode) == Keys.Escape)
                {
                    pdfViewer1.ClearSelections();
                    return true;
                }

                if ((keys & Keys.KeyCode) == Keys.F1)
                {
                    DoHelp();
                    return true;
                }
            }

            // Only plain Ctrl qualifies; Ctrl+Shift+N, for example, has Shift in its modifiers and
            // falls through to return false.
            if ((keys & Keys.Modifiers) == Keys.Control)
            {
                if ((keys & Keys.KeyCode) == Keys.D1)
                {
                    // Selects a fixed entry in the viewer zoom combo by position, so it depends on
                    // the order of that combo's items.
                    this.pdfViewer1.ZoomScaleComboBox.SelectedIndex = 6;
                    return true;
                }
                else if ((keys & Keys.KeyCode) == Keys.D)
                {
                    pdfViewer1.DocumentProperties(DocumentPropertiesTab.Description);
                    return true;
                }
                else if ((keys & Keys.KeyCode) == Keys.N)
                {
                    CreatePDFUI();
                    return true;
                }
                else if ((keys & Keys.KeyCode) == Keys.F4 && this.OfficeCalledType == OfficeCalledType.None)
                {
                    CloseFile();
                    return true;
                }
            }

            return false;
        }

        #region Thumbnails Commands
        /// <summary>
        /// Inserts every page of one file into the thumbnails model at the given position, logging
        /// the path and elapsed seconds; for scanner images the stored auto-rotation is applied
        /// afterwards so the page appears upright.
        /// </summary>
        private void OpenThumbnailsFile(string path, int position, bool isImageFromScanner)
        {
            Logging.Instance.WriteLine(path + " Position:" + position + (isImageFromScanner ? " (Scanner)" : ""));
            DateTime start = DateTime.Now;

            int wasAutoRotated = 0;
            if (isImageFromScanner)
            {
                using (SolidFramework.Imaging.Image image = SolidFramework.Imaging.Image.Create(path))
                {
                    // A failure to read the auto-rotation is reported in a message box and
                    // wasAutoRotated stays 0, so the image is still inserted without rotation.
                    try
                    {
                        wasAutoRotated = image.WasAutoRotated;
                    }
                    catch (Exception exception)
                    {
                        SolidMessageBox.Show(this, exception.Message, app.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }

            IPageSource pageSource = null;

            // The source is opened with the insert, copy, modify and print permissions combined,
            // which the Insert operation below then uses.
            pageSource = thumbnailsView.Model.CreateSource(path, SolidFramework.Pdf.AccessPermissions.Insert | SolidFramework.Pdf.AccessPermissions.CopyExtractContent | SolidFramework.Pdf.AccessPermissions.Modify | SolidFramework.Pdf.AccessPermissions.Print | SolidFramework.Pdf.AccessPermissions.Available, string.Empty);

            if (pageSource != null)
            {
                thumbnailsView.Model.GetOperation(ModelOperation.Insert).Execute(new InsertParameter(position, pageSource));

                if (isImageFromScanner && wasAutoRotated != 0)
                {
                    // The inserted page is read back at the insertion position, so only the first
                    // page of the source is rotated.
                    IPageHolder page = thumbnailsView.Model.GetPageHolder(position);

                    // Negative angles are mapped to the equivalent positive rotation, so -90
                    // becomes 270 and -180 becomes 180; any value other than 0, ±90 or ±180 throws
                    // InvalidOperationException.
                    switch (wasAutoRotated)
                    {
                        case -180:
                            page.Rotation = 180;
                            break;
                        case -90:
                            page.Rotation = 270;
                            break;
                        case 90:
                            page.Rotation = 90;
                            break;
                        case 180:
                            page.Rotation = 180;
                            break;
                        case 0:
                            break;
                        default:
                            throw new InvalidOperationException();
                    }

                    // The thumbnail is regenerated because it was drawn before the rotation was
                    // set.
                    page.GenerateThumbnail();
                }
            }

            TimeSpan timeSpan = DateTime.Now - start;
            Logging.Instance.WriteLine(timeSpan.TotalSeconds.ToString() + " seconds");
        }

        /// <summary>
        /// Imports image files into the thumbnails view and returns Cancel if the dialog is
        /// dismissed, in which case nothing is inserted and thumbnailsWorkChanged is left
        /// untouched.
        /// </summary>
        private DialogResult OpenImageFilesForWord()
        {
            SolidOpenFileDialog openFileDialog = new SolidOpenFileDialog(this);

            openFileDialog.Filter = @global.ImportImageFilter;
            openFileDialog.Multiselect = true;

            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return DialogResult.Cancel;
            }

            // find where to insert new files
            int pagePosition = this.thumbnailsView.Model.PageCount;
            if (this.thumbnailsView.Model.Selection.Count > 0)
            {
                pagePosition = this.thumbnailsView.Model.Selection[0];
            }

            // Commands are disabled for the whole import so shortcuts and ribbon actions cannot
            // change the model while pages are being inserted.
            DisableCommands();
            foreach (string path in openFileDialog.FileNames)
            {
                int oldPageCount = this.thumbnailsView.Model.PageCount;
                OpenThumbnailsFile(path, pagePosition, false);
                // The position advances by the number of pages each file added, which keeps files
                // in dialog order; for example inserting at 3 a file that takes PageCount from 10
                // to 12 moves the position to 5 for the next file.
                pagePosition += this.thumbnailsView.Model.PageCount - oldPageCount;
            }
            EnableCommands();

            thumbnailsWorkChanged = true;

            return DialogResult.OK;
        }

        /// <summary>
        /// Works like OpenImageFilesForWord with a caller-chosen filter, but the insertion position
        /// is taken from the selection before the dialog opens, and each file's folder is stored as
        /// lastImportFolder, so it ends up as the folder of the last imported file.
        /// </summary>
        private DialogResult OpenFilesFromDialog(string filter)
        {
            SolidOpenFileDialog openFileDialog = new SolidOpenFileDialog(this);

            openFileDialog.Multiselect = true;
            openFileDialog.Filter = filter;

            int pagePosition = this.thumbnailsView.Model.PageCount;
            if (this.thumbnailsView.Model.Selection.Count > 0)
            {
                pagePosition = this.thumbnailsView.Model.Selection[0];
            }

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                DisableCommands();
                foreach (string path in openFileDialog.FileNames)
                {
                    int oldPageCount = this.thumbnailsView.Model.PageCount;
                    OpenThumbnailsFile(path, pagePosition, false);
                    this.lastImportFolder = Path.GetDirectoryName(path);
                    pagePosition += this.thumbnailsView.Model.PageCount - oldPageCount;
                }

                // After any successful import the scan optimization is reset to ImageType.Text.
                scanOptimization = ImageType.Text;
                EnableCommands();

                thumbnailsWorkChanged = true;
            }
            else
            {
                return DialogResult.Cancel;
            }

            return DialogResult.OK;
        }
        #endregion

        /// <summary>
        /// Keeps the thumbnails background matched to the form's BackColor whenever the form is
        /// enabled or disabled.
        /// </summary>
        private void MainForm_EnabledChanged(object sender, EventArgs e)
        {
            thumbnailsView.BackColor = BackColor;
        }

        /// <summary>
        /// isClosing is raised first, under a lock on the form, so other code can see that closing
        /// has begun; if the user cancels the save or close prompt it is cleared again and nothing
        /// below runs.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            lock (this)
            {
                isClosing = true;
            }

            // Ribbon state is saved before the close prompts, so it is written even when closing
            // is then cancelled.
            this.ribbonControlAdv1.SaveState();

            if (ThumbnailsOnly)
            {
                // In thumbnails-only mode CloseThumbnailsModel decides whether closing may go on;
                // on success the model is closed and detached from the view so it is not used
                // again.
                if (!CloseThumbnailsModel())
                {
                    e.Cancel = true;
                    isClosing = false;
                    return;
                }
                else
                {
                    if (this.thumbnailsView.Model != null)
                    {
                        this.thumbnailsView.Model.Close();
                        this.thumbnailsView.Model = null;
                    }
                }
            }
            else
            {
                // The save prompt is offered only when a document is loaded; choosing Cancel keeps
                // the form open, and any other answer closes the viewer.
                if (this.pdfViewer1.Model != null && this.pdfViewer1.OfferSaveIfModified() == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    isClosing = false;
                    return;
                }

                this.pdfViewer1.Close();
            }

            // The scan notification handler is detached before the scanners are closed and
            // disposed, so no notification reaches the closing form.
            if (this.scanners != null)
            {
                scanners.ScanNotification -= new EventHandler<ScanEventArgs>(scanners_ScanNotification);
                this.scanners.Close();
                this.scanners.Dispose();
            }

            // The temp folder is keyed by the current process id, so only this process's working
            // files are cleaned up.
            string tempFolder = SolidFramework.Plumbing.Utilities.GetWorkerTempFolder(Process.GetCurrentProcess().Id);
            if (Directory.Exists(tempFolder))
            {
                string htmlImagesFolder = Path.Combine(tempFolder, "htmlimages");
                if (Directory.Exists(htmlImagesFolder))
                {
                    try
                    {
                        Directory.Delete(htmlImagesFolder, true);
                    }
                    catch (Exception)
                    {
                        // the images folder is left behind if it cannot be deleted
                    }
                }

                // delete the outer folder only if no files are left in it
                string[] files = Directory.GetFiles(tempFolder, "*.*", SearchOption.AllDirectories);
                // Files are counted in all subfolders, so the outer folder is removed only when
                // nothing else is left in it, including in the html images folder if its deletion
                // failed.
                if (files.Length == 0)
                {
                    try
                    {
                        Directory.Delete(tempFolder, true);
                    }
                    catch (Exception)
                    {
                        // the temp folder is left behind if it cannot be deleted
                    }
                }
            }

            if (MacroEngine.IsActive)
            {
                MacroEngine.Instance.OfferExit();
            }

            // When a restart was requested, a new instance of the same executable is started with
            // the /r argument; paths containing .vshost are skipped and no new process is started.
            if (bShouldRestart)
            {
                string fileName = System.Windows.Forms.Application.ExecutablePath;
                if (!fileName.Contains(".vshost"))
                {
                    Process p = new Process();
                    p.StartInfo.FileName = fileName;
                    p.StartInfo.Arguments = "/r";
                    p.Start();
                }
            }
        }
    }
}
