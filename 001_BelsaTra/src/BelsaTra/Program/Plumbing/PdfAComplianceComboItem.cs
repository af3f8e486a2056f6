/*
 * Pairs a ValidationMode with display text so a combo box can show Name while the code keeps Mode.
 * The text comes from Utilities.ValidationModeToString when the item is constructed.
 */
using SolidFramework.Plumbing;

namespace BelsaTra.Program
{
    /// <summary>
    /// Class to populate combo with pdf/a options
    /// </summary>
    public class PdfAComplianceComboItem
    {
        #region Constructors
        public PdfAComplianceComboItem(ValidationMode mode)
        {
            Name = Utilities.ValidationModeToString(mode);
            Mode = mode;
        }
        #endregion

        #region Public
        public string Name { get; set; }
        public ValidationMode Mode { get; set; }
        #endregion
    }
}
