using SolidFramework.Imaging.Plumbing;

namespace BelsaTra.Program
{
    /// <summary>
    /// Class to make each Render item into a combo options using Name property
    /// </summary>
    public class PageDPIComboItem
    {
        #region Constructors
        /// <summary>
        /// Name is display text only. The dpi value is stored unchecked, so zero or negative values
        /// pass through.
        /// </summary>
        public PageDPIComboItem(string name, int dpi)
        {
            this.Name = name;
            this.DPI = dpi;
        }
        #endregion

        #region Public
        public string Name { get; set; }
        public int DPI { get; set; }
        #endregion
    }
}
