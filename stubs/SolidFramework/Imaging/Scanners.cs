// Stand-in for the SolidFramework scanner support (a device): each sub-folder of $SCANNER_STANDIN_DIR is one scanner;
// scanning delivers copies of that folder's image files, in name order, as scanned pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace SolidFramework.Imaging
{
    public enum ScanAction
    {
        Image,
        FinishScan,
    }

    public enum ScanEventResult
    {
        Done,
        Cancelled,
        UserCancelled,
        Error,
        Fail,
        NoImage,
        BadSave,
        NextFailed,
        Offline,
    }

    public class ScanEventArgs : EventArgs
    {
        public ScanEventArgs(ScanAction action, string image, ScanEventResult result)
        {
            Action = action;
            Image = image;
            Result = result;
        }

        public ScanAction Action { get; private set; }

        // The scanned page's image file (the receiver may delete it).
        public string Image { get; private set; }

        public ScanEventResult Result { get; private set; }
    }

    public class Scanner
    {
        internal Scanner(string folder)
        {
            Folder = folder;
            Name = Path.GetFileName(folder);
        }

        internal string Folder { get; private set; }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class Scanners : IEnumerable<Scanner>, IDisposable
    {
        private static readonly string[] imageTypes = { ".tif", ".tiff", ".jpg", ".jpeg", ".png", ".bmp", ".gif" };
        private readonly List<Scanner> scanners = new List<Scanner>();
        private bool logging;

        public Scanners()
        {
            string root = Environment.GetEnvironmentVariable("SCANNER_STANDIN_DIR");
            if (!string.IsNullOrEmpty(root) && Directory.Exists(root))
                foreach (string folder in Directory.GetDirectories(root).OrderBy(f => f, StringComparer.Ordinal))
                    scanners.Add(new Scanner(folder));
            SelectedScanner = scanners.FirstOrDefault();
        }

        public event EventHandler<ScanEventArgs> ScanNotification;

        public int Count
        {
            get { return scanners.Count; }
        }

        public Scanner SelectedScanner { get; set; }

        public void EnableLogging(bool enable)
        {
            logging = enable;
        }

        // The device options: here the choice of scanner.
        public DialogResult ShowOptions(string title)
        {
            using (var form = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new System.Drawing.Size(320, 100), ShowInTaskbar = false })
            {
                var label = new Label { Text = "Scanner:", Location = new System.Drawing.Point(12, 15), AutoSize = true };
                var combo = new ComboBox { Name = "comboBoxScanner", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(80, 12), Width = 228 };
                combo.Items.AddRange(scanners.ToArray());
                combo.SelectedItem = SelectedScanner;
                var ok = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(152, 60) };
                var cancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(233, 60) };
                form.Controls.AddRange(new Control[] { label, combo, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                DialogResult result = form.ShowDialog(Form.ActiveForm);
                if (result == DialogResult.OK && combo.SelectedItem != null)
                    SelectedScanner = (Scanner)combo.SelectedItem;
                return result;
            }
        }

        // Scans on a worker thread: one Image notification per page, then FinishScan.
        public void Start()
        {
            Scanner scanner = SelectedScanner;
            var thread = new Thread(() => Scan(scanner)) { IsBackground = true, Name = "Scanner stand-in" };
            thread.Start();
        }

        private void Scan(Scanner scanner)
        {
            ScanEventResult result = ScanEventResult.Done;
            if (scanner == null || !Directory.Exists(scanner.Folder))
            {
                result = ScanEventResult.Offline;
            }
            else
            {
                var files = Directory.GetFiles(scanner.Folder)
                    .Where(f => imageTypes.Contains(Path.GetExtension(f).ToLowerInvariant()))
                    .OrderBy(f => f, StringComparer.Ordinal).ToList();
                if (files.Count == 0)
                    result = ScanEventResult.NoImage;
                foreach (string file in files)
                {
                    string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N").Substring(0, 8) + "_" + Path.GetFileName(file));
                    try
                    {
                        File.Copy(file, copy);
                    }
                    catch (IOException)
                    {
                        result = ScanEventResult.BadSave;
                        break;
                    }
                    if (logging)
                        Console.Error.WriteLine("Scanner stand-in: " + scanner.Name + ": " + file);
                    ScanNotification?.Invoke(this, new ScanEventArgs(ScanAction.Image, copy, ScanEventResult.Done));
                }
            }
            ScanNotification?.Invoke(this, new ScanEventArgs(ScanAction.FinishScan, null, result));
        }

        public IEnumerator<Scanner> GetEnumerator()
        {
            return scanners.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }
    }
}
