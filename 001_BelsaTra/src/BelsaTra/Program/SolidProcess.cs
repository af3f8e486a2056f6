/*
 * Runs a PDF conversion, a PDF transformation or a rewrite of a PDF's viewing and security
 * settings on a worker STA thread, while the calling thread shows a modal progress dialog. Each
 * public entry point stores its inputs on the instance, then starts a thread that passes the
 * instance through Guarded to a static worker. It then blocks in ShowProgress. The worker and the
 * dialog share progressDialog under lock(this): Finished takes it and closes it, and ShowProgress
 * skips showing it if it is already gone. Conversion progress reaches the dialog through a static
 * handler that finds its instance through currentProcess.
 */
namespace BelsaTra.Program
{
    using System;
    using System.Threading;
    using System.Windows.Forms;
    using BelsaTra.App;
    using BelsaTra.App.Options;
    using SolidFramework;
    using SolidFramework.Converters;
    using SolidFramework.Converters.Plumbing;
    using SolidFramework.Forms;
    using SolidFramework.Pdf;
    using SolidFramework.Pdf.Plumbing;
    using SolidFramework.Pdf.Transformers;
    using Microsoft.Office.Interop.Word;
    using Model = SolidFramework.Model;

    public class SolidProcess
    {
        public Converter Converter { get; set; }

        public PdfTransformer Transformer { get; set; }

        public ConverterType ConverterType { get; set; }

        public OptionsStorage Options { get; set; }

        /// <summary>
        /// Shared by the worker thread and the UI thread, and only read or swapped inside
        /// lock(this). Null means Finished has taken it, unless SetProgress has since made a new
        /// one.
        /// </summary>
        private ProgressForm progressDialog;

        public Form Owner { get; set; }

        public string Path { get; set; }

        public bool Overwrite { get; set; }

        public string Producer { get; set; }

        public PdfDocument PdfDocument { get; set; }

        public ITransformationResult TransformationResult { get; set; }

        public ProgressForm Progress
        {
            get { return this.progressDialog; }
        }

        /// <summary>
        /// Set by DoConvertTo before it subscribes Converter_Progress; that handler is static and
        /// finds its instance only through this field.
        /// </summary>
        static SolidProcess currentProcess = null;

        /// <summary>
        /// Password DoApplyOptions uses to open the file; null or empty opens it with no password.
        /// </summary>
        private string OpenPassword { get; set; }

        /// <summary>
        /// DoEvents pumps pending window messages on the calling thread first. The progress form is
        /// created here so the worker can report to it before ShowProgress displays it.
        /// </summary>
        public SolidProcess(Converter converter, Form owner)
        {
            System.Windows.Forms.Application.DoEvents();
            this.Converter = converter;
            this.Owner = owner;
            this.progressDialog = new ProgressForm();
        }

        public SolidProcess(PdfTransformer transformer, Form owner)
        {
            System.Windows.Forms.Application.DoEvents();
            this.Transformer = transformer;
            this.Owner = owner;
            this.progressDialog = new ProgressForm();
        }

        public SolidProcess(Form owner)
        {
            System.Windows.Forms.Application.DoEvents();
            this.Owner = owner;
            this.progressDialog = new ProgressForm();
        }

        /// <summary>
        /// Called on the worker thread when work ends, or by Guarded after a failure. Because the
        /// dialog is taken and nulled under the lock, its own Finished runs at most once however
        /// often this is called. A ShowProgress that has not yet shown the dialog then sees null
        /// and returns.
        /// </summary>
        public void Finished()
        {
            ProgressForm progressFinished = null;
            lock (this)
            {
                progressFinished = this.progressDialog;
                this.progressDialog = null;

                // End processing, close dialog
                if (progressFinished != null)
                {
                    progressFinished.Finished();
                }
            }
        }

        // Runs the work of a thread: a failure says why, once the progress dialog has closed, and ends the progress.
        private void Guarded(ParameterizedThreadStart work, object arguments)
        {
            // Any exception from the worker lands here, including the InvalidOperationException
            // that DoApplyOptions wraps around a failed protected save.
            try
            {
                work(arguments);
            }
            catch (Exception ex)
            {
                // BeginInvoke hands the message box to the owner's UI thread without waiting. Only
                // ex.Message is shown, with the product name as caption.
                this.Owner.BeginInvoke(new MethodInvoker(() => SolidMessageBox.Show(this.Owner, ex.Message, BelsaTra.App.Application.Instance.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning)));
                // Still needed here, because the worker's own call to p.Finished was skipped by
                // the exception.
                this.Finished();
            }
        }

