namespace BelsaTra.Program
{
    /// <summary>
    /// Class to make each Doc Language item into a combo options using Name property
    /// </summary>
    public class OcrComboItem
    {
        #region Public
        /// <summary>
        /// With no constructor, Name and Code stay null until they are assigned.
        /// </summary>
        public string Name { get; set; }
        public string Code { get; set; }
        #endregion
    }
}
