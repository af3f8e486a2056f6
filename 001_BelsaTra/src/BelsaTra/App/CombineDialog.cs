/*
 * Collects an ordered list of files to combine. The user types or pastes paths into a multi-line
 * box, or appends them with a file picker restricted by Filter. FileNames parses the box every
 * time it is read, so the text itself is the only store of the list. No click handler is attached
 * to OptionsButton here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BelsaTra.App
{
    // The files to combine into one PDF, in order.
    public class CombineDialog : DialogForm
    {
        private readonly TextBox fileNamesTextBox = new TextBox { Name = "FileNamesTextBox", Multiline = true, ScrollBars = ScrollBars.Vertical, Width = 420, Height = 160 };

        public CombineDialog()
            : base("CombineDialog", "Combine Files")
        {
            var addButton = new Button { Name = "AddButton", Text = "Add...", AutoSize = true };
            addButton.Click += (s, e) => AddFiles();
            OptionsButton = new Button { Name = "OptionsButton", Text = "Options...", AutoSize = true };
            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.Add(addButton);
            buttons.Controls.Add(OptionsButton);
            AddRow(null, new Label { Text = "Files to combine, in order:", AutoSize = true });
            AddRow(null, fileNamesTextBox);
            AddRow(null, buttons);
        }

        /// <summary>
        /// Used only when the Add... picker opens, so it must be set before the user clicks Add.
        /// </summary>
        public string Filter { get; set; }

        public Button OptionsButton { get; private set; }

        public IList<string> FileNames
        {
            // A line containing any quote yields only its quoted parts, and text outside the
            // quotes is dropped. For example, "a.pdf" "b.pdf" gives two entries, a bare  c.pdf
            // line gives one trimmed entry, and a line with a single unmatched quote gives
            // nothing. Blank lines disappear.
            get
            {
                // one path per line, or several "quoted paths" on a line
                return fileNamesTextBox.Lines
                    .SelectMany(l => l.Contains("\"") ? Regex.Matches(l, "\"([^\"]+)\"").Cast<Match>().Select(m => m.Groups[1].Value) : new[] { l.Trim() })
                    .Where(l => l.Length > 0).ToList();
            }
        }

        private void AddFiles()
        {
            using (var dialog = new OpenFileDialog { Multiselect = true, Filter = Filter })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Reading FileNames first normalises the text already there: quoted lines are
                    // split and blanks removed. The picked files are then appended at the end.
                    fileNamesTextBox.Lines = FileNames.Concat(dialog.FileNames).ToArray();
                }
            }
        }
    }
}
