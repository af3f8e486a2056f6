/*
 * Builds the start page in code: a column of command buttons, a list of recent-file buttons and a
 * logging check box. The host wires up the command buttons. Recent-file clicks and logging changes
 * are raised as MRUClicked and LoggingChanged. Relayout rebuilds the recent list and repositions
 * everything on each resize and whenever the control becomes visible, so the page shows current
 * files when it reappears.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BelsaTra.App;
using BelsaTra.App.Options;

namespace BelsaTra.Program
{
    /// <summary>
    /// The start page shown while no file is open: the command buttons, the recent files and the logging switch.
    /// </summary>
    public class StartupControl : UserControl
    {
        /// <summary>
        /// Carries the new state of the logging check box.
        /// </summary>
        public class LoggingChangedEventArgs : EventArgs
        {
            public LoggingChangedEventArgs(bool enabled)
            {
                Enabled = enabled;
            }

            public bool Enabled { get; private set; }
        }

        private readonly FlowLayoutPanel commandsPanel = new FlowLayoutPanel();
        private readonly FlowLayoutPanel recentPanel = new FlowLayoutPanel();
        private readonly Label recentLabel = new Label();
        private readonly CheckBox loggingCheckBox = new CheckBox();

        public StartupControl()
        {
            // Made before the buttons because the Convert button and every recent-file button
            // share this image.
            MRUImage = CreateDocumentImage();
            OpenButton = AddButton("StartButtonOpen", "Open PDF");
            CreateButton = AddButton("StartButtonCreate", "Create PDF");
            CombineButton = AddButton("StartButtonCombine", "Combine PDF");
            ScanButton = AddButton("StartButtonScan", "Scan");
            ConvertButton = AddButton("StartButtonConvert", "Convert");
            ConvertButton.Image = MRUImage;
            ConvertButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            // Falls back to the English text when the localized string is null.
            UnlockButton = AddButton("StartButtonUnlock", global.UnlockProduct ?? "Unlock");

            commandsPanel.FlowDirection = FlowDirection.TopDown;
            commandsPanel.WrapContents = false;
            commandsPanel.AutoSize = true;
            // Fixed 24 px margin; Relayout places the recent list relative to this column's right
            // edge.
            commandsPanel.Location = new Point(24, 24);
            recentLabel.Name = "StartLabelRecent";
            recentLabel.Text = global.Recent_Documents ?? "Recent Documents";
            recentLabel.AutoSize = true;
            recentLabel.Font = new Font(Font, FontStyle.Bold);
            recentPanel.FlowDirection = FlowDirection.TopDown;
            recentPanel.WrapContents = false;
            recentPanel.AutoScroll = true;
            loggingCheckBox.Name = "StartCheckBoxLogging";
            loggingCheckBox.Text = "Logging";
            loggingCheckBox.AutoSize = true;
            // Kept as a named handler so Relayout can detach and reattach it.
            loggingCheckBox.CheckedChanged += new EventHandler(loggingCheckBox_CheckedChanged);
            Controls.AddRange(new Control[] { commandsPanel, recentLabel, recentPanel, loggingCheckBox });
            Resize += delegate { Relayout(); };
            VisibleChanged += delegate { if (Visible) Relayout(); };
        }

        /// <summary>
        /// The sender is the clicked recent button, whose Tag holds the file's full path.
        /// </summary>
        public event EventHandler<EventArgs> MRUClicked;
        public event EventHandler<LoggingChangedEventArgs> LoggingChanged;

        /// <summary>
        /// Source of the recent files. While it is null, Relayout shows no recent buttons and hides
        /// their label.
        /// </summary>
        public MRUManager MRUManager { get; set; }
        public Image MRUImage { get; private set; }
        public Button OpenButton { get; private set; }
        public Button CreateButton { get; private set; }
        public Button CombineButton { get; private set; }
        public Button ScanButton { get; private set; }
        public Button ConvertButton { get; private set; }
        public Button UnlockButton { get; private set; }

        /// <summary>
        /// Reads the recent files and the logging setting again and places the parts for the current size.
        /// </summary>
        public void Relayout()
        {
            // The handler is detached while the box is synced from AppData. Otherwise this
            // programmatic change would write the setting back, call UpdateLogging and raise
            // LoggingChanged.
            loggingCheckBox.CheckedChanged -= loggingCheckBox_CheckedChanged;
            loggingCheckBox.Checked = BelsaTra.App.Application.Instance.AppData.EnableLogging;
            loggingCheckBox.CheckedChanged += loggingCheckBox_CheckedChanged;

            // The old buttons are copied out and removed before disposal. Disposing them while
            // looping over Controls would change the collection, and Clear alone does not dispose
            // them.
            Control[] oldButtons = new Control[recentPanel.Controls.Count];
            recentPanel.Controls.CopyTo(oldButtons, 0);
            recentPanel.Controls.Clear();
            foreach (Control oldButton in oldButtons)
            {
                oldButton.Dispose();
            }
            if (MRUManager != null)
            {
                int index = 1;
                // Each button shows only the file name and keeps the full path in Tag. Names run
                // StartButtonRecent1, StartButtonRecent2 and so on.
                foreach (string path in MRUManager.GetList(10, OptionsStorage.Current.MRUList, null))
                {
                    Button button = new Button();
                    button.Name = "StartButtonRecent" + index++;
                    button.Text = Path.GetFileName(path);
                    button.Tag = path;
                    button.Image = MRUImage;
                    button.ImageAlign = ContentAlignment.MiddleLeft;
                    button.TextImageRelation = TextImageRelation.ImageBeforeText;
                    button.TextAlign = ContentAlignment.MiddleLeft;
                    button.Size = new Size(300, 28);
                    button.Click += new EventHandler(recentButton_Click);
                    recentPanel.Controls.Add(button);
                }
            }
            // The heading shows only when at least one recent button exists.
            recentLabel.Visible = recentPanel.Controls.Count > 0;

            // With 200 px buttons and their default 3 px margins, the command column ends at x
            // 230, so the recent parts start at 278.
            int left = commandsPanel.Right + 48;
            recentLabel.Location = new Point(left, 24);
            recentPanel.Location = new Point(left, recentLabel.Bottom + 8);
            // Fills the rest of the control but never drops below 320 by 40. With a 500 px wide
            // control, 500 − 278 − 24 = 198 is raised to 320.
            recentPanel.Size = new Size(Math.Max(320, ClientSize.Width - left - 24), Math.Max(40, ClientSize.Height - recentPanel.Top - 48));
            // Sits 12 px above the bottom edge, but never higher than 16 px below the command
            // column, so a short window cannot make it cover the buttons.
            loggingCheckBox.Location = new Point(24, Math.Max(commandsPanel.Bottom + 16, ClientSize.Height - loggingCheckBox.Height - 12));
        }

        private Button AddButton(string name, string text)
        {
            Button button = new Button();
            button.Name = name;
            button.Text = text;
            button.Size = new Size(200, 32);
            button.TextAlign = ContentAlignment.MiddleLeft;
            commandsPanel.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Passes the clicked button on as sender so listeners can read its Tag.
        /// </summary>
        private void recentButton_Click(object sender, EventArgs e)
        {
            if (MRUClicked != null)
                MRUClicked(sender, e);
        }

        private void loggingCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Stores the choice in AppData and applies it at once through UpdateLogging before
            // telling listeners.
            BelsaTra.App.Application.Instance.AppData.EnableLogging = loggingCheckBox.Checked;
            BelsaTra.App.Application.Instance.UpdateLogging();
            if (LoggingChanged != null)
                LoggingChanged(this, new LoggingChangedEventArgs(loggingCheckBox.Checked));
        }

        /// <summary>
        /// Draws a 16 by 16 page icon: a white sheet with a blue border and four grey text lines at
        /// y 4, 7, 10 and 13.
        /// </summary>
        private static Image CreateDocumentImage()
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.FillRectangle(Brushes.White, 3, 1, 10, 14);
                graphics.DrawRectangle(Pens.SteelBlue, 3, 1, 10, 14);
                for (int y = 4; y < 14; y += 3)
                    graphics.DrawLine(Pens.Gray, 5, y, 11, y);
            }
            return bitmap;
        }
    }
}
