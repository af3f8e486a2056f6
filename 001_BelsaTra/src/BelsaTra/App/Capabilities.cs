/*
 * Describes which features a build offers as an abstract set of read-only flags, one per
 * conversion or tool, plus the SolidApplication it runs as. OptionsForm.Create reads several of
 * these flags to choose the option tabs when the caller asks for none.
 */
namespace BelsaTra.App
{
    public enum SolidApplication
    {
        ScantoWord,
        ScantoWordAddin,
        ScantoPDFAConverter,
        PDFtoISO19005Converter,
        Word2PDF,
        WordExcel2PDFA,
    }

    /// <summary>
    /// Nothing here supplies a default, so a concrete subclass must override every flag and
    /// SolidApplication.
    /// </summary>
    public abstract class Capabilities
    {
        public abstract bool PDFtoWord { get; }
        public abstract bool PDFtoPowerPoint { get; }
        public abstract bool PDFtoExcel { get; }
        public abstract bool PDFtoHTML { get; }
        public abstract bool PDFtoText { get; }
        public abstract bool ExtractData { get; }
        public abstract bool ExtractImages { get; }
        public abstract bool MultiFileList { get; }
        public abstract bool BatchApplication { get; }
        public abstract bool PDFtoPDFA { get; }
        public abstract bool ValidatePDFA { get; }
        public abstract bool InsertPDF { get; }
        public abstract bool InsertTiff { get; }
        public abstract bool ScantoPDF { get; }
        public abstract bool PDFtoSearchablePDF { get; }
        public abstract bool ScantoWordAddin { get; }
        public abstract bool PdfViewerEditable { get; }
        public abstract bool WordtoPDF { get; }
        public abstract bool PowerPointtoPDF { get; }
        public abstract bool SolidPDFCreator { get; }
        public abstract bool Combine { get; }
        /// <summary>
        /// Which of the six SolidApplication kinds this build is.
        /// </summary>
        public abstract SolidApplication SolidApplication { get; }
    }
}
