using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BelsaTra.App;
using BelsaTra.App.Options;
using SolidFramework;
using SolidFramework.Converters.Plumbing;
using SolidFramework.Forms;
using SolidFramework.Imaging;
using SolidFramework.Model.Pdf.Pages;
using Syncfusion.Windows.Forms.Tools;

namespace BelsaTra.Program
{
    public enum OfficeCalledType
    {
        None,
        Scan,
        Image,
        Pdf,
    }

    public partial class MainForm : RibbonForm
    {
        public MainForm(OfficeCalledType officeCalledType = OfficeCalledType.None, string officeFileName = null, string[] loadFiles = null)
        {
            this.app = BelsaTra.App.Application.Instance;
            this.OfficeCalledType = officeCalledType;
            this.officeFileName = officeFileName;
            this.loadFiles = loadFiles;
            PreInitialize();
            InitializeComponent();
            this.scanners = new Scanners();
            this.scanners.ScanNotification += new EventHandler<ScanEventArgs>(scanners_ScanNotification);
            this.enableScanners = this.scanners.Count > 0;
            Syncfusion.Windows.Forms.LocalizationProvider.Provider = new Localizer();
            this.EnabledChanged += new EventHandler(MainForm_EnabledChanged);
            PostInitialize();
        }

        public OfficeCalledType OfficeCalledType { get; set; }

        #region State
        private BelsaTra.App.Application app;
        private Capabilities capabilities;
        private MRUManager mruManager;
        private SystemSizes systemSizes;
        private ConverterType converterType;
        private OptionPanels defaultPanel;
        private Control dockControl;
        private int inUpdateUI;
        private int disableCount;
        private bool isClosing;
        private bool bShouldRestart;
        private bool dragAndDropEnabled;
        private bool enableScanners;
        private bool thumbnailsWorkChanged;
        private string lastImportFolder;
        private string myLanguage;
        private string officeFileName;
        private string[] loadFiles;
        private StringsArray solidOcrLanguages;
        private StringsArray modiOcrLanguages;
        private ImageType scanOptimization;
        private SolidProcess solidProcess;
        private ProgressForm batchProgress;
        private ProgressForm combineProgress;
        private ProgressForm extractProgress;
        private string extractPath;
        private IList<string> combinePaths;
        private Dictionary<string, ConversionStatus> combineResults;
        private List<string> combineFilePathsArray = new List<string>();
        private List<string> combinePasswordsArray = new List<string>();
        private ToolStripButton batchConvertButton;
        private ToolStripButton batchValidateButton;
        private ToolStripButton surrogateHelpButton = new ToolStripButton();
        private ToolStripButton surrogateConvertOptionsLauncherButton = new ToolStripButton();
        private ToolStripButton surrogateConvertToWordOptionsLauncherButton = new ToolStripButton();
        private ToolStripButton surrogateScanToPDFOptionsLauncherButton = new ToolStripButton();
        private ToolStripButton surrogateScanToWordOptionsLauncherButton = new ToolStripButton();
        #endregion

        #region Shortcuts
        private readonly Dictionary<Keys, ToolStripItem> shortcuts = new Dictionary<Keys, ToolStripItem>();

        private void SetShortcut(ToolStripItem item, Keys keys)
        {
            if (shortcuts.Count == 0)
            {
                this.KeyPreview = true;
                this.KeyDown += new KeyEventHandler(MainForm_ShortcutKeyDown);
            }
            shortcuts[keys] = item;
        }

        private void MainForm_ShortcutKeyDown(object sender, KeyEventArgs e)
        {
            ToolStripItem item;
            if (disableCount > 0 || FocusedControl(this) is TextBoxBase || !shortcuts.TryGetValue(e.KeyData, out item) || item == null || !item.Enabled || !item.Available)
                return;
            e.Handled = e.SuppressKeyPress = true;
            if (item is ToolStripSplitButton)
                ((ToolStripSplitButton)item).PerformButtonClick();
            else
                item.PerformClick();
        }