        /// <summary>
        /// Runs on the calling thread and blocks in ShowDialog until Finished closes the dialog.
        /// </summary>
        private void ShowProgress(Form owner)
        {
            ProgressForm progressForm;
            lock (this)
            {
                if (this.progressDialog == null)
                {
                    return; // the work finished before its dialog showed
                }

                // The dialog is copied out so that the blocking ShowDialog runs outside the lock.
                // Otherwise Finished on the worker thread could not take the lock to close it.
                progressForm = this.progressDialog;
            }

            // With a MainForm owner, the dialog docks over the PDF viewer when that has a model,
            // else over the thumbnails view when that has one. Otherwise DockControl is set to
            // null.
            var form = owner as MainForm;
            if (form != null)
            {
                Control dockControl = null;
                if (form.PdfViewer.Model != null)
                {
                    dockControl = form.PdfViewer;
                }
                else if (form.ThumbnailsView.Model != null)
                {
                    dockControl = form.ThumbnailsView;
                }

                progressForm.DockControl = dockControl;
            }

            // Modal to this.Owner; the owner argument is used only to pick the dock control.
            progressForm.ShowDialog(this.Owner);
        }


        /// <summary>
        /// Called from the worker thread through Converter_Progress. If Finished has already taken
        /// the dialog, a new ProgressForm is created to hold the value, and this method does not
        /// show it.
        /// </summary>
        public void SetProgress(int percent)
        {
            lock (this)
            {
                if (this.progressDialog == null)
                {
                    this.progressDialog = new ProgressForm();
                }

                this.progressDialog.SetProgress(percent);
            }

        }


