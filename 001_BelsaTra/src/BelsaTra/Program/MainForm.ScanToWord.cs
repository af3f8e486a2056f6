/*
 * Saves the scanned page model and imports scanned images into it. Saving writes the model to a
 * temporary PDF under the user path. It then either runs one PDF-to-Word job, with a modal
 * progress form, and copies the job's first output to the target file, or saves the model straight
 * to the chosen file; the temporary PDF is deleted once a save completes. Commands are switched
 * off and on through a shared counter, so nested DisableCommands/EnableCommands pairs change the
 * UI only at the outermost level. Scanner notifications are marshalled onto the UI thread, and
 * each image is inserted into whichever page view is active, rotated to match auto-rotation,
 * checked for colour depth and deleted. Most ribbon handlers defer their work through BeginInvoke,
 * so it runs after the click event has returned.
 */
namespace BelsaTra.Program
{
    using System;
    using System.Windows.Forms;
    using BelsaTra.App.Options;
    using SolidFramework;
    using SolidFramework.Forms;
    using SolidFramework.Imaging;
    using System.IO;
    using Syncfusion.Windows.Forms.Tools;
    using SolidFramework.Converters.Plumbing;
    using SolidFramework.Model.Pdf.Pages;
    using SolidFramework.Plumbing;
    using SolidFramework.Services;
    using SolidFramework.Services.Plumbing;
    using System.Drawing;
    using System.Drawing.Imaging;

