// Stand-in for the SolidFramework PDF SDK: a transformation applied to an open PDF document.
namespace SolidFramework.Pdf.Transformers
{
    public interface ITransformationResult
    {
    }

    public abstract class PdfTransformer
    {
        public static ITransformationResult Transform(PdfDocument document, PdfTransformer transformer)
        {
            return transformer.Apply(document);
        }

        protected abstract ITransformationResult Apply(PdfDocument document);
    }
}
