using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using BelsaTra.App;
using BelsaTra.App.Options;

using Syncfusion.Windows.Forms.Tools;


using SolidFramework;
using SolidFramework.Pdf;
using SolidFramework.Plumbing;
using SolidFramework.Converters;
using SolidFramework.Converters.Plumbing;
using SolidFramework.Imaging.Plumbing;
using SolidFramework.Model.Pdf.Pages;
using SolidFramework.Model.Pdf.Pages.Plumbing;


#if DEBUG
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
#endif

namespace BelsaTra.Program
{
    public partial class MainForm : RibbonForm
    {
        private void UpdateUI()
        {
            lock (this)
            {
                // Eat these updates if we're closing the form
                if (this.isClosing == true)
                {
                    return;
                }
            }

            if (this.inUpdateUI > 0)
            {
                return;
            }

            this.SuspendLayout();
            this.inUpdateUI++;

            // Determine what are we updating on
            this.dockControl = null;
            if (this.ThumbnailsOnly == false)
            {
                this.pdfViewer1.Focus();
                if (this.pdfViewer1.Model != null)
                {
                    this.dockControl = this.pdfViewer1;
                }
            }
            else
            {
                this.thumbnailsView.Focus();
                this.dockControl = this.thumbnailsView;
            }

            int pageCount = this.pdfViewer1.PageCount;
            if (this.startupControl.UnlockButton.Enabled && this.app.VerifyUser())
            {
                this.startupControl.UnlockButton.Visible = false;
                this.startupControl.UnlockButton.Enabled = false;
            }

            if (this.MainPanelButtonUnlock.Enabled && this.app.VerifyUser())
            {
                this.MainPanelButtonUnlock.Visible = false;
                this.MainPanelButtonUnlock.Enabled = false;
            }

            // PDF conformance panel
            this.pdfViewer1.DisableConformancePanel = !this.capabilities.ValidatePDFA;

            // Manage undo and redo
            if (this.capabilities.PdfViewerEditable)
            {
                bool enableUndo = this.pdfViewer1.CanUndo;
                this.QuickToolStripSplitButtonUndo.Enabled = enableUndo;
                Transaction undoOperation = enableUndo ? this.pdfViewer1.Model.UndoStack[0] : null;
                this.QuickToolStripSplitButtonUndo.ToolTipText = enableUndo ? string.Format(global.Undo_with_operation, undoOperation.Operation.Name) : global.Undo_command;
                AdjustToolTip(this.QuickToolStripSplitButtonUndo, Keys.Control | Keys.Z);

                bool enableRedo = this.pdfViewer1.CanRedo;
                this.QuickToolStripSplitButtonRedo.Enabled = enableRedo;
                Transaction redoOperation = enableRedo ? this.pdfViewer1.Model.RedoStack[0] : null;
                this.QuickToolStripSplitButtonRedo.ToolTipText = enableRedo ? string.Format(global.Redo_with_operation, redoOperation.Operation.Name) : global.Redo_command;
                AdjustToolTip(this.QuickToolStripSplitButtonRedo, Keys.Control | Keys.Y);

                // Save As
                this.QuickToolStripButtonSaveAs.Enabled = this.pdfViewer1.Modified;

                // Some other controls concerned with page rotation
                if (this.pdfViewer1.Model != null)
                {
                    bool enableRotation = this.pdfViewer1.Model.GetOperation(ModelOperation.Rotate).Enabled;
                    this.ToolStripButtonRotateLeft.Enabled = enableRotation;
                    this.ToolStripButtonRotateRight.Enabled = enableRotation;
                }
                else
                {
                    this.ToolStripButtonRotateLeft.Enabled = false;
                    this.ToolStripButtonRotateRight.Enabled = false;
                }
            }

            // Save
            this.MenuPanelButtonSave.Enabled = this.pdfViewer1.Modified || (this.ThumbnailsOnly == true && this.thumbnailsView.Model != null && this.thumbnailsView.Model.PageCount > 0);
            this.MenuPanelButtonSaveAs.Enabled = pageCount > 0;
            this.MenuPanelButtonClose.Enabled = pageCount > 0 || (this.ThumbnailsOnly == true && this.thumbnailsView.Model != null && this.thumbnailsView.Model.PageCount > 0);
            this.MenuPanelButtonCloseAll.Enabled = pageCount > 0;

            // Properties
            this.MenuPanelButtonProperties.Enabled = pageCount > 0;

            // Print
            this.MenuPanelButtonPrint.Enabled = false;
            if (this.pdfViewer1.Model != null)
            {
                ReadOnlyInfo readOnly = this.pdfViewer1.Model.ReadOnlyInfo;
                if (readOnly.AuthenticationMode != AuthenticationModeType.User)
                {
                    this.MenuPanelButtonPrint.Enabled = true;
                }
                else if ((readOnly.AccessPermissions & AccessPermissions.EnablePrint) == AccessPermissions.EnablePrint)
                {
                    // if security handler contains a permission for printing, enable buttons else leave them disabled
                    this.MenuPanelButtonPrint.Enabled = true;
                }
            }

            // Properties
            this.ToolStripButtonProperties.Visible = (this.ThumbnailsOnly == false);
            this.ToolStripButtonProperties.Enabled = (pageCount > 0);

            // Convert tab, slightly different for scanner or pdfviewer
            if (this.pdfViewer1.Model == null)
            {
                this.ToolStripButtonPaste.Enabled = false;
                this.ToolStripButtonCut.Enabled = false;
                this.ToolStripButtonCopy.Enabled = false;
                this.ToolStripButtonSearch.Enabled = false;
                this.ToolStripButtonSelectAll.Enabled = false;
            }
            else
            {
                this.ToolStripButtonSearch.Enabled = true;
                this.ToolStripButtonSelectAll.Enabled = true;
                this.ToolStripButtonPaste.Enabled = !this.pdfViewer1.Model.ReadOnly && this.capabilities.PdfViewerEditable && this.pdfViewer1.Thumbnails.CanPaste();
                this.ToolStripButtonCut.Enabled = !this.pdfViewer1.Model.ReadOnly && this.capabilities.PdfViewerEditable && this.pdfViewer1.Thumbnails.CanCut();
                this.ToolStripButtonCopy.Enabled = this.pdfViewer1.Thumbnails.CanCopy() || (this.pdfViewer1.Model.PageSelections != null && this.pdfViewer1.Model.PageSelections.Count > 0);
            }

            // Tab ConvertTab
            this.ToolStripConvertButton.Enabled = pageCount > 0;
            this.ToolStripConvertOnlyButton.Enabled = pageCount > 0;
            this.ToolStripConvert.ShowLauncher = pageCount > 0;

            // Panel ConvertCommon
            this.ToolStripPanelCommonOptions.Visible = (this.converterType != ConverterType.PDFtoPDFA);
            this.ToolStripPanelCommonOptions.Enabled = pageCount > 0;

            // Panel ConvertWord
            this.ToolStripPanelWordOptions.Enabled = pageCount > 0;

            // Panel ConvertPDFA
            this.ToolStripPanelPDFAOptions.Enabled = pageCount > 0;

            // Panel ConvertPDFACompression
            this.ToolStripPanelPDFACompression.Enabled = pageCount > 0;

            // Panel ConvertPowerPoint
            this.ToolStripPanelPowerPoint.Enabled = pageCount > 0;

            // Panel ConvertHTML
            this.ToolStripPanelHTMLOptions.Enabled = pageCount > 0;

            // Panel ConvertExcel
            this.ToolStripPanelExcelOptions.Enabled = pageCount > 0;

            // Panel ConvertText
            this.ToolStripPanelTextOptions.Enabled = pageCount > 0;

            // Panel ConvertData
            this.ToolStripPanelDataOptions.Enabled = pageCount > 0;

            // Panel ConvertImages
            this.ToolStripPanelImageOptions.Enabled = pageCount > 0;

            // Convert All Common Options
            this.ToolStripCheckBoxPromptOptions.Checked = OptionsStorage.Current.PromptForOptions;
            this.ToolStripCheckBoxPromptPageRange.Checked = OptionsStorage.Current.PromptForPageRange;
            this.ToolStripCheckBoxPromptPageRange.Visible = (this.converterType != ConverterType.PDFtoPDFA);
            this.ToolStripComboBoxOCR.Visible = this.converterType != ConverterType.PDFtoPDFA &&
                                                this.converterType != ConverterType.ExtractImages;
            LoadOCRCombo(this.ToolStripComboBoxOCR);
            SelectOCRCombo(this.ToolStripComboBoxOCR, OptionsStorage.Current.OcrLanguageID);

            this.batchValidateButton.Visible = false;

            // Highlight the view with most options
            switch (this.converterType)
            {
                case ConverterType.PDFtoPDFA:
                    // Hide all the other options panels
                    this.ToolStripPanelWordOptions.Visible = false;
                    this.ToolStripPanelPowerPoint.Visible = false;
                    this.ToolStripPanelHTMLOptions.Visible = false;
                    this.ToolStripPanelExcelOptions.Visible = false;
                    this.ToolStripPanelTextOptions.Visible = false;
                    this.ToolStripPanelDataOptions.Visible = false;
                    this.ToolStripPanelImageOptions.Visible = false;

                    // Convert All PDFA and Compression Options
                    this.ToolStripCheckBoxPDFASearchableText.Enabled = (pageCount > 0);
                    this.ToolStripComboBoxPDFACompliance.Enabled = (pageCount > 0);
                    this.ToolStripCheckBoxPDFASearchableText.Checked = OptionsStorage.Current.PdfAAddSearchableLayer;
                    this.ToolStripCheckBoxPDFATagged.Checked = OptionsStorage.Current.PdfTagged;
                    this.ToolStripComboBoxPDFASearchableOCR.Visible = this.ToolStripCheckBoxPDFASearchableText.Checked;
                    this.ToolStripComboBoxPDFACompressionSelection.Visible = this.ToolStripCheckBoxPDFASearchableText.Checked;
                    this.ToolStripCheckBoxPDFACompressionPreserve.Visible = this.ToolStripCheckBoxPDFASearchableText.Checked;
                    LoadOCRCombo(this.ToolStripComboBoxPDFASearchableOCR);
                    SelectOCRCombo(this.ToolStripComboBoxPDFASearchableOCR, OptionsStorage.Current.OcrLanguageID);
                    SelectPDFACombo(this.ToolStripComboBoxPDFACompliance, OptionsStorage.Current.PdfAValidationMode);
                    if (OptionsStorage.Current.PdfACompression == ImageCompression.Preserve)
                    {
                        this.ToolStripCheckBoxPDFACompressionPreserve.Checked = true;
                        this.ToolStripComboBoxPDFACompressionSelection.Visible = false;
                    }
                    else
                    {
                        this.ToolStripCheckBoxPDFACompressionPreserve.Checked = false;
                        this.ToolStripComboBoxPDFACompressionSelection.Visible = this.ToolStripCheckBoxPDFASearchableText.Checked;
                        switch (OptionsStorage.Current.PdfACompression)
                        {
                            case ImageCompression.None:
                                this.ToolStripComboBoxPDFACompressionSelection.SelectedIndex = 0;
                                break;

                            case ImageCompression.Lossless:
                            case ImageCompression.ZipClear:
                                this.ToolStripComboBoxPDFACompressionSelection.SelectedIndex = 1;
                                break;

                            case ImageCompression.Lossy:
                            case ImageCompression.JBig2:
                                this.ToolStripComboBoxPDFACompressionSelection.SelectedIndex = 2;
                                break;

                            default:
                                this.ToolStripComboBoxPDFACompressionSelection.SelectedIndex = 3;
                                break;
                        }
                    }

                    this.batchValidateButton.Visible = true;
                    this.batchValidateButton.Enabled = (this.pdfViewer1.FileList.CheckedItems.Count > 0);
                    this.ToolStripPanelPDFACompression.Visible = true;
                    this.ToolStripPanelPDFAOptions.Visible = true;

                    // Ensure this control gets redrawn and doesn't leave some junk along 
                    // the right side near the location of scroller arrows.
                    this.ToolStripPanelPDFAOptions.GetCurrentParent().Invalidate(true);
                    break;

                case ConverterType.PDFtoWord:
                    // Hide all the other options panels
                    this.ToolStripPanelPDFAOptions.Visible = false;
                    this.ToolStripPanelPDFACompression.Visible = false;
                    this.ToolStripPanelPowerPoint.Visible = false;
                    this.ToolStripPanelHTMLOptions.Visible = false;
                    this.ToolStripPanelExcelOptions.Visible = false;
                    this.ToolStripPanelTextOptions.Visible = false;
                    this.ToolStripPanelDataOptions.Visible = false;
                    this.ToolStripPanelImageOptions.Visible = false;
                    this.ToolStripPanelWordOptions.Enabled = pageCount > 0;
                    switch (OptionsStorage.Current.ReconstructionMode)
                    {
                        case ReconstructionMode.Default:
                            this.ToolStripComboBoxReconstructionMode.SelectedIndex = 0;
                            break;

                        case ReconstructionMode.ReconstructCharacterSpacing:
                            this.ToolStripComboBoxReconstructionMode.SelectedIndex = 1;
                            break;

                        case ReconstructionMode.FontMapping:
                            this.ToolStripComboBoxReconstructionMode.SelectedIndex = 2;
                            break;

                        default:
                            throw new InvalidOperationException();
                    }
                    this.ToolStripCheckBoxLaunchWord.Enabled = (!string.IsNullOrEmpty(SolidEnvironment.Word) && this.OfficeCalledType == OfficeCalledType.None);
                    this.ToolStripCheckBoxLaunchWord.Checked = OptionsStorage.Current.LaunchAssociated;
                    this.ToolStripCheckBoxDetectTables.Checked = OptionsStorage.Current.DetectTables;
                    this.ToolStripPanelWordOptions.Visible = true;
                    break;

                case ConverterType.PDFtoPowerPoint:
                    // Hide all the other options panels
                    this.ToolStripPanelWordOptions.Visible = false;
                    this.ToolStripPanelPDFAOptions.Visible = false;
                    this.ToolStripPanelPDFACompression.Visible = false;
                    this.ToolStripPanelHTMLOptions.Visible = false;
                    this.ToolStripPanelExcelOptions.Visible = false;
                    this.ToolStripPanelTextOptions.Visible = false;
                    this.ToolStripPanelDataOptions.Visible = false;
                    this.ToolStripPanelImageOptions.Visible = false;
                    this.ToolStripCheckBoxLaunchPowerPoint.Enabled = (!string.IsNullOrEmpty(SolidEnvironment.PowerPoint));
                    this.ToolStripCheckBoxLaunchPowerPoint.Checked = OptionsStorage.Current.LaunchAssociated;

                    // Set the highlighted option panels
                    this.ToolStripPanelPowerPoint.Visible = true;
                    break;

                case ConverterType.PDFtoExcel:
                    // Hide all the other options panels
                    this.ToolStripPanelWordOptions.Visible = false;
                    this.ToolStripPanelPDFAOptions.Visible = false;
                    this.ToolStripPanelPDFACompression.Visible = false;
                    this.ToolStripPanelPowerPoint.Visible = false;
                    this.ToolStripPanelHTMLOptions.Visible = false;
                    this.ToolStripPanelTextOptions.Visible = false;
                    this.ToolStripPanelDataOptions.Visible = false;
                    this.ToolStripPanelImageOptions.Visible = false;
                    this.ToolStripCheckBoxLaunchExcel.Enabled = (!string.IsNullOrEmpty(SolidEnvironment.Excel));
                    this.ToolStripCheckBoxLaunchExcel.Checked = OptionsStorage.Current.LaunchAssociated;
                    this.ToolStripCheckBoxNonTableContent.Checked = OptionsStorage.Current.ConvertContent;
                    this.ToolStripCheckBoxTablesSingleSheet.Checked = OptionsStorage.Current.SingleSheet;

                    // Set the highlighted option panels
                    this.ToolStripPanelExcelOptions.Visible = true;
                    break;

                case ConverterType.PDFtoText:
                    // Hide all the other options panels
                    this.ToolStripPanelWordOptions.Visible = false;
                    this.ToolStripPanelPDFAOptions.Visible = false;
                    this.ToolStripPanelPDFACompression.Visible = false;
                    this.ToolStripPanelPowerPoint.Visible = false;
                    this.ToolStripPanelExcelOptions.Visible = false;
                    this.ToolStripPanelHTMLOptions.Visible = false;
                    this.ToolStripPanelDataOptions.Visible = false;
                    this.ToolStripPanelImageOptions.Visible = false;

                    // Set the highlighted option panels
                    BelsaTra.App.Options.EncodingComboItem.Select(this.toolStripTextOptionsEncoding.ComboBox, System.Text.Encoding.GetEncoding(OptionsStorage.Current.TextEncoding));
                    this.ToolStripPanelTextOptions.Visible = true;
                    break;

                case ConverterType.ExtractData:
                    // Hide all the other options panels
                    this.ToolStripPanelWordOptions.Visible = false;
                    this.ToolStripPanelPDFAOptions.Visible = false;
                    this.ToolStripPanelPDFACompression.Visible = false;
                    this.ToolStripPanelPowerPoint.Visible = false;
                    this.ToolStripPanelExcelOptions.Visible = false;
                    this.ToolStripPanelHTMLOptions.Visible = false;
                    this.ToolStripPanelTextOptions.Visible = false;
                    this.ToolStripPanelImageOptions.Visible = false;
                    this.toolStripDataOptionsFormat.SelectedIndex = OptionsStorage.Current.DataFormat;
                    BelsaTra.App.Options.EncodingComboItem.Select(this.toolStripDataOptionsEncoding.ComboBox, System.Text.Encoding.GetEncoding(OptionsStorage.Current.EncodingPage));
                    this.ToolStripPanelDataOptions.Visible = true;
                    break;

                case ConverterType.ExtractImages:
                    // Hide all the other options panels
                    this.ToolStripPanelWordOptions.Visible = false;
                    this.ToolStripPanelPDFAOptions.Visible = false;
                    this.ToolStripPanelPDFACompression.Visible = false;
                    this.ToolStripPanelPowerPoint.Visible = false;
                    this.ToolStripPanelExcelOptions.Visible = false;
                    this.ToolStripPanelHTMLOptions.Visible = false;
                    this.ToolStripPanelTextOptions.Visible = false;
                    this.ToolStripPanelDataOptions.Visible = false;

                    // Set the highlighted option panels
                    SelectDPICombo(this.ToolStripComboBoxImageDPI, OptionsStorage.Current.ImageDPI);
                    this.ToolStripRadioButtonImageImages.Checked = OptionsStorage.Current.ExtractImages;
                    this.ToolStripRadioButtonImagePages.Checked = !OptionsStorage.Current.ExtractImages;
                    this.ToolStripComboBoxImageDPI.Visible = this.ToolStripRadioButtonImagePages.Checked;
                    this.ToolStripPanelImageOptions.Visible = true;
                    break;

                case ConverterType.PDFtoHTML:
                    // Hide all the other options panels
                    this.ToolStripPanelWordOptions.Visible = false;
                    this.ToolStripPanelPDFAOptions.Visible = false;
                    this.ToolStripPanelPDFACompression.Visible = false;
                    this.ToolStripPanelPowerPoint.Visible = false;
                    this.ToolStripPanelExcelOptions.Visible = false;
                    this.ToolStripPanelTextOptions.Visible = false;
                    this.ToolStripPanelDataOptions.Visible = false;
                    this.ToolStripPanelImageOptions.Visible = false;
                    this.ToolStripCheckBoxLaunchHtml.Enabled = (!string.IsNullOrEmpty(SolidEnvironment.Word) && this.OfficeCalledType == OfficeCalledType.None);
                    this.ToolStripCheckBoxLaunchHtml.Checked = OptionsStorage.Current.LaunchAssociated;
                    SelectHtmlSplitCombo(this.ToolStripComboBoxHTMLSplit, OptionsStorage.Current.HtmlNavigation);
                    this.ToolStripCheckBoxHTMLPages.Checked = (OptionsStorage.Current.HtmlSingleUsing & HtmlNavigation.Pages) != 0;
                    this.ToolStripCheckBoxHTMLBookmarks.Checked = (OptionsStorage.Current.HtmlSingleUsing & HtmlNavigation.Bookmarks) != 0;
                    this.ToolStripCheckBoxHTMLHeadings.Checked = (OptionsStorage.Current.HtmlSingleUsing & HtmlNavigation.Headings) != 0;
                    this.ToolStripRadioButtonHTMLSplitPages.Checked = (OptionsStorage.Current.HtmlMultipleUsing & HtmlNavigation.Pages) != 0;
                    this.ToolStripRadioButtonHTMLSplitBookmarks.Checked = (OptionsStorage.Current.HtmlMultipleUsing & HtmlNavigation.Bookmarks) != 0;
                    this.ToolStripRadioButtonHTMLSplitHeadings.Checked = (OptionsStorage.Current.HtmlMultipleUsing & HtmlNavigation.Headings) != 0;
                    switch (OptionsStorage.Current.HtmlNavigation)
                    {
                        case HtmlNavigation.None:
                            this.ToolStripCheckBoxHTMLPages.Visible = false;
                            this.ToolStripCheckBoxHTMLBookmarks.Visible = false;
                            this.ToolStripCheckBoxHTMLHeadings.Visible = false;
                            this.ToolStripRadioButtonHTMLSplitPages.Visible = false;
                            this.ToolStripRadioButtonHTMLSplitBookmarks.Visible = false;
                            this.ToolStripRadioButtonHTMLSplitHeadings.Visible = false;
                            break;
                        case HtmlNavigation.SingleFile:
                            this.ToolStripRadioButtonHTMLSplitPages.Visible = false;
                            this.ToolStripRadioButtonHTMLSplitBookmarks.Visible = false;
                            this.ToolStripRadioButtonHTMLSplitHeadings.Visible = false;
                            this.ToolStripCheckBoxHTMLPages.Visible = true;
                            this.ToolStripCheckBoxHTMLBookmarks.Visible = true;
                            this.ToolStripCheckBoxHTMLHeadings.Visible = true;
                            break;
                        case HtmlNavigation.Folder:
                            this.ToolStripCheckBoxHTMLPages.Visible = false;
                            this.ToolStripCheckBoxHTMLBookmarks.Visible = false;
                            this.ToolStripCheckBoxHTMLHeadings.Visible = false;
                            this.ToolStripRadioButtonHTMLSplitPages.Visible = true;
                            this.ToolStripRadioButtonHTMLSplitBookmarks.Visible = true;
                            this.ToolStripRadioButtonHTMLSplitHeadings.Visible = true;
                            break;
                    }
                    this.ToolStripPanelHTMLOptions.Visible = true;
                    break;

                default:
                    this.ToolStripPanelWordOptions.Visible = false;
                    this.ToolStripPanelPDFAOptions.Visible = false;
                    this.ToolStripPanelPDFACompression.Visible = false;
                    this.ToolStripPanelPowerPoint.Visible = false;
                    this.ToolStripPanelHTMLOptions.Visible = false;
                    this.ToolStripPanelExcelOptions.Visible = false;
                    this.ToolStripPanelTextOptions.Visible = false;
                    this.ToolStripPanelDataOptions.Visible = false;
                    this.ToolStripPanelImageOptions.Visible = false;
                    break;
            }

            // Set conversion type button text
            this.batchConvertButton.Text = GetConvertButtonText();
            this.batchConvertButton.ToolTipText = GetConvertButtonToolTipText();
            this.batchConvertButton.Image = GetConvertButtonImage();
            this.batchConvertButton.Enabled = (this.pdfViewer1.FileList.CheckedItems.Count > 0);

            // Scan Panel
            SelectPDFACombo(this.ToolStripComboBoxScanPDFACompliance, OptionsStorage.Current.PdfACreateAlways ? OptionsStorage.Current.PdfAValidationMode : ValidationMode.None);
            this.ToolStripCheckBoxScanSearchable.Checked = OptionsStorage.Current.PdfAAddSearchableLayer;
            this.ToolStripCheckBoxScanTagged.Checked = OptionsStorage.Current.PdfTagged;
            this.ToolStripComboBoxScanOCR.Visible = this.ToolStripCheckBoxScanSearchable.Checked;
            this.ToolStripSpacerLabel3.Visible = !this.ToolStripCheckBoxScanSearchable.Checked;
            LoadOCRCombo(this.ToolStripComboBoxScanOCR);
            LoadOCRCombo(this.ToolStripComboBoxScanScanOCR);
            SelectOCRCombo(this.ToolStripComboBoxScanOCR, OptionsStorage.Current.OcrLanguageID);
            SelectOCRCombo(this.ToolStripComboBoxScanScanOCR, OptionsStorage.Current.OcrLanguageID);

            // Update the tabs as well, this way we don't have synchronization problems
            if (this.ThumbnailsOnly == true)
            {
                // Manage undo and redo, different for thumbs view
                this.QuickToolStripSplitButtonUndo.Enabled = this.thumbnailsView.Model != null && this.thumbnailsView.Model.GetOperation(ModelOperation.Undo).Enabled;
                this.QuickToolStripSplitButtonRedo.Enabled = this.thumbnailsView.Model != null && this.thumbnailsView.Model.GetOperation(ModelOperation.Redo).Enabled;

                // The rest of the controls that are concerned with rotation
                this.QuickToolStripButtonSaveAs.Enabled = this.thumbnailsView.Model != null && this.thumbnailsView.Model.PageCount > 0;
                bool enableRotation = this.thumbnailsView.Model != null && this.thumbnailsView.Model.GetOperation(ModelOperation.Rotate).Enabled;
                this.ToolStripButtonRotateRight.Enabled = enableRotation;
                this.ToolStripButtonRotateLeft.Enabled = enableRotation;

                // Scan controls
                this.toolStripSavetoWord.Enabled = this.thumbnailsView.Model != null && this.thumbnailsView.Model.PageCount > 0;

                // Scan Save
                if (this.thumbnailsView.Model != null && this.thumbnailsView.Model.PageCount > 0)
                {
                    this.QuickToolStripButtonSaveAs.Enabled = true;
                }
                else
                {
                    this.QuickToolStripButtonSaveAs.Enabled = false;
                }

                // Scan copy cut
                if (this.thumbnailsView.Model != null && this.thumbnailsView.Model.Selection.Count > 0)
                {
                    this.ToolStripButtonScanCopy.Enabled = true;
                    this.ToolStripButtonScanCut.Enabled = true;
                }
                else
                {
                    this.ToolStripButtonScanCopy.Enabled = false;
                    this.ToolStripButtonScanCut.Enabled = false;
                }
            }
            this.Text = this.pdfViewer1.PopupTitle + this.pdfViewer1.DocumentTitle;
            this.ResumeLayout();
            this.inUpdateUI--;
        }
    }
}
