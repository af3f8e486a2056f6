/*
 * A dialog that asks for an unlock code, built from three rows of the DialogForm base: a prompt,
 * the code box and a status label below them.
 */
using System.Windows.Forms;

namespace BelsaTra.App
{
    // The unlock dialog: the code the user enters is put to the licence check, which decides; a refused code leaves the program a trial.
    public class UserInput : DialogForm
    {
        private readonly Application app;
        private readonly TextBox keyTextBox = new TextBox { Name = "KeyTextBox", Width = 260 };
        private readonly Label statusLabel = new Label { Name = "StatusLabel", AutoSize = true };

        public UserInput(Application app)
            : base("UserInput", "Unlock " + app.ProductName)
        {
            this.app = app;
            AddRow(null, new Label { Text = "Enter the unlock code you received when you bought " + app.ProductName + ".", AutoSize = true });
            AddRow("Unlock code:", keyTextBox);
            AddRow(null, statusLabel);
        }

        public string Key
        {
            // Leading and trailing spaces are dropped, so a code of only spaces counts as empty.
            get { return keyTextBox.Text.Trim(); }
        }

        /// <summary>
        /// Only a passed check sets DialogResult, which is what ends a modal form; the two other
        /// cases just put a message in the status label.
        /// </summary>
        protected override void OnOk()
        {
            if (Key.Length == 0)
            {
                statusLabel.Text = "Please enter an unlock code.";
            }
            else if (app.VerifyUser())
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                statusLabel.Text = "The unlock code was not accepted. " + app.ProductName + " remains a trial version.";
            }
        }
    }
}