        /// <summary>
        /// Re-saves each successful PDF-to-Word output through Word automation. It acts only when
        /// Word's file major version is above 12 (for example, 14 goes on and 12 returns at once),
        /// and only for a PdfToWordConverter whose output type is DocX. The COM calls need an STA
        /// thread, which ConvertTo provides; any other apartment throws.
        /// </summary>
        private void ConverterPostProcess(string actualPath)
        {
            if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
            {
                throw new System.InvalidOperationException();
            }

            var wordVersion = SolidEnvironment.WordVersion;
            if ((wordVersion != null) && (wordVersion.FileMajorPart > 12))
            {
                var pdfToWord = this.Converter as PdfToWordConverter;
                if (pdfToWord == null)
                {
                    return;
                }

                if (pdfToWord.OutputType != WordDocumentType.DocX)
                {
                    return;
                }

                Microsoft.Office.Interop.Word.Application wordApplication = null;
                WdAlertLevel oldAlertLevel = WdAlertLevel.wdAlertsNone;
                // A non-empty actualPath replaces every result's own path, so several results
                // would all go to one file; that case throws before Word is started.
                if (!string.IsNullOrEmpty(actualPath))
                {
                    if (pdfToWord.Results.Count > 1)
                    {
                        throw new System.InvalidOperationException();
                    }
                }

                try
                {
                    // Starts a Word instance through COM from its class id and casts it to the
                    // interop Application interface.
                    wordApplication = (Microsoft.Office.Interop.Word.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046")));
                    // The current alert level is saved so the finally block can restore it after
                    // alerts are turned off for the silent open and save.
                    oldAlertLevel = wordApplication.DisplayAlerts;
                    wordApplication.DisplayAlerts = WdAlertLevel.wdAlertsNone;
                    foreach (var result in pdfToWord.Results)
                    {
                        if (result.Status == ConversionStatus.Succeeded)
                        {
                            // Each succeeded result must have exactly one output path. Otherwise
                            // the loop stops by throwing, and the finally block cleans up.
                            if (result.Paths.Count != 1)
                            {
                                throw new System.InvalidOperationException();
                            }

                            var path = result.Paths[0];
                            if (!string.IsNullOrEmpty(actualPath))
                            {
                                path = actualPath;
                            }

                            // Interop arguments are passed by ref as objects, and Type.Missing
                            // leaves an argument at its default. Here the file opens invisible and
                            // stays off the recent files list.
                            object filename = path;
                            object missing = global::System.Type.Missing;
                            object addToRecentFiles = false;
                            object visible = false;

                            var document = wordApplication.Documents.Open(ref filename, ref missing, ref missing, ref addToRecentFiles, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref visible, ref missing, ref missing, ref missing, ref missing);
                            // The file is saved over its own name in the XML document format with
                            // the current compatibility mode. It is then closed without a further
                            // save, since SaveAs2 already wrote it.
                            object fileFormat = global::Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatXMLDocument;
                            object compatibilityMode = global::Microsoft.Office.Interop.Word.WdCompatibilityMode.wdCurrent;

                            document.SaveAs2(ref filename, ref fileFormat, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref compatibilityMode);
                            object saveOption = WdSaveOptions.wdDoNotSaveChanges;
                            ((_Document)document).Close(ref saveOption, ref missing, ref missing);
                            // Each document's COM wrapper is released as soon as the document is
                            // closed.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                        }
                    }
                }
                finally
                {
                    // Runs on success and on failure. Documents still open, for example after a
                    // throw between Open and Close, are closed unsaved and released. Alerts are
                    // then restored and Word quits.
                    if (wordApplication != null)
                    {
                        object missing = Type.Missing;
                        if (wordApplication.Documents.Count > 0)
                        {
                            object saveOption = WdSaveOptions.wdDoNotSaveChanges;
                            var enumerator = wordApplication.Documents.GetEnumerator();
                            while (enumerator.MoveNext())
                            {
                                var item = (_Document)enumerator.Current;
                                item.Close(ref saveOption, ref missing, ref missing);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(item);
                            }
                        }

                        wordApplication.DisplayAlerts = oldAlertLevel;

                        // Opening a document sets the template saved state to false. Word will ask if we want to save the normal template upon close. Preventing this is not possible, so we'll use a better workaround: set saved state to true.
                        wordApplication.NormalTemplate.Saved = true;
                        ((_Application)wordApplication).Quit(ref missing, ref missing, ref missing);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(wordApplication);
                        wordApplication = null;
                    }
                }
            }
        }

        /// <summary>
        /// Worker body for ConvertTo, run on the STA thread with the instance as its argument.
        /// Under ThreadLock it hooks the static progress handler, converts to p.Path,
        /// post-processes the Word output with that same path, and unhooks. Finished runs after the
        /// ThreadLock scope ends; a throw skips the rest, and Guarded calls Finished instead.
        /// </summary>
        private static void DoConvertTo(object arguments)
        {
            var p = arguments as SolidProcess;
            currentProcess = p;
            using (new ThreadLock())
            {
                p.Converter.Progress += new EventHandler<ProgressEventArgs>(Converter_Progress);
                p.Converter.ConvertTo(p.Path, p.Overwrite);
                // Passing p.Path makes ConverterPostProcess open the file at that path instead of
                // each result's own path whenever the path is non-empty.
                p.ConverterPostProcess(p.Path);
                // A new delegate for the same static method compares equal to the one added, so
                // this removes the subscription.
                p.Converter.Progress -= new EventHandler<ProgressEventArgs>(Converter_Progress);
            }

            p.Finished();
        }

        /// <summary>
        /// Forwards the converter's percentage, on the worker thread, to the process stored in
        /// currentProcess.
        /// </summary>
        static void Converter_Progress(object sender, ProgressEventArgs e)
        {
            currentProcess.SetProgress(e.Progress);
        }

        /// <summary>
        /// Worker body for Transform. With a transformer set, the static PdfTransformer.Transform
        /// applies it to the stored PdfDocument, and the result goes to TransformationResult. With
        /// no transformer, nothing runs and TransformationResult keeps its value.
        /// </summary>
        private static void DoTransform(object arguments)
        {
            var p = arguments as SolidProcess;
            using (new ThreadLock())
            {
                if (p.Transformer != null)
                {
                    p.TransformationResult = PdfTransformer.Transform(p.PdfDocument, p.Transformer);
                }
            }

            p.Finished();
        }

        /// <summary>
        /// Worker body for ApplyOptions. It opens the PDF at p.Path and resets the catalog's open
        /// action, page layout, page mode and viewer preferences. It rebuilds those and the
        /// security settings from OptionsStorage.Current, stamps the info dates, and saves the file
        /// in place, encrypted when a password option applies.
        /// </summary>
        private static void DoApplyOptions(object arguments)
        {
            var p = arguments as SolidProcess;
            using (new ThreadLock())
            {
                using (var document = new PdfDocument(p.Path))
                {
                    if (!string.IsNullOrEmpty(p.OpenPassword))
                    {
                        document.Open(p.OpenPassword);
                    }
                    else
                    {
                        document.Open();
                    }

                    // The reset comes first so that settings the options turn off do not survive
                    // from the file; each later block writes only what is on.
                    var catalog = document.Catalog as Catalog;
                    catalog.OpenAction = null;
                    catalog.PageLayout = PageLayout.SinglePage;
                    catalog.PageMode = PageMode.UseNone;
                    catalog.RemoveViewerPreferences();

                    PdfPasswordSecurityHandler passwordSecurityHandler = null;

                    // An open action is written when the magnification mode is not Default or the
                    // percentage is not 100. With mode Default and, say, 125 percent, the
                    // destination still gets null left, top and zoom, so the percentage alone has
                    // no effect.
                    if (OptionsStorage.Current.ViewMagnificationPercent != 100.0f || OptionsStorage.Current.ViewMagnification != Model.Pdf.Pages.Plumbing.PageMagnification.Default)
                    {
                        // Zoom
                        // 2 0 R /XYZ null null 1.25
                        // 2 0 R /Fit
                        // 2 0 R /FitH null
                        // 2 0 R /FitV null
                        // 2 0 R /FitBH null
                        var pdfArray = new PdfArray(document);
                        // The destination points at the first page by copying its object and
                        // generation ids into a new reference, so the document must have at least
                        // one page.
                        var pageCollection = document.GetPages();
                        var pageReference = new PdfReference(document);
                        pageReference.ObjectId = pageCollection[0].OriginalReference.ObjectId;
                        pageReference.GenerationId = pageCollection[0].OriginalReference.GenerationId;
                        pdfArray.Add(pageReference);
                        var destinationType = new PdfName(document);
                        pdfArray.Add(destinationType);
                        PdfItem topToken = null;
                        PdfItem leftToken = null;
                        PdfItem zoomToken = null;
                        // Each mode fills only the operands its destination type takes; Fit takes
                        // none.
                        switch (OptionsStorage.Current.ViewMagnification)
                        {
                            case Model.Pdf.Pages.Plumbing.PageMagnification.Default:
                                destinationType.Value = "XYZ";
                                topToken = new PdfNull(document);
                                leftToken = new PdfNull(document);
                                zoomToken = new PdfNull(document);
                                break;
                            // Example: a ViewMagnificationPercent of 150 gives a zoom of 1.5, with
                            // -32768 written for both left and top.
                            case Model.Pdf.Pages.Plumbing.PageMagnification.ZoomView:
                                destinationType.Value = "XYZ";
                                topToken = new PdfNumber(document);
                                (topToken as PdfNumber).Value = -32768;
                                leftToken = new PdfNumber(document);
                                (leftToken as PdfNumber).Value = -32768;
                                zoomToken = new PdfNumber(document);
                                (zoomToken as PdfNumber).Value = OptionsStorage.Current.ViewMagnificationPercent / 100d;
                                break;
                            case Model.Pdf.Pages.Plumbing.PageMagnification.FullPage:
                                destinationType.Value = "Fit";
                                break;
                            case Model.Pdf.Pages.Plumbing.PageMagnification.FitWidth:
                                destinationType.Value = "FitH";
                                topToken = new PdfNumber(document);
                                (topToken as PdfNumber).Value = -32768;
                                break;
                            case Model.Pdf.Pages.Plumbing.PageMagnification.FitHeight:
                                destinationType.Value = "FitV";
                                leftToken = new PdfNumber(document);
                                (leftToken as PdfNumber).Value = -32768;
                                break;
                            case Model.Pdf.Pages.Plumbing.PageMagnification.FitBox:
                                destinationType.Value = "FitBH";
                                topToken = new PdfNumber(document);
                                (topToken as PdfNumber).Value = -32768;
                                break;
                            default:
                                break;
                        }

                        // Operands are appended as left, then top, then zoom. XYZ becomes [page
                        // /XYZ left top zoom], while FitH and FitBH get only top and FitV only
                        // left.
                        if (leftToken != null)
                        {
                            pdfArray.Add(leftToken);
                        }

                        if (topToken != null)
                        {
                            pdfArray.Add(topToken);
                        }

                        if (zoomToken != null)
                        {
                            pdfArray.Add(zoomToken);
                        }

                        // Assign catalog OpenAction
                        catalog.OpenAction = pdfArray;
                    }

                    // A ViewerPreferences dictionary is built only when at least one of these
                    // options is on; otherwise the entry removed by the reset stays absent.
                    if (OptionsStorage.Current.ViewHideToolbars || OptionsStorage.Current.ViewHideMenubar || OptionsStorage.Current.ViewHideControls || OptionsStorage.Current.ViewWindowResize || OptionsStorage.Current.ViewWindowCenter || OptionsStorage.Current.ViewWindowShow != Model.Pdf.Pages.Plumbing.WindowShow.Disabled || OptionsStorage.Current.ViewWindowFullScreen)
                    {
                        var viewerPreferences = new PdfDictionary(document);

                        if (OptionsStorage.Current.ViewHideToolbars)
                        {
                            var hideToolBar = new PdfBoolean(document);
                            hideToolBar.Value = true;
                            viewerPreferences["HideToolbar"] = hideToolBar;
                        }

                        if (OptionsStorage.Current.ViewHideMenubar)
                        {
                            var hideMenuBar = new PdfBoolean(document);
                            hideMenuBar.Value = true;
                            viewerPreferences["HideMenubar"] = hideMenuBar;
                        }

                        if (OptionsStorage.Current.ViewHideControls)
                        {
                            var hideWindowUI = new PdfBoolean(document);
                            hideWindowUI.Value = true;
                            viewerPreferences["HideWindowUI"] = hideWindowUI;
                        }

                        if (OptionsStorage.Current.ViewWindowResize)
                        {
                            var fitWindow = new PdfBoolean(document);
                            fitWindow.Value = true;
                            viewerPreferences["FitWindow"] = fitWindow;
                        }

                        if (OptionsStorage.Current.ViewWindowCenter)
                        {
                            var centerWindow = new PdfBoolean(document);
                            centerWindow.Value = true;
                            viewerPreferences["CenterWindow"] = centerWindow;
                        }

                        // Any ViewWindowShow value other than Disabled sets DisplayDocTitle to
                        // true.
                        if (OptionsStorage.Current.ViewWindowShow != Model.Pdf.Pages.Plumbing.WindowShow.Disabled)
                        {
                            var displayTitle = new PdfBoolean(document);
                            displayTitle.Value = true;
                            viewerPreferences["DisplayDocTitle"] = displayTitle;
                        }

                        // In full screen, the chosen navigation tab is kept as
                        // NonFullScreenPageMode, because PageMode itself is set to full screen
                        // below.
                        if (OptionsStorage.Current.ViewWindowFullScreen)
                        {
                            var nonFullScreenPageMode = new PdfName(document);
                            switch (OptionsStorage.Current.ViewNavigationTab)
                            {
                                case Model.Pdf.Pages.Plumbing.NavigationTab.None:
                                    nonFullScreenPageMode.Value = "UseNone";
                                    break;
                                case Model.Pdf.Pages.Plumbing.NavigationTab.Bookmarks:
                                    nonFullScreenPageMode.Value = "UseOutlines";
                                    break;
                                case Model.Pdf.Pages.Plumbing.NavigationTab.Thumbnails:
                                    nonFullScreenPageMode.Value = "UseThumbs";
                                    break;
                                case Model.Pdf.Pages.Plumbing.NavigationTab.Layers:
                                    nonFullScreenPageMode.Value = "UseOC";
                                    break;
                                case Model.Pdf.Pages.Plumbing.NavigationTab.Attachments:
                                    nonFullScreenPageMode.Value = "UseAttachments";
                                    break;
                                default:
                                    break;
                            }

                            viewerPreferences["NonFullScreenPageMode"] = nonFullScreenPageMode;
                        }

                        // Written straight into the catalog dictionary, replacing any
                        // ViewerPreferences entry.
                        document.CatalogDictionary["ViewerPreferences"] = viewerPreferences;
                    }

                    // Full screen takes precedence over the navigation tab for PageMode. An
                    // unlisted tab value leaves the UseNone set by the reset.
                    if (OptionsStorage.Current.ViewWindowFullScreen)
                    {
                        catalog.PageMode = PageMode.UseFullScreen;
                    }
                    else
                    {
                        switch (OptionsStorage.Current.ViewNavigationTab)
                        {
                            case Model.Pdf.Pages.Plumbing.NavigationTab.None:
                                catalog.PageMode = PageMode.UseNone;
                                break;
                            case Model.Pdf.Pages.Plumbing.NavigationTab.Bookmarks:
                                catalog.PageMode = PageMode.UseOutlines;
                                break;
                            case Model.Pdf.Pages.Plumbing.NavigationTab.Thumbnails:
                                catalog.PageMode = PageMode.UseThumbnails;
                                break;
                            case Model.Pdf.Pages.Plumbing.NavigationTab.Layers:
                                catalog.PageMode = PageMode.UseLayers;
                                break;
                            case Model.Pdf.Pages.Plumbing.NavigationTab.Attachments:
                                catalog.PageMode = PageMode.UseAttachments;
                                break;
                            default:
                                break;
                        }
                    }

                    // Maps the option's layout names to catalog layouts, for example Facing to
                    // TwoPageLeft and CoverPage to TwoPageRight. An unlisted value keeps
                    // SinglePage from the reset.
                    switch (OptionsStorage.Current.ViewPageLayout)
                    {
                        case Model.Pdf.Pages.Plumbing.PageLayout.SinglePage:
                            catalog.PageLayout = PageLayout.SinglePage;
                            break;
                        case Model.Pdf.Pages.Plumbing.PageLayout.Continuous:
                            catalog.PageLayout = PageLayout.OneColumn;
                            break;
                        case Model.Pdf.Pages.Plumbing.PageLayout.CoverPage:
                            catalog.PageLayout = PageLayout.TwoPageRight;
                            break;
                        case Model.Pdf.Pages.Plumbing.PageLayout.Facing:
                            catalog.PageLayout = PageLayout.TwoPageLeft;
                            break;
                        case Model.Pdf.Pages.Plumbing.PageLayout.ContinuousFacing:
                            catalog.PageLayout = PageLayout.TwoColumnLeft;
                            break;
                        case Model.Pdf.Pages.Plumbing.PageLayout.ContinuousCoverPage:
                            catalog.PageLayout = PageLayout.TwoColumnRight;
                            break;
                        default:
                            break;
                    }

                    passwordSecurityHandler = null;
                    // Encryption is set up only when a password option is on and the algorithm is
                    // not None. Otherwise passwordSecurityHandler stays null and the file is saved
                    // with plain Save.
                    if (OptionsStorage.Current.SecurityUsingDocumentPassword || OptionsStorage.Current.SecurityUsingPermissionsPassword)
                    {
                        if (OptionsStorage.Current.SecurityEncryptionAlgorithm != EncryptionAlgorithm.None)
                        {
                            passwordSecurityHandler = new PdfPasswordSecurityHandler();
                            // A document password alone is set as both the open and the owner
                            // password, with PermissionsRevision3.
                            if (OptionsStorage.Current.SecurityUsingDocumentPassword)
                            {
                                passwordSecurityHandler.OpenPassword = Security.GetUnsecuredString(OptionsStorage.Current.DocumentPassword);
                                passwordSecurityHandler.OwnerPassword = passwordSecurityHandler.OpenPassword;
                                passwordSecurityHandler.Permissions = AccessPermissions.PermissionsRevision3;
                            }

                            // A permissions password overrides the owner password and resets
                            // permissions to None for the switches below to add back. It also
                            // gives an empty open password when no document password was set.
                            if (OptionsStorage.Current.SecurityUsingPermissionsPassword)
                            {
                                passwordSecurityHandler.OwnerPassword = Security.GetUnsecuredString(OptionsStorage.Current.PermissionsPassword);
                                passwordSecurityHandler.Permissions = AccessPermissions.None;
                                if (passwordSecurityHandler.OpenPassword == null)
                                {
                                    passwordSecurityHandler.OpenPassword = string.Empty;
                                }
                            }

                            passwordSecurityHandler.EncryptionAlgorithm = OptionsStorage.Current.SecurityEncryptionAlgorithm;
                            if (OptionsStorage.Current.SecurityUsingPermissionsPassword)
                            {
                                // Example: high-resolution printing plus copying gives Printing,
                                // FaithfulPrinting and ExtractTextGraphics on top of None;
                                // Disabled choices add nothing.
                                switch (OptionsStorage.Current.SecurityPrintingAllowed)
                                {
                                    case RestrictedPrinting.LowResolution:
                                        passwordSecurityHandler.Permissions |= AccessPermissions.Printing;
                                        break;
                                    case RestrictedPrinting.HighResolution:
                                        passwordSecurityHandler.Permissions |= AccessPermissions.Printing | AccessPermissions.FaithfulPrinting;
                                        break;
                                    case RestrictedPrinting.Disabled:
                                        break;
                                    default:
                                        break;
                                }

                                switch (OptionsStorage.Current.SecurityChangesAllowed)
                                {
                                    case RestrictedChangesAllowed.PageTemplatingInsertRotateDelete:
                                        passwordSecurityHandler.Permissions |= AccessPermissions.InsertDeleteRotateDocument;
                                        break;
                                    case RestrictedChangesAllowed.OnlyFillFormFields:
                                        passwordSecurityHandler.Permissions |= AccessPermissions.FillForms;
                                        break;
                                    case RestrictedChangesAllowed.CommentingDigitalSigningFillingInFormFields:
                                        passwordSecurityHandler.Permissions |= AccessPermissions.FillForms | AccessPermissions.CommentingDigitalSigningFillingInFormFields;
                                        break;
                                    case RestrictedChangesAllowed.AnythingExceptExtractingPagesForFullPageRefinements:
                                        passwordSecurityHandler.Permissions |= AccessPermissions.ModifyContents | AccessPermissions.FillForms | AccessPermissions.CommentingDigitalSigningFillingInFormFields;
                                        break;
                                    case RestrictedChangesAllowed.Disabled:
                                        break;
                                    default:
                                        break;
                                }

                                if (OptionsStorage.Current.SecurityEnableCopying)
                                {
                                    // Extracting and selecting text
                                    passwordSecurityHandler.Permissions |= AccessPermissions.ExtractTextGraphics;
                                }

                                if (OptionsStorage.Current.SecurityEnableReader)
                                {
                                    passwordSecurityHandler.Permissions |= AccessPermissions.ViewerHintBitEnable;
                                }
                            }
                        }
                    }

                    // One timestamp serves both dates. The producer and creation date are written
                    // only when a producer was passed, while the modification date is always
                    // written.
                    var date = new PdfDate(DateTime.Now);

                    if (!string.IsNullOrEmpty(p.Producer))
                    {
                        document.Info.Producer = p.Producer;
                        document.Info.CreationDate = date;
                    }

                    document.Info.ModificationDate = date;

                    document.Dirty = true;

                    if (passwordSecurityHandler == null)
                    {
                        document.Save();
                    }
                    else
                    {
                        // A failed protected save is rethrown as InvalidOperationException with
                        // the same message and the original as inner exception, for Guarded to
                        // report.
                        try
                        {
                            document.SaveProtected(passwordSecurityHandler);
                        }
                        catch (Exception ex)
                        {
                            throw new System.InvalidOperationException(ex.Message, ex);
                        }
                    }

                    document.Dispose();
                }
            }

            p.Finished();
        }

        /// <summary>
        /// Path and overwrite flag are stored before the thread starts, because DoConvertTo reads
        /// them from the instance. The thread is STA for the Word COM work in ConverterPostProcess,
        /// and the caller then blocks in ShowProgress until the worker finishes.
        /// </summary>
        public void ConvertTo(string path, bool overwrite)
        {
            this.Path = path;
            this.Overwrite = overwrite;
            var thread = new Thread(arguments => this.Guarded(DoConvertTo, arguments));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Name = "SolidProcess DoConvertTo";
            thread.Start(this);
            this.ShowProgress(this.Owner);
        }

        /// <summary>
        /// Same pattern as ConvertTo: the document is stored first, the worker transforms it, and
        /// the outcome is left in TransformationResult.
        /// </summary>
        public void Transform(PdfDocument document)
        {
            this.PdfDocument = document;
            var thread = new Thread(arguments => this.Guarded(DoTransform, arguments));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Name = "SolidProcess DoTransform";
            thread.Start(this);
            this.ShowProgress(this.Owner);
        }

        /// <summary>
        /// Stores the path, options, producer and reopen password on the instance before the thread
        /// starts. DoApplyOptions then runs on an STA worker while the progress dialog blocks the
        /// caller.
        /// </summary>
        internal void ApplyOptions(string path, OptionsStorage optionsStorage, string producer, string reopenPassword)
        {
            this.Path = path;
            this.Options = optionsStorage;
            this.Producer = producer;
            this.OpenPassword = reopenPassword;
            var thread = new Thread(arguments => this.Guarded(DoApplyOptions, arguments));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Name = "SolidProcess DoApplyOptions";
            thread.Start(this);
            this.ShowProgress(this.Owner);
        }
    }
}
