// Stand-in for the SolidFramework PDF SDK: one page of an opened PdfDocument.
using System;
using Sharp = PdfSharp.Pdf;

namespace SolidFramework.Pdf.Plumbing
{
    public class PdfPage : IDisposable
    {
        private readonly Sharp.PdfPage page;

        internal PdfPage(PdfDocument document, int index, Sharp.PdfPage page)
        {
            this.page = page;
            Index = index;
            var id = PdfSharp.Pdf.Advanced.PdfInternals.GetObjectID(page);
            OriginalReference = new PdfReference(document) { ObjectId = id.ObjectNumber, GenerationId = id.GenerationNumber };
        }

        public int Index { get; private set; }

        public PdfReference OriginalReference { get; private set; }

        // Media box size in points, before the page's rotation.
        public double Width { get { return page.MediaBox.Width; } }

        public double Height { get { return page.MediaBox.Height; } }

        public int Rotation { get { return page.Rotate; } }

        public void Dispose()
        {
        }
    }
}
