/*
 * Copies the current PDF selection to the Windows clipboard in several formats at once: Unicode
 * text, a bitmap, CSV, HTML and RTF, plus the viewer's own copy when whole pages are copied. The
 * document is first written to a temporary PDF. For scanned pages it is trimmed to the selection
 * and run through OCR. One job queue then converts it to each format, and a progress dialog waits
 * for all of them. The outputs of the completed jobs are read back and placed on the clipboard
 * with raw Win32 calls. A finally block always disposes the envelopes, closes both queues and
 * deletes the temporary file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using SolidFramework;
using SolidFramework.Converters;
using SolidFramework.Converters.Plumbing;
using SolidFramework.Forms;
using SolidFramework.Model.Pdf.Pages;
using SolidFramework.Plumbing;
using SolidFramework.Services;
using SolidFramework.Services.Plumbing;
using BelsaTra.App;
using BelsaTra.App.Options;
using BelsaTra.Program.Properties;
using System.Runtime.InteropServices.ComTypes;

namespace BelsaTra.Program
{
    public partial class MainForm : RibbonForm
    {
		/// <summary>
		/// When copyPages is true the selected pages are copied; otherwise the selected areas are
		/// copied. Every exit path after the try block starts passes through the finally block, so
		/// the temporary PDF is removed even on cancel.
		/// </summary>
		private void DoCopyToClipBoard(bool copyPages)
        {
            Logging.Instance.WriteLine("Entering DoCopyToClipBoard");

            // Read before anything is saved, because this choice decides both how the temporary
            // file is built and whether OCR runs.
            bool hasScannedPages = PdfViewer.Model.HasSelectedScannedPages();
            string filePath = Utilities.CreateUniqueTempFileName(".pdf");
            // An unmodified document is copied byte for byte from its original path. A modified
            // one is saved from the viewer model so that unsaved edits are included.
            if (!pdfViewer1.Modified)
            {
                try
                {
                    Utilities.FileCopy(PdfViewer.Model.OriginalPath, filePath, true);
                }
                catch (System.IO.FileNotFoundException)
                {
                    // If the original file has gone missing, the user is told and nothing further
                    // happens, so no conversion or clipboard work starts.
                    string notFoundMessage = string.Format(@global.FileNotFound, pdfViewer1.Model.OriginalPath);
                    SolidMessageBox messageBox = new SolidMessageBox(this)
                    {
                        Content = notFoundMessage,
                        Text = app.ProductName,
                        Buttons = MessageBoxButtons.OK,
                        MessageIcon = MessageBoxIcon.Error,
                    };

                    messageBox.Execute();
                    return;
                }
            }
            else
            {
                pdfViewer1.Model.Save(filePath, false, true, true);
                // Clears attributes such as read-only on the copy, so the later saves and the
                // delete in the finally block can overwrite and remove it.
                File.SetAttributes(filePath, FileAttributes.Normal);
            }

            Logging.Instance.WriteLine("After Save Copy: " + Path.GetFileName(filePath));

            if (GetNeedOwnerForConversion(true))
            {
                // The stored password of the file selected in the file list is passed by ref, so
                // the verification dialog can replace it with what the user types.
                string password = (pdfViewer1.FileList.Items[pdfViewer1.GetCurrentFile()].Tag as FileListData).Password;
                // Cancelling the password prompt deletes the temporary copy here, because this
                // return comes before the try/finally that normally removes it.
                if (VerifyOwnerPassword(PdfViewer.Model.OriginalPath, ref password) == DialogResult.Cancel)
                {
                    File.Delete(filePath);
                    return;
                }
            }

            PageRange pageRange = null; // Entire File
            SelectedAreas selectedAreas = null;
            // For text-based documents the full temporary file is kept, and the selection travels
            // to the converters as a page range or as areas.
            if (!hasScannedPages)
            {
                if (copyPages)
                {
                    pageRange = pdfViewer1.Model.SelectedPageRange;
                }
                else
                {
                    selectedAreas = ConverttoSelectedAreas(pdfViewer1.Model.PageSelections);
                }
            }

            else
            {
                // Scanned documents are trimmed instead: a pages model opens the temporary copy,
                // its selection is set to the chosen pages, and it is saved back over the same
                // path before OCR.
                PagesModel model = new PagesModel();
                model.OpenPDF(filePath);
                if (copyPages)
                {
                    PagesArray pages = new PagesArray();
                    // Viewer selection indices are copied one by one into the model's page array.
                    foreach (int index in pdfViewer1.Model.Selection)
                    {
                        pages.Add(index);
                    }
                    model.Selection = pages;
                }
                else
                {
                    selectedAreas = ConverttoSelectedAreas(pdfViewer1.Model.PageSelections);
            
                    // Maps each page's current index to its position in order of first appearance.
                    // Area page numbers are then rewritten to that 1-based position, so they refer
                    // to the trimmed file.
                    Dictionary<int, int> selectionidxmap = new Dictionary<int, int>();
                    List<SelectedArea> remappedAreas = new List<SelectedArea>();
                    int idx = 0;

                    // Worked case: selections on page indices 4 then 9 give map 4→0 and 9→1. An
                    // area on page 5 becomes page 1, and one on page 10 becomes page 2.
                    foreach (SolidFramework.Model.Pdf.Pages.PageSelection pg in pdfViewer1.Model.PageSelections)
                    {
                        if (!selectionidxmap.ContainsKey(pg.Page.CurrentIndex))
                        {
                            selectionidxmap[pg.Page.CurrentIndex] = idx;
                            ++idx;
                        }
                        if (!model.Selection.Contains(pg.Page.CurrentIndex))
                        {
                            // The selection is fetched, extended and assigned back as a whole,
                            // which also keeps each page index in it only once.
                            PagesArray pages = model.Selection;
                            pages.Add(pg.Page.CurrentIndex);
                            model.Selection = pages;
                        }             
                        
                        foreach (SelectedArea area in selectedAreas)
                        {   
                            // remappedAreas stops an area from being renumbered twice. With
                            // indices 1 then 0, an area on page 2 becomes page 1. When index 0 is
                            // then visited it matches page 1 again, but it is skipped because it
                            // is already in the list.
                            if (area.Page == pg.Page.CurrentIndex + 1 && !remappedAreas.Contains(area))
                            {
                                area.Page = selectionidxmap[pg.Page.CurrentIndex] + 1;
                                remappedAreas.Add(area);
                            }
                        }
                    }                    
                }

                Logging.Instance.WriteLine("Before Save: " + Path.GetFileName(filePath));
                model.Save(filePath, true, false, true);
                model.Close();
            }

            Logging.Instance.WriteLine("After Save Selection");

            Bitmap clipboardImage = null;

            // Two queues are used: processor runs only the OCR job, and textprocessor runs every
            // format conversion.
            JobProcessor processor = new JobProcessor();
            JobProcessor textprocessor = new JobProcessor();
            ToFullOcrPdfJobEnvelope ocrEnvelope = new ToFullOcrPdfJobEnvelope();
            PdfToTextJobEnvelope textEnvelope = new PdfToTextJobEnvelope();
            PdfToImagesJobEnvelope imageEnvelope = new PdfToImagesJobEnvelope();
            PdfToDataJobEnvelope dataEnvelope = new PdfToDataJobEnvelope();
            PdfToHtmlJobEnvelope htmlEnvelope = new PdfToHtmlJobEnvelope();
            PdfToWordJobEnvelope rtfEnvelope = new PdfToWordJobEnvelope();

            // The watermark file is deleted on each copy and written back only when the user check
            // fails. Every envelope still receives this path whether or not the file exists.
            string watermarkImagePath = Path.Combine(app.UserPath, "SolidDefault_DocTrial");
            if (File.Exists(watermarkImagePath))
            {
                File.Delete(watermarkImagePath);
            }
            if (!app.VerifyUser())
            {
                Properties.Resources.watermark.Save(watermarkImagePath, ImageFormat.Png);
            }
			try
			{
				// textCopied gates the CSV, HTML and RTF formats. imagesCopied is set only when no
				// image job is submitted, and it lets RTF be placed without text.
				bool textCopied = false;
				bool imagesCopied = false;
                processor.KeepJobs = true;
                textprocessor.KeepJobs = true;
                processor.WorkerCount = 1;

                // The OCR output replaces the temporary file, so every conversion below reads the
                // recognised document. A cancelled dialog returns without placing anything on the
                // clipboard.
                if (hasScannedPages)
                {
                    ocrEnvelope.SourcePath = filePath;
                    ocrEnvelope.OcrLanguage = OptionsStorage.Current.OcrLanguageID;
                    processor.SubmitJob(ocrEnvelope);
                    ProgressForm form = new ProgressForm
                    {
                        DockControl = dockControl
                    };
                    form.SetProgressByMultipleJobs(processor);
                    form.ShowDialog(this);
                    if (form.Cancelled)
                    {
                        return;
                    }
                    Logging.Instance.WriteLine("After OCR");
                    if (ocrEnvelope.Status == JobStatus.Completed)
                    {
                        // Copy back Ocr'ed file
                        Utilities.FileCopy(ocrEnvelope.OutputPaths[0], filePath, true);
                    }
                    Logging.Instance.WriteLine("After Copy");
                }
               
// Copy Text
                textEnvelope.GraphicsAsImages = OptionsStorage.Current.VectorsAsImages;
                // Only one of selectedAreas and pageRange is set at a time. Both are null for a
                // scanned whole-page copy, which converts the whole trimmed file.
                textEnvelope.SelectedAreas = selectedAreas;
                textEnvelope.PageRange = pageRange;               
                textEnvelope.AutoRotate = OptionsStorage.Current.AutoRotate;
                textEnvelope.KeepBackgroundColorText = OptionsStorage.Current.KeepBackgroundColorText;
                textEnvelope.KeepInvisibleText = OptionsStorage.Current.KeepInvisibleText; 
                textEnvelope.TextRecoveryType = TextRecovery.Disable;
                textEnvelope.TextRecoveryNseType = OptionsStorage.Current.TextRecoveryNSE; 

                textEnvelope.Encoding = Encoding.UTF8;
                textEnvelope.LineLength = OptionsStorage.Current.TextLineLength;
                textEnvelope.LineTerminator = OptionsStorage.Current.TextTerminator;
                textEnvelope.SourcePath = filePath;
                textEnvelope.ImageWatermarkPath = watermarkImagePath;
                textprocessor.SubmitJob(textEnvelope);

                // A bitmap is made only when exactly one area, or exactly one page, is selected.
                // The && on each side keeps selectedAreas from being read when copyPages is true,
                // where it stays null.
                if ((!copyPages && selectedAreas.Count == 1) | (copyPages && this.pdfViewer1.Model.Selection.Count == 1))
                {
                    imageEnvelope.SourcePath = filePath;
                        imageEnvelope.PageRange = pageRange;
                        if (!copyPages && selectedAreas.Count == 1)
                        {
                        // For a single area, only that area's page is rendered. After remapping,
                        // the page number refers to the trimmed scanned file.
                        imageEnvelope.PageRange = PageRange.Parse(selectedAreas[0].Page.ToString());
                        }
                    imageEnvelope.ConversionType = ImageConversionType.SinglePage;
                    imageEnvelope.OutputType = ImageDocumentType.Png;
                    // Pages render at 300 DPI. The crop below derives its scale from the rendered
                    // width rather than from this value.
                    imageEnvelope.PageDPI = 300;                  
                    imageEnvelope.ImageWatermarkPath = watermarkImagePath;
                    textprocessor.SubmitJob(imageEnvelope);
                }
                else
                {
                    imagesCopied = true;
                }
                
                // The CSV job needs the Excel conversion capability and the RTF job needs the Word
                // capability. HTML additionally runs only for area copies.
                if (capabilities.PDFtoExcel)
                {
                    dataEnvelope.SelectedAreas = selectedAreas;
                    dataEnvelope.PageRange = pageRange;
                    dataEnvelope.SourcePath = filePath;
                    dataEnvelope.Encoding = Encoding.UTF8;
                    dataEnvelope.LineTerminator = LineTerminator.CrLf;
                    dataEnvelope.DelimiterOption = DelimiterOptions.Comma;                    
                    dataEnvelope.TextRecoveryType = TextRecovery.Disable;
                    dataEnvelope.TextRecoveryNseType = OptionsStorage.Current.TextRecoveryNSE;
                    dataEnvelope.ImageWatermarkPath = watermarkImagePath;
                    textprocessor.SubmitJob(dataEnvelope);
                }
				
                if (copyPages == false && this.capabilities.PDFtoWord)
                {
                    htmlEnvelope.SourcePath = filePath;
                    htmlEnvelope.SelectedAreas = selectedAreas;
                    htmlEnvelope.PageRange = pageRange;
                    htmlEnvelope.HtmlNavigation = HtmlNavigation.Disable;
                    htmlEnvelope.Images = HtmlImages.Inline;    
                    htmlEnvelope.TextRecoveryType = TextRecovery.Disable;
                    htmlEnvelope.TextRecoveryNseType = OptionsStorage.Current.TextRecoveryNSE; 
                    htmlEnvelope.ExactMode = OptionsStorage.Current.HtmlExactMode;
                    htmlEnvelope.ImageWatermarkPath = watermarkImagePath;
                    textprocessor.SubmitJob(htmlEnvelope);
                }

                if (this.capabilities.PDFtoWord)
                {
                    rtfEnvelope.SourcePath = filePath;
                    rtfEnvelope.SelectedAreas = selectedAreas;
                    rtfEnvelope.PageRange = pageRange;
                    rtfEnvelope.OutputType = WordDocumentType.Rtf;
                    rtfEnvelope.ReconstructionMode = ReconstructionMode.Reconstruction;
                    rtfEnvelope.GraphicsAsImages = false;
                    rtfEnvelope.TextRecoveryType = TextRecovery.Disable;
                    rtfEnvelope.TextRecoveryNseType = OptionsStorage.Current.TextRecoveryNSE; 
                    rtfEnvelope.AutoRotate = OptionsStorage.Current.AutoRotate;
                    rtfEnvelope.KeepBackgroundColorText = OptionsStorage.Current.KeepBackgroundColorText;
                    rtfEnvelope.KeepInvisibleText = OptionsStorage.Current.KeepInvisibleText;
                    rtfEnvelope.HeaderAndFooterMode = HeaderAndFooterMode.Simple;
                    rtfEnvelope.DetectLists = OptionsStorage.Current.DetectLists;
                    rtfEnvelope.DetectTables = OptionsStorage.Current.DetectTables;
                    rtfEnvelope.MarkupAnnotConversionType = OptionsStorage.Current.Annotations ? MarkupAnnotConversionType.Convert : MarkupAnnotConversionType.Ignore;
                    rtfEnvelope.ImageWatermarkPath = watermarkImagePath;
                    textprocessor.SubmitJob(rtfEnvelope);
                }
                ProgressForm prog = new ProgressForm
                {
                    DockControl = dockControl
                };
                // All submitted conversions run together under one dialog. Cancelling here returns
                // before the clipboard is opened.
                prog.SetProgressByMultipleJobs(textprocessor);
                prog.ShowDialog(this);
                if (prog.Cancelled)
                {
                    return;
                }
                Logging.Instance.WriteLine("After Conversions");
                                                                          
// MS Copy
                IntPtr memoryDC;
                IntPtr sourceImageHandle;

                // Public Clipboard    
                if (!OpenClipboard(Handle)) return;
                // Emptying the clipboard makes this window its owner, which SetClipboardData needs
                // before any format is placed. All formats below are added side by side under that
                // one open session.
                EmptyClipboard();
                
				if (copyPages)
                {
                   // For page copies, the viewer first places its own clipboard data, and the
                   // converted formats are then added alongside it.
                   pdfViewer1.Model.ToClipboard("Copy");
                }
                
                Logging.Instance.WriteLine("After Copy Private");

                // Text
                if (textEnvelope.Status == JobStatus.Completed)										
                {
                    // Whitespace-only output counts as no text. In that case CSV and HTML are
                    // skipped, and RTF is skipped as well unless no image job ran.
                    string textResults = File.ReadAllText(textEnvelope.OutputPaths[0], Encoding.UTF8).Trim();
                    if (textResults.Length > 0)
                    {
                        textCopied = true;
                        // Builds UTF-16 little-endian bytes by hand plus a two-byte terminator.
                        // For example, "Hi" becomes 6 bytes: 'H',0,'i',0,0,0.
                        byte[] buffer = new byte[(textResults.Length * 2) + 2];
                        int position = 0;
                        foreach (char ch in textResults)
                        {
                            buffer[position] = (byte)(ch & 0xFF);         // Lower byte ASCII
                            buffer[position + 1] = (byte)((ch & 0xFF00) >> 8);    // Upper byte ASCII
                            position += 2;
                        }
                        buffer[position] = 0; // Unicode EOS (End Of String)
                        buffer[position + 1] = 0;
                        // The global memory block is filled, unlocked and handed to the clipboard
                        // as CF_UNICODETEXT. It is not freed here, since the clipboard takes
                        // ownership once SetClipboardData succeeds.
                        IntPtr hMemory = GlobalAlloc(GlobalMemoryFlags.GMEM_DDESHARE, (uint)buffer.Length);
                        IntPtr pMemory = GlobalLock(hMemory);
                        Marshal.Copy(buffer, 0, pMemory, buffer.Length);
                        GlobalUnlock(hMemory);
                        SetClipboardData(NativeMethods.CF_UNICODETEXT, hMemory);
                    }
                }

                Logging.Instance.WriteLine("After Copy Text");

                // Images
                if (imageEnvelope.Status == JobStatus.Completed)
                {
                    string imageFile = imageEnvelope.OutputPaths[0];
                    if (copyPages == true)
                    {
                        // A whole-page copy uses the rendered page image as it is, with no
                        // cropping.
                        clipboardImage = Image.FromFile(imageFile) as Bitmap;
                    }
                    else
                    {
                        // Only the first area and the first page selection are used, which the
                        // single-area condition on the image job guarantees is the whole
                        // selection.
                        SelectedArea area = selectedAreas[0];
                        IPageHolder page = this.pdfViewer1.Model.PageSelections[0].Page;                           
                        PdfPageHolder pdfPage = page as PdfPageHolder;
                        if (null != pdfPage)
                        {
                            // Shifts the area so it is measured from the page's visible box origin
                            // rather than the full page origin, matching what the renderer drew.
                            area = new SelectedArea(area.Page, area.Location.X - (int)pdfPage.PdfVisibleBox.X, area.Location.Y - (int)pdfPage.PdfVisibleBox.Y, area.Width, area.Height);
                        }
                        Image image = Image.FromFile(imageFile);
                        // Converts page units to image pixels. For example, a 2550-pixel-wide
                        // image of a page 612 wide gives a scale of about 4.17, so an area at X =
                        // 72 starts at pixel 300.
                        float scale = (float)image.Width / page.Width;
                        int x1 = (int)(area.Location.X * scale);
                        int y1 = (int)(area.Location.Y * scale);
                        int width = (int)(area.Width * scale);
                        int height = (int)(area.Height * scale);
                        switch (page.Rotation)
                        {
                            case 90:
                            {
                                // For a page rotated by 90, the area is moved so the centre of the
                                // swapped-size box sits at the origin, rotated a quarter turn, and
                                // moved back to the image centre. Taking the min and abs of the
                                // two transformed corners rebuilds an upright rectangle.
                                Matrix m = new Matrix(1, 0, 0, 1, -image.Height / 2, -image.Width / 2);
                                m.Multiply(new Matrix(0, -1, 1, 0, 0, 0), MatrixOrder.Append);
                                m.Multiply(new Matrix(1, 0, 0, 1, image.Width / 2, image.Height / 2), MatrixOrder.Append);
                                Point[] pts = new Point[] { new Point(x1, y1), new Point(x1 + width, y1 + height) };
                                m.TransformPoints(pts);
                                x1 = Math.Min(pts[0].X, pts[1].X);
                                y1 = Math.Min(pts[0].Y, pts[1].Y);
                                width = Math.Abs(pts[0].X - pts[1].X);
                                height = Math.Abs(pts[0].Y - pts[1].Y);
                                // The vertical flip turns a bottom-up y into the image's top-down
                                // y.
                                y1 = image.Height - (y1 + height);
                                break;
                            }
                            case -90:
                            case 270:
                            {
                                // Same steps as the 90 case but with the opposite quarter-turn
                                // matrix, for pages rotated by 270 or -90.
                                Matrix m = new Matrix(1, 0, 0, 1, -image.Height / 2, -image.Width / 2);
                                m.Multiply(new Matrix(0, 1, -1, 0, 0, 0), MatrixOrder.Append);
                                m.Multiply(new Matrix(1, 0, 0, 1, image.Width / 2, image.Height / 2), MatrixOrder.Append);
                                Point[] pts = new Point[] { new Point(x1, y1), new Point(x1 + width, y1 + height) };
                                m.TransformPoints(pts);
                                x1 = Math.Min(pts[0].X, pts[1].X);
                                y1 = Math.Min(pts[0].Y, pts[1].Y);
                                width = Math.Abs(pts[0].X - pts[1].X);
                                height = Math.Abs(pts[0].Y - pts[1].Y);
                                y1 = image.Height - (y1 + height);
                                break;
                            }

                            case 180:
                            case -180:
                            {
                                // A half turn keeps the image's width and height, so the centring
                                // offsets use them without swapping.
                                Matrix m = new Matrix(1, 0, 0, 1, -image.Width / 2, -image.Height / 2);
                                m.Multiply(new Matrix(-1, 0, 0, -1, 0, 0), MatrixOrder.Append);
                                m.Multiply(new Matrix(1, 0, 0, 1, image.Width / 2, image.Height / 2), MatrixOrder.Append);
                                Point[] pts = new Point[] { new Point(x1, y1), new Point(x1 + width, y1 + height) };
                                m.TransformPoints(pts);
                                x1 = Math.Min(pts[0].X, pts[1].X);
                                y1 = Math.Min(pts[0].Y, pts[1].Y);
                                width = Math.Abs(pts[0].X - pts[1].X);
                                height = Math.Abs(pts[0].Y - pts[1].Y);
                                y1 = image.Height - (y1 + height);
                                break;
                            }

                            default:
                            {
                                // For unrotated pages only the flip is applied. For example, with
                                // an image 3300 high and an area at y1 = 300 that is 600 high, y1
                                // becomes 3300 − 900 = 2400.
                                y1 = image.Height - (y1 + height);
                                break;
                            }
                        }
                        Rectangle source = new Rectangle(x1, y1, width, height);
                        Rectangle destination = new Rectangle(0, 0, width, height);
                        // The crop is drawn 1:1 from the source rectangle into a new bitmap the
                        // size of the area. The source image and the Graphics are released at once
                        // so the rendered file is not held open.
                        clipboardImage = new Bitmap(width, height);
                        Graphics g = Graphics.FromImage(clipboardImage);
                        g.DrawImage(image, destination, source, GraphicsUnit.Pixel);
                        image.Dispose();
                        g.Dispose();
                    }

                    // CF_BITMAP needs a device-dependent bitmap, so the image is converted this
                    // way: GetHbitmap makes a GDI copy, BitBlt copies it into a bitmap compatible
                    // with the window's screen DC, and that bitmap is handed to the clipboard.
                    using (Graphics graphics = CreateGraphics())
                    {
                        IntPtr graphicsHandle = graphics.GetHdc();

                        memoryDC = CreateCompatibleDC(graphicsHandle);
                        IntPtr bitmapHandle = CreateCompatibleBitmap(graphicsHandle, clipboardImage.Width, clipboardImage.Height);
                        SelectObject(memoryDC, bitmapHandle);

                        using (Graphics img = Graphics.FromImage(clipboardImage))
                        {
                            IntPtr sourceDC = img.GetHdc();
                            sourceImageHandle = clipboardImage.GetHbitmap();
                            SelectObject(sourceDC, sourceImageHandle);

                            BitBlt(memoryDC, 0, 0, clipboardImage.Width, clipboardImage.Height,
                                sourceDC, 0, 0, TernaryRasterOperations.SRCCOPY);
                            // bitmapHandle is not deleted, because the clipboard owns it from
                            // here. Only the temporary GDI copy from GetHbitmap is deleted.
                            SetClipboardData(NativeMethods.CF_BITMAP, bitmapHandle);
                            img.ReleaseHdc(sourceDC);
                            DeleteObject(sourceImageHandle);
                        }

                        graphics.ReleaseHdc();
                        DeleteDC(memoryDC);
                    }
                }

                Logging.Instance.WriteLine("After Copy Image");

                if ((textCopied == true) && (dataEnvelope.Status == JobStatus.Completed))
                {
                    // Each CSV output file is appended in order, with a blank line between files.
                    if (dataEnvelope.OutputPaths.Count >= 1)
                    {
                        string csvResults = string.Empty;

                        foreach (string path in dataEnvelope.OutputPaths)
                        {
                            if (csvResults.Length > 0)
                            {
                                csvResults += Environment.NewLine;
                                csvResults += Environment.NewLine;
                            }

                            csvResults += File.ReadAllText(path, Encoding.UTF8);
                        }

                        if (csvResults.Length > 0)
                        {
                            // Converted with the system ANSI code page, so characters outside it
                            // do not survive in this format.
                            byte[] buffer = Encoding.Default.GetBytes(csvResults); // buffer will be ANSI instead of unicode
                            if (buffer.Length > 0)
                            {
                                // Registering a format name returns the same id in every process,
                                // which lets other programs find the data under "Csv".
                                uint wFormat = RegisterClipboardFormatA("Csv");
                                IntPtr hMemory = GlobalAlloc(GlobalMemoryFlags.GMEM_DDESHARE, (uint)buffer.Length);
                                IntPtr pMemory = GlobalLock(hMemory);
                                Marshal.Copy(buffer, 0, pMemory, buffer.Length);
                                GlobalUnlock(hMemory);
                                SetClipboardData(wFormat, hMemory);
                            }
                        }
                    }
                }

                Logging.Instance.WriteLine("After Copy CSV");

                // HTML
                if ((textCopied == true) && (htmlEnvelope.Status == JobStatus.Completed))
                {
                    string htmlFilePath = htmlEnvelope.OutputPaths[0];
                    string htmlResults = File.ReadAllText(htmlFilePath, Encoding.UTF8).Trim();
                    string tempPath = Utilities.GetWorkerTempFolder(Process.GetCurrentProcess().Id);
                    string name = Path.GetFileNameWithoutExtension(htmlFilePath) + "_files";
                    tempPath = Path.Combine(tempPath, "htmlimages");
                    tempPath = Path.Combine(tempPath, name);
                    
                    string parentFolder = Path.GetDirectoryName(htmlFilePath);
                    parentFolder = Path.Combine(parentFolder, name);
                    if (Directory.Exists(parentFolder))
                    {
                        Directory.CreateDirectory(tempPath);
                        foreach (string fullPath in Directory.GetFiles(parentFolder, "*.*", SearchOption.TopDirectoryOnly))
                        {
                            File.Copy(fullPath, Path.Combine(tempPath, Path.GetFileName(fullPath)), true);
                        }
                        
                        // Only src values that start with the encoded folder name are replaced.
                        // Backslashes become forward slashes before the path is URL-encoded.
                        htmlResults = htmlResults.Replace("src=\"" + EncodeUrlComponent(name), "src=\"file:///" + EncodeUrlPath(tempPath.Replace("\\", "/"))); // Replace local strings and such
                    }

                    if (htmlResults.Length > 0)
                    {
// Fix Javascript errors for pasting and Unicode Encoding
                        var htmlLower = htmlResults.ToLower();
                        // Removes the whole title element. For example, with "<title>" at index 50
                        // and "</title>" at 62, titleEnd becomes 62 + 8 − 50 = 20, and that
                        // removes characters 50 to 69.
                        int titleStart = htmlLower.IndexOf("<title>");
                        if (titleStart != -1)
                        {
                            int titleEnd = htmlLower.IndexOf("</title>", titleStart);
                            if (titleEnd != -1)
                            {
                                titleEnd += 8 - titleStart; // 8 - '</title>'.Count
                                htmlResults = htmlResults.Remove(titleStart, titleEnd);
                            }
                        }

                        // Offsets are taken from the UTF-8 bytes of the lowercased text, since the
                        // clipboard HTML header counts byte positions in the UTF-8 payload.
                        var bytes = Encoding.UTF8.GetBytes(htmlResults.ToLower());

                        int bodyStart = 0;
                        int bodyEnd = 0;
                        // The loop does not break, so the last "<body>" and "</body>" found win.
                        // bodyStart is the '<' of the opening tag and bodyEnd is the '>' of the
                        // closing tag. If either tag is missing, its offset stays 0.
                        for (int i = 0; i < bytes.Length; ++i)
                        {
                            // <body>
                            if ((bytes[i + 0] == 60) && (bytes[i + 1] == 98) && (bytes[i + 2] == 111) && (bytes[i + 3] == 100) && (bytes[i + 4] == 121) && (bytes[i + 5] == 62))
                            {
                                bodyStart = i;
                            }
                            // </body>
                            if ((bytes[i + 0] == 60) && (bytes[i + 1] == 47) && (bytes[i + 2] == 98) && (bytes[i + 3] == 111) && (bytes[i + 4] == 100) && (bytes[i + 5] == 121) && (bytes[i + 6] == 62))
                            {
                                bodyEnd = i + 6; // .Length('</body>')
                            }
                        }

                        // 105 bytes is the header built below: 13 for "Version:0.9" and CRLF, plus
                        // 22, 20, 26 and 24 for the four D10-padded fields with their CRLFs.
                        // Changing any label or the digit count changes this value.
                        int htmlStart = 105; // Length of the header below
                        int htmlEnd = htmlStart + bytes.Length;
                        // All offsets in the header count from the start of the whole buffer, so
                        // the header length is added to each byte position.
                        int fragmentStart = bodyStart + htmlStart;
                        int fragmentEnd = bodyEnd + htmlStart;

                        var source = 
                            "Version:0.9" + Environment.NewLine +
                            "StartHTML:" + htmlStart.ToString("D10") + Environment.NewLine +
                            "EndHTML:" + htmlEnd.ToString("D10") + Environment.NewLine +
                            "StartFragment:" + fragmentStart.ToString("D10") + Environment.NewLine +
                            "EndFragment:" + fragmentEnd.ToString("D10") + Environment.NewLine +
                            htmlResults;
                        
                        // The header and the HTML are encoded together as UTF-8 under the
                        // registered "HTML Format" name.
                        var buffer = Encoding.UTF8.GetBytes(source);

                        uint wFormat = RegisterClipboardFormatA("HTML Format");
                        IntPtr hMemory = GlobalAlloc(GlobalMemoryFlags.GMEM_DDESHARE, (uint)buffer.Length);
                        IntPtr pMemory = GlobalLock(hMemory);
                        Marshal.Copy(buffer, 0, pMemory, buffer.Length);
                        GlobalUnlock(hMemory);
                        SetClipboardData(wFormat, hMemory);
                    }
                }

                Logging.Instance.WriteLine("After Copy HTML");

				//RTF                   
                if (((textCopied == true) | (imagesCopied == true)) && (rtfEnvelope.Status == JobStatus.Completed))
                {
                    string rtfResults = File.ReadAllText(rtfEnvelope.OutputPaths[0], Encoding.UTF8).Trim();
                    if (rtfResults.Length > 0)
                    {
                        byte[] buffer = Encoding.UTF8.GetBytes(rtfResults);
                        uint wFormat = RegisterClipboardFormatA("Rich Text Format");
                        IntPtr hMemory = GlobalAlloc(GlobalMemoryFlags.GMEM_DDESHARE, (uint)buffer.Length);
                        IntPtr pMemory = GlobalLock(hMemory);
                        Marshal.Copy(buffer, 0, pMemory, buffer.Length);
                        GlobalUnlock(hMemory);
                        SetClipboardData(wFormat, hMemory);
                    }
                }

                Logging.Instance.WriteLine("After Copy RTF");
            }
            finally
            {
                // Runs on every exit from the try block, including cancel returns and the early
                // return when the clipboard cannot be opened.
                CloseClipboard();
                if (null != clipboardImage)
                {
                    clipboardImage.Dispose();
                }
                // Envelopes are disposed before the queues are closed, and the temporary PDF is
                // deleted last, after nothing reads it any more.
                ocrEnvelope.Dispose();
                textEnvelope.Dispose();
                imageEnvelope.Dispose();
                dataEnvelope.Dispose();
                htmlEnvelope.Dispose();
                rtfEnvelope.Dispose();
                processor.Close();
                processor = null;
                textprocessor.Close();
                textprocessor = null;
                Logging.Instance.WriteLine("After Close");
                Utilities.FileDelete(filePath);
                Logging.Instance.WriteLine("After Delete");
            }
        }
    }
}
