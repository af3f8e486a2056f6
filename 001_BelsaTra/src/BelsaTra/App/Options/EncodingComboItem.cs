/*
 * Wraps an Encoding so that a combo box lists it by its display name. Load fills the box with
 * every encoding the runtime reports, sorted by display name. It then selects one by code page
 * through Select.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BelsaTra.App.Options
{
    public class EncodingComboItem
    {
        public EncodingComboItem(Encoding encoding)
        {
            Encoding = encoding;
        }

        public Encoding Encoding { get; private set; }

        /// <summary>
        /// Combo boxes display items through ToString, so this is the text the user sees.
        /// </summary>
        public override string ToString()
        {
            return Encoding.EncodingName;
        }

        public static void Load(ComboBox comboBox, Encoding selected)
        {
            // BeginUpdate and EndUpdate stop redrawing while the whole list is added.
            comboBox.BeginUpdate();
            comboBox.Items.Clear();
            foreach (EncodingInfo info in Encoding.GetEncodings().OrderBy(i => i.DisplayName))
            {
                comboBox.Items.Add(new EncodingComboItem(info.GetEncoding()));
            }
            comboBox.EndUpdate();
            Select(comboBox, selected);
        }

        public static void Select(ComboBox comboBox, Encoding selected)
        {
            foreach (object item in comboBox.Items)
            {
                var encodingItem = item as EncodingComboItem;
                // Items are matched by code page, not by object, so an Encoding created elsewhere,
                // for example from a stored code page number, still finds its item.
                if (encodingItem != null && encodingItem.Encoding.CodePage == selected.CodePage)
                {
                    comboBox.SelectedItem = item;
                    return;
                }
            }
            // If nothing matches, the selection is cleared rather than left on the previous item.
            comboBox.SelectedIndex = -1;
        }
    }
}
