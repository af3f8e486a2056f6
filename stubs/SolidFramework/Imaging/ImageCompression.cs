// Stand-in for the SolidFramework PDF SDK: the image compression choices of its PDF writers.
namespace SolidFramework.Imaging.Plumbing
{
    public enum ImageCompression
    {
        Preserve,
        None,
        Lossless,
        ZipClear,
        Lossy,
        JBig2,
        Ccitt,
        AutomaticColor,
        AutomaticGrayscale,
        Faster,
        SafeImage,
        Better,
        Best,
        Png = Lossless,
        FlateEncode = ZipClear,
        ImageCompressionZip = ZipClear,
        Jpeg = Lossy,
        ImageCompressionJpeg = Lossy,
        ImageCompressionJbig2 = JBig2,
        G4 = Ccitt,
        ImageCompressionCcitt = Ccitt,
        ImageCompressionAutomaticColor = AutomaticColor,
        ImageCompressionAutomaticGrayscale = AutomaticGrayscale,
    }
}
