using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using BelsaTra.App;
using BelsaTra.App.Options;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace BelsaTra.Tests
{
    [Collection("UI")]
    public class AppTests
    {
        static string UserFile(string name)
        {
            return Path.Combine(BelsaTra.App.Application.Instance.UserPath, name);
        }

        // Presses a key on the main window as its key handling gets it; returns at once (it may open a dialog).
        static void Press(UI ui, Keys keys)
        {
            // ProcessCmdKey is protected, so it is reached by reflection. It runs the form's
            // shortcut handling as a real key press would, without a keyboard.
            MethodInfo method = typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic);
            // 0x100 is WM_KEYDOWN, and the key code goes in wParam. BeginInvoke is used rather
            // than Invoke: a modal dialog opened by the key would block Invoke until it closed,
            // while this test thread has to answer it.
            ui.Form.BeginInvoke(new Action(() => method.Invoke(ui.Form, new object[] { Message.Create(ui.Form.Handle, 0x100, (IntPtr)keys, IntPtr.Zero), keys })));
        }

        // Job 11: Office menu Options; a setting changed in the dialog is kept, shown on the ribbon and saved.
        [Fact]
        public void OptionsDialogKeepsAndSavesAChangedSetting()
        {
            Directory.CreateDirectory(UI.Temp);
            // Both values are read first. The prompt setting is flipped and restored at the end,
            // and the spacing must come back unchanged.
            bool prompt = OptionsStorage.Current.PromptForPageRange;
            double spacing = OptionsStorage.Current.AverageCharacterSpacing;
            using (var ui = new UI())
            {
                ui.Click("MenuPanelButtonOptions");
                OptionsForm dialog = UI.WaitFor<OptionsForm>();
                // The check box is flipped from whatever value was stored, so the test holds for
                // either starting value. Controls are changed only through Invoke, on the dialog's
                // thread.
                dialog.Invoke(new Action(() => ((CheckBox)dialog.Controls.Find("PromptForPageRange", true)[0]).Checked = !prompt));
                // a number too large for its setting is left as it was
                UI.Answer<OptionsForm>("AverageCharacterSpacing", "1e999");
                ui.Idle();
                Assert.Equal(!prompt, ui.Get(() => ui.Field<ToolStripCheckBox>("ToolStripCheckBoxPromptPageRange").Checked));
                Assert.Equal(spacing, OptionsStorage.Current.AverageCharacterSpacing);
                // Reading options.xml itself proves the setting was written to disk, not only kept
                // in memory.
                using (var file = File.OpenRead(UserFile("options.xml")))
                {
                    Assert.Equal(!prompt, ((OptionsStorage)new XmlSerializer(typeof(OptionsStorage)).Deserialize(file)).PromptForPageRange);
                }
            }
            // the next tests run with the options as they were
            OptionsStorage.Current.PromptForPageRange = prompt;
            OptionsStorage.Current.Save();
        }

        // Job 12: F1 opens About; logging switched on there writes the support information and the actions' lines; off stops it.
        [Fact]
        public void HelpOpensAboutAndLoggingWritesTheLog()
        {
            Directory.CreateDirectory(UI.Temp);
            string pdf = Samples.Pdf("logged.pdf", "Logged page");
            string log = Logging.Instance.LogPath;
            string clip = Directory.CreateDirectory(Path.Combine(UI.Temp, "clipboard-log")).FullName;
            // The old log is removed so the Contains checks below can only match lines written by
            // this run.
            File.Delete(log);
            // The variable is saved here and restored after the window closes. Copy watches the
            // folder it names for a "Rich Text Format" file.
            string clipboardDir = Environment.GetEnvironmentVariable("CLIPBOARD_STANDIN_DIR");
            Environment.SetEnvironmentVariable("CLIPBOARD_STANDIN_DIR", clip);
            using (var ui = new UI(pdf))
            {
                void Copy()
                {
                    // The previous copy's file is deleted first, so the wait cannot pass on a
                    // stale file.
                    File.Delete(Path.Combine(clip, "Rich Text Format"));
                    ui.Click("ToolStripButtonCopy");
                    UI.Assert(() => File.Exists(Path.Combine(clip, "Rich Text Format")), "the copy did not end");
                    ui.Idle();
                }
                Press(ui, Keys.F1);
                About about = UI.WaitFor<About>();
                about.Invoke(new Action(() => ((CheckBox)about.Controls.Find("EnableLoggingCheckBox", true)[0]).Checked = true));
                UI.Answer<About>();
                ui.Idle();
                ui.Click("ToolStripButtonSelectAll");
                Copy();
                Assert.Contains("Support Info:", File.ReadAllText(log));
                Assert.Contains("Entering DoCopyToClipBoard", File.ReadAllText(log));
                // Logging is switched off from the start page check box, not from About. The
                // length taken next must then stay the same across another copy.
                ui.Do(() => ((CheckBox)ui.Field<Control>("startupControl").Controls.Find("StartCheckBoxLogging", true)[0]).Checked = false);
                long length = new FileInfo(log).Length;
                Copy();
                Assert.Equal(length, new FileInfo(log).Length);
            }
            Environment.SetEnvironmentVariable("CLIPBOARD_STANDIN_DIR", clipboardDir);
        }

        // Job 13: Office menu Unlock; the licence check refuses the key, the program stays a trial with its Unlock buttons.
        [Fact]
        public void UnlockRefusesTheKeyAndTheUnlockButtonsStay()
        {
            using (var ui = new UI())
            {
                ui.Click("MainPanelButtonUnlock");
                UI.Answer<UserInput>("KeyTextBox", "ABCDE-12345-FGHIJ-67890");
                // A refused key leaves the dialog open, so it is fetched again to read its status
                // and then cancelled.
                UserInput dialog = UI.WaitFor<UserInput>();
                UI.Assert(() => ((string)dialog.Invoke(new Func<string>(() => dialog.Controls.Find("StatusLabel", true)[0].Text))).Contains("not accepted"), "the key was not refused");
                dialog.Invoke(new Action(() => ((IButtonControl)dialog.CancelButton).PerformClick()));
                ui.Idle();
                // Both Unlock entry points, the ribbon item and the start page button, must still
                // be shown.
                Assert.True(ui.Get(() => ui.Field<ToolStripItem>("MainPanelButtonUnlock").Available && ui.Field<Control>("startupControl").Controls.Find("StartButtonUnlock", true)[0].Visible));
                Assert.False(BelsaTra.App.Application.Instance.VerifyUser());
            }
        }

        // Job 14: a .sdam named on the command line runs its steps on the window's commands: Options, a setting, OK,
        // then Convert of the file named beside it and its Save dialog.
        [Fact]
        public void MacroOnTheCommandLineRunsItsSteps()
        {
            Directory.CreateDirectory(UI.Temp);
            string folder = Path.Combine(UI.Temp, "macro-output");
            string docx = Path.Combine(UI.Temp, "macro.docx");
            // The selected folder is kept so it can be restored. The macro adds its folder to
            // TargetFolderList, and that is removed again at the end.
            int selected = OptionsStorage.Current.CurrentSelectedFolder;
            string macro = Path.Combine(UI.Temp, "options.sdam");
            // One step per line: a control name is pressed, and name=value fills that field. The #
            // lines are notes.
            File.WriteAllText(macro, "# set the output folder\nMenuPanelButtonOptions\nOutputFolder=" + folder + "\nOKButton\n"
                + "# convert\nToolStripConvertButton\ntextBoxFileName=" + docx + "\nbuttonOK\n");
            using (var ui = new UI(Samples.Pdf("macro.pdf", "Made by a macro"), macro))
            {
                // The macro runs by itself once the window opens, so the test only waits for its
                // output.
                UI.Assert(() => File.Exists(docx), "the macro's Convert wrote nothing");
                ui.Idle();
            }
            using (var document = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Open(docx, false))
            {
                Assert.Contains("Made by a macro", document.MainDocumentPart.Document.Body.InnerText);
            }
            Assert.Contains(folder, File.ReadAllText(UserFile("options.xml")));
            OptionsStorage.Current.TargetFolderList.Remove(folder);
            OptionsStorage.Current.CurrentSelectedFolder = selected;
            OptionsStorage.Current.Save();
        }
    }
}