    /// <summary>
    /// Main form for BelsaTra.
    /// </summary>
    public partial class MainForm : RibbonForm
    {
        /// <summary>
        /// Returns true once the pages are saved or converted. It returns false when the save
        /// dialog is cancelled, the progress form is cancelled or the job does not complete. With
        /// OfficeCalledType.None it asks for a file name and chooses Word conversion or a plain
        /// save by extension. Otherwise it skips the dialog, always converts to Docx, writes to
        /// officeFileName and closes the form. Every false return taken after DisableCommands calls
        /// EnableCommands first, so the counter stays balanced.
        /// </summary>
        private bool DoThumbnailsSave()
        {
            PagesModel pagesModel = thumbnailsView.Model;

            // Path of the temporary scan results
            string scan_persist_path = Path.Combine(app.UserPath, "scanner_persist.pdf");

            // Set up a save dialog
            SolidSaveFileDialog saveFileDialog = new SolidSaveFileDialog(this);
            // OverwritePrompt starts off here and is set again from the stored OverwriteFile
            // option in the stand-alone branch, just before the dialog is shown.
            saveFileDialog.AddExtension = true;
            saveFileDialog.Filter = global.SaveAsFilter;
            saveFileDialog.OverwritePrompt = false;

            // Pre-selects the filter entry that matches the stored preferred Word type: 0 when
            // that type is Docx, 1 for anything else.
            if (OptionsStorage.Current.WordDocType == WordDocumentType.Docx)
            {
                saveFileDialog.FilterIndex = 0;
            }
            else
            {
                saveFileDialog.FilterIndex = 1;
            }

            // The start folder is chosen from the stored target folder list and selection, with
            // the last import folder also passed in.
            saveFileDialog.InitialDirectory = OptionsStorage.GetOutputDirectory(OptionsStorage.Current.TargetFolderList, OptionsStorage.Current.CurrentSelectedFolder, lastImportFolder, false);
            // Determine watermark path
            string watermarkPath = Path.Combine(app.UserPath, "SolidDefault_DocTrial");
            // Any earlier watermark file is removed on every save, so a watermark image exists at
            // this path only when the user check below fails. The job's ImageWatermarkPath is set
            // to this path in both branches either way.
            if (File.Exists(watermarkPath))
            {
                File.Delete(watermarkPath);
            }

            // The embedded watermark resource is written out as a PNG for unverified users only.
            if (!app.VerifyUser())
            {
                Properties.Resources.watermark.Save(watermarkPath, ImageFormat.Png);
            }

            // Save, editing if necessary unless this is a stand-alone office conversion
            if (this.OfficeCalledType == OfficeCalledType.None)
            {
                // Save the model to the scan_persist path
                saveFileDialog.OverwritePrompt = !OptionsStorage.Current.OverwriteFile;
                // The model is written to the temporary PDF whatever the dialog returns, because
                // the conversion below reads its source from that file. The cursor is set before
                // the save and DoEvents lets it repaint while the save blocks the UI thread.
                DialogResult result = saveFileDialog.ShowDialog();
                this.Cursor = Cursors.WaitCursor;
                Application.DoEvents();
                pagesModel.Save(scan_persist_path);
                this.Cursor = Cursors.Default;
                Application.DoEvents();

                // Convert the saved PDF into Word or do something else depending on the extension
                if (result == DialogResult.OK)
                {
                    // Disable commands
                    DisableCommands();

                    // Check exension type for being Word or something else
                    if (Path.GetExtension(saveFileDialog.FileName).ToLowerInvariant() == ".docx" || Path.GetExtension(saveFileDialog.FileName).ToLowerInvariant() == ".rtf")
                    {
                        // Kept outside the try so Word is started only after the finally block has
                        // disposed the job and closed the processor.
                        bool launchWord = false;
                        // Set up the job processor
                        JobProcessor jobProcessor = new JobProcessor();
                        // Only one job is ever submitted, so one worker is enough.
                        jobProcessor.WorkerCount = 1;

                        // Set up the job
                        PdfToWordJobEnvelope job = new PdfToWordJobEnvelope();

                        try
                        {
                            // Set up the job
                            job.SourcePath = scan_persist_path;
                            // The job mirrors the stored conversion options one for one. The only
                            // derived values are the annotation mode and the output type, set a
                            // few lines down.
                            job.GraphicsAsImages = OptionsStorage.Current.VectorsAsImages;
                            job.ImageWatermarkPath = watermarkPath;
                            job.AutoRotate = OptionsStorage.Current.AutoRotate;
                            job.KeepBackgroundColorText = OptionsStorage.Current.KeepBackgroundColorText;
                            job.KeepInvisibleText = OptionsStorage.Current.KeepInvisibleText;
                            job.TextRecoveryLanguage = OptionsStorage.Current.OcrLanguageID;
                            job.TextRecoveryNseType = OptionsStorage.Current.TextRecoveryNSE;
                            job.TextRecoveryType = OptionsStorage.Current.TextRecovery;
                            job.HeaderAndFooterMode = OptionsStorage.Current.HeaderAndFooterMode;
                            job.DetectLists = OptionsStorage.Current.DetectLists;
                            job.DetectTables = OptionsStorage.Current.DetectTables;
                            // Annotations true gives editable markup in the output; false flattens
                            // it into the page content.
                            job.MarkupAnnotConversionType = OptionsStorage.Current.Annotations ? MarkupAnnotConversionType.Editable : MarkupAnnotConversionType.Flatten;
                            // Only ".docx" and ".rtf" reach this point, so ".docx" maps to Docx
                            // and ".rtf" falls to Rtf. The comparison is lower-cased, so
                            // "Report.DOCX" counts as Docx.
                            job.OutputType = Path.GetExtension(saveFileDialog.FileName).ToLowerInvariant() == ".docx" ? WordDocumentType.Docx : WordDocumentType.Rtf;
                            job.ReconstructionMode = OptionsStorage.Current.ReconstructionMode;

                            // Submit the job
                            jobProcessor.SubmitJob(job);

                            // Set up progress form
                            using ProgressForm progressForm = new ProgressForm();

                            // Associate the dock control to ensure it exits when closed
                            progressForm.DockControl = dockControl;

                            // Prepare the progress form
                            progressForm.SetProgressByMultipleJobs(jobProcessor);

                            // Show the progress
                            progressForm.ShowDialog(this);

                            // If cancelled, abort further processing
                            if (progressForm.Cancelled)
                            {
                                // DisableCommands was called above, so this release must run
                                // before the early return or the UI stays locked.
                                EnableCommands();
                                return false;
                            }

                            // Check results
                            if (job.Status == JobStatus.Completed)
                            {
                                // Copy result to the SaveFileDialog's filename
                                Utilities.FileCopy(job.OutputPaths[0], saveFileDialog.FileName, true);
                                // Launch word if necessary
                                launchWord = OptionsStorage.Current.LaunchAssociated && !string.IsNullOrEmpty(SolidFramework.SolidEnvironment.Word) && this.OfficeCalledType == OfficeCalledType.None;
                            }
                            else
                            {
                                // Nothing was written: the pages stay unsaved
                                EnableCommands();
                                // A failed or incomplete job leaves thumbnailsWorkChanged
                                // untouched, so a later close still offers to save.
                                return false;
                            }
                        }
                        finally
                        {
                            // Always close the job and envelope
                            job.Dispose();
                            // Runs on every exit from the try, including the cancel and failure
                            // returns, after the job envelope is disposed.
                            jobProcessor.Close();
                        }

                        // Launch Word if necessary
                        if (launchWord)
                        {
                            // Reached only when LaunchAssociated is set, a Word location is known
                            // and the form is not Office-called.
                            System.Diagnostics.Process.Start(saveFileDialog.FileName);
                        }
                    }
                    else
                    {
                        // other file types: just save
                        this.Cursor = Cursors.WaitCursor;
                        // Non-Word extensions skip conversion; the model writes the chosen file
                        // itself, with true passed as its second argument.
                        Application.DoEvents();
                        pagesModel.Save(saveFileDialog.FileName, true);
                        this.Cursor = Cursors.Default;
                    }

                    // Now, restore command buttons
                    EnableCommands();
                }
                else
                {
                    // User cancelled from the save dialog.
                    return false;
                }
            }
            else
            {
                // Convert directly for the calling Office application.
                DisableCommands();

                // Save to scan persist
                pagesModel.Save(scan_persist_path);

                // Set up the job processor
                JobProcessor jobProcessor = new JobProcessor();

                // Set up the job
                PdfToWordJobEnvelope job = new PdfToWordJobEnvelope();

                // Same job setup as the stand-alone branch, except that the output is always Docx
                // and the result goes to officeFileName. No save dialog is involved, so
                // OverwritePrompt and the extension check play no part here.
                try
                {
                    // Set up the job
                    job.SourcePath = scan_persist_path;
                    job.GraphicsAsImages = OptionsStorage.Current.VectorsAsImages;
                    job.ImageWatermarkPath = watermarkPath;
                    job.AutoRotate = OptionsStorage.Current.AutoRotate;
                    job.KeepBackgroundColorText = OptionsStorage.Current.KeepBackgroundColorText;
                    job.KeepInvisibleText = OptionsStorage.Current.KeepInvisibleText;
                    job.TextRecoveryLanguage = OptionsStorage.Current.OcrLanguageID;
                    job.TextRecoveryNseType = OptionsStorage.Current.TextRecoveryNSE;
                    job.TextRecoveryType = OptionsStorage.Current.TextRecovery;
                    job.HeaderAndFooterMode = OptionsStorage.Current.HeaderAndFooterMode;
                    job.DetectLists = OptionsStorage.Current.DetectLists;
                    job.DetectTables = OptionsStorage.Current.DetectTables;
                    job.MarkupAnnotConversionType = OptionsStorage.Current.Annotations ? MarkupAnnotConversionType.Editable : MarkupAnnotConversionType.Flatten;
                    // The calling Office application receives Docx regardless of the stored
                    // WordDocType.
                    job.OutputType = WordDocumentType.Docx;
                    job.ReconstructionMode = OptionsStorage.Current.ReconstructionMode;

                    // Submit the job
                    jobProcessor.SubmitJob(job);

                    // Set up progress form
                    using ProgressForm progressForm = new ProgressForm();

                    // Associate the dock control to ensure it exits when closed
                    progressForm.DockControl = dockControl;

                    // Prepare the progress form
                    progressForm.SetProgressByMultipleJobs(jobProcessor);

                    // Show the progress
                    progressForm.ShowDialog(this);

                    // If cancelled, abort further processing
                    if (progressForm.Cancelled)
                    {
                        // Pairs with the DisableCommands at the start of this branch before the
                        // cancel return.
                        EnableCommands();
                        return false;
                    }

                    // Check results
                    if (job.Status == JobStatus.Completed)
                    {
                        // Copy result to the Office document's filename
                        Utilities.FileCopy(job.OutputPaths[0], officeFileName, true);
                    }
                    else
                    {
                        // Nothing was written: the pages stay unsaved
                        EnableCommands();
                        // Pairs with the branch's DisableCommands; the form stays open because the
                        // close code at the end is not reached.
                        return false;
                    }
                }
                finally
                {
                    // Always close the job and envelope
                    job.Dispose();
                    // Runs whether the job completed, failed or was cancelled.
                    jobProcessor.Close();
                }

                // Released before the temporary PDF is deleted and before a possible Close below.
                EnableCommands();
            }

            // No matter how the save proceeds, we need to clean up
            File.Delete(scan_persist_path);

            // Everything is saved
            thumbnailsWorkChanged = false;

            // Quit the application if called from MSWord
            if (this.OfficeCalledType != OfficeCalledType.None)
            {
                // Clearing the model and resetting thumbnailsWorkChanged first means
                // CloseThumbnailsModel finds nothing unsaved if it runs during the close.
                pagesModel.Clear();
                this.Close();
                return true;
            }
            else
            {
                // The stand-alone save leaves the model loaded for further editing.
                return true;
            }
        }

