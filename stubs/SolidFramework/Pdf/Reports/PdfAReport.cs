// Stand-in for the SolidFramework PDF SDK: the report of a PDF / PDF/A conversion, kept as a small XML file.
using System.Xml.Linq;
using SolidFramework.Plumbing;

namespace SolidFramework.Pdf.Reports
{
    public class PdfAReport
    {
        public PdfAReport(string path)
        {
            XElement report = XDocument.Load(path).Root;
            MissingStructTreeRoot = (bool)report.Attribute("missingStructTreeRoot");
        }

        // True when the source had no structure tree and the conversion added one (tagged it).
        public bool MissingStructTreeRoot { get; private set; }

        internal static void Write(string path, ValidationMode mode, bool missingStructTreeRoot, int ocrPages)
        {
            new XElement("PdfAReport", new XAttribute("conformance", Utilities.ValidationModeToString(mode)),
                new XAttribute("missingStructTreeRoot", missingStructTreeRoot), new XAttribute("ocrPages", ocrPages)).Save(path);
        }
    }
}
