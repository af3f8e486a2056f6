/*
 * Sets up a fixed, auto-sizing form with a two-column table body and a right-to-left button strip
 * docked at the bottom. Subclasses fill the body through AddRow, in call order. They override OnOk
 * to read or store their controls before closing.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BelsaTra.App
{
    // Common frame of the program's small dialogs: a named, fixed modal form with OK and Cancel at the bottom.
    public class DialogForm : Form
    {
        /// <summary>
        /// Labels go in the left column and controls in the right; cells fill left to right, two
        /// per row, in the order controls are added.
        /// </summary>
        protected readonly TableLayoutPanel Body = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
        protected readonly Button OkButton = new Button { Name = "OKButton", Text = "OK" };
        /// <summary>
        /// Its DialogResult of Cancel closes the modal form with no code. OK has no DialogResult,
        /// so OnOk decides whether the form closes.
        /// </summary>
        protected readonly Button CancelDialogButton = new Button { Name = "CancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel };

        public DialogForm(string name, string title)
        {
            Name = name;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            MinimumSize = new Size(360, 0);
            // OK runs OnOk instead of carrying a fixed result, so an override can store values
            // first. The form closes only once DialogResult is set.
            OkButton.Click += (s, e) => OnOk();
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            // In a right-to-left flow the first control added sits at the right edge, so Cancel
            // ends up to the right of OK.
            buttons.Controls.Add(CancelDialogButton);
            buttons.Controls.Add(OkButton);
            Controls.Add(Body);
            Controls.Add(buttons);
            AcceptButton = OkButton;
            CancelButton = CancelDialogButton;
        }

        /// <summary>
        /// A null label makes the control span both columns. Otherwise a label cell and the control
        /// cell together fill one row, which keeps later rows aligned.
        /// </summary>
        protected void AddRow(string label, Control control)
        {
            if (label == null)
            {
                Body.Controls.Add(control);
                Body.SetColumnSpan(control, 2);
                return;
            }
            Body.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            Body.Controls.Add(control);
        }

        protected virtual void OnOk()
        {
            DialogResult = DialogResult.OK;
        }
    }
}