        /// <summary>
        /// Returns whether the page model may be discarded. With no model it returns true at once.
        /// While the model is working it returns false without prompting. It removes any leftover
        /// temporary PDF, asks to save only when there are unsaved changes and at least one page,
        /// and clears the model when it goes ahead. For example, Yes followed by cancelling the
        /// save dialog makes DoThumbnailsSave return false, so this returns false and the pages are
        /// kept.
        /// </summary>
        internal bool CloseThumbnailsModel()
        {
            PagesModel pagesModel = thumbnailsView.Model;
            if (pagesModel == null)
            {
                return true;
            }

            // Path of the temporary scan results
            string scan_persist_path = Path.Combine(app.UserPath, "scanner_persist.pdf");

            // can't quit if busy
            if (pagesModel.Working)
            {
                // Background work on the model blocks closing; the caller gets false and the model
                // is not touched.
                return false;
            }

            // make sure scanner persist does not exist
            if (File.Exists(scan_persist_path))
            {
                // A temporary PDF left behind by a save that returned early is removed here.
                File.Delete(scan_persist_path);
            }

            // prompt for save as necessary
            if (thumbnailsWorkChanged && pagesModel.PageCount > 0)
            {
                // Cancel keeps the model. Yes saves first and gives up if that save returns false.
                // No falls through and discards the pages.
                DialogResult result = SolidFramework.Forms.SolidMessageBox.Show(this, global.SaveChangesPrompt, pagesModel.PopupTitle,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);

                if (result == DialogResult.Cancel)
                    return false;
                if (result == DialogResult.Yes && !DoThumbnailsSave())
                    return false;
            }

            // Reached after No, after a successful save or when there was nothing to save.
            pagesModel.Clear();
            return true;
        }

