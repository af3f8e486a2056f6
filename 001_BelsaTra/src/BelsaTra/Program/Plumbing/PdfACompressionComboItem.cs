/*
 * Wraps an ImageCompression value with a display name for a combo box of compression options. The
 * name is computed once in the constructor through CompressionModeToString.
 */
using SolidFramework.Plumbing;
using SolidFramework.Imaging.Plumbing;

namespace BelsaTra.Program
{
    /// <summary>
    /// Class to populate combo with jbig compression options
    /// </summary>
    public class PdfACompressionComboItem
    {
        #region Constructors
        public PdfACompressionComboItem(ImageCompression mode)
        {
            Name = CompressionModeToString(mode);
            Mode = mode;
        }
        #endregion

        #region Public
        /// <summary>
        /// Several modes share a label: automatic grayscale and JPEG both read as gray, and CCITT
        /// and JBIG2 both read as mono, so two items can show the same text. Unlisted modes yield
        /// an empty string.
        /// </summary>
        public static string CompressionModeToString(ImageCompression mode)
        {
            switch (mode)
            {
                case ImageCompression.ImageCompressionAutomaticColor:
                    return global.ColorCompression;
                case ImageCompression.ImageCompressionAutomaticGrayscale:
                case ImageCompression.ImageCompressionJpeg:
                    return global.GrayCompression;
                case ImageCompression.ImageCompressionCcitt:
                case ImageCompression.ImageCompressionJbig2:
                    return global.MonoCompression;
                case ImageCompression.ImageCompressionZip:
                    return global.LosslessCompression;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Name is not recomputed when Mode is set later.
        /// </summary>
        public string Name { get; set; }
        public ImageCompression Mode { get; set; }
        #endregion
    }
}
