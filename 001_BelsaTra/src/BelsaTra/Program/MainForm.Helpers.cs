/*
 * Collects MainForm's helper routines for reporting conversion warnings and progress, sizing and
 * filling toolbar combo boxes, choosing which option panels a converter shows, loading dropped or
 * start-up files, and post-processing PDFs. Files reach HandleDroppedFiles either from
 * MainForm_Shown or from a drop. Non-PDF files are turned into PDFs first, and then every PDF is
 * opened in the viewer. PostProcessPDF applies the stored options to each produced PDF and then
 * runs one or two PDF-to-PDF or PDF/A passes that rewrite each file in place. During each step the
 * solidProcess field holds the running SolidProcess, and DoProgress forwards progress to it.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms;
using System.Diagnostics;
using System.Globalization;
using SolidFramework.Converters;
using SolidFramework.Converters.Plumbing;

namespace BelsaTra.Program
{
    using SolidFramework;
    using SolidFramework.Forms;
    using SolidFramework.Model.Pdf.Pages;
    using SolidFramework.Pdf;
    using SolidFramework.Plumbing;
    using BelsaTra.App;
    using BelsaTra.App.Options;
    using SolidFramework.Imaging;
    using SolidFramework.Imaging.Plumbing;

    public partial class MainForm : RibbonForm
    {
        /// <summary>
        /// Reports a converter warning as a message box. Worker threads are marshalled onto the UI
        /// thread through a synchronous Invoke, so the caller waits until the warning has been
        /// handled. Any warning type other than the two handled cases throws.
        /// </summary>
        private void DoWarnings(WarningEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodDoWarnings(this.DoWarnings), new object[] { e, });
            }
            else
            {
                string warningMessage = string.Empty;
                bool showMessageBox = false;
                switch (e.Warning)
                {
                    case WarningType.NonStandardEncoding:
                        warningMessage = SolidFramework.Plumbing.Utilities.ProcessResourceTags(global.Warning_NSEText);
                        showMessageBox = OptionsStorage.Current.WarnNonStandardEncoding;
                        break;

                    case WarningType.CJKFont:
                        warningMessage = global.Warning_CJKFont;
                        showMessageBox = OptionsStorage.Current.WarnCJKFonts;
                        break;

                    default:
                        throw new InvalidOperationException();
                }

                // The text is always worked out, but the box only appears when the user's stored
                // option for that warning type is on.
                if (showMessageBox)
                {
                    SolidMessageBox.Show(this, warningMessage, this.pdfViewer1.PopupTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
        }

        private void DoPdfAWarnings(WarningEventArgs e)
        {
        }

        /// <summary>
        /// Forwards progress to the process that is running now. solidProcess is non-null only
        /// while a conversion call in PostProcessPDF is in progress, so this relies on being called
        /// within that window.
        /// </summary>
        private void DoProgress(ProgressEventArgs e)
        {
            this.solidProcess.Progress.DoProgress(e);
        }

        /// <summary>
        /// Writes an overall status into the Status column of the file list, but only when the list
        /// holds more than one file. The status is Ok unless some result is neither Ok nor OkMinor.
        /// In that case the last such result wins: for example, results Ok, Failed, OkMinor give
        /// Failed. An empty result collection gives Ok.
        /// </summary>
        private void UpdateStatus(string path, System.Collections.ObjectModel.ReadOnlyCollection<IConversionResult> results)
        {
            if (this.pdfViewer1.FileList.Items.Count > 1)
            {
                ConversionStatus status = ConversionStatus.Ok;

                foreach (IConversionResult result in results)
                {
                    if (result.Status != ConversionStatus.Ok && result.Status != ConversionStatus.OkMinor)
                    {
                        status = result.Status;
                    }
                }

                // Rows are matched by bare file name, ignoring case, so every row with the same
                // name gets the status, whatever folder its file is in.
                string filename = Path.GetFileName(path).ToLower();

                foreach (ListViewItem item in this.pdfViewer1.FileList.Items)
                {
                    if (item.Text.ToLower() == filename)
                    {
                        item.SubItems[(int)Column.Status].Text = status.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the drop-down width to the larger of the combo's own width and its widest item
        /// text. For example, a 120-pixel combo whose longest item measures 150.4 pixels, with more
        /// items than MaxDropDownItems and a 17-pixel scroll bar, gets 150 + 17 = 167.
        /// </summary>
        private void AdjustComboWidth(ToolStripComboBox toolStripComboBox)
        {
            // when the control is "AutoSize == true" its width never is used - thus we can safely ignore the width setting.
            toolStripComboBox.AutoSize = false;

            ComboBox comboBox = toolStripComboBox.ComboBox;
            int desiredWidth = toolStripComboBox.Width;

            using Graphics g = comboBox.CreateGraphics();
            Font font = comboBox.Font;

            // Room for the vertical scroll bar is only added when the list is long enough to need
            // one.
            int scrollBarWidth = (comboBox.Items.Count > comboBox.MaxDropDownItems) ? (SystemInformation.VerticalScrollBarWidth) : (0);
            foreach (object item in comboBox.Items)
            {
                // An item of a type not tested below keeps an empty name and measures as just the
                // scroll-bar allowance, so it never widens the list beyond that.
                string name = string.Empty;
                HtmlNavigationComboItem navigationItem = item as HtmlNavigationComboItem;
                if (navigationItem != null)
                {
                    name = navigationItem.Name;
                }
                PageDPIComboItem dpiItem = item as PageDPIComboItem;
                if (dpiItem != null)
                {
                    name = dpiItem.Name;
                }
                OcrComboItem ocrItem = item as OcrComboItem;
                if (ocrItem != null)
                {
                    name = ocrItem.Name;
                }
                // Scanner items are measured on their own path and must have a non-empty name, or
                // an InvalidOperationException is thrown.
                SolidFramework.Imaging.Scanner mayBeScanner = item as SolidFramework.Imaging.Scanner;
                if (mayBeScanner != null)
                {
                    name = mayBeScanner.Name;
                    if (string.IsNullOrEmpty(name))
                    {
                        throw new InvalidOperationException();
                    }
                    int newBoxWidth = (int)g.MeasureString(name, font).Width + scrollBarWidth;
                    if (desiredWidth < newBoxWidth)
                    {
                        desiredWidth = newBoxWidth;
                    }
                    continue;
                }
                int itemWidth = (int)g.MeasureString(name, font).Width + scrollBarWidth;
                if (desiredWidth < itemWidth)
                {
                    desiredWidth = itemWidth;
                }
            }
            comboBox.DropDownWidth = desiredWidth;
        }

        /// <summary>
        /// Indents the combo's text by the width of a radio-button or check-box glyph, so it lines
        /// up under the label of the item above it. It then widens the given item, and the optional
        /// second one, so that they are at least as wide as the combo plus a scroll bar.
        /// </summary>
        private void AlignComboLeft(ToolStripComboBox toolStripComboBox, ToolStripItem toolStripItem1, ToolStripItem toolStripItem2 = null)
        {
            // CheckBox width
            int cbw = this.systemSizes.RadioButtonM.Width;
            // The glyph width starts as the radio-button size and is switched to the check-box
            // size only when the first item is a ToolStripCheckBox.
            if (toolStripItem1 is ToolStripRadioButton)
            {
                cbw = this.systemSizes.RadioButtonM.Width;
            }
            if (toolStripItem1 is ToolStripCheckBox)
            {
                cbw = this.systemSizes.CheckBoxM.Width;
            }

            toolStripComboBox.Padding = new Padding(cbw, 0, 0, 0);
            // The combo grows by the radio-button width whichever glyph was chosen. For example,
            // with a 150-pixel combo and a 16-pixel glyph, w becomes 166, and with a 17-pixel
            // scroll bar the items are widened to 183 if they are narrower.
            int w = toolStripComboBox.Width + this.systemSizes.RadioButtonM.Width;
            toolStripComboBox.Width = w;

            toolStripItem1.TextAlign = ContentAlignment.MiddleLeft;
            if (w + SystemInformation.VerticalScrollBarWidth > toolStripItem1.Width)
            {
                // AutoSize is turned off first; otherwise the width assignment would not be kept.
                toolStripItem1.AutoSize = false;
                toolStripItem1.Width = w + SystemInformation.VerticalScrollBarWidth;
            }

            if (toolStripItem2 != null)
            {
                toolStripItem2.TextAlign = ContentAlignment.MiddleLeft;
                if (w + SystemInformation.VerticalScrollBarWidth > toolStripItem2.Width)
                {
                    toolStripItem2.AutoSize = false;
                    toolStripItem2.Width = w + SystemInformation.VerticalScrollBarWidth;
                }
            }
        }

        /// <summary>
        /// Fills the combo with one OcrComboItem per OCR language code, shown as a localized
        /// language name. The list is rebuilt only when it differs from the current language list.
        /// </summary>
        private void LoadOCRCombo(ToolStripComboBox toolStripComboBox)
        {
            StringsArray ocrLanguages = this.solidOcrLanguages;
            // The early check keeps the existing items when the count is equal and each item's
            // code is found among the languages. For example, three languages and three items that
            // each match give matching = 3, and the method returns without touching the combo.
            // Every item must be an OcrComboItem here, because the cast result is dereferenced
            // without a check.
            if (toolStripComboBox.Items.Count > 0 && ocrLanguages.Count == toolStripComboBox.Items.Count)
            {
                int matching = 0;
                foreach (object item in toolStripComboBox.Items)
                {
                    OcrComboItem oci = item as OcrComboItem;
                    foreach (string lang in ocrLanguages)
                    {
                        if (lang == oci.Code)
                        {
                            matching++;
                            break;
                        }
                    }
                }
                if (matching == ocrLanguages.Count)
                {
                    return;
                }
            }

            toolStripComboBox.Items.Clear();
            int index = 0;
            foreach (string code in ocrLanguages)
            {
                OcrComboItem ocrComboItem = new OcrComboItem();
                ocrComboItem.Code = code;
                ocrComboItem.Name = string.Format(global.OCRInLanguage, this.GetLanguageNameFromCode(code));
                toolStripComboBox.Items.Add(ocrComboItem);
                index++;
            }

            // DisplayMember and ValueMember point at the item properties, so the combo shows Name
            // and reports Code as its value.
            toolStripComboBox.ComboBox.DisplayMember = "Name";
            toolStripComboBox.ComboBox.ValueMember = "Code";
        }

        /// <summary>
        /// Selects the first item whose code equals the given one. If nothing matches, the
        /// selection is left as it is. The assignment is made only when that item is not already
        /// selected. Every item must be an OcrComboItem, since the cast is used without a null
        /// check. The three Select methods below follow the same pattern for PDF/A mode, DPI and
        /// HTML navigation items.
        /// </summary>
        private void SelectOCRCombo(ToolStripComboBox toolStripComboBox, string code)
        {
            foreach (object item in toolStripComboBox.Items)
            {
                OcrComboItem x = item as OcrComboItem;
                if (x.Code == code)
                {
                    if (toolStripComboBox.SelectedItem != item)
                    {
                        toolStripComboBox.SelectedItem = item;
                    }
                    break;
                }
            }
        }

        private void SelectPDFACombo(ToolStripComboBox toolStripComboBox, ValidationMode mode)
        {
            foreach (object item in toolStripComboBox.Items)
            {
                PdfAComplianceComboItem x = item as PdfAComplianceComboItem;
                if (x.Mode == mode)
                {
                    if (toolStripComboBox.SelectedItem != item)
                    {
                        toolStripComboBox.SelectedItem = item;
                    }
                    break;
                }
            }
        }

        private void SelectDPICombo(ToolStripComboBox toolStripComboBox, int dpi)
        {
            foreach (object item in toolStripComboBox.Items)
            {
                PageDPIComboItem x = item as PageDPIComboItem;
                if (x.DPI == dpi)
                {
                    if (toolStripComboBox.SelectedItem != item)
                    {
                        toolStripComboBox.SelectedItem = item;
                    }
                    break;
                }
            }
        }

        private void SelectHtmlSplitCombo(ToolStripComboBox toolStripComboBox, HtmlNavigation mode)
        {
            foreach (object item in toolStripComboBox.Items)
            {
                HtmlNavigationComboItem x = item as HtmlNavigationComboItem;
                if (x.Mode == mode)
                {
                    if (toolStripComboBox.SelectedItem != item)
                    {
                        toolStripComboBox.SelectedItem = item;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Turns an OCR language code into a display name. The special code "au" becomes the
        /// localized automatic label in angle brackets. The codes "zt" and "zh" are mapped to the
        /// culture names zh-Hant and zh-Hans before the culture is built. Any other code must be a
        /// culture name that CultureInfo accepts, or its constructor throws.
        /// </summary>
        private string GetLanguageNameFromCode(string code)
        {
            if (code.ToLower() == "au")
            {
                return "<" + global.OCRAutomatic + ">";
            }
            else
            {
                if (code.ToLower() == "zt")
                {
                    code = "zh-Hant";
                }
                else if (code.ToLower() == "zh")
                {
                    code = "zh-Hans";
                }
                CultureInfo culture = new CultureInfo(code, false);
                string name = culture.EnglishName;
                // The culture's English name is used as the resource key. If a localized string
                // exists, everything from its first "(" on is cut off and the rest trimmed, so a
                // value of the form "Name (Region)" becomes "Name". Without a resource entry, the
                // English name is returned unchanged.
                string localizedName = global.ResourceManager.GetString(name);
                if (localizedName != null)
                {
                    int p = localizedName.IndexOf("(");
                    if (p != -1)
                    {
                        localizedName = localizedName.Substring(0, p).Trim();
                    }
                    name = localizedName;
                }
                return name;
            }
        }

        private OptionPanels GetDefaultOptionsPanel()
        {
            return this.defaultPanel;
        }

        /// <summary>
        /// Returns the flag set of option panels to show for the current converter type. For
        /// PDF-to-Word, a scan call or any other call type drops the General and Word panels and
        /// adds the Scanner panel. A converter type not listed here throws
        /// InvalidOperationException.
        /// </summary>
        private OptionPanels GetVisibleOptionsPanels()
        {
            switch (converterType)
            {
                case ConverterType.PDFtoWord:
                    switch (this.OfficeCalledType)
                    {
                        case OfficeCalledType.None:
                            return (OptionPanels.OptionsPanelGeneral | OptionPanels.OptionsPanelWord | OptionPanels.OptionsPanelPage | OptionPanels.OptionsPanelGeneralExt
                                  | OptionPanels.OptionsPanelReconstruction);

                        case OfficeCalledType.Scan:
                        default:
                            return (OptionPanels.OptionsPanelPage | OptionPanels.OptionsPanelGeneralExt | OptionPanels.OptionsPanelReconstruction
                                  | OptionPanels.OptionsPanelScanner);
                    }

                case ConverterType.PDFtoPowerPoint:
                    return (OptionPanels.OptionsPanelGeneral | OptionPanels.OptionsPanelPage | OptionPanels.OptionsPanelGeneralExt | OptionPanels.OptionsPanelReconstruction);

                case ConverterType.PDFtoExcel:
                    return (OptionPanels.OptionsPanelGeneral | OptionPanels.OptionsPanelPage | OptionPanels.OptionsPanelSheet | OptionPanels.OptionsPanelGeneralExt | OptionPanels.OptionsPanelReconstruction);

                case ConverterType.PDFtoHTML:
                    return (OptionPanels.OptionsPanelGeneral | OptionPanels.OptionsPanelPage | OptionPanels.OptionsPanelHTML | OptionPanels.OptionsPanelGeneralExt | OptionPanels.OptionsPanelReconstruction);

                case ConverterType.PDFtoText:
                    return (OptionPanels.OptionsPanelGeneral | OptionPanels.OptionsPanelPage | OptionPanels.OptionsPanelText | OptionPanels.OptionsPanelGeneralExt);

                case ConverterType.ExtractData:
                    return (OptionPanels.OptionsPanelGeneral | OptionPanels.OptionsPanelPage | OptionPanels.OptionsPanelGeneralExt | OptionPanels.OptionsPanelExtractData);

                case ConverterType.ExtractImages:
                    return (OptionPanels.OptionsPanelImages);

                case ConverterType.PDFtoPDFA:
                    return (OptionPanels.OptionsPanelGeneral | OptionPanels.OptionsPanelPDFA | OptionPanels.OptionsPanelGeneralExt);
            }
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Filters the files handed to the form at start-up. A file is kept if its lower-cased
        /// extension is droppable or is .sdam, and its path is non-empty. A file of any other type
        /// is kept only if it exists and the shell offers a "print" verb for it. Only when
        /// something survives is HandleDroppedFiles called.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            if (this.loadFiles != null)
            {
                // take care of non PDF file types, exe files and so on.
                var actualLoad = new List<String>();
                var droppableTypes = GetDroppableTypes();
                foreach (String filePath in this.loadFiles)
                {
                    string extension = Path.GetExtension(filePath).ToLower(CultureInfo.InvariantCulture);
                    if (droppableTypes.Contains(extension) || extension == ".sdam")
                    {
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            actualLoad.Add(filePath);
                        }
                    }
                    else
                    {
                        // ProcessStartInfo.Verbs lists the shell verbs registered for the file's
                        // type; a case-insensitive "PRINT" entry is taken to mean the file can be
                        // printed, and so converted.
                        ProcessStartInfo si = new ProcessStartInfo(filePath);
                        if (System.IO.File.Exists(filePath))
                        {
                            foreach (String verb in si.Verbs)
                            {
                                if (verb.ToUpperInvariant() == "PRINT")
                                {
                                    actualLoad.Add(filePath);
                                    break;
                                }
                            }
                        }
                    }
                }
                if (actualLoad.Count > 0)
                {
                    this.HandleDroppedFiles(actualLoad);
                }
            }
        }

        /// <summary>
        /// Splits the dropped files into PDFs, .sdam macros and all others. Non-PDFs are converted
        /// to PDF, and the successful ones are opened in the viewer together with the PDFs. Only
        /// the first macro is launched, after the UI has been re-enabled. Each exit path pairs
        /// PushUIUpdate and DisableCommands with EnableCommands and PopUIUpdate.
        /// </summary>
        private void HandleDroppedFiles(List<string> sources)
        {
            this.PushUIUpdate();
            this.DisableCommands();
            List<string> alreadySeen = new List<string>();
            List<string> pdfs = new List<string>();
            List<string> notPdfs = new List<string>();
            List<string> sdams = new List<string>();

            foreach (string item in sources)
            {
                // Files are de-duplicated by their lower-cased path with the extension removed,
                // and the first one seen wins. For example, with Report.pdf followed by
                // report.docx in the same folder, only Report.pdf is kept.
                string prefix = Path.ChangeExtension(item.ToLower(), "");
                if (!alreadySeen.Contains(prefix))
                {
                    alreadySeen.Add(prefix);
                    string ext = Path.GetExtension(item).ToUpperInvariant();
                    if (ext == ".PDF")
                    {
                        pdfs.Add(item);
                    }
                    else
                    {
                        if (ext == ".SDAM")
                        {
                            sdams.Add(item);
                        }
                        else
                        {
                            notPdfs.Add(item);
                        }
                    }
                }
            }
            List<string> pdfResults = new List<string>();
            bool mustProceed = true;
            if (notPdfs.Count > 0)
            {
                // Cancelling the PDF options prompt abandons the PDFs as well, since mustProceed
                // then stays false. The macro launch further down still runs.
                mustProceed = this.PromptForPDFOptions(notPdfs) == DialogResult.OK;
                if (mustProceed)
                {
                    foreach (KeyValuePair<string, ConversionStatus> kvp in this.CreatePDF(notPdfs))
                    {
                        // Only conversions with status Ok are added for opening, so files that
                        // came back OkMinor or failed are left out.
                        if (kvp.Value == ConversionStatus.Ok)
                        {
                            pdfResults.Add(kvp.Key);
                        }
                    }
                }
            }
            if (mustProceed)
            {
                foreach (string item in pdfs)
                {
                    pdfResults.Add(item);
                }

                if (pdfResults.Count > 0)
                {
                    // Cancelling in the viewer skips the MRU update and the macro launch, and it
                    // restores the UI before returning.
                    if (this.OpenPDFFilesInViewer(pdfResults, false) == DialogResult.Cancel)
                    {
                        this.EnableCommands();
                        this.PopUIUpdate(true);
                        return;
                    }
                }
                this.OfferToMRU(pdfResults);// Add the PDFs to MRU.
            }
            this.EnableCommands();
            this.PopUIUpdate(true);
            if (sdams.Count > 0)
            {
                // The macro engine is switched on and attached to this form only once. Later drops
                // reuse the active instance.
                if (!MacroEngine.IsActive)
                {
                    MacroEngine.IsActive = true;
                    MacroForm.Attach(this, null);
                    MacroEngine.Instance.SetCurrentForm(this, this.GetExtraStuff());
                }
                MacroEngine.Instance.LaunchMacro(sdams[0]);
            }
        }

        private void ShowStartPage()
        {
            this.startupControl.Relayout();
        }

        /// <summary>
        /// Wraps a single path into a one-entry dictionary and uses the batch overload. The
        /// overload reads only the keys, so the status passed in here does not reach the returned
        /// result.
        /// </summary>
        private Dictionary<string, ConversionStatus> PostProcessPDF(string path, ConversionStatus status, bool createPDFAAlways, ValidationMode validationMode)
        {
            Dictionary<string, ConversionStatus> paths = new Dictionary<string, ConversionStatus>();
            paths.Add(path, status);
            return this.PostProcessPDF(paths, createPDFAAlways, validationMode);
        }

        /// <summary>
        /// Post-processes each PDF in place and returns a status per path, each starting at Ok.
        /// First the stored options are applied to every file. Then either a tagging pass,
        /// optionally followed by a PDF/A pass, or a single PDF/A or plain PDF pass is run, as the
        /// existing comment below lays out. If the viewer's open document was among the files, it
        /// is reloaded afterwards.
        /// </summary>
        private Dictionary<string, ConversionStatus> PostProcessPDF(Dictionary<string, ConversionStatus> paths, bool createPDFAAlways, ValidationMode validationMode)
        {
            // The metadata string has the form "ProductName (CompleteVersion)" and goes to
            // ApplyOptions for each file.
            string customMetadata = string.Format("{0} ({1})", this.app.ProductName, this.app.CompleteVersion);
            string pass = string.Empty;
            if (OptionsStorage.Current.SecurityEncryptionAlgorithm != EncryptionAlgorithm.None)
            {
                // Forcing the post-processing
                createPDFAAlways = false;
                // With encryption on, createPDFAAlways is forced off, so both PDF/A passes below
                // only run for unencrypted output. In those runs pass is always empty.
                validationMode = ValidationMode.None;
                // When both passwords are in use, the permissions password is assigned last and so
                // is the one used to open the file.
                if (OptionsStorage.Current.SecurityUsingDocumentPassword)
                {
                    pass = Security.GetUnsecuredString(OptionsStorage.Current.DocumentPassword);
                }
                if (OptionsStorage.Current.SecurityUsingPermissionsPassword)
                {
                    pass = Security.GetUnsecuredString(OptionsStorage.Current.PermissionsPassword);
                }
            }
            Dictionary<string, ConversionStatus> pdfStatus = new Dictionary<string, ConversionStatus>(); ;
            foreach (KeyValuePair<string, ConversionStatus> kvp in paths)
            {
                String curPath = kvp.Key;
                pdfStatus.Add(curPath, ConversionStatus.Ok);

                // solidProcess points at a fresh process only for the length of this call, so
                // DoProgress forwards to it while options are applied, and the field is cleared
                // straight after.
                this.solidProcess = new SolidProcess(this);
                this.solidProcess.ApplyOptions(curPath, OptionsStorage.Current, customMetadata, pass);
                this.solidProcess = null;
            }

            // If "PdfTagged" optimization then run convert again with  'Tagging and compression' of text (always OCR since assumes scan input) and optionally run PDF/A converter
            // else 
            //          if "PDfA Compatible" optimization then run 'compression of text' OCR using PDF/A converter
            //          else run 'compression of text' OCR using the PDF converter
            if (OptionsStorage.Current.PdfTagged)
            {
                using (PdfToPdfConverter pdfConv = new PdfToPdfConverter())
                {
                    pdfConv.Password = pass;

                    pdfConv.OverwriteMode = SolidFramework.Plumbing.OverwriteMode.Overwrite;
                    pdfConv.TextWatermark = this.GetTrialTextWatermark();

                    pdfConv.OcrAutoRotate = true;
                    pdfConv.OcrEngine = TextRecoveryEngine.SolidOcr;
                    // if we are optimizing the document then we should be expecting an extremely consistent OCR output - something
                    // which supports the choice of the Faster as a compression type.
                    pdfConv.OcrImageCompression = OptionsStorage.Current.Optimize ? ImageCompression.Faster : ImageCompression.SafeImage;
                    // A scan optimization other than None overrides the choice above: Grayscale
                    // gives Faster, EightBitPalette gives Better and Color gives Best. Any other
                    // value keeps the Optimize-based choice. For example, Optimize off and Color
                    // scanning ends at Best rather than SafeImage.
                    if (this.scanOptimization != ImageType.None)
                    {
                        switch (this.scanOptimization)
                        {
                            case ImageType.Grayscale:
                                {
                                    pdfConv.OcrImageCompression = ImageCompression.Faster;
                                }
                                break;

                            case ImageType.EightBitPalette:
                                {
                                    pdfConv.OcrImageCompression = ImageCompression.Better;
                                }
                                break;

                            case ImageType.Color:
                                {
                                    pdfConv.OcrImageCompression = ImageCompression.Best;
                                }
                                break;
                        }
                    }
                    Logging.Instance.WriteLine("PostProcessPDF PdfToPdfConverter (Tagging) using " + pdfConv.OcrImageCompression.ToString() + " for compression.");
                    
                    // In scanner workflow the AddSearchableLayer flag is not set yet still when PDFAlways flag is true, 
                    // the text recovery seems to be always used and possibly the current state is not saved in the convertor.      
                    // It causes OCR to be always used and is not the intended behaviour.
                    // So for the cases where OCR is not to be used i.e AddSearchableLayer = false
                    // we change the OCR type to be 'No'.
                    if(OptionsStorage.Current.PdfAAddSearchableLayer)
                    {
                      pdfConv.OcrType = OcrType.Auto;
                      pdfConv.OcrLanguage = OptionsStorage.Current.OcrLanguageID;
                    }
                    else
                    {
                      pdfConv.OcrType = OcrType.No;
                    } 
                    // One converter is reused for all files, so its source list is cleared before
                    // each file is added. Each conversion writes back to the same path, which
                    // OverwriteMode.Overwrite allows.
                    foreach (KeyValuePair<string, ConversionStatus> kvp in paths)
                    {
                        string curPath = kvp.Key;
                        pdfConv.ClearSourceFiles();
                        pdfConv.AddSourceFile(curPath);
                        // This is the key to telling PDFtoPDF do make a proper tagged PDF file.
                        pdfConv.CreateTags = true;
                        this.solidProcess = new SolidProcess(pdfConv, this);
                        this.solidProcess.ConvertTo(curPath, true);
                        this.solidProcess = null;

                        // A tagging pass counts only when it gives exactly one result. Otherwise
                        // the path is marked Unknown.
                        pdfStatus[curPath] = pdfConv.Results.Count == 1 ? pdfConv.Results[0].Status : ConversionStatus.Unknown;
                    }
                }

                // This PDF/A pass runs over the already tagged files, with no watermark and no
                // OCR.
                if (createPDFAAlways)
                {
                    using (PdfToPdfAConverter pdfAConv = new PdfToPdfAConverter())
                    {
                        pdfAConv.ShowWarnings = false;
                        pdfAConv.ValidationMode = validationMode;
                        pdfAConv.OverwriteMode = SolidFramework.Plumbing.OverwriteMode.Overwrite;
                        pdfAConv.TextWatermark = null;
                        pdfAConv.OcrAlways = false;// We don't generally want this since files which came into this function
                        // previously will have taken all the time and care to do an optimized OCR.
                        pdfAConv.OcrAutoRotate = false;
                        pdfAConv.OcrType = OcrType.No;
                        Logging.Instance.WriteLine("PostProcessPDF PdfToPdfAConverter");
                        foreach (KeyValuePair<string, ConversionStatus> kvp in paths)
                        {
                            string curPath = kvp.Key;
                            pdfAConv.ClearSourceFiles();
                            pdfAConv.AddSourceFile(curPath);
                            this.solidProcess = new SolidProcess(pdfAConv, this);
                            this.solidProcess.ConvertTo(curPath, true);
                            this.solidProcess = null;
                            // A good PDF/A result (exactly one, with status Ok or OkMinor) leaves
                            // the tagging status in place. A failing result replaces it, and a
                            // missing result or more than one result gives Unknown.
                            bool newFileGood = pdfAConv.Results.Count == 1;
                            if (newFileGood)
                            {
                                newFileGood &= pdfAConv.Results[0].Status == ConversionStatus.Ok || pdfAConv.Results[0].Status == ConversionStatus.OkMinor;
                                if (!newFileGood)
                                {
                                    pdfStatus[curPath] = pdfAConv.Results[0].Status;
                                }
                            }
                            else
                            {
                                pdfStatus[curPath] = ConversionStatus.Unknown;
                            }
                        }
                    }
                }
            }
            else
            {
                // In the untagged route, the PDF/A converter does the OCR and watermarking itself,
                // using the same compression rules as the tagging pass.
                if (createPDFAAlways)
                {
                    using (PdfToPdfAConverter pdfAConv = new PdfToPdfAConverter())
                    {
                        pdfAConv.ShowWarnings = false;
                        pdfAConv.ValidationMode = validationMode;
                        pdfAConv.OverwriteMode = SolidFramework.Plumbing.OverwriteMode.Overwrite;
                        pdfAConv.TextWatermark = this.GetTrialTextWatermark();
                        pdfAConv.OcrAutoRotate = true;
                        pdfAConv.OcrEngine = TextRecoveryEngine.SolidOcr;
                        // if we are optimizing the document then we should be expecting an extremely consistent OCR output - something
                        // which supports the choice of the Faster as a compression type.
                        pdfAConv.OcrImageCompression = OptionsStorage.Current.Optimize ? ImageCompression.Faster : ImageCompression.SafeImage;
                        if (this.scanOptimization != ImageType.None)
                        {
                            switch (this.scanOptimization)
                            {
                                case ImageType.Grayscale:
                                    {
                                        pdfAConv.OcrImageCompression = ImageCompression.Faster;
                                    }
                                    break;

                                case ImageType.EightBitPalette:
                                    {
                                        pdfAConv.OcrImageCompression = ImageCompression.Better;
                                    }
                                    break;

                                case ImageType.Color:
                                    {
                                        pdfAConv.OcrImageCompression = ImageCompression.Best;
                                    }
                                    break;
                            }
                        }
                        Logging.Instance.WriteLine("PostProcessPDF PdfToPdfAConverter using " + pdfAConv.OcrImageCompression.ToString() + " for compression.");
                        if (OptionsStorage.Current.PdfAAddSearchableLayer)
                        {
                            pdfAConv.OcrType = OcrType.Auto;
                            pdfAConv.OcrLanguage = OptionsStorage.Current.OcrLanguageID;
                        }
                        else
                        {
                            pdfAConv.OcrType = OcrType.No;
                        }
                        foreach (KeyValuePair<string, ConversionStatus> kvp in paths)
                        {
                            string curPath = kvp.Key;
                            pdfAConv.ClearSourceFiles();
                            pdfAConv.AddSourceFile(curPath);
                            this.solidProcess = new SolidProcess(pdfAConv, this);
                            this.solidProcess.ConvertTo(curPath, true);
                            this.solidProcess = null;

                            bool newFileGood = pdfAConv.Results.Count == 1;
                            if (newFileGood)
                            {
                                newFileGood &= pdfAConv.Results[0].Status == ConversionStatus.Ok || pdfAConv.Results[0].Status == ConversionStatus.OkMinor;
                                if (!newFileGood)
                                {
                                    pdfStatus[curPath] = pdfAConv.Results[0].Status;
                                }
                            }
                            else
                            {
                                pdfStatus[curPath] = ConversionStatus.Unknown;
                            }
                        }
                    }
                }
                else
                {
                    // This is the plain route, used when neither tagging nor PDF/A output is
                    // wanted and whenever encryption is on. It recompresses and may OCR each file
                    // without creating tags.
                    using (PdfToPdfConverter pdfConv = new PdfToPdfConverter())
                    {
                        pdfConv.Password = pass;

                        pdfConv.OverwriteMode = SolidFramework.Plumbing.OverwriteMode.Overwrite;
                        pdfConv.TextWatermark = this.GetTrialTextWatermark();
                        
                        pdfConv.OcrAutoRotate = true;
                        pdfConv.OcrEngine = TextRecoveryEngine.SolidOcr;
                        // if we are optimizing the document then we should be expecting an extremely consistent OCR output - something
                        // which supports the choice of the Faster as a compression type.
                        pdfConv.OcrImageCompression = OptionsStorage.Current.Optimize ? ImageCompression.Faster : ImageCompression.SafeImage;
                        if (this.scanOptimization != ImageType.None)
                        {
                            switch (this.scanOptimization)
                            {
                                case ImageType.Grayscale:
                                    {
                                        pdfConv.OcrImageCompression = ImageCompression.Faster;
                                    }
                                    break;

                                case ImageType.EightBitPalette:
                                    {
                                        pdfConv.OcrImageCompression = ImageCompression.Better;
                                    }
                                    break;

                                case ImageType.Color:
                                    {
                                        pdfConv.OcrImageCompression = ImageCompression.Best;
                                    }
                                    break;
                            }
                        }
                        Logging.Instance.WriteLine("PostProcessPDF PdfToPdfConverter (Tagging) using " + pdfConv.OcrImageCompression.ToString() + " for compression.");
                        if (OptionsStorage.Current.PdfAAddSearchableLayer)
                        {
                            pdfConv.OcrType = OcrType.Auto;
                            pdfConv.OcrLanguage = OptionsStorage.Current.OcrLanguageID;
                        }
                        else
                        {
                            pdfConv.OcrType = OcrType.No;
                        }
                        foreach (KeyValuePair<string, ConversionStatus> kvp in paths)
                        {
                            string curPath = kvp.Key;
                            pdfConv.ClearSourceFiles();
                            pdfConv.AddSourceFile(curPath);
                            pdfConv.CreateTags = false;
                            this.solidProcess = new SolidProcess(pdfConv, this);
                            this.solidProcess.ConvertTo(curPath, true);
                            this.solidProcess = null;

                            // Here the first result is taken whenever there is at least one, and
                            // Unknown is used when there are none.
                            pdfStatus[curPath] = pdfConv.Results.Count > 0 ? pdfConv.Results[0].Status : ConversionStatus.Unknown;
                        }
                    }
                }
            }

            // The viewer is reloaded, with the password used above, only if its original file was
            // among those processed, compared ignoring case. The IsUntitled flag is saved before
            // the reload and restored after it, so the document keeps its untitled state.
            if(this.pdfViewer1.OriginalPath != null)
			{
                foreach (KeyValuePair<string, ConversionStatus> kvp in pdfStatus)
                {
                    if (kvp.Key.ToLower() == this.pdfViewer1.OriginalPath.ToLower())
                    {
                        bool keepUntitledFlag = this.pdfViewer1.Model.IsUntitled;
                        this.pdfViewer1.Reload(pass);
                        this.pdfViewer1.Model.IsUntitled = keepUntitledFlag;
                        break;
                    }
                }
            }
            return pdfStatus;
        }
    }
}
