using SolidFramework.Converters;

namespace BelsaTra.Program
{
    /// <summary>
    /// Class to make each Html navigation item into a combo options using Name property
    /// </summary>
    public class HtmlNavigationComboItem
    {
        #region Constructors
        /// <summary>
        /// Name is the display text and Mode is the HtmlNavigation value it stands for. Neither is
        /// validated.
        /// </summary>
        public HtmlNavigationComboItem(string name, HtmlNavigation mode)
        {
            this.Name = name;
            this.Mode = mode;
        }
        #endregion

        #region Public
        public string Name { get; set; }
        public HtmlNavigation Mode { get; set; }
        #endregion
    }
}
