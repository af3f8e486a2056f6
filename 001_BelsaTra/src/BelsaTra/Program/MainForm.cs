/*
 * Lays out the main window: a three-tab ribbon wired to its event handlers, a PDF viewer, a
 * thumbnails list and a startup panel.
 */
using System;
using System.Windows.Forms;
//Syncfusion
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
//SolidFramework
using SolidFramework;
using SolidFramework.Forms;
using SolidFramework.Model.Pdf.Pages;
using BelsaTra.Program.Properties;
using System.Collections.Generic;

namespace BelsaTra.Program
{
    public partial class MainForm : RibbonForm
    {
        #region Form
        /// <summary>
        /// Layout stays suspended while every control is configured, then resumes strip by strip at
        /// the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ribbonControlAdv1 = new Syncfusion.Windows.Forms.Tools.RibbonControlAdv();
            this.ToolStripTabItemHome = new Syncfusion.Windows.Forms.Tools.ToolStripTabItem();
            this.ToolStripClipboard = new Syncfusion.Windows.Forms.Tools.ToolStripEx();
            this.ToolStripButtonPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripPanelItemCutAndCopy = new Syncfusion.Windows.Forms.Tools.ToolStripPanelItem();
            this.ToolStripButtonCut = new System.Windows.Forms.ToolStripButton();
            this.ToolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
            this.ToolStripConvert = new Syncfusion.Windows.Forms.Tools.ToolStripEx();
            this.ToolStripPanelCommonOptions = new Syncfusion.Windows.Forms.Tools.ToolStripPanelItem();
            this.ToolStripCheckBoxPromptPageRange = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripCheckBoxPromptOptions = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripComboBoxOCR = new System.Windows.Forms.ToolStripComboBox();
            this.ToolStripPanelWordOptions = new Syncfusion.Windows.Forms.Tools.ToolStripPanelItem();
            this.ToolStripComboBoxReconstructionMode = new System.Windows.Forms.ToolStripComboBox();
            this.ToolStripCheckBoxDetectTables = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripCheckBoxLaunchWord = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripPanelPowerPoint = new Syncfusion.Windows.Forms.Tools.ToolStripPanelItem();
            this.ToolStripCheckBoxLaunchPowerPoint = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripPanelExcelOptions = new Syncfusion.Windows.Forms.Tools.ToolStripPanelItem();
            this.ToolStripCheckBoxNonTableContent = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripCheckBoxTablesSingleSheet = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripCheckBoxLaunchExcel = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripPanelImageOptions = new Syncfusion.Windows.Forms.Tools.ToolStripPanelItem();
            this.ToolStripRadioButtonImageImages = new Syncfusion.Windows.Forms.Tools.ToolStripRadioButton();
            this.ToolStripRadioButtonImagePages = new Syncfusion.Windows.Forms.Tools.ToolStripRadioButton();
            this.ToolStripComboBoxImageDPI = new System.Windows.Forms.ToolStripComboBox();
            this.ToolStripPanelTextOptions = new Syncfusion.Windows.Forms.Tools.ToolStripPanelItem();
            this.toolStripTextOptionsEncoding = new System.Windows.Forms.ToolStripComboBox();
            this.ToolStripPanelPDFAOptions = new Syncfusion.Windows.Forms.Tools.ToolStripPanelItem();
            this.ToolStripComboBoxPDFACompliance = new System.Windows.Forms.ToolStripComboBox();
            this.ToolStripCheckBoxPDFASearchableText = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripCheckBoxPDFATagged = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripComboBoxPDFASearchableOCR = new System.Windows.Forms.ToolStripComboBox();
            this.ToolStripPanelPDFACompression = new Syncfusion.Windows.Forms.Tools.ToolStripPanelItem();
            this.ToolStripCheckBoxPDFACompressionPreserve = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripComboBoxPDFACompressionSelection = new System.Windows.Forms.ToolStripComboBox();
            this.ToolStripPanelHTMLOptions = new Syncfusion.Windows.Forms.Tools.ToolStripPanelItem();
            this.ToolStripComboBoxHTMLSplit = new System.Windows.Forms.ToolStripComboBox();
            this.ToolStripCheckBoxLaunchHtml = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripSpacerLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.ToolStripCheckBoxHTMLPages = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripCheckBoxHTMLBookmarks = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripCheckBoxHTMLHeadings = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripRadioButtonHTMLSplitPages = new Syncfusion.Windows.Forms.Tools.ToolStripRadioButton();
            this.ToolStripRadioButtonHTMLSplitBookmarks = new Syncfusion.Windows.Forms.Tools.ToolStripRadioButton();
            this.ToolStripRadioButtonHTMLSplitHeadings = new Syncfusion.Windows.Forms.Tools.ToolStripRadioButton();
            this.ToolStripPanelDataOptions = new Syncfusion.Windows.Forms.Tools.ToolStripPanelItem();
            this.toolStripDataOptionsEncoding = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripDataOptionsFormat = new System.Windows.Forms.ToolStripComboBox();
            this.ToolStripConvertButton = new System.Windows.Forms.ToolStripSplitButton();
            this.ToolStripConvertMenuItemPDFtoWord = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemPDFtoPowerPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemPDFtoExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemPDFtoHTML = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemExtractImages = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemPDFtoText = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemExtractData = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemPDFtoPDFA = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripConvertOnlyButton = new System.Windows.Forms.ToolStripButton();
            this.ToolStripConvertExitButton = new System.Windows.Forms.ToolStripButton();
            this.ToolStripEdit = new Syncfusion.Windows.Forms.Tools.ToolStripEx();
            this.toolStripPanelEditSandS = new Syncfusion.Windows.Forms.Tools.ToolStripPanelItem();
            this.ToolStripButtonSearch = new System.Windows.Forms.ToolStripButton();
            this.ToolStripButtonSelectAll = new System.Windows.Forms.ToolStripButton();
            this.ToolStripButtonProperties = new System.Windows.Forms.ToolStripButton();
            this.ToolStripTabItemInsert = new Syncfusion.Windows.Forms.Tools.ToolStripTabItem();
            this.ToolStripInsert = new Syncfusion.Windows.Forms.Tools.ToolStripEx();
            this.ToolStripInsertPDF = new System.Windows.Forms.ToolStripButton();
            this.ToolStripButtonInsertImage = new System.Windows.Forms.ToolStripButton();
            this.ToolStripScanToPdf = new Syncfusion.Windows.Forms.Tools.ToolStripEx();
            this.ToolStripPanelScanOptions = new Syncfusion.Windows.Forms.Tools.ToolStripPanelItem();
            this.ToolStripComboBoxScanPDFACompliance = new System.Windows.Forms.ToolStripComboBox();
            this.ToolStripCheckBoxScanSearchable = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripCheckBoxScanTagged = new Syncfusion.Windows.Forms.Tools.ToolStripCheckBox();
            this.ToolStripSpacerLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.ToolStripComboBoxScanOCR = new System.Windows.Forms.ToolStripComboBox();
            this.ToolStripComboBoxScanners = new System.Windows.Forms.ToolStripComboBox();
            this.ToolStripSplitButtonScan = new System.Windows.Forms.ToolStripButton();
            this.ToolStripTabItemScan = new Syncfusion.Windows.Forms.Tools.ToolStripTabItem();
            this.ToolStripScanClipboard = new Syncfusion.Windows.Forms.Tools.ToolStripEx();
            this.ToolStripButtonScanPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripPanelItemScanCutAndCopy = new Syncfusion.Windows.Forms.Tools.ToolStripPanelItem();
            this.ToolStripButtonScanCut = new System.Windows.Forms.ToolStripButton();
            this.ToolStripButtonScanCopy = new System.Windows.Forms.ToolStripButton();
            this.ToolStripScanInsert = new Syncfusion.Windows.Forms.Tools.ToolStripEx();
            this.toolStripButtonImportPDF = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonImportImage = new System.Windows.Forms.ToolStripButton();
            this.ToolStripScanToWord = new Syncfusion.Windows.Forms.Tools.ToolStripEx();
            this.toolStripPanelItemScanCombos = new Syncfusion.Windows.Forms.Tools.ToolStripPanelItem();
            this.toolStripScannersComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.ToolStripComboBoxScanScanOCR = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSplitButtonStartScan = new System.Windows.Forms.ToolStripSplitButton();
            this.ToolStripScanConvert = new Syncfusion.Windows.Forms.Tools.ToolStripEx();
            this.toolStripSavetoWord = new System.Windows.Forms.ToolStripSplitButton();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveWithOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonCancel = new System.Windows.Forms.ToolStripButton();
            this.ToolStripExQuickTools = new Syncfusion.Windows.Forms.Tools.ToolStripEx();
            this.QuickToolStripSplitButtonUndo = new System.Windows.Forms.ToolStripSplitButton();
            this.QuickToolStripSplitButtonRedo = new System.Windows.Forms.ToolStripSplitButton();
            this.QuickToolStripButtonSaveAs = new System.Windows.Forms.ToolStripButton();
            this.ToolStripButtonRotateLeft = new System.Windows.Forms.ToolStripButton();
            this.ToolStripButtonRotateRight = new System.Windows.Forms.ToolStripButton();
            this.MenuPanelButtonCreate = new System.Windows.Forms.ToolStripButton();
            this.MenuPanelButtonOpen = new System.Windows.Forms.ToolStripButton();
            this.MenuPanelButtonSave = new System.Windows.Forms.ToolStripButton();
            this.MenuPanelButtonSaveAs = new System.Windows.Forms.ToolStripButton();
            this.MenuPanelButtonClose = new System.Windows.Forms.ToolStripButton();
            this.MenuPanelButtonCloseAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuPanelButtonPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuPanelButtonProperties = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuPanelButtonOptions = new System.Windows.Forms.ToolStripButton();
            this.MainPanelButtonUnlock = new System.Windows.Forms.ToolStripButton();
            this.MenuPanelButtonExit = new System.Windows.Forms.ToolStripButton();
            this.ToolStripMenuItemScan = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemScanWithOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.scanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scanWithOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSpacerLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.StartButtonOpen = new Syncfusion.Windows.Forms.ButtonAdv();
            this.StartLabelOpen = new System.Windows.Forms.Label();
            this.StartButtonCombinePDF = new Syncfusion.Windows.Forms.ButtonAdv();
            this.StartButtonCreatePDF = new Syncfusion.Windows.Forms.ButtonAdv();
            this.StartLabelGetStarted = new System.Windows.Forms.Label();
            this.SuperToolTipMain = new Syncfusion.Windows.Forms.Tools.SuperToolTip(this);
            this.pdfViewer1 = new SolidFramework.Forms.PdfViewer();
            this.thumbnailsView = new SolidFramework.Forms.Thumbnails();
            this.startupControl = new BelsaTra.Program.StartupControl();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControlAdv1)).BeginInit();
            this.ribbonControlAdv1.SuspendLayout();
            this.ToolStripTabItemHome.Panel.SuspendLayout();
            this.ToolStripClipboard.SuspendLayout();
            this.ToolStripConvert.SuspendLayout();
            this.ToolStripEdit.SuspendLayout();
            this.ToolStripTabItemInsert.Panel.SuspendLayout();
            this.ToolStripInsert.SuspendLayout();
            this.ToolStripScanToPdf.SuspendLayout();
            this.ToolStripTabItemScan.Panel.SuspendLayout();
            this.ToolStripScanClipboard.SuspendLayout();
            this.ToolStripScanInsert.SuspendLayout();
            this.ToolStripScanToWord.SuspendLayout();
            this.ToolStripScanConvert.SuspendLayout();
            this.ToolStripExQuickTools.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbonControlAdv1
            // 
            this.ribbonControlAdv1.AllowCollapse = false;
            this.ribbonControlAdv1.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            resources.ApplyResources(this.ribbonControlAdv1, "ribbonControlAdv1");
            this.ribbonControlAdv1.Header.AddMainItem(this.ToolStripTabItemHome);
            this.ribbonControlAdv1.Header.AddMainItem(this.ToolStripTabItemInsert);
            this.ribbonControlAdv1.Header.AddMainItem(this.ToolStripTabItemScan);
            this.ribbonControlAdv1.MenuButtonFont = new System.Drawing.Font("Segoe UI", 8.25F);
            this.ribbonControlAdv1.MenuButtonImage = ((System.Drawing.Image)(resources.GetObject("ribbonControlAdv1.MenuButtonImage")));
            this.ribbonControlAdv1.MenuButtonText = "";
            this.ribbonControlAdv1.MenuColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(198)))));
            this.ribbonControlAdv1.Name = "ribbonControlAdv1";
            this.ribbonControlAdv1.OfficeColorScheme = Syncfusion.Windows.Forms.Tools.ToolStripEx.ColorScheme.Silver;
            this.ribbonControlAdv1.OfficeMenu.MainPanel.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuPanelButtonCreate,
            this.MenuPanelButtonOpen,
            this.MenuPanelButtonSave,
            this.MenuPanelButtonSaveAs,
            this.MenuPanelButtonClose,
            this.MenuPanelButtonCloseAll,
            this.toolStripSeparator3,
            this.MenuPanelButtonPrint,
            this.toolStripSeparator1,
            this.MenuPanelButtonProperties,
            this.toolStripSeparator2,
            this.MenuPanelButtonOptions,
            this.MainPanelButtonUnlock,
            this.MenuPanelButtonExit});
            this.ribbonControlAdv1.OfficeMenu.Name = "OfficeMenu";
            resources.ApplyResources(this.ribbonControlAdv1.OfficeMenu, "ribbonControlAdv1.OfficeMenu");
            this.ribbonControlAdv1.OfficeMenu.SystemPanel.Text = "";
            this.ribbonControlAdv1.QuickPanelImageLayout = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ribbonControlAdv1.RibbonHeaderImage = Syncfusion.Windows.Forms.Tools.RibbonHeaderImage.None;
            this.ribbonControlAdv1.SelectedTab = this.ToolStripTabItemHome;
            this.ribbonControlAdv1.ShowMinimizeButton = false;
            this.ribbonControlAdv1.ShowRibbonDisplayOptionButton = true;
            this.ribbonControlAdv1.SystemText.QuickAccessDialogDropDownName = "Start menu";
            this.ribbonControlAdv1.SystemText.RenameDisplayLabelText = "&Display Name:";
            this.ribbonControlAdv1.TitleColor = System.Drawing.Color.Black;
            this.ribbonControlAdv1.BeforeContextMenuOpen += new Syncfusion.Windows.Forms.Tools.RibbonControlAdv.OnRightClick(this.ribbonControlAdv1_BeforeCustomizeDropDownPopup);
            this.ribbonControlAdv1.BeforeCustomizeDropDownPopup += new Syncfusion.Windows.Forms.Tools.DropDownEventHandler(this.ribbonControlAdv1_BeforeCustomizeDropDownPopup);
            // 
            // ToolStripTabItemHome
            // 
            this.ToolStripTabItemHome.Name = "ToolStripTabItemHome";
            this.ToolStripTabItemHome.Panel.Controls.Add(this.ToolStripClipboard);
            this.ToolStripTabItemHome.Panel.Controls.Add(this.ToolStripConvert);
            this.ToolStripTabItemHome.Panel.Controls.Add(this.ToolStripEdit);
            this.ToolStripTabItemHome.Panel.Name = "ribbonPanel1";
            this.ToolStripTabItemHome.Panel.ScrollPosition = 0;
            resources.ApplyResources(this.ToolStripTabItemHome.Panel, "ribbonControlAdv1.ribbonPanel1");
            this.ToolStripTabItemHome.Position = 0;
            resources.ApplyResources(this.ToolStripTabItemHome, "ToolStripTabItemHome");
            this.ribbonControlAdv1.SetUseInCustomQuickAccessDialog(this.ToolStripTabItemHome, false);
            // 
            // ToolStripClipboard
            // 
            resources.ApplyResources(this.ToolStripClipboard, "ToolStripClipboard");
            this.ToolStripClipboard.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripClipboard.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolStripClipboard.Image = null;
            this.ToolStripClipboard.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripButtonPaste,
            this.toolStripPanelItemCutAndCopy});
            this.ToolStripClipboard.Name = "ToolStripClipboard";
            this.ToolStripClipboard.ShowLauncher = false;
            this.ribbonControlAdv1.SetUseInCustomQuickAccessDialog(this.ToolStripClipboard, false);
            // 
            // ToolStripButtonPaste
            // 
            resources.ApplyResources(this.ToolStripButtonPaste, "ToolStripButtonPaste");
            this.ToolStripButtonPaste.Name = "ToolStripButtonPaste";
            this.ToolStripButtonPaste.Click += new System.EventHandler(this.ToolStripButtonPaste_Click);
            // 
            // toolStripPanelItemCutAndCopy
            // 
            this.toolStripPanelItemCutAndCopy.CausesValidation = false;
            this.toolStripPanelItemCutAndCopy.ForeColor = System.Drawing.Color.MidnightBlue;
            this.toolStripPanelItemCutAndCopy.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripButtonCut,
            this.ToolStripButtonCopy});
            this.toolStripPanelItemCutAndCopy.Name = "toolStripPanelItemCutAndCopy";
            resources.ApplyResources(this.toolStripPanelItemCutAndCopy, "toolStripPanelItemCutAndCopy");
            this.toolStripPanelItemCutAndCopy.Transparent = true;
            // 
            // ToolStripButtonCut
            // 
            resources.ApplyResources(this.ToolStripButtonCut, "ToolStripButtonCut");
            this.ToolStripButtonCut.Name = "ToolStripButtonCut";
            this.ToolStripButtonCut.Click += new System.EventHandler(this.ToolStripButtonCut_Click);
            // 
            // ToolStripButtonCopy
            // 
            resources.ApplyResources(this.ToolStripButtonCopy, "ToolStripButtonCopy");
            this.ToolStripButtonCopy.Name = "ToolStripButtonCopy";
            this.ToolStripButtonCopy.Click += new System.EventHandler(this.ToolStripButtonCopy_Click);
            // 
            // ToolStripConvert
            // 
            resources.ApplyResources(this.ToolStripConvert, "ToolStripConvert");
            this.ToolStripConvert.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripConvert.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolStripConvert.Image = null;
            this.ToolStripConvert.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripPanelCommonOptions,
            this.ToolStripPanelWordOptions,
            this.ToolStripPanelPowerPoint,
            this.ToolStripPanelExcelOptions,
            this.ToolStripPanelImageOptions,
            this.ToolStripPanelTextOptions,
            this.ToolStripPanelPDFAOptions,
            this.ToolStripPanelPDFACompression,
            this.ToolStripPanelHTMLOptions,
            this.ToolStripPanelDataOptions,
            this.ToolStripConvertButton,
            this.ToolStripConvertOnlyButton,
            this.ToolStripConvertExitButton});
            this.ToolStripConvert.Name = "ToolStripConvert";
            this.ToolStripConvert.LauncherClick += new System.EventHandler(this.ToolStripConvert_LauncherClick);
            // 
            // ToolStripPanelCommonOptions
            // 
            this.ToolStripPanelCommonOptions.CausesValidation = false;
            this.ToolStripPanelCommonOptions.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripPanelCommonOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripCheckBoxPromptPageRange,
            this.ToolStripCheckBoxPromptOptions,
            this.ToolStripComboBoxOCR});
            this.ToolStripPanelCommonOptions.Name = "ToolStripPanelCommonOptions";
            resources.ApplyResources(this.ToolStripPanelCommonOptions, "ToolStripPanelCommonOptions");
            this.ToolStripPanelCommonOptions.Transparent = true;
            // 
            // ToolStripCheckBoxPromptPageRange
            // 
            this.ToolStripCheckBoxPromptPageRange.Name = "ToolStripCheckBoxPromptPageRange";
            resources.ApplyResources(this.ToolStripCheckBoxPromptPageRange, "ToolStripCheckBoxPromptPageRange");
            this.ToolStripCheckBoxPromptPageRange.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxPromptPageRange_CheckedChanged);
            // 
            // ToolStripCheckBoxPromptOptions
            // 
            this.ToolStripCheckBoxPromptOptions.Name = "ToolStripCheckBoxPromptOptions";
            resources.ApplyResources(this.ToolStripCheckBoxPromptOptions, "ToolStripCheckBoxPromptOptions");
            this.ToolStripCheckBoxPromptOptions.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxPromptOptions_CheckedChanged);
            // 
            // ToolStripComboBoxOCR
            // 
            this.ToolStripComboBoxOCR.DropDownHeight = 200;
            this.ToolStripComboBoxOCR.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ToolStripComboBoxOCR.DropDownWidth = 200;
            resources.ApplyResources(this.ToolStripComboBoxOCR, "ToolStripComboBoxOCR");
            this.ToolStripComboBoxOCR.Name = "ToolStripComboBoxOCR";
            this.ToolStripComboBoxOCR.SelectedIndexChanged += new System.EventHandler(this.ToolStripComboBoxOCR_SelectedIndexChanged);
            // 
            // ToolStripPanelWordOptions
            // 
            this.ToolStripPanelWordOptions.CausesValidation = false;
            this.ToolStripPanelWordOptions.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripPanelWordOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripComboBoxReconstructionMode,
            this.ToolStripCheckBoxDetectTables,
            this.ToolStripCheckBoxLaunchWord});
            this.ToolStripPanelWordOptions.Name = "ToolStripPanelWordOptions";
            resources.ApplyResources(this.ToolStripPanelWordOptions, "ToolStripPanelWordOptions");
            this.ToolStripPanelWordOptions.Transparent = true;
            // 
            // ToolStripComboBoxReconstructionMode
            // 
            this.ToolStripComboBoxReconstructionMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ToolStripComboBoxReconstructionMode.Name = "ToolStripComboBoxReconstructionMode";
            resources.ApplyResources(this.ToolStripComboBoxReconstructionMode, "ToolStripComboBoxReconstructionMode");
            this.ToolStripComboBoxReconstructionMode.SelectedIndexChanged += new System.EventHandler(this.ToolStripComboBoxReconstructionMode_SelectedIndexChanged);
            // 
            // ToolStripCheckBoxDetectTables
            // 
            this.ToolStripCheckBoxDetectTables.Name = "ToolStripCheckBoxDetectTables";
            resources.ApplyResources(this.ToolStripCheckBoxDetectTables, "ToolStripCheckBoxDetectTables");
            this.ToolStripCheckBoxDetectTables.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxDetectTables_CheckedChanged);
            // 
            // ToolStripCheckBoxLaunchWord
            // 
            this.ToolStripCheckBoxLaunchWord.Name = "ToolStripCheckBoxLaunchWord";
            resources.ApplyResources(this.ToolStripCheckBoxLaunchWord, "ToolStripCheckBoxLaunchWord");
            this.ToolStripCheckBoxLaunchWord.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxLaunchWord_CheckedChanged);
            // 
            // ToolStripPanelPowerPoint
            // 
            this.ToolStripPanelPowerPoint.CausesValidation = false;
            this.ToolStripPanelPowerPoint.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripPanelPowerPoint.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripCheckBoxLaunchPowerPoint});
            this.ToolStripPanelPowerPoint.Name = "ToolStripPanelPowerPoint";
            resources.ApplyResources(this.ToolStripPanelPowerPoint, "ToolStripPanelPowerPoint");
            this.ToolStripPanelPowerPoint.Transparent = true;
            // 
            // ToolStripCheckBoxLaunchPowerPoint
            // 
            this.ToolStripCheckBoxLaunchPowerPoint.Name = "ToolStripCheckBoxLaunchPowerPoint";
            resources.ApplyResources(this.ToolStripCheckBoxLaunchPowerPoint, "ToolStripCheckBoxLaunchPowerPoint");
            this.ToolStripCheckBoxLaunchPowerPoint.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxLaunchPowerPoint_CheckedChanged);
            // 
            // ToolStripPanelExcelOptions
            // 
            this.ToolStripPanelExcelOptions.CausesValidation = false;
            this.ToolStripPanelExcelOptions.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripPanelExcelOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripCheckBoxNonTableContent,
            this.ToolStripCheckBoxTablesSingleSheet,
            this.ToolStripCheckBoxLaunchExcel});
            this.ToolStripPanelExcelOptions.Name = "ToolStripPanelExcelOptions";
            resources.ApplyResources(this.ToolStripPanelExcelOptions, "ToolStripPanelExcelOptions");
            this.ToolStripPanelExcelOptions.Transparent = true;
            // 
            // ToolStripCheckBoxNonTableContent
            // 
            this.ToolStripCheckBoxNonTableContent.Name = "ToolStripCheckBoxNonTableContent";
            resources.ApplyResources(this.ToolStripCheckBoxNonTableContent, "ToolStripCheckBoxNonTableContent");
            this.ToolStripCheckBoxNonTableContent.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxNonTableContent_CheckedChanged);
            // 
            // ToolStripCheckBoxTablesSingleSheet
            // 
            this.ToolStripCheckBoxTablesSingleSheet.Name = "ToolStripCheckBoxTablesSingleSheet";
            resources.ApplyResources(this.ToolStripCheckBoxTablesSingleSheet, "ToolStripCheckBoxTablesSingleSheet");
            this.ToolStripCheckBoxTablesSingleSheet.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxTablesSingleSheet_CheckedChanged);
            // 
            // ToolStripCheckBoxLaunchExcel
            // 
            this.ToolStripCheckBoxLaunchExcel.Name = "ToolStripCheckBoxLaunchExcel";
            resources.ApplyResources(this.ToolStripCheckBoxLaunchExcel, "ToolStripCheckBoxLaunchExcel");
            this.ToolStripCheckBoxLaunchExcel.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxLaunchExcel_CheckedChanged);
            // 
            // ToolStripPanelImageOptions
            // 
            this.ToolStripPanelImageOptions.CausesValidation = false;
            this.ToolStripPanelImageOptions.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripPanelImageOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripRadioButtonImageImages,
            this.ToolStripRadioButtonImagePages,
            this.ToolStripComboBoxImageDPI});
            this.ToolStripPanelImageOptions.Name = "ToolStripPanelImageOptions";
            resources.ApplyResources(this.ToolStripPanelImageOptions, "ToolStripPanelImageOptions");
            this.ToolStripPanelImageOptions.Transparent = true;
            // 
            // ToolStripRadioButtonImageImages
            // 
            this.ToolStripRadioButtonImageImages.Checked = true;
            this.ToolStripRadioButtonImageImages.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ToolStripRadioButtonImageImages.Name = "ToolStripRadioButtonImageImages";
            resources.ApplyResources(this.ToolStripRadioButtonImageImages, "ToolStripRadioButtonImageImages");
            this.ToolStripRadioButtonImageImages.CheckedChanged += new System.EventHandler(this.ToolStripRadioButtonImageImages_CheckedChanged);
            // 
            // ToolStripRadioButtonImagePages
            // 
            this.ToolStripRadioButtonImagePages.Name = "ToolStripRadioButtonImagePages";
            resources.ApplyResources(this.ToolStripRadioButtonImagePages, "ToolStripRadioButtonImagePages");
            this.ToolStripRadioButtonImagePages.CheckedChanged += new System.EventHandler(this.ToolStripRadioButtonImagePages_CheckedChanged);
            // 
            // ToolStripComboBoxImageDPI
            // 
            this.ToolStripComboBoxImageDPI.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ToolStripComboBoxImageDPI.Name = "ToolStripComboBoxImageDPI";
            resources.ApplyResources(this.ToolStripComboBoxImageDPI, "ToolStripComboBoxImageDPI");
            this.ToolStripComboBoxImageDPI.SelectedIndexChanged += new System.EventHandler(this.ToolStripComboBoxImageDPI_SelectedIndexChanged);
            // 
            // ToolStripPanelTextOptions
            // 
            this.ToolStripPanelTextOptions.CausesValidation = false;
            this.ToolStripPanelTextOptions.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripPanelTextOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextOptionsEncoding});
            this.ToolStripPanelTextOptions.Name = "ToolStripPanelTextOptions";
            resources.ApplyResources(this.ToolStripPanelTextOptions, "ToolStripPanelTextOptions");
            this.ToolStripPanelTextOptions.Transparent = true;
            // 
            // toolStripTextOptionsEncoding
            // 
            this.toolStripTextOptionsEncoding.Name = "toolStripTextOptionsEncoding";
            resources.ApplyResources(this.toolStripTextOptionsEncoding, "toolStripTextOptionsEncoding");
            this.toolStripTextOptionsEncoding.SelectedIndexChanged += new System.EventHandler(this.toolStripTextOptionsEncoding_SelectedIndexChanged);
            // 
            // ToolStripPanelPDFAOptions
            // 
            this.ToolStripPanelPDFAOptions.CausesValidation = false;
            this.ToolStripPanelPDFAOptions.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripPanelPDFAOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripComboBoxPDFACompliance,
            this.ToolStripCheckBoxPDFASearchableText,
            this.ToolStripCheckBoxPDFATagged,
            this.ToolStripComboBoxPDFASearchableOCR});
            this.ToolStripPanelPDFAOptions.Name = "ToolStripPanelPDFAOptions";
            resources.ApplyResources(this.ToolStripPanelPDFAOptions, "ToolStripPanelPDFAOptions");
            this.ToolStripPanelPDFAOptions.Transparent = true;
            // 
            // ToolStripComboBoxPDFACompliance
            // 
            this.ToolStripComboBoxPDFACompliance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ToolStripComboBoxPDFACompliance.Name = "ToolStripComboBoxPDFACompliance";
            resources.ApplyResources(this.ToolStripComboBoxPDFACompliance, "ToolStripComboBoxPDFACompliance");
            this.ToolStripComboBoxPDFACompliance.SelectedIndexChanged += new System.EventHandler(this.ToolStripComboBoxPDFACompliance_SelectedIndexChanged);
            // 
            // ToolStripCheckBoxPDFASearchableText
            // 
            this.ToolStripCheckBoxPDFASearchableText.Name = "ToolStripCheckBoxPDFASearchableText";
            resources.ApplyResources(this.ToolStripCheckBoxPDFASearchableText, "ToolStripCheckBoxPDFASearchableText");
            this.ToolStripCheckBoxPDFASearchableText.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxPDFASearchableText_CheckedChanged);
            // 
            // ToolStripCheckBoxPDFATagged
            // 
            this.ToolStripCheckBoxPDFATagged.Name = "ToolStripCheckBoxPDFATagged";
            resources.ApplyResources(this.ToolStripCheckBoxPDFATagged, "ToolStripCheckBoxPDFATagged");
            this.ToolStripCheckBoxPDFATagged.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxPDFATagged_CheckedChanged);
            // 
            // ToolStripComboBoxPDFASearchableOCR
            // 
            this.ToolStripComboBoxPDFASearchableOCR.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ToolStripComboBoxPDFASearchableOCR.Name = "ToolStripComboBoxPDFASearchableOCR";
            resources.ApplyResources(this.ToolStripComboBoxPDFASearchableOCR, "ToolStripComboBoxPDFASearchableOCR");
            this.ToolStripComboBoxPDFASearchableOCR.SelectedIndexChanged += new System.EventHandler(this.ToolStripComboBoxPDFASearchableOCR_SelectedIndexChanged);
            // 
            // ToolStripPanelPDFACompression
            // 
            this.ToolStripPanelPDFACompression.CausesValidation = false;
            this.ToolStripPanelPDFACompression.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripPanelPDFACompression.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripCheckBoxPDFACompressionPreserve,
            this.ToolStripComboBoxPDFACompressionSelection});
            this.ToolStripPanelPDFACompression.Name = "ToolStripPanelPDFACompression";
            resources.ApplyResources(this.ToolStripPanelPDFACompression, "ToolStripPanelPDFACompression");
            this.ToolStripPanelPDFACompression.Transparent = true;
            // 
            // ToolStripCheckBoxPDFACompressionPreserve
            // 
            this.ToolStripCheckBoxPDFACompressionPreserve.Name = "ToolStripCheckBoxPDFACompressionPreserve";
            resources.ApplyResources(this.ToolStripCheckBoxPDFACompressionPreserve, "ToolStripCheckBoxPDFACompressionPreserve");
            this.ToolStripCheckBoxPDFACompressionPreserve.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxPDFACompressionPreserve_CheckedChanged);
            // 
            // ToolStripComboBoxPDFACompressionSelection
            // 
            resources.ApplyResources(this.ToolStripComboBoxPDFACompressionSelection, "ToolStripComboBoxPDFACompressionSelection");
            this.ToolStripComboBoxPDFACompressionSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ToolStripComboBoxPDFACompressionSelection.DropDownWidth = 170;
            this.ToolStripComboBoxPDFACompressionSelection.Margin = new System.Windows.Forms.Padding(20, 0, 1, 0);
            this.ToolStripComboBoxPDFACompressionSelection.Name = "ToolStripComboBoxPDFACompressionSelection";
            this.ToolStripComboBoxPDFACompressionSelection.SelectedIndexChanged += new System.EventHandler(this.ToolStripComboBoxPDFACompressionSelection_SelectedIndexChanged);
            // 
            // ToolStripPanelHTMLOptions
            // 
            this.ToolStripPanelHTMLOptions.CausesValidation = false;
            this.ToolStripPanelHTMLOptions.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripPanelHTMLOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripComboBoxHTMLSplit,
            this.ToolStripCheckBoxLaunchHtml,
            this.ToolStripSpacerLabel1,
            this.ToolStripCheckBoxHTMLPages,
            this.ToolStripCheckBoxHTMLBookmarks,
            this.ToolStripCheckBoxHTMLHeadings,
            this.ToolStripRadioButtonHTMLSplitPages,
            this.ToolStripRadioButtonHTMLSplitBookmarks,
            this.ToolStripRadioButtonHTMLSplitHeadings});
            this.ToolStripPanelHTMLOptions.Name = "ToolStripPanelHTMLOptions";
            resources.ApplyResources(this.ToolStripPanelHTMLOptions, "ToolStripPanelHTMLOptions");
            this.ToolStripPanelHTMLOptions.Transparent = true;
            // 
            // ToolStripComboBoxHTMLSplit
            // 
            this.ToolStripComboBoxHTMLSplit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ToolStripComboBoxHTMLSplit.Name = "ToolStripComboBoxHTMLSplit";
            resources.ApplyResources(this.ToolStripComboBoxHTMLSplit, "ToolStripComboBoxHTMLSplit");
            this.ToolStripComboBoxHTMLSplit.SelectedIndexChanged += new System.EventHandler(this.ToolStripComboBoxHTMLSplit_SelectedIndexChanged);
            // 
            // ToolStripCheckBoxLaunchHtml
            // 
            this.ToolStripCheckBoxLaunchHtml.Name = "ToolStripCheckBoxLaunchHtml";
            resources.ApplyResources(this.ToolStripCheckBoxLaunchHtml, "ToolStripCheckBoxLaunchHtml");
            this.ToolStripCheckBoxLaunchHtml.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxLaunchHtml_CheckedChanged);
            // 
            // ToolStripSpacerLabel1
            // 
            this.ToolStripSpacerLabel1.Name = "ToolStripSpacerLabel1";
            resources.ApplyResources(this.ToolStripSpacerLabel1, "ToolStripSpacerLabel1");
            // 
            // ToolStripCheckBoxHTMLPages
            // 
            this.ToolStripCheckBoxHTMLPages.Name = "ToolStripCheckBoxHTMLPages";
            resources.ApplyResources(this.ToolStripCheckBoxHTMLPages, "ToolStripCheckBoxHTMLPages");
            this.ToolStripCheckBoxHTMLPages.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxHTMLPages_CheckedChanged);
            // 
            // ToolStripCheckBoxHTMLBookmarks
            // 
            this.ToolStripCheckBoxHTMLBookmarks.Name = "ToolStripCheckBoxHTMLBookmarks";
            resources.ApplyResources(this.ToolStripCheckBoxHTMLBookmarks, "ToolStripCheckBoxHTMLBookmarks");
            this.ToolStripCheckBoxHTMLBookmarks.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxHTMLBookmarks_CheckedChanged);
            // 
            // ToolStripCheckBoxHTMLHeadings
            // 
            this.ToolStripCheckBoxHTMLHeadings.Name = "ToolStripCheckBoxHTMLHeadings";
            resources.ApplyResources(this.ToolStripCheckBoxHTMLHeadings, "ToolStripCheckBoxHTMLHeadings");
            this.ToolStripCheckBoxHTMLHeadings.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxHTMLHeadings_CheckedChanged);
            // 
            // ToolStripRadioButtonHTMLSplitPages
            // 
            this.ToolStripRadioButtonHTMLSplitPages.Name = "ToolStripRadioButtonHTMLSplitPages";
            resources.ApplyResources(this.ToolStripRadioButtonHTMLSplitPages, "ToolStripRadioButtonHTMLSplitPages");
            this.ToolStripRadioButtonHTMLSplitPages.CheckedChanged += new System.EventHandler(this.ToolStripRadioButtonHTMLSplitPages_CheckedChanged);
            // 
            // ToolStripRadioButtonHTMLSplitBookmarks
            // 
            this.ToolStripRadioButtonHTMLSplitBookmarks.Name = "ToolStripRadioButtonHTMLSplitBookmarks";
            resources.ApplyResources(this.ToolStripRadioButtonHTMLSplitBookmarks, "ToolStripRadioButtonHTMLSplitBookmarks");
            this.ToolStripRadioButtonHTMLSplitBookmarks.CheckedChanged += new System.EventHandler(this.ToolStripRadioButtonHTMLSplitBookmarks_CheckedChanged);
            // 
            // ToolStripRadioButtonHTMLSplitHeadings
            // 
            this.ToolStripRadioButtonHTMLSplitHeadings.Checked = true;
            this.ToolStripRadioButtonHTMLSplitHeadings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ToolStripRadioButtonHTMLSplitHeadings.Name = "ToolStripRadioButtonHTMLSplitHeadings";
            resources.ApplyResources(this.ToolStripRadioButtonHTMLSplitHeadings, "ToolStripRadioButtonHTMLSplitHeadings");
            this.ToolStripRadioButtonHTMLSplitHeadings.CheckedChanged += new System.EventHandler(this.ToolStripRadioButtonHTMLSplitHeadings_CheckedChanged);
            // 
            // ToolStripPanelDataOptions
            // 
            this.ToolStripPanelDataOptions.CausesValidation = false;
            this.ToolStripPanelDataOptions.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripPanelDataOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDataOptionsFormat,
            this.toolStripDataOptionsEncoding});
            this.ToolStripPanelDataOptions.Name = "ToolStripPanelDataOptions";
            resources.ApplyResources(this.ToolStripPanelDataOptions, "ToolStripPanelDataOptions");
            this.ToolStripPanelDataOptions.Transparent = true;
            // 
            // toolStripDataOptionsEncoding
            // 
            this.toolStripDataOptionsEncoding.Name = "toolStripDataOptionsEncoding";
            resources.ApplyResources(this.toolStripDataOptionsEncoding, "toolStripDataOptionsEncoding");
            this.toolStripDataOptionsEncoding.SelectedIndexChanged += new System.EventHandler(this.toolStripDataOptionsEncoding_SelectedIndexChanged);
            // 
            // toolStripDataOptionsFormat
            // 
            this.toolStripDataOptionsFormat.DropDownWidth = 160;
            this.toolStripDataOptionsFormat.Items.AddRange(new object[] {
            resources.GetString("toolStripDataOptionsFormat.Items"),
            resources.GetString("toolStripDataOptionsFormat.Items1"),
            resources.GetString("toolStripDataOptionsFormat.Items2"),
            resources.GetString("toolStripDataOptionsFormat.Items3")});
            this.toolStripDataOptionsFormat.Name = "toolStripDataOptionsFormat";
            resources.ApplyResources(this.toolStripDataOptionsFormat, "toolStripDataOptionsFormat");
            this.toolStripDataOptionsFormat.SelectedIndexChanged += new System.EventHandler(this.toolStripDataOptionsFormat_SelectedIndexChanged);
            // 
            // ToolStripConvertButton
            // 
            this.ToolStripConvertButton.DropDownButtonWidth = 24;
            this.ToolStripConvertButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripConvertMenuItemPDFtoWord,
            this.ToolStripMenuItemPDFtoPowerPoint,
            this.ToolStripMenuItemPDFtoExcel,
            this.ToolStripMenuItemPDFtoHTML,
            this.ToolStripMenuItemExtractImages,
            this.ToolStripMenuItemPDFtoText,
            this.ToolStripMenuItemExtractData,
            this.ToolStripMenuItemPDFtoPDFA});
            resources.ApplyResources(this.ToolStripConvertButton, "ToolStripConvertButton");
            this.ToolStripConvertButton.Name = "ToolStripConvertButton";
            this.ToolStripConvertButton.ButtonClick += new System.EventHandler(this.ToolStripConvertButton_ButtonClick);
            this.ToolStripConvertButton.Click += new System.EventHandler(this.ToolStripConvertButton_Click);
            // 
            // ToolStripConvertMenuItemPDFtoWord
            // 
            resources.ApplyResources(this.ToolStripConvertMenuItemPDFtoWord, "ToolStripConvertMenuItemPDFtoWord");
            this.ToolStripConvertMenuItemPDFtoWord.Name = "ToolStripConvertMenuItemPDFtoWord";
            this.ToolStripConvertMenuItemPDFtoWord.Click += new System.EventHandler(this.ToolStripConvertMenuItemPDFtoWord_Click);
            // 
            // ToolStripMenuItemPDFtoPowerPoint
            // 
            resources.ApplyResources(this.ToolStripMenuItemPDFtoPowerPoint, "ToolStripMenuItemPDFtoPowerPoint");
            this.ToolStripMenuItemPDFtoPowerPoint.Name = "ToolStripMenuItemPDFtoPowerPoint";
            this.ToolStripMenuItemPDFtoPowerPoint.Click += new System.EventHandler(this.ToolStripMenuItemPDFtoPowerPoint_Click);
            // 
            // ToolStripMenuItemPDFtoExcel
            // 
            resources.ApplyResources(this.ToolStripMenuItemPDFtoExcel, "ToolStripMenuItemPDFtoExcel");
            this.ToolStripMenuItemPDFtoExcel.Name = "ToolStripMenuItemPDFtoExcel";
            this.ToolStripMenuItemPDFtoExcel.Click += new System.EventHandler(this.ToolStripMenuItemPDFtoExcel_Click);
            // 
            // ToolStripMenuItemPDFtoHTML
            // 
            resources.ApplyResources(this.ToolStripMenuItemPDFtoHTML, "ToolStripMenuItemPDFtoHTML");
            this.ToolStripMenuItemPDFtoHTML.Name = "ToolStripMenuItemPDFtoHTML";
            this.ToolStripMenuItemPDFtoHTML.Click += new System.EventHandler(this.ToolStripMenuItemPDFtoHTML_Click);
            // 
            // ToolStripMenuItemExtractImages
            // 
            resources.ApplyResources(this.ToolStripMenuItemExtractImages, "ToolStripMenuItemExtractImages");
            this.ToolStripMenuItemExtractImages.Name = "ToolStripMenuItemExtractImages";
            this.ToolStripMenuItemExtractImages.Click += new System.EventHandler(this.ToolStripMenuItemExtractImages_Click);
            // 
            // ToolStripMenuItemPDFtoText
            // 
            resources.ApplyResources(this.ToolStripMenuItemPDFtoText, "ToolStripMenuItemPDFtoText");
            this.ToolStripMenuItemPDFtoText.Name = "ToolStripMenuItemPDFtoText";
            this.ToolStripMenuItemPDFtoText.Click += new System.EventHandler(this.ToolStripMenuItemPDFtoText_Click);
            // 
            // ToolStripMenuItemExtractData
            // 
            resources.ApplyResources(this.ToolStripMenuItemExtractData, "ToolStripMenuItemExtractData");
            this.ToolStripMenuItemExtractData.Name = "ToolStripMenuItemExtractData";
            this.ToolStripMenuItemExtractData.Click += new System.EventHandler(this.ToolStripMenuItemExtractData_Click);
            // 
            // ToolStripMenuItemPDFtoPDFA
            // 
            resources.ApplyResources(this.ToolStripMenuItemPDFtoPDFA, "ToolStripMenuItemPDFtoPDFA");
            this.ToolStripMenuItemPDFtoPDFA.Name = "ToolStripMenuItemPDFtoPDFA";
            this.ToolStripMenuItemPDFtoPDFA.Click += new System.EventHandler(this.ToolStripMenuItemPDFtoPDFA_Click);
            // 
            // ToolStripConvertOnlyButton
            // 
            resources.ApplyResources(this.ToolStripConvertOnlyButton, "ToolStripConvertOnlyButton");
            this.ToolStripConvertOnlyButton.Name = "ToolStripConvertOnlyButton";
            this.ToolStripConvertOnlyButton.Click += new System.EventHandler(this.ToolStripConvertOnlyButton_Click);
            // 
            // ToolStripConvertExitButton
            // 
            resources.ApplyResources(this.ToolStripConvertExitButton, "ToolStripConvertExitButton");
            this.ToolStripConvertExitButton.Name = "ToolStripConvertExitButton";
            this.ToolStripConvertExitButton.Click += new System.EventHandler(this.ToolStripConvertExitButton_Click);
            // 
            // ToolStripEdit
            // 
            resources.ApplyResources(this.ToolStripEdit, "ToolStripEdit");
            this.ToolStripEdit.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripEdit.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolStripEdit.Image = null;
            this.ToolStripEdit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripPanelEditSandS});
            this.ToolStripEdit.Name = "ToolStripEdit";
            this.ToolStripEdit.ShowLauncher = false;
            this.ribbonControlAdv1.SetUseInCustomQuickAccessDialog(this.ToolStripEdit, false);
            // 
            // toolStripPanelEditSandS
            // 
            this.toolStripPanelEditSandS.CausesValidation = false;
            this.toolStripPanelEditSandS.ForeColor = System.Drawing.Color.MidnightBlue;
            this.toolStripPanelEditSandS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripButtonSearch,
            this.ToolStripButtonSelectAll,
            this.ToolStripButtonProperties});
            this.toolStripPanelEditSandS.Name = "toolStripPanelEditSandS";
            resources.ApplyResources(this.toolStripPanelEditSandS, "toolStripPanelEditSandS");
            this.toolStripPanelEditSandS.Transparent = true;
            // 
            // ToolStripButtonSearch
            // 
            resources.ApplyResources(this.ToolStripButtonSearch, "ToolStripButtonSearch");
            this.ToolStripButtonSearch.Name = "ToolStripButtonSearch";
            this.ToolStripButtonSearch.Click += new System.EventHandler(this.ToolStripButtonSearch_Click);
            // 
            // ToolStripButtonSelectAll
            // 
            resources.ApplyResources(this.ToolStripButtonSelectAll, "ToolStripButtonSelectAll");
            this.ToolStripButtonSelectAll.Name = "ToolStripButtonSelectAll";
            this.ToolStripButtonSelectAll.Click += new System.EventHandler(this.ToolStripButtonSelectAll_Click);
            // 
            // ToolStripButtonProperties
            // 
            resources.ApplyResources(this.ToolStripButtonProperties, "ToolStripButtonProperties");
            this.ToolStripButtonProperties.Name = "ToolStripButtonProperties";
            this.ToolStripButtonProperties.Click += new System.EventHandler(this.ToolStripButtonProperties_Click);
            // 
            // ToolStripTabItemInsert
            // 
            this.ToolStripTabItemInsert.Name = "ToolStripTabItemInsert";
            this.ToolStripTabItemInsert.Panel.Controls.Add(this.ToolStripInsert);
            this.ToolStripTabItemInsert.Panel.Controls.Add(this.ToolStripScanToPdf);
            this.ToolStripTabItemInsert.Panel.Name = "ribbonPanel2";
            this.ToolStripTabItemInsert.Panel.ScrollPosition = 0;
            resources.ApplyResources(this.ToolStripTabItemInsert.Panel, "ribbonControlAdv1.ribbonPanel2");
            this.ToolStripTabItemInsert.Position = 1;
            resources.ApplyResources(this.ToolStripTabItemInsert, "ToolStripTabItemInsert");
            // 
            // ToolStripInsert
            // 
            resources.ApplyResources(this.ToolStripInsert, "ToolStripInsert");
            this.ToolStripInsert.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripInsert.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolStripInsert.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripInsert.Image")));
            this.ToolStripInsert.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripInsertPDF,
            this.ToolStripButtonInsertImage});
            this.ToolStripInsert.Name = "ToolStripInsert";
            this.ToolStripInsert.ShowLauncher = false;
            this.ribbonControlAdv1.SetUseInCustomQuickAccessDialog(this.ToolStripInsert, false);
            // 
            // ToolStripInsertPDF
            // 
            resources.ApplyResources(this.ToolStripInsertPDF, "ToolStripInsertPDF");
            this.ToolStripInsertPDF.Name = "ToolStripInsertPDF";
            this.ToolStripInsertPDF.Click += new System.EventHandler(this.ToolStripInsertPDF_Click);
            // 
            // ToolStripButtonInsertImage
            // 
            resources.ApplyResources(this.ToolStripButtonInsertImage, "ToolStripButtonInsertImage");
            this.ToolStripButtonInsertImage.Name = "ToolStripButtonInsertImage";
            this.ToolStripButtonInsertImage.Click += new System.EventHandler(this.ToolStripButtonInsertImage_Click);
            // 
            // ToolStripScanToPdf
            // 
            resources.ApplyResources(this.ToolStripScanToPdf, "ToolStripScanToPdf");
            this.ToolStripScanToPdf.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripScanToPdf.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolStripScanToPdf.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripScanToPdf.Image")));
            this.ToolStripScanToPdf.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripPanelScanOptions,
            this.ToolStripSplitButtonScan});
            this.ToolStripScanToPdf.Name = "ToolStripScanToPdf";
            this.ToolStripScanToPdf.ShowLauncher = false;
            this.ribbonControlAdv1.SetUseInCustomQuickAccessDialog(this.ToolStripScanToPdf, false);
            // 
            // ToolStripPanelScanOptions
            // 
            this.ToolStripPanelScanOptions.CausesValidation = false;
            this.ToolStripPanelScanOptions.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripPanelScanOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripComboBoxScanPDFACompliance,
            this.ToolStripCheckBoxScanSearchable,
            this.ToolStripCheckBoxScanTagged,
            this.ToolStripSpacerLabel3,
            this.ToolStripComboBoxScanOCR,
            this.ToolStripComboBoxScanners});
            this.ToolStripPanelScanOptions.Name = "ToolStripPanelScanOptions";
            resources.ApplyResources(this.ToolStripPanelScanOptions, "ToolStripPanelScanOptions");
            this.ToolStripPanelScanOptions.Transparent = true;
            // 
            // ToolStripComboBoxScanPDFACompliance
            // 
            this.ToolStripComboBoxScanPDFACompliance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ToolStripComboBoxScanPDFACompliance.Name = "ToolStripComboBoxScanPDFACompliance";
            resources.ApplyResources(this.ToolStripComboBoxScanPDFACompliance, "ToolStripComboBoxScanPDFACompliance");
            this.ribbonControlAdv1.SetUseInCustomQuickAccessDialog(this.ToolStripComboBoxScanPDFACompliance, false);
            this.ToolStripComboBoxScanPDFACompliance.SelectedIndexChanged += new System.EventHandler(this.ToolStripComboBoxScanPDFACompliance_SelectedIndexChanged);
            // 
            // ToolStripCheckBoxScanSearchable
            // 
            this.ToolStripCheckBoxScanSearchable.Name = "ToolStripCheckBoxScanSearchable";
            resources.ApplyResources(this.ToolStripCheckBoxScanSearchable, "ToolStripCheckBoxScanSearchable");
            this.ribbonControlAdv1.SetUseInCustomQuickAccessDialog(this.ToolStripCheckBoxScanSearchable, false);
            this.ToolStripCheckBoxScanSearchable.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxScanSearchable_CheckedChanged);
            // 
            // ToolStripCheckBoxScanTagged
            // 
            this.ToolStripCheckBoxScanTagged.Name = "ToolStripCheckBoxScanTagged";
            resources.ApplyResources(this.ToolStripCheckBoxScanTagged, "ToolStripCheckBoxScanTagged");
            this.ribbonControlAdv1.SetUseInCustomQuickAccessDialog(this.ToolStripCheckBoxScanTagged, false);
            this.ToolStripCheckBoxScanTagged.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxScanTagged_CheckedChanged);
            // 
            // ToolStripSpacerLabel3
            // 
            this.ToolStripSpacerLabel3.Name = "ToolStripSpacerLabel3";
            resources.ApplyResources(this.ToolStripSpacerLabel3, "ToolStripSpacerLabel3");
            // 
            // ToolStripComboBoxScanOCR
            // 
            this.ToolStripComboBoxScanOCR.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.ToolStripComboBoxScanOCR, "ToolStripComboBoxScanOCR");
            this.ToolStripComboBoxScanOCR.Name = "ToolStripComboBoxScanOCR";
            this.ribbonControlAdv1.SetUseInCustomQuickAccessDialog(this.ToolStripComboBoxScanOCR, false);
            this.ToolStripComboBoxScanOCR.SelectedIndexChanged += new System.EventHandler(this.ToolStripComboBoxScanOCR_SelectedIndexChanged);
            // 
            // ToolStripComboBoxScanners
            // 
            this.ToolStripComboBoxScanners.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ToolStripComboBoxScanners.Name = "ToolStripComboBoxScanners";
            resources.ApplyResources(this.ToolStripComboBoxScanners, "ToolStripComboBoxScanners");
            this.ribbonControlAdv1.SetUseInCustomQuickAccessDialog(this.ToolStripComboBoxScanners, false);
            this.ToolStripComboBoxScanners.SelectedIndexChanged += new System.EventHandler(this.ToolStripComboBoxScanners_SelectedIndexChanged);
            // 
            // ToolStripSplitButtonScan
            // 
            resources.ApplyResources(this.ToolStripSplitButtonScan, "ToolStripSplitButtonScan");
            this.ToolStripSplitButtonScan.Name = "ToolStripSplitButtonScan";
            this.ToolStripSplitButtonScan.Click += new System.EventHandler(this.ToolStripSplitButtonScan_ButtonClick);
            // 
            // ToolStripTabItemScan
            // 
            this.ToolStripTabItemScan.Name = "ToolStripTabItemScan";
            this.ToolStripTabItemScan.Panel.Controls.Add(this.ToolStripScanClipboard);
            this.ToolStripTabItemScan.Panel.Controls.Add(this.ToolStripScanInsert);
            this.ToolStripTabItemScan.Panel.Controls.Add(this.ToolStripScanToWord);
            this.ToolStripTabItemScan.Panel.Controls.Add(this.ToolStripScanConvert);
            this.ToolStripTabItemScan.Panel.Controls.Add(this.ToolStripExQuickTools);
            this.ToolStripTabItemScan.Panel.Name = "ribbonPanel3";
            this.ToolStripTabItemScan.Panel.ScrollPosition = 0;
            resources.ApplyResources(this.ToolStripTabItemScan.Panel, "ribbonControlAdv1.ribbonPanel3");
            this.ToolStripTabItemScan.Position = 2;
            resources.ApplyResources(this.ToolStripTabItemScan, "ToolStripTabItemScan");
            this.ribbonControlAdv1.SetUseInCustomQuickAccessDialog(this.ToolStripTabItemScan, false);
            // 
            // ToolStripScanClipboard
            // 
            resources.ApplyResources(this.ToolStripScanClipboard, "ToolStripScanClipboard");
            this.ToolStripScanClipboard.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripScanClipboard.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolStripScanClipboard.Image = null;
            this.ToolStripScanClipboard.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripButtonScanPaste,
            this.toolStripPanelItemScanCutAndCopy});
            this.ToolStripScanClipboard.Name = "ToolStripScanClipboard";
            this.ToolStripScanClipboard.ShowLauncher = false;
            // 
            // ToolStripButtonScanPaste
            // 
            this.ToolStripButtonScanPaste.AutoToolTip = false;
            resources.ApplyResources(this.ToolStripButtonScanPaste, "ToolStripButtonScanPaste");
            this.ToolStripButtonScanPaste.Name = "ToolStripButtonScanPaste";
            this.ToolStripButtonScanPaste.Click += new System.EventHandler(this.ToolStripButtonScanPaste_Click);
            // 
            // toolStripPanelItemScanCutAndCopy
            // 
            this.toolStripPanelItemScanCutAndCopy.CausesValidation = false;
            this.toolStripPanelItemScanCutAndCopy.ForeColor = System.Drawing.Color.MidnightBlue;
            this.toolStripPanelItemScanCutAndCopy.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripButtonScanCut,
            this.ToolStripButtonScanCopy});
            this.toolStripPanelItemScanCutAndCopy.Name = "toolStripPanelItemScanCutAndCopy";
            this.toolStripPanelItemScanCutAndCopy.ShowItemToolTips = true;
            resources.ApplyResources(this.toolStripPanelItemScanCutAndCopy, "toolStripPanelItemScanCutAndCopy");
            this.toolStripPanelItemScanCutAndCopy.Transparent = true;
            // 
            // ToolStripButtonScanCut
            // 
            this.ToolStripButtonScanCut.AutoToolTip = false;
            resources.ApplyResources(this.ToolStripButtonScanCut, "ToolStripButtonScanCut");
            this.ToolStripButtonScanCut.Name = "ToolStripButtonScanCut";
            this.ToolStripButtonScanCut.Click += new System.EventHandler(this.ToolStripButtonScanCut_Click);
            // 
            // ToolStripButtonScanCopy
            // 
            this.ToolStripButtonScanCopy.AutoToolTip = false;
            resources.ApplyResources(this.ToolStripButtonScanCopy, "ToolStripButtonScanCopy");
            this.ToolStripButtonScanCopy.Name = "ToolStripButtonScanCopy";
            this.ToolStripButtonScanCopy.Click += new System.EventHandler(this.ToolStripButtonScanCopy_Click);
            // 
            // ToolStripScanInsert
            // 
            resources.ApplyResources(this.ToolStripScanInsert, "ToolStripScanInsert");
            this.ToolStripScanInsert.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripScanInsert.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolStripScanInsert.Image = null;
            this.ToolStripScanInsert.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonImportPDF,
            this.toolStripButtonImportImage});
            this.ToolStripScanInsert.Name = "ToolStripScanInsert";
            this.ToolStripScanInsert.ShowCaption = true;
            this.ToolStripScanInsert.ShowLauncher = false;
            // 
            // toolStripButtonImportPDF
            // 
            this.toolStripButtonImportPDF.AutoToolTip = false;
            resources.ApplyResources(this.toolStripButtonImportPDF, "toolStripButtonImportPDF");
            this.toolStripButtonImportPDF.Name = "toolStripButtonImportPDF";
            this.toolStripButtonImportPDF.Click += new System.EventHandler(this.toolStripButtonImportPDF_Click);
            // 
            // toolStripButtonImportImage
            // 
            this.toolStripButtonImportImage.AutoToolTip = false;
            resources.ApplyResources(this.toolStripButtonImportImage, "toolStripButtonImportImage");
            this.toolStripButtonImportImage.Name = "toolStripButtonImportImage";
            this.toolStripButtonImportImage.Click += new System.EventHandler(this.toolStripButtonImportImage_Click);
            // 
            // ToolStripScanToWord
            // 
            resources.ApplyResources(this.ToolStripScanToWord, "ToolStripScanToWord");
            this.ToolStripScanToWord.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripScanToWord.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolStripScanToWord.Image = null;
            this.ToolStripScanToWord.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripPanelItemScanCombos,
            this.toolStripSplitButtonStartScan});
            this.ToolStripScanToWord.Name = "ToolStripScanToWord";
            this.ToolStripScanToWord.ShowLauncher = false;
            // 
            // toolStripPanelItemScanCombos
            // 
            this.toolStripPanelItemScanCombos.CausesValidation = false;
            this.toolStripPanelItemScanCombos.ForeColor = System.Drawing.Color.MidnightBlue;
            this.toolStripPanelItemScanCombos.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripScannersComboBox,
            this.ToolStripComboBoxScanScanOCR});
            this.toolStripPanelItemScanCombos.Name = "toolStripPanelItemScanCombos";
            this.toolStripPanelItemScanCombos.ShowItemToolTips = true;
            resources.ApplyResources(this.toolStripPanelItemScanCombos, "toolStripPanelItemScanCombos");
            this.toolStripPanelItemScanCombos.Transparent = true;
            // 
            // toolStripScannersComboBox
            // 
            this.ribbonControlAdv1.SetDescription(this.toolStripScannersComboBox, "Scanner");
            this.toolStripScannersComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripScannersComboBox.Name = "toolStripScannersComboBox";
            resources.ApplyResources(this.toolStripScannersComboBox, "toolStripScannersComboBox");
            this.ribbonControlAdv1.SetUseInCustomQuickAccessDialog(this.toolStripScannersComboBox, false);
            this.toolStripScannersComboBox.SelectedIndexChanged += new System.EventHandler(this.toolStripScannersComboBox_SelectedIndexChanged);
            // 
            // ToolStripComboBoxScanScanOCR
            // 
            resources.ApplyResources(this.ToolStripComboBoxScanScanOCR, "ToolStripComboBoxScanScanOCR");
            this.ToolStripComboBoxScanScanOCR.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ToolStripComboBoxScanScanOCR.Name = "ToolStripComboBoxScanScanOCR";
            this.ribbonControlAdv1.SetUseInCustomQuickAccessDialog(this.ToolStripComboBoxScanScanOCR, false);
            this.ToolStripComboBoxScanScanOCR.SelectedIndexChanged += new System.EventHandler(this.ToolStripComboBoxScanScanOCR_SelectedIndexChanged);
            // 
            // toolStripSplitButtonStartScan
            // 
            this.toolStripSplitButtonStartScan.AutoToolTip = false;
            this.toolStripSplitButtonStartScan.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scanToolStripMenuItem,
            this.scanWithOptionsToolStripMenuItem});
            resources.ApplyResources(this.toolStripSplitButtonStartScan, "toolStripSplitButtonStartScan");
            this.toolStripSplitButtonStartScan.Name = "toolStripSplitButtonStartScan";
            this.toolStripSplitButtonStartScan.ButtonClick += new System.EventHandler(this.toolStripSplitButtonStartScan_ButtonClick);
            // 
            // ToolStripScanConvert
            // 
            resources.ApplyResources(this.ToolStripScanConvert, "ToolStripScanConvert");
            this.ToolStripScanConvert.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripScanConvert.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolStripScanConvert.Image = null;
            this.ToolStripScanConvert.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSavetoWord,
            this.toolStripButtonCancel});
            this.ToolStripScanConvert.Name = "ToolStripScanConvert";
            this.ToolStripScanConvert.ShowLauncher = true;
            this.ToolStripScanConvert.LauncherClick += new System.EventHandler(this.ToolStripScanConvert_LauncherClick);
            // 
            // toolStripSavetoWord
            // 
            this.toolStripSavetoWord.DropDownButtonWidth = 24;
            this.toolStripSavetoWord.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.saveWithOptionsToolStripMenuItem});
            resources.ApplyResources(this.toolStripSavetoWord, "toolStripSavetoWord");
            this.toolStripSavetoWord.Name = "toolStripSavetoWord";
            this.toolStripSavetoWord.ButtonClick += new System.EventHandler(this.toolStripSavetoWord_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.toolStripSavetoWord_Click);
            // 
            // saveWithOptionsToolStripMenuItem
            // 
            this.saveWithOptionsToolStripMenuItem.Name = "saveWithOptionsToolStripMenuItem";
            resources.ApplyResources(this.saveWithOptionsToolStripMenuItem, "saveWithOptionsToolStripMenuItem");
            this.saveWithOptionsToolStripMenuItem.Click += new System.EventHandler(this.saveWithOptionsToolStripMenuItem_Click);
            // 
            // toolStripButtonCancel
            // 
            resources.ApplyResources(this.toolStripButtonCancel, "toolStripButtonCancel");
            this.toolStripButtonCancel.Name = "toolStripButtonCancel";
            this.toolStripButtonCancel.Click += new System.EventHandler(this.toolStripButtonCancel_Click);
            // 
            // ToolStripExQuickTools
            // 
            resources.ApplyResources(this.ToolStripExQuickTools, "ToolStripExQuickTools");
            this.ToolStripExQuickTools.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ToolStripExQuickTools.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolStripExQuickTools.Image = null;
            this.ToolStripExQuickTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.QuickToolStripSplitButtonUndo,
            this.QuickToolStripSplitButtonRedo,
            this.QuickToolStripButtonSaveAs,
            this.ToolStripButtonRotateLeft,
            this.ToolStripButtonRotateRight});
            this.ToolStripExQuickTools.Name = "ToolStripExQuickTools";
            this.ToolStripExQuickTools.ShowLauncher = false;
            this.ribbonControlAdv1.SetUseInCustomQuickAccessDialog(this.ToolStripExQuickTools, false);
            // 
            // QuickToolStripSplitButtonUndo
            // 
            this.QuickToolStripSplitButtonUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.QuickToolStripSplitButtonUndo, "QuickToolStripSplitButtonUndo");
            this.QuickToolStripSplitButtonUndo.Name = "QuickToolStripSplitButtonUndo";
            this.ribbonControlAdv1.SetUseInQuickAccessMenu(this.QuickToolStripSplitButtonUndo, true);
            // 
            // QuickToolStripSplitButtonRedo
            // 
            this.QuickToolStripSplitButtonRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.QuickToolStripSplitButtonRedo, "QuickToolStripSplitButtonRedo");
            this.QuickToolStripSplitButtonRedo.Name = "QuickToolStripSplitButtonRedo";
            this.ribbonControlAdv1.SetUseInQuickAccessMenu(this.QuickToolStripSplitButtonRedo, true);
            // 
            // QuickToolStripButtonSaveAs
            // 
            this.QuickToolStripButtonSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.QuickToolStripButtonSaveAs, "QuickToolStripButtonSaveAs");
            this.QuickToolStripButtonSaveAs.Name = "QuickToolStripButtonSaveAs";
            this.ribbonControlAdv1.SetUseInQuickAccessMenu(this.QuickToolStripButtonSaveAs, true);
            // 
            // ToolStripButtonRotateLeft
            // 
            this.ToolStripButtonRotateLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.ToolStripButtonRotateLeft, "ToolStripButtonRotateLeft");
            this.ToolStripButtonRotateLeft.Name = "ToolStripButtonRotateLeft";
            this.ToolStripButtonRotateLeft.Click += new System.EventHandler(this.ToolStripButtonRotateLeft_Click);
            // 
            // ToolStripButtonRotateRight
            // 
            this.ToolStripButtonRotateRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.ToolStripButtonRotateRight, "ToolStripButtonRotateRight");
            this.ToolStripButtonRotateRight.Name = "ToolStripButtonRotateRight";
            this.ToolStripButtonRotateRight.Click += new System.EventHandler(this.ToolStripButtonRotateRight_Click);
            // 
            // MenuPanelButtonCreate
            // 
            resources.ApplyResources(this.MenuPanelButtonCreate, "MenuPanelButtonCreate");
            this.MenuPanelButtonCreate.Name = "MenuPanelButtonCreate";
            this.MenuPanelButtonCreate.Click += new System.EventHandler(this.MenuPanelButtonCreate_Click);
            // 
            // MenuPanelButtonOpen
            // 
            resources.ApplyResources(this.MenuPanelButtonOpen, "MenuPanelButtonOpen");
            this.MenuPanelButtonOpen.Name = "MenuPanelButtonOpen";
            this.MenuPanelButtonOpen.Click += new System.EventHandler(this.MenuPanelButtonOpen_Click);
            // 
            // MenuPanelButtonSave
            // 
            resources.ApplyResources(this.MenuPanelButtonSave, "MenuPanelButtonSave");
            this.MenuPanelButtonSave.Name = "MenuPanelButtonSave";
            this.MenuPanelButtonSave.Click += new System.EventHandler(this.MenuPanelButtonSave_Click);
            // 
            // MenuPanelButtonSaveAs
            // 
            resources.ApplyResources(this.MenuPanelButtonSaveAs, "MenuPanelButtonSaveAs");
            this.MenuPanelButtonSaveAs.Name = "MenuPanelButtonSaveAs";
            this.MenuPanelButtonSaveAs.Click += new System.EventHandler(this.MenuPanelButtonSaveAs_Click);
            // 
            // MenuPanelButtonClose
            // 
            resources.ApplyResources(this.MenuPanelButtonClose, "MenuPanelButtonClose");
            this.MenuPanelButtonClose.Name = "MenuPanelButtonClose";
            this.MenuPanelButtonClose.Click += new System.EventHandler(this.MenuPanelButtonClose_Click);
            // 
            // MenuPanelButtonCloseAll
            // 
            resources.ApplyResources(this.MenuPanelButtonCloseAll, "MenuPanelButtonCloseAll");
            this.MenuPanelButtonCloseAll.Name = "MenuPanelButtonCloseAll";
            this.MenuPanelButtonCloseAll.Click += new System.EventHandler(this.MenuPanelButtonCloseAll_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // MenuPanelButtonPrint
            // 
            resources.ApplyResources(this.MenuPanelButtonPrint, "MenuPanelButtonPrint");
            this.MenuPanelButtonPrint.Name = "MenuPanelButtonPrint";
            this.MenuPanelButtonPrint.Click += new System.EventHandler(this.MenuPanelButtonPrint_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // MenuPanelButtonProperties
            // 
            resources.ApplyResources(this.MenuPanelButtonProperties, "MenuPanelButtonProperties");
            this.MenuPanelButtonProperties.Name = "MenuPanelButtonProperties";
            this.MenuPanelButtonProperties.Click += new System.EventHandler(this.MenuPanelButtonProperties_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // MenuPanelButtonOptions
            // 
            resources.ApplyResources(this.MenuPanelButtonOptions, "MenuPanelButtonOptions");
            this.MenuPanelButtonOptions.Name = "MenuPanelButtonOptions";
            this.MenuPanelButtonOptions.Click += new System.EventHandler(this.MenuPanelButtonOptions_Click);
            // 
            // MainPanelButtonUnlock
            // 
            resources.ApplyResources(this.MainPanelButtonUnlock, "MainPanelButtonUnlock");
            this.MainPanelButtonUnlock.Name = "MainPanelButtonUnlock";
            this.ribbonControlAdv1.SetUseInCustomQuickAccessDialog(this.MainPanelButtonUnlock, false);
            // 
            // MenuPanelButtonExit
            // 
            resources.ApplyResources(this.MenuPanelButtonExit, "MenuPanelButtonExit");
            this.MenuPanelButtonExit.Name = "MenuPanelButtonExit";
            this.MenuPanelButtonExit.Click += new System.EventHandler(this.MenuPanelButtonExit_Click);
            // 
            // ToolStripMenuItemScan
            // 
            this.ToolStripMenuItemScan.Name = "ToolStripMenuItemScan";
            resources.ApplyResources(this.ToolStripMenuItemScan, "ToolStripMenuItemScan");
            this.ToolStripMenuItemScan.Click += new System.EventHandler(this.ToolStripSplitButtonScan_ButtonClick);
            // 
            // ToolStripMenuItemScanWithOptions
            // 
            this.ToolStripMenuItemScanWithOptions.Name = "ToolStripMenuItemScanWithOptions";
            resources.ApplyResources(this.ToolStripMenuItemScanWithOptions, "ToolStripMenuItemScanWithOptions");
            this.ToolStripMenuItemScanWithOptions.Click += new System.EventHandler(this.ToolStripMenuItemScanWithOptions_Click);
            // 
            // scanToolStripMenuItem
            // 
            this.scanToolStripMenuItem.Name = "scanToolStripMenuItem";
            resources.ApplyResources(this.scanToolStripMenuItem, "scanToolStripMenuItem");
            this.scanToolStripMenuItem.Click += new System.EventHandler(this.toolStripSplitButtonStartScan_ButtonClick);
            // 
            // scanWithOptionsToolStripMenuItem
            // 
            this.scanWithOptionsToolStripMenuItem.Name = "scanWithOptionsToolStripMenuItem";
            resources.ApplyResources(this.scanWithOptionsToolStripMenuItem, "scanWithOptionsToolStripMenuItem");
            this.scanWithOptionsToolStripMenuItem.Click += new System.EventHandler(this.scanWithOptionsToolStripMenuItem_Click);
            // 
            // ToolStripSpacerLabel2
            // 
            this.ToolStripSpacerLabel2.Name = "ToolStripSpacerLabel2";
            resources.ApplyResources(this.ToolStripSpacerLabel2, "ToolStripSpacerLabel2");
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // StartButtonOpen
            // 
            resources.ApplyResources(this.StartButtonOpen, "StartButtonOpen");
            this.StartButtonOpen.BeforeTouchSize = new System.Drawing.Size(186, 23);
            this.StartButtonOpen.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLightLight;
            this.StartButtonOpen.IsBackStageButton = false;
            this.StartButtonOpen.Name = "StartButtonOpen";
            this.StartButtonOpen.Click += new System.EventHandler(this.StartButtonOpen_Click);
            // 
            // StartLabelOpen
            // 
            resources.ApplyResources(this.StartLabelOpen, "StartLabelOpen");
            this.StartLabelOpen.Name = "StartLabelOpen";
            // 
            // StartButtonCombinePDF
            // 
            this.StartButtonCombinePDF.BeforeTouchSize = new System.Drawing.Size(1002, 46);
            this.StartButtonCombinePDF.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.StartButtonCombinePDF, "StartButtonCombinePDF");
            this.StartButtonCombinePDF.IsBackStageButton = false;
            this.StartButtonCombinePDF.Name = "StartButtonCombinePDF";
            this.StartButtonCombinePDF.Click += new System.EventHandler(this.StartButtonCombinePDF_Click);
            // 
            // StartButtonCreatePDF
            // 
            this.StartButtonCreatePDF.BeforeTouchSize = new System.Drawing.Size(1002, 46);
            this.StartButtonCreatePDF.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.StartButtonCreatePDF, "StartButtonCreatePDF");
            this.StartButtonCreatePDF.IsBackStageButton = false;
            this.StartButtonCreatePDF.Name = "StartButtonCreatePDF";
            this.StartButtonCreatePDF.Click += new System.EventHandler(this.StartButtonCreatePDF_Click);
            // 
            // StartLabelGetStarted
            // 
            resources.ApplyResources(this.StartLabelGetStarted, "StartLabelGetStarted");
            this.StartLabelGetStarted.Name = "StartLabelGetStarted";
            // 
            // SuperToolTipMain
            // 
            this.SuperToolTipMain.MetroColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(158)))), ((int)(((byte)(218)))));
            // 
            // pdfViewer1
            // 
            this.pdfViewer1.AlwaysShowFileList = false;
            this.pdfViewer1.CurrentPage = 0;
            this.pdfViewer1.DisableConformancePanel = false;
            resources.ApplyResources(this.pdfViewer1, "pdfViewer1");
            this.pdfViewer1.Model = null;
            this.pdfViewer1.Name = "pdfViewer1";
            this.pdfViewer1.OwnerForm = null;
            this.pdfViewer1.PageLayout = SolidFramework.Model.Pdf.Pages.Plumbing.PageLayout.SinglePage;
            this.pdfViewer1.PageMagnification = SolidFramework.Model.Pdf.Pages.Plumbing.PageMagnification.ActualSize;
            this.pdfViewer1.PanelVisible = true;
            this.pdfViewer1.PopupTitle = null;
            this.pdfViewer1.Producer = null;
            this.pdfViewer1.ReadOnly = false;
            this.pdfViewer1.Silent = false;
            this.pdfViewer1.VerifiedPdfA = false;
            // 
            // thumbnailsView
            // 
            this.thumbnailsView.AllowDrop = true;
            this.thumbnailsView.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.thumbnailsView, "thumbnailsView");
            this.thumbnailsView.Model = null;
            this.thumbnailsView.Name = "thumbnailsView";
            this.thumbnailsView.ReadOnly = false;
            this.thumbnailsView.ShowItemToolTips = false;
            this.thumbnailsView.ThumbnailSize = 150;
            this.thumbnailsView.SelectedIndexChanged += new System.EventHandler(this.thumbnailsView_SelectedIndexChanged);
            // 
            // startupControl
            // 
            this.startupControl.BackColor = System.Drawing.SystemColors.AppWorkspace;
            resources.ApplyResources(this.startupControl, "startupControl");
            this.startupControl.MRUManager = null;
            this.startupControl.Name = "startupControl";
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pdfViewer1);
            this.Controls.Add(this.thumbnailsView);
            this.Controls.Add(this.ribbonControlAdv1);
            this.Controls.Add(this.startupControl);
            this.HelpButton = true;
            this.HelpButtonImage = ((System.Drawing.Image)(resources.GetObject("$this.HelpButtonImage")));
            this.Icon = global::BelsaTra.Program.Properties.Resources.appicon;
            this.Name = "MainForm";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.MainForm_HelpButtonClicked);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.ResizeEnd += new System.EventHandler(this.MainForm_ResizeEnd);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
            this.Move += new System.EventHandler(this.MainForm_Move);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControlAdv1)).EndInit();
            this.ribbonControlAdv1.ResumeLayout(false);
            this.ribbonControlAdv1.PerformLayout();
            this.ToolStripTabItemHome.Panel.ResumeLayout(false);
            this.ToolStripTabItemHome.Panel.PerformLayout();
            this.ToolStripClipboard.ResumeLayout(false);
            this.ToolStripClipboard.PerformLayout();
            this.ToolStripConvert.ResumeLayout(false);
            this.ToolStripConvert.PerformLayout();
            this.ToolStripEdit.ResumeLayout(false);
            this.ToolStripEdit.PerformLayout();
            this.ToolStripTabItemInsert.Panel.ResumeLayout(false);
            this.ToolStripTabItemInsert.Panel.PerformLayout();
            this.ToolStripInsert.ResumeLayout(false);
            this.ToolStripInsert.PerformLayout();
            this.ToolStripScanToPdf.ResumeLayout(false);
            this.ToolStripScanToPdf.PerformLayout();
            this.ToolStripTabItemScan.Panel.ResumeLayout(false);
            this.ToolStripTabItemScan.Panel.PerformLayout();
            this.ToolStripScanClipboard.ResumeLayout(false);
            this.ToolStripScanClipboard.PerformLayout();
            this.ToolStripScanInsert.ResumeLayout(false);
            this.ToolStripScanInsert.PerformLayout();
            this.ToolStripScanToWord.ResumeLayout(false);
            this.ToolStripScanToWord.PerformLayout();
            this.ToolStripScanConvert.ResumeLayout(false);
            this.ToolStripScanConvert.PerformLayout();
            this.ToolStripExQuickTools.ResumeLayout(false);
            this.ToolStripExQuickTools.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
