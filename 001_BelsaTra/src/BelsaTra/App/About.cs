/*
 * Builds the About dialog on DialogForm's two-column layout, filling every row in the constructor.
 * Product name, version and licence state come from the Application passed in, and the log path
 * comes from Logging. The logging check box starts from the stored AppData switch. Its state is
 * copied back only through OnOk, so closing the window with its close box leaves the setting as it
 * was.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using BelsaTra.App.Options;

namespace BelsaTra.App
{
    // Help/About: product, version, registration state, the product's web links and the logging switch.
    public class About : DialogForm
    {
        private readonly Application app;
        private readonly CheckBox loggingCheckBox = new CheckBox { Name = "EnableLoggingCheckBox", Text = "Enable logging", AutoSize = true };

        public About(Application app, Capabilities capabilities, string website, string productLink, string documentationLink)
            : base("About", "About " + app.ProductName)
        {
            this.app = app;
            // Only OK is shown. Making OK the CancelButton too means Esc clicks it, so Esc also
            // runs OnOk and keeps the check box state.
            CancelDialogButton.Visible = false;
            CancelButton = OkButton;
            AddRow(null, new Label { Name = "ProductLabel", Text = app.ProductName, AutoSize = true, Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold) });
            AddRow("Version:", new Label { Name = "VersionLabel", Text = app.CompleteVersion, AutoSize = true });
            // The licence library is asked once, while the dialog is built; the label does not
            // change while the dialog stays open.
            AddRow("Licence:", new Label { Name = "LicenceLabel", Text = app.VerifyUser() ? "Registered" : "Trial version", AutoSize = true });
            AddRow("Website:", Link("WebsiteLink", website));
            AddRow("Product:", Link("ProductLink", productLink));
            AddRow("Help:", Link("DocumentationLink", documentationLink));
            loggingCheckBox.Checked = app.AppData.EnableLogging;
            AddRow(null, loggingCheckBox);
            AddRow("Log file:", new Label { Name = "LogFileLabel", Text = Logging.Instance.LogPath, AutoSize = true });
        }

        private static LinkLabel Link(string name, string url)
        {
            var link = new LinkLabel { Name = name, Text = url, AutoSize = true };
            link.LinkClicked += (s, e) =>
            {
                try
                {
                    Process.Start(url.Contains("://") ? url : "http://" + url);
                }
                catch (Exception)
                {
                    // no browser to show the page
                }
            };
            return link;
        }

        protected override void OnOk()
        {
            // This only sets the in-memory switch; writing it to disk happens in
            // AppDataStorage.Save, which Application.UpdateLogging calls.
            app.AppData.EnableLogging = loggingCheckBox.Checked;
            DialogResult = DialogResult.OK;
        }
    }
}
