/*
 * Sets fixed feature switches for this program. Each override returns a constant. Five features
 * are on: PDF to Word conversion, the multi-file list, PDF insertion, TIFF insertion and the
 * scan-to-Word add-in. Every other listed switch is off, and ScantoWord is named as the
 * application value.
 */
namespace BelsaTra.Program
{
    using BelsaTra.App;

    /// <summary>
    /// Overrides the base class's switches with literals, so turning a feature on or off for this
    /// program means editing the matching return value here.
    /// </summary>
    public class Capabilities : BelsaTra.App.Capabilities
    {
        /// <summary>
        /// One of the five switches that return true. The others are MultiFileList, InsertPDF,
        /// InsertTiff and ScantoWordAddin.
        /// </summary>
        public override bool PDFtoWord
        {
            get { return true; }
        }

        public override bool PDFtoPowerPoint
        {
            get { return false; }
        }

        public override bool PDFtoExcel
        {
            get { return false; }
        }

        public override bool PDFtoHTML
        {
            get { return false; }
        }

        public override bool PDFtoText
        {
            get { return false; }
        }

        public override bool ExtractData
        {
            get { return false; }
        }

        public override bool ExtractImages
        {
            get { return false; }
        }

        public override bool MultiFileList
        {
            get { return true; }
        }

        public override bool BatchApplication
        {
            get { return false; }
        }

        public override bool PDFtoPDFA
        {
            get
            {
                return false;
            }
        }

        public override bool ValidatePDFA
        {
            get
            {
                return false;
            }
        }

        public override bool InsertPDF
        {
            get
            {
                return true;
            }
        }

        public override bool InsertTiff
        {
            get
            {
                return true;
            }
        }

        public override bool ScantoPDF
        {
            get
            {
                return false;
            }
        }

        public override bool PDFtoSearchablePDF
        {
            get
            {
                return false;
            }
        }

        public override bool ScantoWordAddin
        {
            get
            {
                return true;
            }
        }

        public override bool PdfViewerEditable
        {
            get
            {
                return false;
            }
        }

        public override bool WordtoPDF
        {
            get
            {
                return false;
            }
        }

        public override bool PowerPointtoPDF
        {
            get
            {
                return false;
            }
        }

        public override bool SolidPDFCreator
        {
            get
            {
                return false;
            }
        }

        public override bool Combine
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The only override that is not a boolean; it returns the ScantoWord member of
        /// SolidApplication.
        /// </summary>
        public override SolidApplication SolidApplication
        {
            get
            {
                return SolidApplication.ScantoWord;
            }
        }
    }
}
