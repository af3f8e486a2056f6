// Stand-in for the SolidFramework PDF SDK: access to the Microsoft Office Document Imaging OCR engine, which is not installed here.
namespace SolidFramework.Ocr
{
    public static class OcrEngineWrapper
    {
        public static StringsArray GetModiLanguages()
        {
            return new StringsArray();
        }
    }
}
