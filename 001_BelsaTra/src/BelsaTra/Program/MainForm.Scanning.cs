/*
 * Starts document scans from the ribbon's scan buttons and the options menu item, and keeps the
 * last used scanner name in the current user's registry. Click handlers only queue work with
 * BeginInvoke, so DoScanningWork runs later on the form's message loop. DoScanningWork saves the
 * selected scanner's name, disables the form's commands and then calls scanners.Start. The
 * registry helpers swallow every exception, so registry trouble never stops a scan. The enums and
 * delegates declare the Win32 flag values and the callback shapes used with the form.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

// SolidFramework libraries
using SolidFramework;
using SolidFramework.Imaging;
using SolidFramework.Model.Pdf.Pages;
using SolidFramework.Services;

namespace BelsaTra.Program
{
    public partial class MainForm : RibbonForm
    {
        #region Delegate definitions
        /// <summary>
        /// MethodNoArguments is the shape the scan handlers below pass to BeginInvoke; the others
        /// describe further handler signatures of the form.
        /// </summary>
        public delegate void MethodDoProgress(ProgressEventArgs e);

        public delegate void MethodNoArguments();

        public delegate void ShowErrorMessageCallback(string desc);

        public delegate void MethodSaveFile();

        public delegate void MethodCloseFile();

        public delegate void MethodSaveFileAs();

        public delegate void MethodDoOpenClick();

        public delegate void MethodDoCloseAll();

        public delegate void MethodDoWarnings(WarningEventArgs e);

        public delegate void MethodDoPdfAWarnings(WarningEventArgs e);

        public delegate void MethodJobCompletedEvent(object sender, JobCompletedEventArgs e);

        public delegate void MethodSender(object sender);

        public delegate void MethodpdfViewer1_PagesChanged(object sender, PagesChangedEventArgs e);

        public delegate void MethodpdfViewer1_Changed(object sender, ModelChangedEventArgs e);

        public delegate void MethodThumbnails_SelectedIndexChanged(object sender, EventArgs e);

        public delegate bool MethodCloseThumbnailsModel();

        public delegate void MethodDoShowOptions();
        #endregion

        #region enums and structs
        /// <summary>
        /// Win32 global-memory allocation flags. GHND combines 0x0002 and 0x0040 into 0x0042, and
        /// GPTR is 0x0040 because GMEM_FIXED is zero. GMEM_LOWER and GMEM_NOT_BANKED share 0x1000,
        /// and GMEM_DDESHARE and GMEM_SHARE share 0x2000.
        /// </summary>
        [Flags]
        private enum GlobalMemoryFlags : uint
        {
            GMEM_FIXED = 0x0000,
            GMEM_MOVEABLE = 0x0002,
            GMEM_ZEROINIT = 0x0040,
            GMEM_MODIFY = 0x0080,
            GMEM_VALID_FLAGS = 0x7F72,
            GMEM_INVALID_HANDLE = 0x8000,
            GHND = (GMEM_MOVEABLE | GMEM_ZEROINIT),
            GPTR = (GMEM_FIXED | GMEM_ZEROINIT),
            GMEM_DDESHARE = 0x2000,
            GMEM_DISCARDABLE = 0x0100,
            GMEM_LOWER = 0x1000,
            GMEM_NOCOMPACT = 0x0010,
            GMEM_NODISCARD = 0x0020,
            GMEM_NOT_BANKED = 0x1000,
            GMEM_NOTIFY = 0x4000,
            GMEM_SHARE = 0x2000,
        }

        /// <summary>
        /// Raster-operation codes in the form GDI BitBlt takes as its last argument.
        /// </summary>
        private enum TernaryRasterOperations : uint
        {
            /// <summary>dest = source</summary>
            SRCCOPY = 0x00CC0020,
            /// <summary>dest = source OR dest</summary>
            SRCPAINT = 0x00EE0086,
            /// <summary>dest = source AND dest</summary>
            SRCAND = 0x008800C6,
            /// <summary>dest = source XOR dest</summary>
            SRCINVERT = 0x00660046,
            /// <summary>dest = source AND (NOT dest)</summary>
            SRCERASE = 0x00440328,
            /// <summary>dest = (NOT source)</summary>
            NOTSRCCOPY = 0x00330008,
            /// <summary>dest = (NOT src) AND (NOT dest)</summary>
            NOTSRCERASE = 0x001100A6,
            /// <summary>dest = (source AND pattern)</summary>
            MERGECOPY = 0x00C000CA,
            /// <summary>dest = (NOT source) OR dest</summary>
            MERGEPAINT = 0x00BB0226,
            /// <summary>dest = pattern</summary>
            PATCOPY = 0x00F00021,
            /// <summary>dest = DPSnoo</summary>
            PATPAINT = 0x00FB0A09,
            /// <summary>dest = pattern XOR dest</summary>
            PATINVERT = 0x005A0049,
            /// <summary>dest = (NOT dest)</summary>
            DSTINVERT = 0x00550009,
            /// <summary>dest = BLACK</summary>
            BLACKNESS = 0x00000042,
            /// <summary>dest = WHITE</summary>
            WHITENESS = 0x00FF0062,
            /// <summary>
            /// Capture window as seen on screen.  This includes layered windows
            /// such as WPF windows with AllowsTransparency="true"
            /// </summary>
            CAPTUREBLT = 0x40000000
        }
        #endregion

        #region Private variable definitions for MainForm
        /// <summary>
        /// Every scan path reads this, so it has to be assigned before any scan button or menu item
        /// can fire.
        /// </summary>
        private Scanners scanners;
        /// <summary>
        /// The full path starts with the hive name because that is the form Registry.SetValue and
        /// Registry.GetValue take; the scanner name is stored as a string value under it.
        /// </summary>
        private const string ScannerRootKey = @"HKEY_CURRENT_USER\Software\BelsaTra\Scanners";
        private const string CurrentScannerValueName = "CurrentScanner";
        #endregion
        
        #region Private methods
        /// <summary>
        /// Shows the scanner options dialog with the application title. Cancel ends here, and any
        /// other result goes straight into a scan, leaving the currently open file as it is.
        /// </summary>
        private void DoscanWithOptionsToolStripMenuItem()
        {
            // Q. What happens to the current open file?
            // A. Go ahead and just start
            if (scanners.ShowOptions(global::BelsaTra.Program.Properties.Resources.AppTitle) == DialogResult.Cancel)
            {
                return;
            }

            DoScanningWork();
        }

        /// <summary>
        /// Queues DoToolStripSplitButtonScan, which queues DoScanningWork again, so the scan starts
        /// two message-loop passes after the click handler returns.
        /// </summary>
        private void ToolStripSplitButtonScan_ButtonClick(object sender, EventArgs e)
        {
            BeginInvoke(new MainForm.MethodNoArguments(DoToolStripSplitButtonScan));
        }

        private void DoToolStripSplitButtonScan()
        {
            BeginInvoke(new MethodNoArguments(DoScanningWork));
        }


        /// <summary>
        /// Same effect as the split button, but the scan is queued directly, one posting instead of
        /// two.
        /// </summary>
        private void toolStripSplitButtonStartScan_ButtonClick(object sender, EventArgs e)
        {
            BeginInvoke(new MainForm.MethodNoArguments(DoScanningWork));
        }

        /// <summary>
        /// The chosen scanner name is saved first, and commands are disabled before Start so they
        /// are already off when scanning begins. Nothing here turns them back on.
        /// </summary>
        private void DoScanningWork()
        {
            // Update the key value for the selected scanner
            UpdateSelectedScannerRegistry(scanners.SelectedScanner.Name);

            DisableCommands();
            scanners.Start();
        }

        /// <summary>
        /// Any exception from the write is discarded, so a failed write keeps the old stored value
        /// and the scan still goes ahead.
        /// </summary>
        private void UpdateSelectedScannerRegistry(string name)
        {
            try
            {
                Registry.SetValue(ScannerRootKey, CurrentScannerValueName, name, RegistryValueKind.String);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The result is empty when the value is missing, because of the default passed in, or when
        /// reading or the string cast throws (for example, for a non-string value). If the key
        /// itself does not exist, GetValue returns null and the cast passes it through, so callers
        /// can receive null.
        /// </summary>
        private string GetCurrentScannerRegistry()
        {
            string result = string.Empty;
            try
            {
                result = (string)Registry.GetValue(ScannerRootKey, CurrentScannerValueName, string.Empty);
            }
            catch
            {
            }
            return result;
        }

        private delegate void SetScanCallback(string filename);

        private delegate void ScanEndedCallback(bool enabled, ScanEventArgs arg);
        #endregion
    }
}