        /// <summary>
        /// Toggles every input surface together (ribbon, both page views, the startup control and
        /// the drag-and-drop flag) and shows the wait cursor while disabled.
        /// </summary>
        private void EnableDisable(bool enabled)
        {
            ribbonControlAdv1.Enabled = enabled;
            thumbnailsView.Enabled = enabled;
            pdfViewer1.Enabled = enabled;

            dragAndDropEnabled = enabled;
            startupControl.Enabled = enabled;

            if (enabled)
            {
                Cursor = Cursors.Default;
            }
            else
            {
                Cursor = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// Increments the shared counter under a lock and changes the UI only on the first level.
        /// For example, DotoolStripSavetoWord disables (count 1) and DoThumbnailsSave disables
        /// again (count 2). The inner EnableCommands drops it to 1 and the outer one to 0, so the
        /// UI comes back once, after the whole save.
        /// </summary>
        private void DisableCommands()
        {
            lock (this)
            {
                disableCount++;
            }

            if (disableCount == 1)
            {
                // send cancel to the scan split button if it is a valid handle
                if (this.ToolStripScanToWord != null && this.ToolStripScanToWord.Handle != IntPtr.Zero)
                {
                    // Each handle is checked for a non-zero value before the message is posted to
                    // it.
                    SendMessage(this.ToolStripScanToWord.Handle, WM_MOUSELEAVE, 0, 0);
                }
                // send cancel to the conversion split button if it is a valid handle
                if (this.ToolStripConvert != null && this.ToolStripConvert.Handle != IntPtr.Zero)
                {
                    SendMessage(this.ToolStripConvert.Handle, WM_MOUSELEAVE, 0, 0);
                }
                // send cancel to the scanning split button if it is a valid handle  This handles the QuickBar instance.
                if (this.ToolStripSplitButtonScan != null)
                {
                    // The scan split button may sit on a toolbar other than the ribbon, so the
                    // message goes to its current parent strip.
                    ToolStrip parent = this.ToolStripSplitButtonScan.GetCurrentParent();
                    if (parent != null && parent.Handle != IntPtr.Zero)
                    {
                        SendMessage(parent.Handle, WM_MOUSELEAVE, 0, 0);
                    }
                }
                // Update forces an immediate repaint, so the disabled state shows before the
                // synchronous work that follows.
                EnableDisable(false);
                Update();
            }
        }

        /// <summary>
        /// Decrements the counter under the lock and throws if more enables than disables have been
        /// made. When the count reaches zero it re-enables the UI, brings the form to the front and
        /// refreshes the command states.
        /// </summary>
        private void EnableCommands()
        {
            lock (this)
            {
                disableCount--;

                if (disableCount < 0)
                {
                    throw new InvalidOperationException();
                }
            }

            if (disableCount == 0)
            {
                EnableDisable(true);
                Activate();
                UpdateUI();
            }
        }
        #region Thumbnails tab events
        
        /// <summary>
        /// Command availability depends on the page selection, so it is recomputed on every change.
        /// </summary>
        private void thumbnailsView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateUI();
        }
        /// <summary>
        /// Maps the three size menu items to 256, 150 and 100 pixels. The stored icon size is
        /// marked modified only when the size actually changes, so picking the current size does
        /// nothing.
        /// </summary>
        private void thumbnailsView_ContextMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Name == "toolStripMenuItemLargeIcon")
            {
                if (ThumbnailSize != 256)
                {
                    ThumbnailSize = 256;
                    AppDataStorage.Current.IconSize = AppDataStorage.Iconsize.Large;
                    AppDataStorage.Current.IsModified = true;
                }
            }
            else if (e.ClickedItem.Name == "toolStripMenuItemMediumIcon")
            {

                if (ThumbnailSize != 150)
                {
                    ThumbnailSize = 150;
                    AppDataStorage.Current.IconSize = AppDataStorage.Iconsize.Medium;
                    AppDataStorage.Current.IsModified = true;
                }
            }
            else if (e.ClickedItem.Name == "toolStripMenuItemSmallIcon")
            {

                if (ThumbnailSize != 100)
                {
                    ThumbnailSize = 100;
                    AppDataStorage.Current.IconSize = AppDataStorage.Iconsize.Small;
                    AppDataStorage.Current.IsModified = true;
                }
            }
        }

