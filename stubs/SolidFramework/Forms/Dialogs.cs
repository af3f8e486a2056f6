// Stand-in for the SolidFramework PDF SDK: its small modal dialogs (message box, file and folder choosers, password,
// page range, progress, document properties), as plain Windows Forms.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SolidFramework.Model.Pdf.Pages;
using SolidFramework.Services;

namespace SolidFramework.Forms
{
    // A dialog laid out top to bottom, with OK/Cancel style buttons at the bottom.
    public class SimpleDialog : Form
    {
        private readonly FlowLayoutPanel body = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true, Padding = new Padding(8) };
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(8) };
        protected IWin32Window OwnerWindow;

        public SimpleDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(440, 200);
            Controls.Add(body);
            Controls.Add(buttons);
        }

        protected T Add<T>(T control, string name) where T : Control
        {
            control.Name = name;
            if (!(control is CheckBox || control is RadioButton || control is Label))
                control.Width = 400;
            else
                control.AutoSize = true;
            body.Controls.Add(control);
            return control;
        }

        protected Label AddLabel(string text)
        {
            return Add(new Label { Text = text, MaximumSize = new Size(400, 0) }, "label" + body.Controls.Count);
        }

        protected Button AddButton(string text, DialogResult result, string name)
        {
            var button = new Button { Text = text, DialogResult = result, Name = name };
            buttons.Controls.Add(button);
            if (AcceptButton == null && result != DialogResult.Cancel)
                AcceptButton = button;
            if (result == DialogResult.Cancel || result == DialogResult.No || result == DialogResult.Abort)
                CancelButton = button;
            return button;
        }

        protected void AddOkCancel()
        {
            AddButton("Cancel", DialogResult.Cancel, "buttonCancel");
            AddButton("OK", DialogResult.OK, "buttonOK");
            var ok = (Button)buttons.Controls["buttonOK"];
            ok.DialogResult = DialogResult.None;
            ok.Click += (s, e) => { if (Accept()) { DialogResult = DialogResult.OK; } };
            AcceptButton = ok;
        }

        protected virtual bool Accept()
        {
            return true;
        }

        public new DialogResult ShowDialog()
        {
            return OwnerWindow == null ? base.ShowDialog() : base.ShowDialog(OwnerWindow);
        }
    }

    public class SolidMessageBox : SimpleDialog
    {
        private CheckBox check;

        public SolidMessageBox()
        {
        }

        public SolidMessageBox(IWin32Window owner)
        {
            OwnerWindow = owner;
        }

        public string Content { get; set; }
        public MessageBoxButtons Buttons { get; set; }
        public MessageBoxIcon MessageIcon { get; set; }
        public string CheckBoxText { get; set; }
        public bool CheckBoxChecked { get; private set; }

        public DialogResult Execute()
        {
            AddLabel(Content).Name = "labelContent";
            if (!string.IsNullOrEmpty(CheckBoxText))
                check = Add(new CheckBox { Text = CheckBoxText }, "checkBox");
            var results = new Dictionary<MessageBoxButtons, DialogResult[]>
            {
                { MessageBoxButtons.OK, new[] { DialogResult.OK } },
                { MessageBoxButtons.OKCancel, new[] { DialogResult.OK, DialogResult.Cancel } },
                { MessageBoxButtons.YesNo, new[] { DialogResult.Yes, DialogResult.No } },
                { MessageBoxButtons.YesNoCancel, new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel } },
                { MessageBoxButtons.RetryCancel, new[] { DialogResult.Retry, DialogResult.Cancel } },
                { MessageBoxButtons.AbortRetryIgnore, new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore } },
            }[Buttons];
            foreach (DialogResult r in results.AsEnumerable().Reverse())
                AddButton(r.ToString(), r, "button" + r);
            if (results.Length == 1)
                CancelButton = AcceptButton;
            DialogResult result = ShowDialog();
            CheckBoxChecked = check != null && check.Checked;
            return result;
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (var box = new SolidMessageBox(owner) { Content = text, Text = caption, Buttons = buttons, MessageIcon = icon })
                return box.Execute();
        }
    }

    // The file and folder choosers: a TextBox with the path (several files: each in double quotes), and Browse...
    public abstract class PathDialog : SimpleDialog
    {
        protected readonly TextBox PathBox;
        protected readonly Label Caption;

        protected PathDialog(IWin32Window owner, string title)
        {
            OwnerWindow = owner;
            Text = title;
            Caption = AddLabel("File name:");
            PathBox = Add(new TextBox(), "textBoxFileName");
            Add(new Button { Text = "Browse...", AutoSize = true }, "buttonBrowse").Click += (s, e) => Browse();
            AddOkCancel();
            Load += (s, e) => PathBox.Text = Initial();
        }

        public string Filter { get; set; }
        public int FilterIndex { get; set; } = 1;
        public string InitialDirectory { get; set; }
        public string FileName { get; set; }

        protected virtual string Initial()
        {
            return string.IsNullOrEmpty(FileName) || string.IsNullOrEmpty(InitialDirectory) ? FileName : Path.Combine(InitialDirectory, FileName);
        }

        protected abstract void Browse();

        protected List<string> Paths()
        {
            string text = PathBox.Text.Trim();
            var quoted = Regex.Matches(text, "\"([^\"]+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            var list = quoted.Count > 0 ? quoted : new List<string> { text };
            return list.Where(p => p.Length > 0).Select(p => Path.IsPathRooted(p) || string.IsNullOrEmpty(InitialDirectory) ? p : Path.Combine(InitialDirectory, p)).ToList();
        }

        // The extensions of each filter entry, e.g. "PDF|*.pdf|All|*.*" gives [[".pdf"], [".*"]].
        protected List<string[]> Patterns()
        {
            string[] parts = (Filter ?? "").Split('|');
            var list = new List<string[]>();
            for (int i = 1; i < parts.Length; i += 2)
                list.Add(parts[i].Split(';').Select(p => p.Trim().TrimStart('*').ToLowerInvariant()).ToArray());
            return list;
        }
    }

    public class SolidOpenFileDialog : PathDialog
    {
        public SolidOpenFileDialog(IWin32Window owner) : base(owner, "Open")
        {
        }

        public bool Multiselect { get; set; }
        public string[] FileNames { get; private set; } = new string[0];

        protected override void Browse()
        {
            using (var dialog = new OpenFileDialog { Filter = Filter, Multiselect = Multiselect, InitialDirectory = InitialDirectory })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    PathBox.Text = string.Join(" ", dialog.FileNames.Select(f => "\"" + f + "\""));
        }

        protected override bool Accept()
        {
            var paths = Paths();
            if (paths.Count == 0 || paths.Any(p => !File.Exists(p)) || (!Multiselect && paths.Count > 1))
                return false;
            FileNames = paths.ToArray();
            FileName = paths[0];
            return true;
        }
    }

    public class SolidSaveFileDialog : PathDialog
    {
        public SolidSaveFileDialog(IWin32Window owner) : base(owner, "Save As")
        {
        }

        public bool AddExtension { get; set; } = true;
        public bool OverwritePrompt { get; set; } = true;
        public string DefaultExt { get; set; }

        protected override void Browse()
        {
            using (var dialog = new SaveFileDialog { Filter = Filter, FilterIndex = FilterIndex, InitialDirectory = InitialDirectory, OverwritePrompt = false })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    PathBox.Text = dialog.FileName;
        }

        protected override bool Accept()
        {
            var paths = Paths();
            if (paths.Count != 1)
                return false;
            string path = paths[0], ext = Path.GetExtension(path).ToLowerInvariant();
            var patterns = Patterns();
            int index = Math.Max(1, Math.Min(FilterIndex, patterns.Count));
            Func<string[], bool> matches = p => p.Contains(ext) || (p.Contains(".*") && ext.Length > 0);
            if (patterns.Count > 0 && !matches(patterns[index - 1]))
            {
                int found = patterns.FindIndex(p => matches(p));
                if (found >= 0)
                    index = found + 1;
                else if (AddExtension && patterns[index - 1][0].StartsWith(".") && patterns[index - 1][0] != ".*")
                    path += patterns[index - 1][0];
            }
            else if (ext.Length == 0 && AddExtension && !string.IsNullOrEmpty(DefaultExt))
                path += "." + DefaultExt.TrimStart('.');
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
            {
                SolidMessageBox.Show(this, "The folder " + folder + " does not exist.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (OverwritePrompt && File.Exists(path) &&
                SolidMessageBox.Show(this, path + " already exists. Replace it?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return false;
            FilterIndex = index;
            FileName = path;
            return true;
        }
    }

    public class SolidFolderBrowserDialog : PathDialog
    {
        public SolidFolderBrowserDialog(IWin32Window owner) : base(owner, "Browse For Folder")
        {
            Caption.Text = "Folder:";
            Load += (s, e) => Caption.Text = Description ?? "Folder:";
        }

        public string Description { get; set; }
        public bool ShowNewFolderButton { get; set; }
        public string SelectedPath { get; set; }

        protected override string Initial()
        {
            return SelectedPath;
        }

        protected override void Browse()
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = SelectedPath ?? "" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    PathBox.Text = dialog.SelectedPath;
        }

        protected override bool Accept()
        {
            string path = PathBox.Text.Trim().Trim('"');
            if (path.Length == 0)
                return false;
            Directory.CreateDirectory(path);
            SelectedPath = path;
            return true;
        }
    }

    public class PasswordForm : SimpleDialog
    {
        private readonly Label prompt;
        private readonly TextBox password;

        public PasswordForm(string fileName)
        {
            Text = "Password";
            AddLabel(Path.GetFileName(fileName) + " is protected.");
            prompt = AddLabel("Password:");
            password = Add(new TextBox { UseSystemPasswordChar = true }, "textBoxPassword");
            AddOkCancel();
        }

        public string Prompt { get { return prompt.Text; } set { prompt.Text = value; } }

        public string Password { get { return password.Text; } }
    }

    public class PageRangeForm : SimpleDialog
    {
        private readonly RadioButton all, range, area;
        private readonly TextBox pages;

        public PageRangeForm()
        {
            Text = "Page Range";
            all = Add(new RadioButton { Text = "All pages", Checked = true }, "radioButtonAll");
            range = Add(new RadioButton { Text = "Pages:" }, "radioButtonRange");
            pages = Add(new TextBox(), "textBoxPageRange");
            pages.TextChanged += (s, e) => range.Checked = true;
            area = Add(new RadioButton { Text = "Selected area", Enabled = false }, "radioButtonSelectedArea");
            AddOkCancel();
            Load += (s, e) => area.Enabled = Model != null && Model.PageSelections.Count > 0;
        }

        public PagesModel Model { get; set; }
        public PageRange PageRange { get; private set; }
        public bool UseSelectedArea { get { return area.Checked; } }

        // The selected area gives the pages it is on (a converter takes just the area of those); a range refused is one
        // that names no page of the document.
        protected override bool Accept()
        {
            int count = Math.Max(1, Model == null ? 1 : Model.PageCount);
            PageRange = null;
            if (area.Checked)
            {
                PageRange = PageRange.Parse(string.Join(",", Model.PageSelections.Select(s => s.Page.CurrentIndex + 1)));
                return true;
            }
            try
            {
                PageRange = PageRange.Parse(range.Checked ? pages.Text : "1-" + count);
                if (PageRange.ToArray(count).Length > 0)
                    return true;
            }
            catch (FormatException)
            {
            }
            SolidMessageBox.Show(this, "Type the pages to use, such as 1-3,5; the document has " + count + " pages.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
    }

    public class ProgressForm : SimpleDialog
    {
        private readonly ProgressBar bar;
        private readonly Timer timer = new Timer { Interval = 100 };
        private JobProcessor processor;
        private bool finished;
        private readonly System.Threading.Thread thread = System.Threading.Thread.CurrentThread;

        public ProgressForm()
        {
            Text = "Working...";
            ClientSize = new Size(440, 110);
            ControlBox = false;
            bar = Add(new ProgressBar { Maximum = 100 }, "progressBar");
            AddButton("Cancel", DialogResult.Cancel, "buttonCancel").Click += (s, e) => { Cancelled = true; processor?.Cancel(); };
            timer.Tick += (s, e) =>
            {
                if (processor != null)
                {
                    bar.Value = Math.Max(0, Math.Min(100, processor.Progress));
                    if (processor.Idle)
                        Finished();
                }
            };
            Shown += (s, e) => { if (finished) Close(); else timer.Start(); };
            FormClosed += (s, e) => timer.Stop();
        }

        public Control DockControl { get; set; }
        public bool Cancelled { get; private set; }

        public void SetProgressByMultipleJobs(JobProcessor jobProcessor)
        {
            processor = jobProcessor;
        }

        public void SetProgressBySingleJob(JobProcessor jobProcessor)
        {
            processor = jobProcessor;
        }

        public void SetCylonMode()
        {
            bar.Style = ProgressBarStyle.Marquee;
        }

        public void SetMaximum(int maximum)
        {
            Ui(() => bar.Maximum = Math.Max(1, maximum));
        }

        public void SetPosition(int position)
        {
            Ui(() => bar.Value = Math.Max(0, Math.Min(bar.Maximum, position)));
        }

        public void SetProgress(int percent)
        {
            Ui(() => { bar.Maximum = 100; bar.Value = Math.Max(0, Math.Min(100, percent)); });
        }

        public void DoProgress(ProgressEventArgs e)
        {
            Ui(() => { bar.Maximum = Math.Max(1, e.MaxProgress); bar.Value = Math.Max(0, Math.Min(bar.Maximum, e.Progress)); });
        }

        // Ends the dialog; may be called from any thread, also before the dialog shows.
        public void Finished()
        {
            lock (timer)
                finished = true;
            Ui(() => { if (Visible) { DialogResult = DialogResult.OK; Close(); } });
        }

        // Runs on the dialog's own thread; from another thread only once the window exists (Shown sees a finish before that).
        private void Ui(Action action)
        {
            if (System.Threading.Thread.CurrentThread == thread)
                action();
            else if (IsHandleCreated)
                BeginInvoke(action);
        }
    }

    public enum DocumentPropertiesTab
    {
        Description,
        PDFDocument,
    }

    // Title, author, subject, keywords, pages, version and security of a document.
    internal class DocumentPropertiesForm : SimpleDialog
    {
        public DocumentPropertiesForm(PagesModel model, string path)
        {
            Text = "Document Properties";
            ClientSize = new Size(440, 420);
            var info = model.ReadOnlyInfo;
            string security = info.EncryptionAlgorithm == SolidFramework.Pdf.EncryptionAlgorithm.None ? "No Security" : "Password Security (" + info.EncryptionAlgorithm + ")";
            var fields = new[]
            {
                Tuple.Create("File", path), Tuple.Create("Title", model.Title), Tuple.Create("Author", model.Author),
                Tuple.Create("Subject", model.Subject), Tuple.Create("Keywords", model.Keywords),
                Tuple.Create("Pages", model.PageCount.ToString()), Tuple.Create("Version", "PDF " + model.Version),
                Tuple.Create("Security", security),
            };
            foreach (var field in fields)
            {
                AddLabel(field.Item1 + ":");
                Add(new TextBox { Text = field.Item2 ?? "", ReadOnly = true }, "textBox" + field.Item1);
            }
            AddButton("OK", DialogResult.OK, "buttonOK");
            CancelButton = AcceptButton;
        }
    }
}
