namespace BelsaTra.Program
{
    /// <summary>
    /// Values follow declaration order from 0, so inserting a member renumbers every later one.
    /// </summary>
    public enum ConverterType
    {
        PDFtoWord,
        PDFtoPowerPoint,
        PDFtoExcel,
        PDFtoHTML,
        PDFtoText,
        ExtractData,
        ExtractImages,
        PDFtoPDFA,
        ScanToWord,
        ScanToExcel,
        ScanToPowerPoint,
        ScanToImageConverter,
    }

    // Scan optimisation: the least demanding image kind found among the scanned pages (None: no optimisation).
    public enum ImageType
    {
        None,
        Monochrome,
        Grayscale,
        EightBitPalette,
        Color,
        Text,
    }
}