        /// <summary>
        /// The paste button follows the item count on the view's clipboard: enabled for one or more
        /// items, disabled for zero.
        /// </summary>
        private void thumbnailsView_ClipboardChanged(object sender, ClipboardEventArgs e)
        {
            if (e.Count > 0)
            {
                ToolStripButtonScanPaste.Enabled = true;
            }
            else
            {
                ToolStripButtonScanPaste.Enabled = false;
            }
        }

        /// <summary>
        /// Pairs the model's background work with the command counter: BeginWorkBegan disables and
        /// BackgroundWorkEnded enables. Every event except BackgroundWorkBegan, including
        /// BackgroundWorkEnded, marks the pages as changed and refreshes the UI, so finished work
        /// counts as an unsaved edit.
        /// </summary>
        private void thumbnailsModel_Changed(object sender, SolidFramework.Model.Pdf.Pages.ModelChangedEventArgs e)
        {
            if (e.Event == ModelChangedEvent.BackgroundWorkBegan)
            {
                DisableCommands();
            }
            else if (e.Event == ModelChangedEvent.BackgroundWorkEnded)
            {
                EnableCommands();
            }
            if (e.Event != ModelChangedEvent.BackgroundWorkBegan)
            {
                thumbnailsWorkChanged = true;
                UpdateUI();
            }
        }

