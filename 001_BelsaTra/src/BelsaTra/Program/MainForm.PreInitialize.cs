/*
 * Sets up the main form's early state and exposes its viewer and thumbnail controls. PreInitialize
 * pushes a UI update, creates the capabilities object, checks the license, creates the MRU
 * manager, and gives each surrogate launcher button a name and a Click handler. ShowErrorMessage
 * can be called from any thread.
 */
using System;
using Syncfusion.Windows.Forms.Tools;
using BelsaTra.App;
using SolidFramework.Forms;

namespace BelsaTra.Program
{
    public partial class MainForm : RibbonForm
    {
        public PdfViewer PdfViewer { get { return pdfViewer1; } }
        public Thumbnails ThumbnailsView { get { return thumbnailsView; } }

        public bool ThumbnailsOnly { get; set; }
        public int ThumbnailSize { get; set; }

        private void PreInitialize()
        {
            PushUIUpdate();

            capabilities = new Capabilities();
            // The property is read only for what its getter does; the value itself is discarded.
            _ = capabilities.SolidApplication;

            SolidFramework.License.Allows( SolidFramework.Plumbing.LicensePermissions.BasicEdition );

            mruManager = new MRUManager();
            // Each surrogate button needs both a Name and its own handler, so a new launcher must
            // follow the same two-line pattern.
            this.surrogateHelpButton.Name = "ButtonHelp";
            this.surrogateHelpButton.Click += new System.EventHandler( this.surrogateHelpButton_Click );
            this.surrogateConvertOptionsLauncherButton.Name = "ButtonConvertOptionsLauncher";
            this.surrogateConvertOptionsLauncherButton.Click += new System.EventHandler( this.surrogateConvertOptionsLauncherButton_Click );
            this.surrogateConvertToWordOptionsLauncherButton.Name = "ButtonConvertToWordOptionsLauncher";
            this.surrogateConvertToWordOptionsLauncherButton.Click += new System.EventHandler( this.surrogateConvertToWordOptionsLauncherButton_Click );
            this.surrogateScanToPDFOptionsLauncherButton.Name = "ButtonScanToPDFOptionsLauncher";
            this.surrogateScanToPDFOptionsLauncherButton.Click += new System.EventHandler( this.surrogateScanToPDFOptionsLauncherButton_Click );
            this.surrogateScanToWordOptionsLauncherButton.Name = "ButtonScanToWordOptionsLauncher";
            this.surrogateScanToWordOptionsLauncherButton.Click += new System.EventHandler( this.surrogateScanToWordOptionsLauncherButton_Click );
        }

        public void ShowErrorMessage( string desc )
        {
            // Off the UI thread, Invoke reruns this method synchronously on the form's thread,
            // which then takes the else branch to show the error box.
            if( InvokeRequired )
                Invoke( new ShowErrorMessageCallback( ShowErrorMessage ), new object[] { desc } );
			else System.Windows.Forms.MessageBox.Show( this, desc, app.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
        }
    }
}
