/*
 * Holds every user setting as a public read-write property so XmlSerializer can write it to
 * options.xml and read it back. Current loads the file once, and an exit hook saves it if
 * IsModified is set. Property initialisers are the defaults: they apply to a new file and to any
 * element missing from an older one, because the serializer only sets the elements it finds.
 * GetOutputDirectory picks the output folder from a folder list, a selected index and the source
 * document's folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using SolidFramework.Converters;
using SolidFramework.Converters.Plumbing;
using SolidFramework.Pdf;
using SolidFramework.Pdf.Plumbing;
using SolidFramework.Imaging.Plumbing;
using SolidFramework.Plumbing;
using ViewPlumbing = SolidFramework.Model.Pdf.Pages.Plumbing;

namespace BelsaTra.App.Options
{
    // The user's settings, kept as XML in the user folder between runs.
    public class OptionsStorage
    {
        private static OptionsStorage current;
        /// <summary>
        /// Lookup table for ComboBoxImageDPIIndex, from the highest resolution at index 0 down to
        /// the lowest.
        /// </summary>
        private static readonly int[] ImageDPIs = { 300, 150, 75, 50, 25 };

        public static OptionsStorage Current
        {
            get
            {
                if (current == null)
                {
                    current = Storage.Load<OptionsStorage>(FilePath);
                    // Hooked once, on the first load. A change made without setting IsModified is
                    // not saved at exit.
                    AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (current.IsModified) current.Save(); };
                }
                return current;
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.Instance.UserPath, "options.xml"); }
        }

        /// <summary>
        /// Order of choice: the selected target folder, if the index is in range and the folder
        /// exists; then the source folder, unless the document is untitled or that folder is gone;
        /// then My Documents. For example, the default index of -1 skips straight to the source
        /// folder.
        /// </summary>
        public static string GetOutputDirectory(List<string> targetFolderList, int currentSelectedFolder, string sourceDirectory, bool isUntitled)
        {
            if (currentSelectedFolder >= 0 && currentSelectedFolder < targetFolderList.Count && Directory.Exists(targetFolderList[currentSelectedFolder]))
            {
                return targetFolderList[currentSelectedFolder];
            }
            if (!isUntitled && !string.IsNullOrEmpty(sourceDirectory) && Directory.Exists(sourceDirectory))
            {
                return sourceDirectory;
            }
            // The last resort, used without checking that the folder exists.
            return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        public void Save()
        {
            Storage.Save(this, FilePath);
            IsModified = false;
        }

        /// <summary>
        /// Not written to the file; a newly loaded object starts unmodified.
        /// </summary>
        [XmlIgnore]
        public bool IsModified { get; set; }

        #region General
        public string LanguageCode { get; set; } = "en";
        public string OcrLanguageID { get; set; } = "en";
        public bool PromptForOptions { get; set; }
        public bool PromptForPageRange { get; set; }
        // Off by default: no program here opens a converted file (Process.Start of a document throws under Mono).
        public bool LaunchAssociated { get; set; }
        public bool OverwriteFile { get; set; }
        public List<string> TargetFolderList { get; set; } = new List<string>();
        /// <summary>
        /// -1 means no folder is chosen, so GetOutputDirectory falls back to the source folder.
        /// </summary>
        public int CurrentSelectedFolder { get; set; } = -1;
        public List<string> MRUList { get; set; } = new List<string>();
        /// <summary>
        /// The warnings start switched on; turning one off is remembered across runs.
        /// </summary>
        public bool WarnNoTables { get; set; } = true;
        public bool WarnNoImages { get; set; } = true;
        public bool WarnNonStandardEncoding { get; set; } = true;
        public bool WarnCJKFonts { get; set; } = true;
        #endregion

        #region Reconstruction
        /// <summary>
        /// These types come from the conversion library. If a stored name cannot be read back, the
        /// serializer throws InvalidOperationException and Storage.Load returns a fresh object, so
        /// all settings revert to their defaults.
        /// </summary>
        public WordDocumentType WordDocType { get; set; } = WordDocumentType.Docx;
        public ReconstructionMode ReconstructionMode { get; set; } = ReconstructionMode.Normal;
        public bool DetectTables { get; set; } = true;
        public bool DetectLists { get; set; } = true;
        public bool Annotations { get; set; }
        public HeaderAndFooterMode HeaderAndFooterMode { get; set; }
        public double AverageCharacterSpacing { get; set; }
        public bool AutoRotate { get; set; } = true;
        public bool VectorsAsImages { get; set; }
        public bool KeepBackgroundColorText { get; set; }
        public bool KeepInvisibleText { get; set; }
        public TextRecovery TextRecovery { get; set; }
        public TextRecoveryNSE TextRecoveryNSE { get; set; }
        #endregion

        #region Excel, text and data
        public bool SingleSheet { get; set; }
        public bool ConvertContent { get; set; } = true;
        public bool AutoDelimiters { get; set; } = true;
        public char DecimalSymbol { get; set; } = '.';
        public char GroupingSymbol { get; set; } = ',';
        /// <summary>
        /// Stored as a code page number, not as an Encoding object, so it serializes as a plain
        /// integer.
        /// </summary>
        public int TextEncoding { get; set; } = 65001;
        public int TextLineLength { get; set; } = 80;
        public LineTerminator TextTerminator { get; set; }
        public int DataFormat { get; set; }
        public int DataDelimeter { get; set; }
        public LineTerminator DataTerminator { get; set; }
        public int EncodingPage { get; set; } = 65001;
        #endregion

        #region HTML and images
        public HtmlNavigation HtmlNavigation { get; set; }
        public HtmlNavigation HtmlSingleUsing { get; set; } = HtmlNavigation.Pages;
        public HtmlNavigation HtmlMultipleUsing { get; set; } = HtmlNavigation.Pages;
        public bool HtmlExactMode { get; set; }
        public HtmlImages ImageExport { get; set; }
        public ImageDocumentType ImageType { get; set; }
        public bool SetWidthLimit { get; set; }
        public int ImageWidth { get; set; } = 800;
        public bool ExtractImages { get; set; } = true;
        public ImageDocumentType ExtractFileFormatSelection { get; set; }
        /// <summary>
        /// Index into ImageDPIs, not the DPI itself; the default of 1 gives 150 DPI.
        /// </summary>
        public int ComboBoxImageDPIIndex { get; set; } = 1;
        public bool ImageOverwriteFile { get; set; }
        public List<string> ImageTargetFolderList { get; set; } = new List<string>();
        public int ImageCurrentSelectedFolder { get; set; } = -1;

        /// <summary>
        /// A derived value, so it is kept out of the file.
        /// </summary>
        [XmlIgnore]
        public int ImageDPI
        {
            // The index is clamped to 0..4, so a stored 7 gives 25 DPI and -2 gives 300.
            get { return ImageDPIs[Math.Max(0, Math.Min(ImageDPIs.Length - 1, ComboBoxImageDPIIndex))]; }
        }
        #endregion

        #region PDF/A and scanning
        public ValidationMode PdfAValidationMode { get; set; } = ValidationMode.Pdfa1b;
        public bool PdfACreateAlways { get; set; }
        public bool PdfAAddSearchableLayer { get; set; } = true;
        public bool PdfTagged { get; set; }
        public ImageCompression PdfACompression { get; set; } = ImageCompression.Preserve;
        public bool Optimize { get; set; }
        #endregion

        #region Creating PDF
        public bool CreateOverwrite { get; set; }
        public bool CreatePromptforOptions { get; set; }
        public List<string> CreateTargetFolderList { get; set; } = new List<string>();
        public int CreateCurrentSelectedFolder { get; set; } = -1;
        #endregion

        #region View and security of created PDF
        public ViewPlumbing.PageMagnification ViewMagnification { get; set; }
        public float ViewMagnificationPercent { get; set; } = 100.0f;
        public ViewPlumbing.PageLayout ViewPageLayout { get; set; }
        public ViewPlumbing.NavigationTab ViewNavigationTab { get; set; }
        public ViewPlumbing.WindowShow ViewWindowShow { get; set; }
        public bool ViewHideToolbars { get; set; }
        public bool ViewHideMenubar { get; set; }
        public bool ViewHideControls { get; set; }
        public bool ViewWindowResize { get; set; }
        public bool ViewWindowCenter { get; set; }
        public bool ViewWindowFullScreen { get; set; }
        public EncryptionAlgorithm SecurityEncryptionAlgorithm { get; set; }
        public bool SecurityUsingDocumentPassword { get; set; }
        public bool SecurityUsingPermissionsPassword { get; set; }
        /// <summary>
        /// Empty rather than null by default, so a new options object never hands out a null
        /// password.
        /// </summary>
        public string DocumentPassword { get; set; } = string.Empty;
        public string PermissionsPassword { get; set; } = string.Empty;
        public RestrictedPrinting SecurityPrintingAllowed { get; set; }
        public RestrictedChangesAllowed SecurityChangesAllowed { get; set; }
        public bool SecurityEnableCopying { get; set; } = true;
        public bool SecurityEnableReader { get; set; } = true;
        #endregion
    }
}
