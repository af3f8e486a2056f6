/*
 * Configures the main ribbon form once its controls exist. It hides and auto-sizes the option
 * panels, wires event handlers to the PDF viewer, the startup control and the ribbon, fills the
 * option combo boxes, and sets what is visible or enabled from the capabilities, the license check
 * and how the form was launched. The ThumbnailsOnly flag is computed early and read by most later
 * steps, so it must be set before them. Controls are then set up for either a scan-style
 * thumbnails view or the full viewer. Layout is suspended for the whole setup and resumed before
 * the final UI refresh and start page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using BelsaTra.App;
using BelsaTra.App.Options;
using SolidFramework;
using SolidFramework.Converters;
using SolidFramework.Imaging;
using SolidFramework.Imaging.Plumbing;
using SolidFramework.Model.Pdf.Pages;
using SolidFramework.Forms;
using SolidFramework.Pdf;
using SolidFramework.Plumbing;
using SolidFramework.Ocr;


using Syncfusion.Windows.Forms.Tools;

namespace BelsaTra.Program
{
    public partial class MainForm : RibbonForm
    {
        /// <summary>
        /// Runs the one-pass setup. Visibility is often set more than once, and the last assignment
        /// wins. For example, MenuPanelButtonSave is first tied to PdfViewerEditable and later
        /// overridden by the Office-launch and thumbnails-only branches.
        /// </summary>
        private void PostInitialize()
        {
            // Builds a fresh SystemSizes instance before any control is sized or laid out below.
            systemSizes = new SystemSizes();

            // Makes the first file in the viewer's file list current whenever another file index
            // is selected. This gives the rest of setup a known starting file.
            if (pdfViewer1.GetCurrentFile() != 0)
                pdfViewer1.SetCurrentFile(0);

            // Suspends layout so the many visibility and size changes below are laid out together
            // when ResumeLayout is called near the end.
            this.SuspendLayout();

            // Sets thumbnails-only mode when the form was called for an image or a scan, or when
            // it runs as the scan-to-Word add-in. Example: OfficeCalledType.Image gives true even
            // if the application type is something else.
            this.ThumbnailsOnly = (this.OfficeCalledType == OfficeCalledType.Image ||
                                   this.OfficeCalledType == OfficeCalledType.Scan ||
                                   this.capabilities.SolidApplication == SolidApplication.ScantoWordAddin);

            // Every option panel and HTML split control starts hidden, so no converter's options
            // show before SetConverter picks one.
            this.ToolStripPanelCommonOptions.Visible = false;
            this.ToolStripPanelWordOptions.Visible = false;
            this.ToolStripPanelPDFAOptions.Visible = false;
            this.ToolStripPanelPDFACompression.Visible = false;
            this.ToolStripPanelPowerPoint.Visible = false;
			this.ToolStripPanelHTMLOptions.Visible = false;
			this.ToolStripPanelExcelOptions.Visible = false;
			this.ToolStripPanelDataOptions.Visible = false;
			this.ToolStripPanelTextOptions.Visible = false;
            this.ToolStripCheckBoxHTMLPages.Visible = false;
            this.ToolStripCheckBoxHTMLBookmarks.Visible = false;
            this.ToolStripCheckBoxHTMLHeadings.Visible = false;
            this.ToolStripRadioButtonHTMLSplitPages.Visible = false;
            this.ToolStripRadioButtonHTMLSplitBookmarks.Visible = false;
            this.ToolStripRadioButtonHTMLSplitHeadings.Visible = false;

            // Auto-sizing lets each panel fit whichever controls are visible inside it. The image
            // and scan panels are auto-sized here but not hidden above.
            this.ToolStripPanelCommonOptions.AutoSize = true;;
            this.ToolStripPanelWordOptions.AutoSize = true;;
            this.ToolStripPanelPDFAOptions.AutoSize = true;;
            this.ToolStripPanelPowerPoint.AutoSize = true;
			this.ToolStripPanelHTMLOptions.AutoSize = true;
			this.ToolStripPanelExcelOptions.AutoSize = true;
			this.ToolStripPanelDataOptions.AutoSize = true;
			this.ToolStripPanelTextOptions.AutoSize = true;
            this.ToolStripPanelImageOptions.AutoSize = true;
            this.ToolStripPanelScanOptions.AutoSize = true;

            ToolStripMenuItemPDFtoPDFA.Image = BelsaTra.Program.Properties.Resources.pdf_to_pdf_a_32x32;

			// The startup control shares the form's MRU manager. Its MRU clicks and logging
			// toggles are routed back to form handlers.
			startupControl.MRUManager = mruManager;
            startupControl.MRUClicked += new EventHandler<EventArgs>(startupControl_MRUClicked);
            startupControl.LoggingChanged += new EventHandler<StartupControl.LoggingChangedEventArgs>(startupControl_LoggingChanged);
  
            // Support information is written to the log only when logging is enabled in the
            // application data.
            if (app.AppData.EnableLogging)
            {
                BelsaTra.App.Support supportInfo = new Support(ref app, false, this.capabilities);
                
                // Pumps window messages until the support data reports it has loaded. Setup does
                // not continue past this loop until then, but the window keeps handling messages.
                while (!supportInfo.SupportLoaded)
                    System.Windows.Forms.Application.DoEvents();
                 
                // Splits the support text on '\n' and trims each line, which also drops any
                // trailing '\r'. Each line is indented by 18 spaces under a "Support Info:"
                // heading.
                string [] supportStrings = supportInfo.SupportText.ToString().Split(new char [] { '\n' });
                StringBuilder supportBuilder = new StringBuilder();
                supportBuilder.AppendLine("Support Info:");
                foreach (string support in supportStrings)
                    supportBuilder.AppendLine("                  " + support.Trim());
                supportBuilder.AppendLine();
                
                // AppendLine ends each line with Environment.NewLine, which is \r\n on Windows.
                // The replacement writes the entry with plain \n line ends.
                Logging.Instance.WriteLine(supportBuilder.ToString().Replace("\r\n", "\n"));
            }
            this.ribbonControlAdv1.AllowCollapse = false;

            // OCR languages come from the OCR library. The MODI list stays null unless
            // GetModiVersion returns a non-empty version string.
            this.solidOcrLanguages = Ocr.Languages;
            this.modiOcrLanguages = null;
            
            if (!String.IsNullOrEmpty(SystemInfo.GetModiVersion()))
                this.modiOcrLanguages = OcrEngineWrapper.GetModiLanguages();
            
            // Builds a convert button for the file list toolbar. It is icon-only and borrows the
            // ribbon convert button's image, so both look the same.
            this.batchConvertButton = new ToolStripButton();
            this.batchConvertButton.Text = "Convert";
            this.batchConvertButton.Name = "ButtonBatchConvert";
            this.batchConvertButton.ToolTipText = "Convert";
            this.batchConvertButton.Image = this.ToolStripConvertButton.Image;
            this.batchConvertButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.batchConvertButton.Click += new System.EventHandler(this.batchConvertButton_Click);

            // Builds a matching PDF/A validate button whose text and tooltip come from the
            // localized resource string.
            this.batchValidateButton = new ToolStripButton();
            this.batchValidateButton.Name = "ButtonBatchValidate";
            this.batchValidateButton.Text = global.ValidatePDFA;
            this.batchValidateButton.ToolTipText = global.ValidatePDFA;
            this.batchValidateButton.Image = BelsaTra.Program.Properties.Resources.validate_pdf_a_32x32;
            this.batchValidateButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.batchValidateButton.Click += new System.EventHandler(this.batchValidateButton_Click);

            // Hooks the drop-down of the convert split button so its items can be prepared each
            // time it opens.
            this.ToolStripConvertButton.DropDownOpening += new EventHandler(ToolStripConvertButton_DropDownOpening);

            pdfViewer1.PopupTitle = this.Text;
            // The viewer's producer string is the product name followed by its full version in
            // parentheses.
            pdfViewer1.Producer = String.Format("{0} ({1})", app.ProductName, app.CompleteVersion);
            // The viewer is read-only when editing is not licensed, or when the form was launched
            // from Office for any reason. Example: editable capability with OfficeCalledType.Scan
            // still gives ReadOnly true.
            pdfViewer1.ReadOnly = (!capabilities.PdfViewerEditable || (this.OfficeCalledType != OfficeCalledType.None));
			
            // Both batch buttons join the file list toolbar. The validate button is hidden
            // straight away, and nothing later in this method shows it.
            pdfViewer1.FileListToolBar.Items.Add(this.batchConvertButton);
            pdfViewer1.FileListToolBar.Items.Add(this.batchValidateButton);
            this.batchValidateButton.Visible = false;

            // Routes viewer events to this form: model and page changes, marquee selection,
            // creator-option requests, thumbnail clipboard and selection changes, thumbnail
            // context menu clicks, post-save work, MRU updates, open clicks and file list check
            // changes.
            pdfViewer1.Changed += new EventHandler<ModelChangedEventArgs>(pdfViewer1_Changed);
            pdfViewer1.PagesChanged += new EventHandler<PagesChangedEventArgs>(pdfViewer1_PagesChanged);
            pdfViewer1.MarqueeSelected += new EventHandler<MarqueEventArgs>(pdfViewer1_MarqueeSelected);
            pdfViewer1.CreatorOptionsRequest += new EventHandler<CreatorOptionsRequestArgs>(general_CreatorOptionsRequest);
            pdfViewer1.Thumbnails.ClipboardChanged += new EventHandler<ClipboardEventArgs>(Thumbnails_ClipboardChanged);
            pdfViewer1.Thumbnails.SelectedIndexChanged += new EventHandler(Thumbnails_SelectedIndexChanged);
            pdfViewer1.Thumbnails.ContextMenuItemClicked += new EventHandler<ToolStripItemClickedEventArgs>(Thumbnails_ContextMenuItemClicked);
            pdfViewer1.PostSaveProcessing += new EventHandler<PostSaveProcessingEventArgs>(pdfViewer1_PostSaveProcessing);
            pdfViewer1.MRUListUpdate += new EventHandler<MRUListUpdateArgs>(pdfViewer1_MRUListUpdate);
            pdfViewer1.OpenClicked += new EventHandler<EventArgs>(pdfViewer1_OpenClicked);
            pdfViewer1.FileList.ItemChecked += new ItemCheckedEventHandler(FileList_ItemChecked);
            this.ribbonControlAdv1.OfficeMenu.Opening += new CancelEventHandler(OfficeMenu_Opening);

            // Both viewer context menus get Opening handlers, so their items can be adjusted or
            // the opening cancelled through the CancelEventArgs.
            this.pdfViewer1.PageViewContextMenu.Opening += new CancelEventHandler(PageViewContextMenu_Opening);
            this.pdfViewer1.ThumbnailsContextMenu.Opening += new CancelEventHandler(ThumbnailsContextMenu_Opening);

            // Each startup-page button reuses the same click handler as the matching ribbon or
            // menu command.
            startupControl.OpenButton.Click += new EventHandler(MenuPanelButtonOpen_Click);
            startupControl.CreateButton.Click += new EventHandler(StartButtonCreatePDF_Click);
            startupControl.CombineButton.Click += new EventHandler(StartButtonCombinePDF_Click);
            startupControl.ScanButton.Click += new EventHandler(ScanButton_Click);
            startupControl.ConvertButton.Click += new EventHandler(ConvertButton_Click);
            startupControl.UnlockButton.Click += new EventHandler(MainPanelButtonUnlock_Click);

            // Keeps the language code in use at startup and makes the general panel the default
            // options panel.
            this.myLanguage = OptionsStorage.Current.LanguageCode;
            this.defaultPanel = OptionPanels.OptionsPanelGeneral;

            // Gives the main menu and viewer buttons keyboard shortcuts. Zoom uses Ctrl with the
            // keypad plus and minus keys, and fit page and fit width use Ctrl+0 and Ctrl+2.
            SetShortcutAndToolTip(this.MenuPanelButtonOpen, Keys.Control | Keys.O);
            SetShortcutAndToolTip(this.MenuPanelButtonSave, Keys.Control | Keys.S);
            SetShortcutAndToolTip(this.MenuPanelButtonClose, Keys.Control | Keys.W);
            SetShortcutAndToolTip(this.MenuPanelButtonExit, Keys.Alt | Keys.F4);

            SetShortcutAndToolTip(pdfViewer1.ZoomInButton, Keys.Control | Keys.Add);
            SetShortcutAndToolTip(pdfViewer1.ZoomOutButton, Keys.Control | Keys.Subtract);
            SetShortcutAndToolTip(pdfViewer1.FitPageButton, Keys.Control | Keys.D0);
            SetShortcutAndToolTip(pdfViewer1.FitWidthButton, Keys.Control | Keys.D2);
            SetShortcutAndToolTip(this.MenuPanelButtonPrint, Keys.Control | Keys.P);

            // Undo, redo and quick save are wired only when the viewer can be edited or the form
            // is in thumbnails-only mode. Otherwise they are removed from the quick access menu in
            // the else branch.
            if (capabilities.PdfViewerEditable || this.ThumbnailsOnly)
            {
                this.QuickToolStripSplitButtonUndo.Click += new EventHandler(quickUndoButton_Click);
                this.QuickToolStripSplitButtonUndo.DropDownItemClicked += new ToolStripItemClickedEventHandler(quickUndoButton_DropDownItemClicked);
                this.QuickToolStripSplitButtonUndo.DropDownOpening += new EventHandler(quickUndoButton_DropDownOpening);
                // Undo and redo start disabled because no edits exist yet. This method does not
                // enable them again.
                this.QuickToolStripSplitButtonUndo.Enabled = false;

                this.QuickToolStripSplitButtonRedo.Click += new EventHandler(quickRedoButton_Click);
                this.QuickToolStripSplitButtonRedo.DropDownItemClicked += new ToolStripItemClickedEventHandler(quickRedoButton_DropDownItemClicked);
                this.QuickToolStripSplitButtonRedo.DropDownOpening += new EventHandler(quickRedoButton_DropDownOpening);
                this.QuickToolStripSplitButtonRedo.Enabled = false;

                // Quick save starts disabled as well.
                this.QuickToolStripButtonSaveAs.Enabled = false;

                // For the scan-to-Word add-in, quick save takes the Save As label and sends the
                // result to Word. In every other case it takes the Save label and runs the normal
                // quick save handler.
                if (this.capabilities.SolidApplication == SolidApplication.ScantoWordAddin)
                {
                    QuickToolStripButtonSaveAs.Text = this.MenuPanelButtonSaveAs.Text;
                    QuickToolStripButtonSaveAs.ToolTipText = this.MenuPanelButtonSaveAs.ToolTipText;
                    QuickToolStripButtonSaveAs.Click += new EventHandler(toolStripSavetoWord_Click);
                }
                else
                {
                    this.QuickToolStripButtonSaveAs.Click += new EventHandler(quickSaveButton_Click);
                    QuickToolStripButtonSaveAs.Text = MenuPanelButtonSave.Text;
                    QuickToolStripButtonSaveAs.ToolTipText = MenuPanelButtonSave.ToolTipText;
                }

                // The rotate buttons are made available to the quick access menu.
                this.ribbonControlAdv1.SetUseInQuickAccessMenu(this.ToolStripButtonRotateLeft, true);
                this.ribbonControlAdv1.SetUseInQuickAccessMenu(this.ToolStripButtonRotateRight, true);
               
                // Redo and undo are bound to Ctrl+Y and Ctrl+Z.
                SetShortcutAndToolTip(this.QuickToolStripSplitButtonRedo, Keys.Control | Keys.Y);
                SetShortcutAndToolTip(this.QuickToolStripSplitButtonUndo, Keys.Control | Keys.Z);

                // Adds undo, redo and save to the ribbon header only when it has no quick items
                // yet, so existing items are not duplicated.
                if (this.ribbonControlAdv1.Header.QuickItems.Count < 1)
                {
                    this.ribbonControlAdv1.Header.AddQuickItem(new QuickSplitButtonReflectable(this.QuickToolStripSplitButtonUndo));
                    this.ribbonControlAdv1.Header.AddQuickItem(new QuickSplitButtonReflectable(this.QuickToolStripSplitButtonRedo));
                    this.ribbonControlAdv1.Header.AddQuickItem(new QuickButtonReflectable(this.QuickToolStripButtonSaveAs));
                }
            }
            else
            {
                // In non-editable mode the Office menu's auxiliary items are cleared, and undo and
                // redo are kept out of the quick access menu.
                this.ribbonControlAdv1.OfficeMenu.AuxItems.Clear();
                this.ribbonControlAdv1.SetUseInQuickAccessMenu(this.QuickToolStripSplitButtonUndo, false);
                this.ribbonControlAdv1.SetUseInQuickAccessMenu(this.QuickToolStripSplitButtonRedo, false);
            }

            // The three reconstruction modes are added in a fixed order, so flowing, continuous
            // and exact sit at indexes 0, 1 and 2.
            this.ToolStripComboBoxReconstructionMode.Items.Add(global.ConvWord_FlowingMode);
            this.ToolStripComboBoxReconstructionMode.Items.Add(global.ConvWord_ContinuousMode);
            this.ToolStripComboBoxReconstructionMode.Items.Add(global.ConvWord_ExactMode);

            // The main PDF/A compliance combo offers nine levels, from PDF/A-1b through PDF/A-4.
            this.ToolStripComboBoxPDFACompliance.Items.Add(new PdfAComplianceComboItem(ValidationMode.PDFA1b));
            this.ToolStripComboBoxPDFACompliance.Items.Add(new PdfAComplianceComboItem(ValidationMode.PDFA1a));
            this.ToolStripComboBoxPDFACompliance.Items.Add(new PdfAComplianceComboItem(ValidationMode.PDFA2b));
            this.ToolStripComboBoxPDFACompliance.Items.Add(new PdfAComplianceComboItem(ValidationMode.PDFA2a));
            this.ToolStripComboBoxPDFACompliance.Items.Add(new PdfAComplianceComboItem(ValidationMode.PDFA2u));
            this.ToolStripComboBoxPDFACompliance.Items.Add(new PdfAComplianceComboItem(ValidationMode.PDFA3b));
            this.ToolStripComboBoxPDFACompliance.Items.Add(new PdfAComplianceComboItem(ValidationMode.PDFA3a));
            this.ToolStripComboBoxPDFACompliance.Items.Add(new PdfAComplianceComboItem(ValidationMode.PDFA3u));
            this.ToolStripComboBoxPDFACompliance.Items.Add(new PdfAComplianceComboItem(ValidationMode.PDFA4));

            // DisplayMember and ValueMember name properties of the combo item class by string. The
            // combo shows Name, and Mode is the value member.
            this.ToolStripComboBoxPDFACompliance.ComboBox.DisplayMember = "Name";
            this.ToolStripComboBoxPDFACompliance.ComboBox.ValueMember = "Mode";

            // PDF/A image compression offers PNG, JPEG, G4 and Flate, bound the same way through
            // Name and Mode.
            this.ToolStripComboBoxPDFACompressionSelection.Items.Add(new PdfACompressionComboItem(ImageCompression.Png));
            this.ToolStripComboBoxPDFACompressionSelection.Items.Add(new PdfACompressionComboItem(ImageCompression.Jpeg));
            this.ToolStripComboBoxPDFACompressionSelection.Items.Add(new PdfACompressionComboItem(ImageCompression.G4));
            this.ToolStripComboBoxPDFACompressionSelection.Items.Add(new PdfACompressionComboItem(ImageCompression.FlateEncode));

            this.ToolStripComboBoxPDFACompressionSelection.ComboBox.DisplayMember = "Name";
            this.ToolStripComboBoxPDFACompressionSelection.ComboBox.ValueMember = "Mode";

            // The scan PDF/A combo offers six levels. It leaves out the "a" levels 1a, 2a and 3a
            // that the main combo has.
            this.ToolStripComboBoxScanPDFACompliance.Items.Add(new PdfAComplianceComboItem(ValidationMode.PDFA1b));
            this.ToolStripComboBoxScanPDFACompliance.Items.Add(new PdfAComplianceComboItem(ValidationMode.PDFA2b));
            this.ToolStripComboBoxScanPDFACompliance.Items.Add(new PdfAComplianceComboItem(ValidationMode.PDFA2u));
            this.ToolStripComboBoxScanPDFACompliance.Items.Add(new PdfAComplianceComboItem(ValidationMode.PDFA3b));
            this.ToolStripComboBoxScanPDFACompliance.Items.Add(new PdfAComplianceComboItem(ValidationMode.PDFA3u));
            this.ToolStripComboBoxScanPDFACompliance.Items.Add(new PdfAComplianceComboItem(ValidationMode.PDFA4));

            this.ToolStripComboBoxScanPDFACompliance.ComboBox.DisplayMember = "Name";
            this.ToolStripComboBoxScanPDFACompliance.ComboBox.ValueMember = "Mode";

            // HTML output offers no navigation, navigation frames, or splitting the file. Each
            // item pairs a localized label with an HtmlNavigation value.
            this.ToolStripComboBoxHTMLSplit.Items.Add(new HtmlNavigationComboItem(global.Converter_Html_Options_No_Navigation_Label, HtmlNavigation.None));
            this.ToolStripComboBoxHTMLSplit.Items.Add(new HtmlNavigationComboItem(global.Converter_Html_Options_Add_Navigation_Frames_Label, HtmlNavigation.Navigation));
            this.ToolStripComboBoxHTMLSplit.Items.Add(new HtmlNavigationComboItem(global.Converter_Html_Options_Split_File_By_Label, HtmlNavigation.SplitFile));

            this.ToolStripComboBoxHTMLSplit.ComboBox.DisplayMember = "Name";
            this.ToolStripComboBoxHTMLSplit.ComboBox.ValueMember = "Mode";

            this.AdjustComboWidth(this.ToolStripComboBoxHTMLSplit);

            // Image DPI choices run from 300 down to 25. Each label fills the localized pattern
            // with the number, for example 150 in place of {0}, and the DPI property is the value
            // member.
            this.ToolStripComboBoxImageDPI.Items.Add(new PageDPIComboItem(String.Format(global.Converter_Image_Options_Render_Pages_At, 300), 300));
            this.ToolStripComboBoxImageDPI.Items.Add(new PageDPIComboItem(String.Format(global.Converter_Image_Options_Render_Pages_At, 150), 150));
            this.ToolStripComboBoxImageDPI.Items.Add(new PageDPIComboItem(String.Format(global.Converter_Image_Options_Render_Pages_At, 75), 75));
            this.ToolStripComboBoxImageDPI.Items.Add(new PageDPIComboItem(String.Format(global.Converter_Image_Options_Render_Pages_At, 50), 50));
            this.ToolStripComboBoxImageDPI.Items.Add(new PageDPIComboItem(String.Format(global.Converter_Image_Options_Render_Pages_At, 25), 25));

            this.AdjustComboWidth(this.ToolStripComboBoxImageDPI);

            this.ToolStripComboBoxImageDPI.ComboBox.DisplayMember = "Name";
            this.ToolStripComboBoxImageDPI.ComboBox.ValueMember = "DPI";

            // The DPI combo is left-aligned against the image pages radio button, which is passed
            // for both reference arguments.
            this.AlignComboLeft(this.ToolStripComboBoxImageDPI, this.ToolStripRadioButtonImagePages, this.ToolStripRadioButtonImagePages);

            // Fills the searchable PDF/A OCR combo, selects the stored OCR language, adjusts its
            // width, and aligns it with the searchable-text check box.
            LoadOCRCombo(this.ToolStripComboBoxPDFASearchableOCR);
            SelectOCRCombo(this.ToolStripComboBoxPDFASearchableOCR, OptionsStorage.Current.OcrLanguageID);
            this.AdjustComboWidth(this.ToolStripComboBoxPDFASearchableOCR);
            this.AlignComboLeft(this.ToolStripComboBoxPDFASearchableOCR, this.ToolStripCheckBoxPDFASearchableText, null);

			// GetEncoding resolves the stored text and data encodings. It throws for an unknown
			// code page, which stops setup at this point.
			EncodingComboItem.Load(this.toolStripTextOptionsEncoding.ComboBox, Encoding.GetEncoding(OptionsStorage.Current.TextEncoding));
			EncodingComboItem.Load(this.toolStripDataOptionsEncoding.ComboBox, Encoding.GetEncoding(OptionsStorage.Current.EncodingPage));
			// The stored data format must be a valid index into the combo's items, or ComboBox
			// throws ArgumentOutOfRangeException.
			this.toolStripDataOptionsFormat.ComboBox.SelectedIndex = OptionsStorage.Current.DataFormat;

            // The PDF-to-PDF/A converter starts on PDF/A conversion. Every other application type
            // starts on PDF-to-Word.
            if (capabilities.SolidApplication == SolidApplication.ScantoPDFAConverter)
                SetConverter(ConverterType.PDFtoPDFA);
            else
                SetConverter(ConverterType.PDFtoWord);

            // Save, Save As, combine and create follow the license capabilities here. The Office
            // and thumbnails branches below can override Save and Save As.
            this.MenuPanelButtonSave.Visible = capabilities.PdfViewerEditable;
            this.MenuPanelButtonSaveAs.Visible = capabilities.PdfViewerEditable;
            this.StartButtonCombinePDF.Visible = capabilities.Combine;
            this.StartButtonCreatePDF.Visible = capabilities.SolidPDFCreator;
			this.MenuPanelButtonCreate.Visible = capabilities.SolidPDFCreator;

            // The startup page shows only when the form was not launched from Office.
            this.startupControl.Visible = (this.OfficeCalledType == OfficeCalledType.None);

			this.startupControl.OpenButton.Visible = true;
			this.startupControl.OpenButton.Enabled = true;
            this.startupControl.CreateButton.Visible = capabilities.SolidPDFCreator;
			this.startupControl.CreateButton.Enabled = capabilities.SolidPDFCreator;
			this.startupControl.CombineButton.Visible = capabilities.Combine;
			this.startupControl.CombineButton.Enabled = capabilities.Combine;
            // Convert appears on the startup page if either PDF-to-Word or PDF-to-PDF/A is
            // licensed. Scan also needs scanners to be enabled.
            this.startupControl.ConvertButton.Visible = (capabilities.PDFtoWord | capabilities.PDFtoPDFA);
			this.startupControl.ConvertButton.Enabled = (capabilities.PDFtoWord | capabilities.PDFtoPDFA);
            this.startupControl.ScanButton.Visible = (capabilities.ScantoPDF && enableScanners);
			this.startupControl.ScanButton.Enabled = (capabilities.ScantoPDF && enableScanners);

            // For a verified user the unlock button is removed, and the other startup buttons are
            // set to a height of 42.
            if (app.VerifyUser())
            {
                this.startupControl.UnlockButton.Visible = false;
                this.startupControl.UnlockButton.Enabled = false;
                this.startupControl.OpenButton.Height = 42;
                this.startupControl.CreateButton.Height = 42;
                this.startupControl.CombineButton.Height = 42;
                this.startupControl.ConvertButton.Height = 42;
                this.startupControl.ScanButton.Height = 42;
            }
            else
            {
                this.startupControl.UnlockButton.Visible = true;
                this.startupControl.UnlockButton.Enabled = true;
                // For an unverified user the unlock button stays. Its text is the localized unlock
                // pattern filled with the product name.
                startupControl.UnlockButton.Text = String.Format(global.UnlockProduct, app.ProductName);
            }
			
			// The clipboard group is hidden and disabled for the PDF-to-ISO 19005 converter and
			// for any Office launch.
			if (capabilities.SolidApplication == SolidApplication.PDFtoISO19005Converter || this.OfficeCalledType != OfficeCalledType.None)
			{
				this.ToolStripClipboard.Visible = false;
                this.ToolStripClipboard.Enabled = false;
			}
			
            // The ribbon's unlock button shares the startup unlock handler. It is shown and
            // enabled only when the user fails verification.
            this.MainPanelButtonUnlock.Click += new EventHandler(MainPanelButtonUnlock_Click);

            this.MainPanelButtonUnlock.Visible = !app.VerifyUser();
			this.MainPanelButtonUnlock.Enabled = !app.VerifyUser();

            // An Office launch removes file management. Create, open, close, close all, save and
            // Save As are hidden.
            if (this.OfficeCalledType != OfficeCalledType.None)
            {
                this.MenuPanelButtonCreate.Visible = false;
                this.MenuPanelButtonOpen.Visible = false;
                this.MenuPanelButtonClose.Visible = false;
                this.MenuPanelButtonCloseAll.Visible = false;

                // In the Office case the exit menu item takes the convert-and-exit button's text
                // and tooltip, and that button is shown.
                this.MenuPanelButtonExit.Text = this.ToolStripConvertExitButton.Text;
                this.MenuPanelButtonExit.ToolTipText = this.ToolStripConvertExitButton.ToolTipText;
                this.ToolStripConvertExitButton.Visible = true;

                this.MenuPanelButtonSaveAs.Visible = false;
                this.MenuPanelButtonSave.Visible = false;
            }
            else
            {
                // Outside Office, thumbnails-only mode hides close all, properties, save and open.
                this.ToolStripConvertExitButton.Visible = false;
                this.MenuPanelButtonCloseAll.Visible = !this.ThumbnailsOnly;
				this.MenuPanelButtonProperties.Visible = !this.ThumbnailsOnly;
                this.MenuPanelButtonSave.Visible = !this.ThumbnailsOnly;
                this.MenuPanelButtonOpen.Visible = !this.ThumbnailsOnly;

                // Save is then shown again, labelled as Save As. Example: with ThumbnailsOnly
                // true, the earlier assignment sets it false and this line sets it back to true.
                if (ThumbnailsOnly)
                {
                    this.MenuPanelButtonSave.Visible = true;
                    this.MenuPanelButtonSave.Text = this.MenuPanelButtonSaveAs.Text;
                    this.MenuPanelButtonSave.ToolTipText = this.MenuPanelButtonSaveAs.ToolTipText;
                }
            }

            // The Home tab is hidden in thumbnails-only mode, where the Scan tab takes its place.
            this.ToolStripTabItemHome.Visible = !this.ThumbnailsOnly;
            this.ToolStripTabItemHome.CheckOnClick = true;

            this.ToolStripConvert.AutoSize = true;

			// The convert split button with its menu appears only for a normal launch of a general
			// application. Office launches and both PDF/A-oriented applications get the single
			// convert-only button.
			if (this.OfficeCalledType != OfficeCalledType.None || this.capabilities.SolidApplication == SolidApplication.PDFtoISO19005Converter || this.capabilities.SolidApplication == SolidApplication.ScantoPDFAConverter)
			{
				this.ToolStripConvertButton.Visible = false;
				this.ToolStripConvertOnlyButton.Visible = true;
			}
			else
			{
                this.ToolStripConvertButton.Visible = true;
				this.ToolStripConvertOnlyButton.Visible = false;
                // Inside the split button's menu, the PDF-to-PDF/A item follows its own
                // capability.
                this.ToolStripMenuItemPDFtoPDFA.Visible = capabilities.PDFtoPDFA;
			} 

            // The Insert tab needs at least one of insert PDF, insert TIFF or scan, a non-Office
            // launch, and the full viewer mode.
            this.ToolStripTabItemInsert.Visible =
                    ((capabilities.InsertPDF || capabilities.InsertTiff || capabilities.ScantoPDF) &&
                                    this.OfficeCalledType == OfficeCalledType.None && !this.ThumbnailsOnly);
            
            this.ToolStripScanToPdf.Visible = capabilities.ScantoPDF;
            this.ToolStripScanToPdf.AutoSize = true;

            // The insert group shows if either insert capability is licensed. The image and PDF
            // buttons inside it follow their own capabilities.
            this.ToolStripInsert.Visible = capabilities.InsertPDF || capabilities.InsertTiff;
            this.ToolStripButtonInsertImage.Visible = capabilities.InsertTiff;
            this.ToolStripInsertPDF.Visible = capabilities.InsertPDF;

            // The scan OCR combo is prepared the same way as the PDF/A OCR combo, starting from
            // the same stored language.
            LoadOCRCombo(this.ToolStripComboBoxScanOCR);
            SelectOCRCombo(this.ToolStripComboBoxScanOCR, OptionsStorage.Current.OcrLanguageID);
            this.AdjustComboWidth(this.ToolStripComboBoxScanOCR);
            this.AlignComboLeft(this.ToolStripComboBoxScanOCR, this.ToolStripCheckBoxScanSearchable, null);     
			
            // Registers the closing handler only after the controls it may touch have been
            // configured.
            this.FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
            
            // Thumbnails-only mode uses the standalone thumbnails view on the Scan tab, which is
            // renamed to match the Home tab and selected.
            if (ThumbnailsOnly)
            {
                this.ToolStripTabItemScan.Text = this.ToolStripTabItemHome.Text;
				// Icon size maps to thumbnail size: Text gives 256, Small gives 150 and Medium
				// gives 100. Any other value leaves ThumbnailSize unchanged.
				switch (AppDataStorage.Current.IconSize)
				{
                    case AppDataStorage.Iconsize.Text: this.ThumbnailSize = 256; break;
					case AppDataStorage.Iconsize.Small: this.ThumbnailSize = 150; break;
					case AppDataStorage.Iconsize.Medium: this.ThumbnailSize = 100; break;
				}

                // Cancel is offered only when the form was launched from Office.
                toolStripButtonCancel.Visible = (this.OfficeCalledType != OfficeCalledType.None);

                this.ribbonControlAdv1.SelectedTab = ToolStripTabItemScan;
                this.ToolStripTabItemScan.Checked = true;
                this.ToolStripTabItemScan.Visible = true;
                this.thumbnailsView.Visible = true;
                this.toolStripSplitButtonStartScan.Image = @BelsaTra.Program.Properties.Resources.scan_to_word_40x40.ToBitmap();
                this.toolStripSplitButtonStartScan.ImageScaling = ToolStripItemImageScaling.None;

                // A new, editable pages model is created that allows zero pages, so the view can
                // start empty before any scan. Its changes are routed to thumbnailsModel_Changed.
                PagesModel thumbnailsModel = new PagesModel();
                thumbnailsModel.EmptyModelAllowed = true;
                thumbnailsView.Model = thumbnailsModel;
                thumbnailsView.ReadOnly = false;
                thumbnailsView.ThumbnailSize = ThumbnailSize;
                thumbnailsModel.OwnerForm = this;
                thumbnailsView.Model.PopupTitle = this.Text;
                thumbnailsModel.Changed += new EventHandler<ModelChangedEventArgs>(thumbnailsModel_Changed);
                thumbnailsView.ClipboardChanged += new EventHandler<ClipboardEventArgs>(thumbnailsView_ClipboardChanged);
                thumbnailsView.ContextMenuItemClicked += new EventHandler<ToolStripItemClickedEventArgs>(thumbnailsView_ContextMenuItemClicked);

                // Cut, copy, paste, delete, select all and rotate shortcuts are bound to the
                // standalone thumbnails view's commands.
                this.SetShortcutAndToolTip(this.ToolStripButtonScanCut, Keys.Control | Keys.X);
                this.SetShortcutAndToolTip(this.ToolStripButtonScanCopy, Keys.Control | Keys.C);
                this.SetShortcutAndToolTip(this.ToolStripButtonScanPaste, Keys.Control | Keys.V);
                this.SetShortcutAndToolTip(this.thumbnailsView.RemoveMenuItem, Keys.Delete);
                this.SetShortcutAndToolTip(this.thumbnailsView.SelectAllMenuItem, Keys.Control | Keys.A);
                this.SetShortcutAndToolTip(this.thumbnailsView.RotateLeftMenuItem, Keys.Control | Keys.L);
                this.SetShortcutAndToolTip(this.thumbnailsView.RotateRightMenuItem, Keys.Control | Keys.R);
            }
            else
            {
                // Full viewer mode hides the Scan tab and the standalone thumbnails view.
                this.ToolStripTabItemScan.Visible = false;
                this.thumbnailsView.Visible = false;
                // Adds a second handler to the viewer's thumbnail context menu, so each click runs
                // both Thumbnails_ContextMenuItemClicked and
                // thumbnailsView_ContextMenuItemClicked.
                pdfViewer1.Thumbnails.ContextMenuItemClicked += new EventHandler<ToolStripItemClickedEventArgs>(thumbnailsView_ContextMenuItemClicked);

				// Uses the same icon-size mapping as above, applied to the viewer's thumbnails.
				switch (AppDataStorage.Current.IconSize)
				{
                    case AppDataStorage.Iconsize.Text: pdfViewer1.Thumbnails.ThumbnailSize = 256; break;
					case AppDataStorage.Iconsize.Small: pdfViewer1.Thumbnails.ThumbnailSize = 150; break;
					case AppDataStorage.Iconsize.Medium: pdfViewer1.Thumbnails.ThumbnailSize = 100; break;
				}

                // The scan split button gets its image at full size, with no scaling.
                this.ToolStripSplitButtonScan.Image = @BelsaTra.Program.Properties.Resources.scan_to_pdf_40x40.ToBitmap();
                this.ToolStripSplitButtonScan.ImageScaling = ToolStripItemImageScaling.None;

                this.SetShortcutAndToolTip(this.ToolStripButtonCut, Keys.Control | Keys.X);
                this.SetShortcutAndToolTip(this.ToolStripButtonCopy, Keys.Control | Keys.C);
                this.SetShortcutAndToolTip(this.ToolStripButtonPaste, Keys.Control | Keys.V);

                // Page navigation uses Ctrl+PageUp and Ctrl+PageDown for the first and last page,
                // and plain PageUp and PageDown for previous and next.
                this.SetShortcutAndToolTip(pdfViewer1.FirstPageButton, Keys.Control | Keys.PageUp);
                this.SetShortcutAndToolTip(pdfViewer1.LastPageButton, Keys.Control | Keys.PageDown);
                this.SetShortcutAndToolTip(pdfViewer1.PreviousPageButton, Keys.PageUp);
                this.SetShortcutAndToolTip(pdfViewer1.NextPageButton, Keys.PageDown);

                // Delete, select all and rotate shortcuts are bound to the viewer thumbnail menu
                // items instead of the standalone view.
                this.SetShortcutAndToolTip(this.pdfViewer1.Thumbnails.RemoveMenuItem, Keys.Delete);
                this.SetShortcutAndToolTip(this.pdfViewer1.Thumbnails.SelectAllMenuItem, Keys.Control | Keys.A);
                this.SetShortcutAndToolTip(this.pdfViewer1.Thumbnails.RotateLeftMenuItem, Keys.Control | Keys.L);
                this.SetShortcutAndToolTip(this.pdfViewer1.Thumbnails.RotateRightMenuItem, Keys.Control | Keys.R);
            }

            // Scanner lists are filled only when a scan capability is licensed. With no scanners
            // found, both scan groups stay disabled.
            if (capabilities.ScantoPDF || capabilities.ScantoWordAddin)
            {
                if ((null != this.scanners) && (this.scanners.Count > 0))
                {
                    this.ToolStripScanToPdf.Enabled = true;
                    this.ToolStripScanToWord.Enabled = true;

                    // The saved scanner name is read from the registry. If it is empty or matches
                    // no scanner, the first scanner is selected.
                    string currentScanner = GetCurrentScannerRegistry();
                    int currentScannerIndex = -1;
                    // Both scanner combos get the same items in the same order. The index returned
                    // by the first combo is then used for both, so the two must start with
                    // identical contents.
                    foreach (Scanner scanner in this.scanners)
                    {
                        int index = this.ToolStripComboBoxScanners.Items.Add(scanner);
                        this.toolStripScannersComboBox.Items.Add(scanner);
                        // CompareTo is a culture-sensitive, case-sensitive match. Example: a saved
                        // name equal to the third scanner's Name gives index 2.
                        if (!String.IsNullOrEmpty(currentScanner) && (currentScanner.CompareTo(scanner.Name) == 0))
                            currentScannerIndex = index;
                    }
                    
                    if (currentScannerIndex != -1)
                    {
                        this.ToolStripComboBoxScanners.SelectedIndex = currentScannerIndex;
                        this.toolStripScannersComboBox.SelectedIndex = currentScannerIndex;
                    }
                    else
                    {
                        this.ToolStripComboBoxScanners.SelectedIndex = 0;
                        this.toolStripScannersComboBox.SelectedIndex = 0;
                    }

                    // Both combos use the scanner's Name as their value member.
                    this.ToolStripComboBoxScanners.ComboBox.ValueMember = "Name";
                    this.toolStripScannersComboBox.ComboBox.ValueMember = "Name";
                    // The scanner collection's selection follows the ribbon combo, so later scans
                    // use the restored or default scanner.
                    this.scanners.SelectedScanner = (Scanner) this.ToolStripComboBoxScanners.SelectedItem;
                    this.AdjustComboWidth(this.ToolStripComboBoxScanners);
                    this.AdjustComboWidth(this.toolStripScannersComboBox);
                }
                else
                {
                    this.ToolStripScanToPdf.Enabled = false;
                    this.ToolStripScanToWord.Enabled = false;
                }
            }

            // Drag and drop is switched on only after all of the setup above has run.
            dragAndDropEnabled = true;
            // Resumes the layout suspended at the start, so all the visibility and size changes
            // are applied together.
            base.ResumeLayout();
            // The UI refresh runs after every control has been configured and layout has resumed.
            PopUIUpdate(true);

            // The start page is shown as the final step.
            ShowStartPage();
        }
    }
}
