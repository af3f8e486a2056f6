/*
 * Asks where another file's pages should go. The page list is filled from the model's page count
 * and defaults to the last page with After selected. GetLocationIndex turns the choice into a
 * zero-based insert position. The dialog itself changes no document.
 */
using System.IO;
using System.Windows.Forms;
using SolidFramework.Model.Pdf.Pages;

namespace BelsaTra.App
{
    // Where to insert another file's pages: before or after a chosen page of the open document.
    public class InsertPagesDialog : DialogForm
    {
        private readonly Label fileLabel = new Label { Name = "FileLabel", AutoSize = true };
        private readonly RadioButton beforeRadioButton = new RadioButton { Name = "BeforeRadioButton", Text = "Before page", AutoSize = true };
        private readonly RadioButton afterRadioButton = new RadioButton { Name = "AfterRadioButton", Text = "After page", AutoSize = true, Checked = true };
        private readonly ComboBox pageComboBox = new ComboBox { Name = "PageComboBox", DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 };

        public InsertPagesDialog(Form owner, PagesModel model)
            : base("InsertPagesDialog", "Insert Pages")
        {
            Owner = owner;
            // Pages are listed one-based, from 1 to PageCount; with zero pages the list stays
            // empty.
            for (int page = 1; page <= model.PageCount; page++)
            {
                pageComboBox.Items.Add(page);
            }
            // Selects the last page. With no pages this is -1, meaning nothing is selected, and
            // GetLocationIndex then returns 0.
            pageComboBox.SelectedIndex = pageComboBox.Items.Count - 1;
            var position = new FlowLayoutPanel { AutoSize = true };
            position.Controls.Add(beforeRadioButton);
            position.Controls.Add(afterRadioButton);
            AddRow("File:", fileLabel);
            AddRow("Insert:", position);
            AddRow("Page:", pageComboBox);
        }

        public void SetFilename(string fileName)
        {
            // Only the name part is shown; the dialog does not keep the full path.
            fileLabel.Text = Path.GetFileName(fileName);
        }

        // The zero-based index the inserted pages start at.
        public int GetLocationIndex()
        {
            if (pageComboBox.SelectedItem == null)
            {
                return 0;
            }
            int page = (int)pageComboBox.SelectedItem;
            // Example: page 3 with Before gives index 2 and with After gives 3. On a 5-page
            // document the default, After page 5, gives 5, which is the end of the document.
            return beforeRadioButton.Checked ? page - 1 : page;
        }
    }
}