        // The control that has the keyboard focus: a text box keeps its own keys.
        private static Control FocusedControl(Control parent)
        {
            foreach (Control child in parent.Controls)
                if (child.ContainsFocus)
                    return FocusedControl(child);
            return parent;
        }
        #endregion

        #region Handlers
        private void MainForm_Move(object sender, EventArgs e)
        {
        }

        private void MainForm_ResizeEnd(object sender, EventArgs e)
        {
            this.startupControl.Relayout();
        }

        private void general_CreatorOptionsRequest(object sender, CreatorOptionsRequestArgs e)
        {
            e.Cancel = PromptForPDFOptions(e.Paths) != DialogResult.OK;
        }

        private void ToolStripCheckBoxPDFACompressionPreserve_CheckedChanged(object sender, EventArgs e)
        {
            if (ToolStripCheckBoxPDFACompressionPreserve.Checked)
                OptionsStorage.Current.PdfACompression = SolidFramework.Imaging.Plumbing.ImageCompression.Preserve;
            else if (ToolStripComboBoxPDFACompressionSelection.SelectedItem is PdfACompressionComboItem item)
                OptionsStorage.Current.PdfACompression = item.Mode;
            if (inUpdateUI == 0)
                OptionsStorage.Current.IsModified = true;
            UpdateUI();
        }

        private void ToolStripComboBoxPDFACompressionSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = ToolStripComboBoxPDFACompressionSelection.SelectedItem as PdfACompressionComboItem;
            if (item != null)
                OptionsStorage.Current.PdfACompression = item.Mode;
            if (inUpdateUI == 0)
                OptionsStorage.Current.IsModified = true;
        }
        #endregion

