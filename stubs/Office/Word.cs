// Stand-in for Microsoft.Office.Interop.Word, the COM interface of Word (a host program, never present here):
// only the interfaces and enums the program names; nothing implements them, so no Word object ever exists.
using System.Collections;

namespace Microsoft.Office.Interop.Word
{
    public enum WdAlertLevel { wdAlertsNone = 0, wdAlertsMessageBox = -2, wdAlertsAll = -1 }

    public enum WdSaveFormat { wdFormatDocument = 0, wdFormatRTF = 6, wdFormatXMLDocument = 12 }

    public enum WdCompatibilityMode { wdWord2007 = 12, wdWord2010 = 14, wdCurrent = 65535 }

    public enum WdSaveOptions { wdDoNotSaveChanges = 0, wdPromptToSaveChanges = -2, wdSaveChanges = -1 }

    public interface _Application
    {
        void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument);
    }

    /// <summary>
    /// Only three properties of Word's Application interface are declared here, while Word's own
    /// interface has many more, such as Visible and ActiveDocument.
    /// </summary>
    public interface Application : _Application
    {
        WdAlertLevel DisplayAlerts { get; set; }
        Documents Documents { get; }
        Template NormalTemplate { get; }
    }

    public interface Documents : IEnumerable
    {
        int Count { get; }
        Document Open(ref object fileName, ref object confirmConversions, ref object readOnly, ref object addToRecentFiles,
            ref object passwordDocument, ref object passwordTemplate, ref object revert, ref object writePasswordDocument,
            ref object writePasswordTemplate, ref object format, ref object encoding, ref object visible,
            ref object openAndRepair, ref object documentDirection, ref object noEncodingDialog, ref object xmlTransform);
    }

    public interface _Document
    {
        void Close(ref object saveChanges, ref object originalFormat, ref object routeDocument);
    }

    public interface Document : _Document
    {
        void SaveAs2(ref object fileName, ref object fileFormat, ref object lockComments, ref object password,
            ref object addToRecentFiles, ref object writePassword, ref object readOnlyRecommended, ref object embedTrueTypeFonts,
            ref object saveNativePictureFormat, ref object saveFormsData, ref object saveAsAOCELetter, ref object encoding,
            ref object insertLineBreaks, ref object allowSubstitutions, ref object lineEnding, ref object addBiDiMarks,
            ref object compatibilityMode);
    }

    public interface Template
    {
        bool Saved { get; set; }
    }
}
