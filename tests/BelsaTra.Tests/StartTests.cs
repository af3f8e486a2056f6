/*
 * Starts the program with two sample PDFs and checks its start-up window. It flips the page-range
 * prompt option, closes all files, and checks that the start page lists them as recent. It then
 * relays out the start page and requires its old recent button to be disposed. Finally it exits
 * through the Office menu and reads options.xml back to confirm the flipped option was saved.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using BelsaTra.App.Options;
using BelsaTra.Program;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace BelsaTra.Tests
{
    [Collection("UI")]
    public class StartTests
    {
        // Job 1: the window shows the ribbon and the start page, whose recent files are those just closed;
        // leaving from the Office menu keeps the options and leaves nothing of the window behind.
        [Fact]
        public void StartShowsRibbonAndStartPageAndExitKeepsOptions()
        {
            bool prompt;
            Directory.CreateDirectory(UI.Temp);
            string[] pdfs = { Samples.Pdf("start1.pdf", "Start one"), Samples.Pdf("start2.pdf", "Start two") };
            RibbonControlAdv ribbon;
            using (var ui = new UI(pdfs))
            {
                ribbon = ui.Field<RibbonControlAdv>("ribbonControlAdv1");
                Assert.True(ui.Get(() => ui.Field<ToolStripTabItem>("ToolStripTabItemHome").Visible));
                prompt = ui.Get(() => OptionsStorage.Current.PromptForPageRange);
                // The check at the end expects options.xml to hold !prompt, so ticking the box
                // must reach OptionsStorage.Current.
                ui.Do(() => ui.Field<ToolStripCheckBox>("ToolStripCheckBoxPromptPageRange").Checked = !prompt);
                UI.Assert(() => ui.Get(() => ui.Field<SolidFramework.Forms.PdfViewer>("pdfViewer1").FileList.Items.Count) == 2, "the files did not open");
                ui.Click("MenuPanelButtonCloseAll");
                ui.Idle();
                Assert.True(ui.Get(() => ui.Field<Control>("startupControl").Visible));
                // Each recent button's Tag holds a file's path; Single throws unless exactly one
                // control has that name.
                var recent = ui.Get(() => new[] { 1, 2 }.Select(n => ui.Field<Control>("startupControl").Controls.Find("StartButtonRecent" + n, true).Single().Tag).ToArray());
                // Both lists are sorted, so the order of the recent buttons does not matter.
                Assert.Equal(pdfs.OrderBy(p => p), recent.Cast<string>().OrderBy(p => p));
                // laid out again (as each resize does), the start page lets go of the buttons it replaces
                Control replaced = ui.Get(() => ui.Field<Control>("startupControl").Controls.Find("StartButtonRecent1", true).Single());
                ui.Do(() => ((StartupControl)ui.Field<Control>("startupControl")).Relayout());
                Assert.True(replaced.IsDisposed);
                ui.Do(() => ribbon.OfficeMenu.Show(ui.Form, Point.Empty));
                ui.Click("MenuPanelButtonExit");
            }
            // Disposing the UI waits for the program's thread to end, so by now the menu must
            // already be disposed.
            Assert.True(ribbon.OfficeMenu.IsDisposed);
            // UserPath lies under the XDG_CONFIG_HOME that UI's static constructor points into the
            // tests' temp folder.
            string saved = Path.Combine(BelsaTra.App.Application.Instance.UserPath, "options.xml");
            using (var file = File.OpenRead(saved))
            {
                Assert.Equal(!prompt, ((OptionsStorage)new XmlSerializer(typeof(OptionsStorage)).Deserialize(file)).PromptForPageRange);
            }
        }
    }
}
