using System.Drawing;
using System.Windows.Forms;

namespace BelsaTra.Program
{
    /// <summary>
    /// Sizes of the standard check box and radio button holding the letter "M", measured on this system.
    /// </summary>
    public class SystemSizes
    {
        public SystemSizes()
        {
            using (RadioButton radioButton = new RadioButton() { Text = "M", AutoSize = true })
                RadioButtonM = radioButton.PreferredSize;
            using (CheckBox checkBox = new CheckBox() { Text = "M", AutoSize = true })
                CheckBoxM = checkBox.PreferredSize;
        }

        public Size RadioButtonM { get; private set; }
        public Size CheckBoxM { get; private set; }
    }
}