        #region Designer fields
        private Syncfusion.Windows.Forms.Tools.RibbonControlAdv ribbonControlAdv1;
        private Syncfusion.Windows.Forms.Tools.ToolStripTabItem ToolStripTabItemHome;
        private Syncfusion.Windows.Forms.Tools.ToolStripEx ToolStripClipboard;
        private System.Windows.Forms.ToolStripButton ToolStripButtonPaste;
        private Syncfusion.Windows.Forms.Tools.ToolStripPanelItem toolStripPanelItemCutAndCopy;
        private System.Windows.Forms.ToolStripButton ToolStripButtonCut;
        private System.Windows.Forms.ToolStripButton ToolStripButtonCopy;
        private Syncfusion.Windows.Forms.Tools.ToolStripEx ToolStripConvert;
        private Syncfusion.Windows.Forms.Tools.ToolStripPanelItem ToolStripPanelCommonOptions;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxPromptPageRange;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxPromptOptions;
        private System.Windows.Forms.ToolStripComboBox ToolStripComboBoxOCR;
        private Syncfusion.Windows.Forms.Tools.ToolStripPanelItem ToolStripPanelWordOptions;
        private System.Windows.Forms.ToolStripComboBox ToolStripComboBoxReconstructionMode;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxDetectTables;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxLaunchWord;
        private Syncfusion.Windows.Forms.Tools.ToolStripPanelItem ToolStripPanelPowerPoint;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxLaunchPowerPoint;
        private Syncfusion.Windows.Forms.Tools.ToolStripPanelItem ToolStripPanelExcelOptions;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxNonTableContent;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxTablesSingleSheet;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxLaunchExcel;
        private Syncfusion.Windows.Forms.Tools.ToolStripPanelItem ToolStripPanelImageOptions;
        private Syncfusion.Windows.Forms.Tools.ToolStripRadioButton ToolStripRadioButtonImageImages;
        private Syncfusion.Windows.Forms.Tools.ToolStripRadioButton ToolStripRadioButtonImagePages;
        private System.Windows.Forms.ToolStripComboBox ToolStripComboBoxImageDPI;
        private Syncfusion.Windows.Forms.Tools.ToolStripPanelItem ToolStripPanelTextOptions;
        private System.Windows.Forms.ToolStripComboBox toolStripTextOptionsEncoding;
        private Syncfusion.Windows.Forms.Tools.ToolStripPanelItem ToolStripPanelPDFAOptions;
        private System.Windows.Forms.ToolStripComboBox ToolStripComboBoxPDFACompliance;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxPDFASearchableText;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxPDFATagged;
        private System.Windows.Forms.ToolStripComboBox ToolStripComboBoxPDFASearchableOCR;
        private Syncfusion.Windows.Forms.Tools.ToolStripPanelItem ToolStripPanelPDFACompression;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxPDFACompressionPreserve;
        private System.Windows.Forms.ToolStripComboBox ToolStripComboBoxPDFACompressionSelection;
        private Syncfusion.Windows.Forms.Tools.ToolStripPanelItem ToolStripPanelHTMLOptions;
        private System.Windows.Forms.ToolStripComboBox ToolStripComboBoxHTMLSplit;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxLaunchHtml;
        private System.Windows.Forms.ToolStripLabel ToolStripSpacerLabel1;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxHTMLPages;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxHTMLBookmarks;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxHTMLHeadings;
        private Syncfusion.Windows.Forms.Tools.ToolStripRadioButton ToolStripRadioButtonHTMLSplitPages;
        private Syncfusion.Windows.Forms.Tools.ToolStripRadioButton ToolStripRadioButtonHTMLSplitBookmarks;
        private Syncfusion.Windows.Forms.Tools.ToolStripRadioButton ToolStripRadioButtonHTMLSplitHeadings;
        private Syncfusion.Windows.Forms.Tools.ToolStripPanelItem ToolStripPanelDataOptions;
        private System.Windows.Forms.ToolStripComboBox toolStripDataOptionsEncoding;
        private System.Windows.Forms.ToolStripComboBox toolStripDataOptionsFormat;
        private System.Windows.Forms.ToolStripSplitButton ToolStripConvertButton;
        private System.Windows.Forms.ToolStripMenuItem ToolStripConvertMenuItemPDFtoWord;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemPDFtoPowerPoint;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemPDFtoExcel;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemPDFtoHTML;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemExtractImages;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemPDFtoText;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemExtractData;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemPDFtoPDFA;
        private System.Windows.Forms.ToolStripButton ToolStripConvertOnlyButton;
        private System.Windows.Forms.ToolStripButton ToolStripConvertExitButton;
        private Syncfusion.Windows.Forms.Tools.ToolStripEx ToolStripEdit;
        private Syncfusion.Windows.Forms.Tools.ToolStripPanelItem toolStripPanelEditSandS;
        private System.Windows.Forms.ToolStripButton ToolStripButtonSearch;
        private System.Windows.Forms.ToolStripButton ToolStripButtonSelectAll;
        private System.Windows.Forms.ToolStripButton ToolStripButtonProperties;
        private Syncfusion.Windows.Forms.Tools.ToolStripTabItem ToolStripTabItemInsert;
        private Syncfusion.Windows.Forms.Tools.ToolStripEx ToolStripInsert;
        private System.Windows.Forms.ToolStripButton ToolStripInsertPDF;
        private System.Windows.Forms.ToolStripButton ToolStripButtonInsertImage;
        private Syncfusion.Windows.Forms.Tools.ToolStripEx ToolStripScanToPdf;
        private Syncfusion.Windows.Forms.Tools.ToolStripPanelItem ToolStripPanelScanOptions;
        private System.Windows.Forms.ToolStripComboBox ToolStripComboBoxScanPDFACompliance;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxScanSearchable;
        private Syncfusion.Windows.Forms.Tools.ToolStripCheckBox ToolStripCheckBoxScanTagged;
        private System.Windows.Forms.ToolStripLabel ToolStripSpacerLabel3;
        private System.Windows.Forms.ToolStripComboBox ToolStripComboBoxScanOCR;
        private System.Windows.Forms.ToolStripComboBox ToolStripComboBoxScanners;
        private System.Windows.Forms.ToolStripButton ToolStripSplitButtonScan;
        private Syncfusion.Windows.Forms.Tools.ToolStripTabItem ToolStripTabItemScan;
        private Syncfusion.Windows.Forms.Tools.ToolStripEx ToolStripScanClipboard;
        private System.Windows.Forms.ToolStripButton ToolStripButtonScanPaste;
        private Syncfusion.Windows.Forms.Tools.ToolStripPanelItem toolStripPanelItemScanCutAndCopy;
        private System.Windows.Forms.ToolStripButton ToolStripButtonScanCut;
        private System.Windows.Forms.ToolStripButton ToolStripButtonScanCopy;
        private Syncfusion.Windows.Forms.Tools.ToolStripEx ToolStripScanInsert;
        private System.Windows.Forms.ToolStripButton toolStripButtonImportPDF;
        private System.Windows.Forms.ToolStripButton toolStripButtonImportImage;
        private Syncfusion.Windows.Forms.Tools.ToolStripEx ToolStripScanToWord;
        private Syncfusion.Windows.Forms.Tools.ToolStripPanelItem toolStripPanelItemScanCombos;
        private System.Windows.Forms.ToolStripComboBox toolStripScannersComboBox;
        private System.Windows.Forms.ToolStripComboBox ToolStripComboBoxScanScanOCR;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonStartScan;
        private Syncfusion.Windows.Forms.Tools.ToolStripEx ToolStripScanConvert;
        private System.Windows.Forms.ToolStripSplitButton toolStripSavetoWord;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveWithOptionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonCancel;
        private Syncfusion.Windows.Forms.Tools.ToolStripEx ToolStripExQuickTools;
        private System.Windows.Forms.ToolStripSplitButton QuickToolStripSplitButtonUndo;
        private System.Windows.Forms.ToolStripSplitButton QuickToolStripSplitButtonRedo;
        private System.Windows.Forms.ToolStripButton QuickToolStripButtonSaveAs;
        private System.Windows.Forms.ToolStripButton ToolStripButtonRotateLeft;
        private System.Windows.Forms.ToolStripButton ToolStripButtonRotateRight;
        private System.Windows.Forms.ToolStripButton MenuPanelButtonCreate;
        private System.Windows.Forms.ToolStripButton MenuPanelButtonOpen;
        private System.Windows.Forms.ToolStripButton MenuPanelButtonSave;
        private System.Windows.Forms.ToolStripButton MenuPanelButtonSaveAs;
        private System.Windows.Forms.ToolStripButton MenuPanelButtonClose;
        private System.Windows.Forms.ToolStripButton MenuPanelButtonCloseAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton MenuPanelButtonPrint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton MenuPanelButtonProperties;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton MenuPanelButtonOptions;
        private System.Windows.Forms.ToolStripButton MainPanelButtonUnlock;
        private System.Windows.Forms.ToolStripButton MenuPanelButtonExit;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemScan;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemScanWithOptions;
        private System.Windows.Forms.ToolStripMenuItem scanToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scanWithOptionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripLabel ToolStripSpacerLabel2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Syncfusion.Windows.Forms.ButtonAdv StartButtonOpen;
        private System.Windows.Forms.Label StartLabelOpen;
        private Syncfusion.Windows.Forms.ButtonAdv StartButtonCombinePDF;
        private Syncfusion.Windows.Forms.ButtonAdv StartButtonCreatePDF;
        private System.Windows.Forms.Label StartLabelGetStarted;
        private Syncfusion.Windows.Forms.Tools.SuperToolTip SuperToolTipMain;
        private SolidFramework.Forms.PdfViewer pdfViewer1;
        private SolidFramework.Forms.Thumbnails thumbnailsView;
        private BelsaTra.Program.StartupControl startupControl;
        #endregion
    }
}
