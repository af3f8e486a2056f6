using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using BelsaTra.App.Options;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace BelsaTra.Tests
{
    [Collection("UI")]
    public class StartTests
    {
        // Job 1: the window shows the ribbon and the start page; closing it keeps the options.
        [Fact]
        public void StartShowsRibbonAndStartPageAndExitKeepsOptions()
        {
            bool prompt;
            using (var ui = new UI())
            {
                var ribbon = ui.Field<RibbonControlAdv>("ribbonControlAdv1");
                Assert.True(ui.Get(() => ui.Field<ToolStripTabItem>("ToolStripTabItemHome").Visible));
                Assert.True(ui.Get(() => ui.Field<Control>("startupControl").Visible));
                prompt = ui.Get(() => OptionsStorage.Current.PromptForPageRange);
                ui.Do(() => ui.Field<ToolStripCheckBox>("ToolStripCheckBoxPromptPageRange").Checked = !prompt);
                ui.Click("MenuPanelButtonExit");
            }
            string saved = Path.Combine(BelsaTra.App.Application.Instance.UserPath, "options.xml");
            using (var file = File.OpenRead(saved))
            {
                Assert.Equal(!prompt, ((OptionsStorage)new XmlSerializer(typeof(OptionsStorage)).Deserialize(file)).PromptForPageRange);
            }
        }
    }
}
