// Stand-in for the SolidFramework PDF SDK: the option and status enumerations of its converters.
using System;

namespace SolidFramework.Converters
{
    // How HTML output is navigated, and (as flags) what it is split by; HtmlSplittingUsing is another name for it.
    [Flags]
    public enum HtmlNavigation
    {
        None = 0, Disable = None,
        Single = 1, SingleFile = Single, Navigation = Single,
        Multiple = 2, Folder = Multiple, SplitFile = Multiple,
        Pages = 4,
        Bookmarks = 8,
        Headings = 16,
    }
}

namespace SolidFramework.Converters.Plumbing
{
    public enum WordDocumentType { Docx, DocX = Docx, Word2007 = Docx, Rtf, RTF = Rtf }

    public enum ReconstructionMode
    {
        Default, Normal = Default, Reconstruction = Default,
        ReconstructCharacterSpacing, LinesOnly = ReconstructCharacterSpacing,
        FontMapping, None = FontMapping,
    }

    // Automatic: pages without text are read by OCR; Always: every page is; Disable: none is.
    public enum TextRecovery { Automatic, Always, Disable }

    public enum TextRecoveryNSE { Automatic, Always, Disable }

    public enum TextRecoveryEngine { Default, Best = Default, SolidOcr = Default }

    public enum OcrType { Auto, Force, No }

    public enum HeaderAndFooterMode { Detect, Simple, Remove }

    public enum MarkupAnnotConversionType { None, Ignore = None, Flatten = None, Append, Convert = Append, Editable = Append }

    public enum LineTerminator { CrLf, Lf, Cr }

    // What a data table is: a run of lines with cells (Default), all such lines of a page (Line), or of the document (Paragraph).
    public enum DelimiterOptions { Default, Comma = Default, Line, Paragraph }

    public enum DataExportFormat { CommaSeparatedValues, Excel, MySQL, MSSQL }

    public enum DecimalSeparator { Period, Comma }

    public enum ThousandsSeparator { Comma, Period, Space }

    public enum ExcelTablesOnSheet { Single, Multiple }

    public enum HtmlImages { Linked, Inline, None }

    public enum ImageDocumentType { Png, Jpeg, Bmp, Gif, Tiff }

    public enum ImageConversionType { Intelligent, PageToImage, SinglePage }

    public enum PdfAConversionStatus
    {
        Success,
        EncryptedPDF,
        NonPdfAndCorrupt,
        NonPdfAndNotAllowedEncrypt,
        SourcePdfToWordFailed,
        SourcePdfToImageFailed,
    }

    public enum ConversionStatus
    {
        Ok, Succeeded = Ok, SUCCESS = Ok,
        OkMinor, OkButHasWarnings = OkMinor,
        Unknown,
        PasswordRequired,
        FAILED_VALIDATION,
    }

    public interface IConversionResult
    {
        ConversionStatus Status { get; }

        System.Collections.Generic.List<string> Paths { get; }
    }
}

namespace SolidFramework.Plumbing
{
    public enum OverwriteMode { Never, Always, Overwrite = Always }
}