        /// <summary>
        /// Close is queued with BeginInvoke, so it runs after the button's click handling has
        /// finished.
        /// </summary>
        private void toolStripButtonCancel_Click(object sender, EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(Close));
        }

        /// <summary>
        /// Copy, cut and paste are handed straight to the thumbnails view, which owns its own
        /// clipboard and raises ClipboardChanged.
        /// </summary>
        private void ToolStripButtonScanCopy_Click(object sender, EventArgs e)
        {
            thumbnailsView.Copy();
        }

        private void ToolStripButtonScanCut_Click(object sender, EventArgs e)
        {
            thumbnailsView.Cut();
        }

        private void ToolStripButtonScanPaste_Click(object sender, EventArgs e)
        {
            thumbnailsView.Paste();
        }

        #endregion

        #region Import & Delete tab

        /// <summary>
        /// Deferred with BeginInvoke, so the file dialog opens after the ribbon click has returned.
        /// </summary>
        private void toolStripButtonImportPDF_Click(object sender, EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(DotoolStripButtonImportPDF));
        }
        /// <summary>
        /// Both import commands share OpenFilesFromDialog and differ only in the filter they pass.
        /// </summary>
        private void DotoolStripButtonImportPDF()
        {
            OpenFilesFromDialog(global.ImportFileFilter);    // PDF only
        }
        private void toolStripButtonImportImage_Click(object sender, EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(DotoolStripButtonImportImage));
        }
        private void DotoolStripButtonImportImage()
        {
            OpenFilesFromDialog(global.ImportImageFilter);    // For images, Microsoft Office files
        }

        #endregion

        #region Save & Convert tab
        private void toolStripSavetoWord_Click(object sender, EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(DotoolStripSavetoWord));
        }
        /// <summary>
        /// Wraps the save in one more disable/enable level, so nested calls inside the save do not
        /// re-enable the UI early. The save's result is ignored, and the refresh is skipped when
        /// the view has no model.
        /// </summary>
        private void DotoolStripSavetoWord()
        {
            DisableCommands();
            DoThumbnailsSave();
            EnableCommands();

            // update UI
            if (thumbnailsView.Model != null)
            {
                UpdateUI();
            }
        }

        private void saveWithOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(DosaveWithOptionsToolStripMenuItem));
        }
        /// <summary>
        /// Saving goes ahead only when the options dialog returns OK; DoThumbnailsSave then reads
        /// the updated values from OptionsStorage.Current.
        /// </summary>
        private void DosaveWithOptionsToolStripMenuItem()
        {
            if (ShowOptions(this.GetDefaultOptionsPanel(), GetVisibleOptionsPanels()) != DialogResult.OK)
            {
                return;
            }

            DisableCommands();
            DoThumbnailsSave();
            EnableCommands();

            // update UI
            if (thumbnailsView.Model != null)
            {
                UpdateUI();
            }
        }
        #endregion

        #region Edit tab

        private void ToolStripButtonSelectAll_Click(object sender, EventArgs e)
        {
            // The viewer's thumbnail panel is shown first, so its select-all menu item acts on
            // visible thumbnails.
            pdfViewer1.ThumbnailsPanelShow(true);
            pdfViewer1.Thumbnails.SelectAllMenuItem.PerformClick();
        }

        private void ToolStripButtonScanSelectAll_Click(object sender, EventArgs e)
        {
            thumbnailsView.SelectAllMenuItem.PerformClick();
        }

        /// <summary>
        /// ThumbnailsOnly picks which view receives the command: the scan thumbnails view or the
        /// PDF viewer's thumbnail panel.
        /// </summary>
        private void ToolStripButtonRotateLeft_Click(object sender, EventArgs e)
        {
            if (ThumbnailsOnly)
            {
                thumbnailsView.RotateLeftMenuItem.PerformClick();
            }
            else
            {
                pdfViewer1.Thumbnails.RotateLeftMenuItem.PerformClick();
            }
        }

        private void ToolStripButtonRotateRight_Click(object sender, EventArgs e)
        {
            if (ThumbnailsOnly)
            {
                thumbnailsView.RotateRightMenuItem.PerformClick();
            }
            else
            {
                pdfViewer1.Thumbnails.RotateRightMenuItem.PerformClick();
            }
        }
        #endregion

        #region Scan tab
        /// <summary>
        /// Scanner notifications may arrive off the UI thread, so Invoke runs the handler
        /// synchronously on it. An Image action imports that file and FinishScan ends the scan; any
        /// other action is ignored.
        /// </summary>
        private void scanners_ScanNotification(object sender, ScanEventArgs e)
        {
            // If this is an image, do something with it
            if (e.Action == SolidFramework.Imaging.ScanAction.Image)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new SetScanCallback(this.DoScanningImport), new object[] { e.Image });
                }
                else
                {
                    DoScanningImport(e.Image);
                }
            }
            else if (e.Action == SolidFramework.Imaging.ScanAction.FinishScan)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new ScanEndedCallback(this.ScanEnded), new object[] { true, e });
                }
                else
                {
                    ScanEnded(true, e);
                }
            }
        }
        /// <summary>
        /// Done and Cancelled end silently; every other result shows an error naming a reason
        /// before commands are re-enabled. For example, NoImage formats ScanErrorNoImage into
        /// ScannerError. EnableCommands is called once for every result.
        /// </summary>
        private void ScanEnded(bool enabled, SolidFramework.Imaging.ScanEventArgs args)
        {
            this.Activate();
            if (args.Result != SolidFramework.Imaging.ScanEventResult.Done && args.Result != SolidFramework.Imaging.ScanEventResult.Cancelled)
            {
                string reason = string.Empty;
                switch (args.Result)
                {
                    case SolidFramework.Imaging.ScanEventResult.Error:
                    case SolidFramework.Imaging.ScanEventResult.Fail: reason = global.ScanErrorUnexpected; break;
                    case SolidFramework.Imaging.ScanEventResult.NoImage: reason = global.ScanErrorNoImage; break;
                    case SolidFramework.Imaging.ScanEventResult.Cancelled:
                    case SolidFramework.Imaging.ScanEventResult.UserCancelled: reason = global.ScanErrorCancelled; break;
                    case SolidFramework.Imaging.ScanEventResult.BadSave: reason = global.ScanErrorBadImageSave; break;
                    case SolidFramework.Imaging.ScanEventResult.NextFailed: reason = global.ScanErrorNextImageFailed; break;
                    case SolidFramework.Imaging.ScanEventResult.Offline: reason = global.ScannerOffline; break;
                    default: reason = global.ScanErrorUnknown; break;
                }

                SolidMessageBox.Show(this,
                    string.Format(global.ScannerError, reason)
                    , BelsaTra.Program.Properties.Resources.AppTitle
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Error);
            }
            EnableCommands();
        }

        /// <summary>
        /// Runs under a lock on the form, so images reported close together are imported one at a
        /// time. The image file is consumed: it is inserted, rotated if needed, checked for colour
        /// depth and deleted.
        /// </summary>
        private void DoScanningImport(String filename)
        {
            lock (this)
            {
                Logging.Instance.WriteLine("Importing scanned image file" + filename + ".");
                // Save a copy of the original to the QA folder if it exists
                if (Directory.Exists(@"C:\SolidScannedImaghes"))
                {
                    // When this folder exists, each scanned image is copied into it before import,
                    // overwriting a file of the same name.
                    string filenameOnly = Path.GetFileName(filename);
                    string tempFilename = Path.Combine(@"C:\SolidScannedImaghes", filenameOnly);
                    Logging.Instance.WriteLine("Copying " + filenameOnly + " to QA folder.");
                    File.Copy(filename, tempFilename, true);
                }


                //Check which thumbnailview is being used.
                if (ThumbnailsOnly == true)
                {
                    //Another check for which thumbnailview is being
                    //used to make all buttons work correctly
                    int currentInsertPosition;
                    // With a selection, the image goes in at the first selected index and the page
                    // just after it is then selected. For example, with selection [2] the page is
                    // inserted at 2 and item 3 is selected. With no selection it is appended at
                    // PageCount.
                    if (thumbnailsView.Model.Selection.Count > 0)
                    {
                        currentInsertPosition = thumbnailsView.Model.Selection[0];
                        OpenThumbnailsFile(filename, currentInsertPosition, true);
                        //Update the selected page.
                        thumbnailsView.Items[currentInsertPosition + 1].Selected = true;
                    }
                    else
                    {
                        currentInsertPosition = thumbnailsView.Model.PageCount;
                        OpenThumbnailsFile(filename, currentInsertPosition, true);
                    }

                    //Check if image was auto-rotated
                    //If so, apply the same rotation to the page
                    int wasrotated = 0;
                    // If reading the auto-rotation fails, a warning is shown and the angle stays
                    // 0, so the page is left unrotated.
                    using (SolidFramework.Imaging.Image image = SolidFramework.Imaging.Image.Create(filename))
                    {
                        try
                        {
                            wasrotated = image.WasAutoRotated;
                        }
                        catch (Exception ex)
                        {
                            SolidMessageBox.Show(this, ex.Message, app.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        }
                    }
                    // Maps the reported angle to a page rotation: 90 to 90, 180 or -180 to 180,
                    // and -90 to 270. Any other non-zero angle throws. The thumbnail is
                    // regenerated so the view shows the turned page.
                    if (wasrotated != 0)
                    {
                        IPageHolder page = thumbnailsView.Model.GetPageHolder(currentInsertPosition);
                        switch (wasrotated)
                        {
                            case 90:
                                page.Rotation = 90;
                                break;
                            case 180:
                            case -180:
                                page.Rotation = 180;
                                break;
                            case -90:
                                page.Rotation = 270;
                                break;
                            default:
                                throw new InvalidOperationException();
                        }
                        page.GenerateThumbnail();
                    }

                }
                else
                {
                    bool reselect = false;

                    int pageCount = 0;
                    // The insert position and page count come from the viewer; reselect says
                    // whether selection is restored when insertion finishes.
                    int insertPosition = GetInsertPosition(out reselect, out pageCount);
                    int wasrotated = 0;
                    // Here the rotation is read before the file is inserted; the page is turned
                    // afterwards, at the same insert position.
                    using (SolidFramework.Imaging.Image image = SolidFramework.Imaging.Image.Create(filename))
                    {
                        try
                        {
                            wasrotated = image.WasAutoRotated;
                        }
                        catch (Exception ex)
                        {
                            SolidMessageBox.Show(this, ex.Message, app.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        }
                    }

                    // The stored PdfACreateAlways option is passed through to the insert.
                    pdfViewer1.InsertFile(insertPosition,
                        filename, BelsaTra.App.Options.OptionsStorage.Current.PdfACreateAlways,
                        true);
                    //Check the image file "wasrotated" for the value,
                    //Apply rotation to the new page here.
                    if (wasrotated != 0)
                    {
                        IPageHolder page = pdfViewer1.Model.GetPageHolder(insertPosition);
                        switch (wasrotated)
                        {
                            case 90:
                                page.Rotation = 90;
                                break;
                            case 180:
                            case -180:
                                page.Rotation = 180;
                                break;
                            case -90:
                                page.Rotation = 270;
                                break;
                            default:
                                throw new InvalidOperationException();
                        }
                        page.GenerateThumbnail();
                    }

                    // The viewer model is flagged as modified by hand after the insert and
                    // rotation. A negative next position means there is nothing to scroll to.
                    pdfViewer1.Model.WasModified();
                    insertPosition = GetNextInsertPosition(insertPosition, ref pageCount);

                    // Scroll to the last inserted page
                    if (insertPosition >= 0)
                    {
                        FinishInsertion(insertPosition, reselect);
                    }
                }
                // Calculate optimal type of file (if necessary)
                if (scanOptimization != ImageType.None)
                {
                    Logging.Instance.WriteLine("Checking scanned image type for " + filename + ".");
                    // The using block releases the lock that Image.FromFile holds on the file, so
                    // the File.Delete below can remove it.
                    using (System.Drawing.Image image = System.Drawing.Image.FromFile(filename))
                    {
                        ImageType type = ImageType.Color;
                        switch (image.PixelFormat)
                        {
                            case PixelFormat.Format1bppIndexed:
                                Logging.Instance.WriteLine("Image type is Monochrome.");
                                type = ImageType.Monochrome;
                                break;
                            case PixelFormat.Format8bppIndexed:
                                Logging.Instance.WriteLine("Image type is Grayscale.");
                                type = ImageType.Grayscale;
                                break;
                            default:
                                Logging.Instance.WriteLine("Image type is Color.");
                                type = ImageType.Color;
                                break;
                        }
                        if (type < scanOptimization)
                        {
                            Logging.Instance.WriteLine("Setting ScanOptimation to ImageType: " + type.ToString() + ".");
                            scanOptimization = type;
                        }
                    }
                }
                Logging.Instance.WriteLine("Removing " + filename + " from queue.");

                // Remove scan copy from queue
                if (File.Exists(filename))
                {
                    // The scanned image is removed only after both the insert and the type check
                    // have read it.
                    File.Delete(filename);
                    Logging.Instance.WriteLine("Cleaning up scanned file " + filename + ".");
                }
            }
        }

        private void ToolStripComboBoxScanners_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo's items are cast to Scanner, so the list must hold Scanner objects; a
            // SelectedIndex of -1 would throw when indexing Items.
            scanners.SelectedScanner = (Scanner)(ToolStripComboBoxScanners.Items[ToolStripComboBoxScanners.SelectedIndex]);
        }

        private void toolStripScannersComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Uses the index from toolStripScannersComboBox but reads the item from
            // ToolStripComboBoxScanners.Items.
            scanners.SelectedScanner = (Scanner)(ToolStripComboBoxScanners.Items[toolStripScannersComboBox.SelectedIndex]);
        }
        #endregion
        #region Hidden event handlers

        private void surrogateHelpButton_Click(object sender, EventArgs e)
        {
            // Help is queued with BeginInvoke, so it runs after the click has been handled.
            this.BeginInvoke(new MethodNoArguments(this.DoHelp));
        }
        private void MainForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The form's built-in help behaviour is cancelled; help runs instead through the
            // hidden button, whose handler queues DoHelp.
            surrogateHelpButton.PerformClick();
            e.Cancel = true;
        }

        /// <summary>
        /// Opens the options dialog at its default panel with every visible panel available.
        /// </summary>
        private void DoSurrogateConvertOptionsLauncherButton()
        {
            // Show options for all panels
            ShowOptions(this.GetDefaultOptionsPanel(), GetVisibleOptionsPanels());
        }

        private void surrogateConvertOptionsLauncherButton_Click(object sender, EventArgs e)
        {
            this.BeginInvoke(new MethodNoArguments(this.DoSurrogateConvertOptionsLauncherButton));
        }

        private void ToolStripConvert_LauncherClick(object sender, EventArgs e)
        {
            // Launcher clicks go through hidden surrogate buttons, whose click handlers queue the
            // real work with BeginInvoke.
            surrogateConvertOptionsLauncherButton.PerformClick();
        }

        private void DoSurrogateConvertToWordOptionsLauncherButton()
        {
            // An Office-called form offers every visible options panel; the stand-alone form
            // passes OptionPanels.None.
            if (this.OfficeCalledType != OfficeCalledType.None)
            {
                ShowOptions(this.GetDefaultOptionsPanel(), GetVisibleOptionsPanels());
            }
            else
            {
                ShowOptions(this.GetDefaultOptionsPanel(), OptionPanels.None);
            }
        }

        private void surrogateConvertToWordOptionsLauncherButton_Click(object sender, EventArgs e)
        {
            this.BeginInvoke(new MethodNoArguments(this.DoSurrogateConvertToWordOptionsLauncherButton));
        }

        private void ToolStripScanConvert_LauncherClick(object sender, EventArgs e)
        {
            surrogateConvertToWordOptionsLauncherButton.PerformClick();
        }

        private void DoSurrogateScanToPDFOptionsLauncherButton()
        {
            // The Scan and Scan-to-Word launchers both open the same scanner options dialog.
            scanners.ShowOptions(BelsaTra.Program.Properties.Resources.AppTitle);
        }

        private void surrogateScanToPDFOptionsLauncherButton_Click(object sender, EventArgs e)
        {
            this.BeginInvoke(new MethodNoArguments(this.DoSurrogateScanToPDFOptionsLauncherButton));
        }

        private void ToolStripScan_LauncherClick(object sender, EventArgs e)
        {
            surrogateScanToPDFOptionsLauncherButton.PerformClick();
        }

        private void DoSurrogateScanToWordOptionsLauncherButton()
        {
            scanners.ShowOptions(BelsaTra.Program.Properties.Resources.AppTitle);
        }

        private void surrogateScanToWordOptionsLauncherButton_Click(object sender, EventArgs e)
        {
            this.BeginInvoke(new MethodNoArguments(this.DoSurrogateScanToWordOptionsLauncherButton));
        }

        private void ToolStripScanToWord_LauncherClick(object sender, EventArgs e)
        {
            surrogateScanToWordOptionsLauncherButton.PerformClick();
        }

        private void ToolStripMenuItemScanWithOptions_Click(object sender, EventArgs e)
        {
            this.BeginInvoke(new MethodNoArguments(this.DoToolStripMenuItemScanWithOptions));
        }

        private void DoToolStripMenuItemScanWithOptions()
        {
            // Cancel in the scanner options aborts; any other result starts scanning with the
            // settings just chosen.
            if (scanners.ShowOptions(BelsaTra.Program.Properties.Resources.AppTitle) == DialogResult.Cancel)
            {
                return;
            }
            DoScanningWork();
        }

        private void scanWithOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Queued with BeginInvoke, like the other menu handlers, so it runs after the click
            // has returned.
            this.BeginInvoke(new MethodNoArguments(this.DoscanWithOptionsToolStripMenuItem));
        }

        #endregion
    }
}
