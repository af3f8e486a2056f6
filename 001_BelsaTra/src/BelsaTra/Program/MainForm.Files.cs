/*
 * Handles the main window's file actions: creating PDFs from other file types, combining many
 * files into one PDF on a worker thread, opening files and recent-file entries in the viewer,
 * inserting files into the open document, and saving it. Most user-facing methods place their work
 * between DisableCommands and EnableCommands, and wrap viewer reloads in PushUIUpdate and
 * PopUIUpdate. Click handlers use BeginInvoke so that the triggering control's event returns
 * before any dialog appears. Combining shares state through fields: CombinePDFUI fills
 * combineFilePathsArray, combinePasswordsArray and combineProgress before starting DoCombine, and
 * reads the viewer's result after it ends. Creation, combining and saving all finish with PDF/A
 * post-processing or revalidation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading;
using System.Windows.Forms;

using BelsaTra.App;
using BelsaTra.App.Options;

using SolidFramework;
using SolidFramework.Forms;
using SolidFramework.Imaging;
using SolidFramework.Pdf;
using SolidFramework.Plumbing;
using SolidFramework.Model.Pdf.Pages;
using SolidFramework.Converters.Plumbing;
using Syncfusion.Windows.Forms.Tools;


/////////////////////////////////////////////////////////////////////////
namespace BelsaTra.Program
{
    public partial class MainForm : Syncfusion.Windows.Forms.Tools.RibbonForm
    {
        /////////////////////////////////////////////////////////////////////////
        private Dictionary<string, ConversionStatus> CreatePDF(IList<string> paths)
        {
            // The create, open, combine and insert paths each set scanOptimization back to
            // ImageType.None before doing any work.
            scanOptimization = ImageType.None;

            // Keyed by the output path as saved. Only files actually written get an entry, and
            // PostProcessPDF's returned map replaces this one at the end.
            Dictionary<string, ConversionStatus> convertStatusResults = new Dictionary<string, ConversionStatus>();
            // Holds lower-cased output paths, so two inputs that map to the same name in different
            // case (a.doc and A.docx giving a.pdf and A.pdf) add only one result. This also keeps
            // Dictionary.Add from throwing on an exact duplicate key.
            List<string> previouslySaved = new List<string>();
            // doAll records the "do for all files" checkbox, and last keeps the answer that is
            // reused for later name conflicts once doAll is set.
            bool doAll = false;
            DialogResult last = DialogResult.OK;
            if (paths.Count == 0)
            {
                return convertStatusResults;
            }

            // The output folder is resolved once, from the folder of the first path. Every output
            // therefore lands in the same targetDirectory, even when the inputs come from
            // different folders.
            string sourceDirectory = Path.GetDirectoryName(paths[0]);
            string targetDirectory = OptionsStorage.GetOutputDirectory(OptionsStorage.Current.CreateTargetFolderList, OptionsStorage.Current.CreateCurrentSelectedFolder, sourceDirectory, false);

            GetDroppableTypes();

            foreach (string path in paths)
            {
                SolidFramework.Model.Pdf.Pages.PagesModel tempViewModel = null;
                try
                {
                    bool suppressOutput = false;

                    // Each input gets its own PagesModel. That model is closed and disposed before
                    // the next path, both in the normal flow and in the catch block.
                    tempViewModel = new PagesModel();
                    //ensure we setup file type etc.
                    tempViewModel.OwnerForm = this;
                    tempViewModel.PopupTitle = pdfViewer1.PopupTitle;
                    tempViewModel.CreatorOptionsRequest += new EventHandler<CreatorOptionsRequestArgs>(general_CreatorOptionsRequest);
                    StringsArray temppaths = new StringsArray();
                    temppaths.Add(path);
                    // Loads the single file at page 0. A file that yields no pages is neither
                    // saved nor given a result entry.
                    tempViewModel.InsertRange(0, temppaths, OptionsStorage.Current.PdfACreateAlways);
                    if (tempViewModel.PageCount == 0)
                    {
                        suppressOutput = true;
                    }

                    bool saveFile = true;
                    // Example: C:\in\report.docx with target D:\out gives D:\out\report.pdf.
                    string fileName = Path.GetFileName(Path.ChangeExtension(path, ".pdf"));
                    fileName = Path.Combine(targetDirectory, fileName);

                    if (File.Exists(fileName) && !suppressOutput) //Output file with same name already exists
                    {
                        // With overwrite enabled, saveFile stays true and the existing file is
                        // deleted below without asking.
                        if (!OptionsStorage.Current.CreateOverwrite)
                        {
                            saveFile = false;
                            // After the user ticks the checkbox, later conflicts skip the prompt
                            // and reuse the answer stored in last.
                            if (!doAll)
                            {
                                SolidMessageBox msgBox = new SolidMessageBox(this);
                                msgBox.Content = Utilities.ProcessResourceTags(@global.AlreadyExists_Question, fileName);
                                msgBox.Text = pdfViewer1.PopupTitle;
                                msgBox.Buttons = MessageBoxButtons.YesNoCancel;
                                msgBox.MessageIcon = MessageBoxIcon.Information;

                                // The "for all files" checkbox is only offered when more than one
                                // file was chosen.
                                if (paths.Count > 1)
                                {
                                    msgBox.CheckBoxText = @global.DoForAllFiles;
                                }

                                last = msgBox.Execute();
                                doAll = msgBox.CheckBoxChecked;
                            }

                            switch (last)
                            {
                                case DialogResult.Cancel: //No to all
                                    suppressOutput = true;
                                    break;
                                case DialogResult.No: //Specify new name
                                    // The save dialog starts in the target folder with the
                                    // conflicting name. If it closes with anything other than OK
                                    // or Cancel, saveFile stays false and only this file is
                                    // skipped.
                                    SolidSaveFileDialog saveFileDialog = new SolidSaveFileDialog(this);
                                    saveFileDialog.Filter = @global.ImportFileFilter;
                                    saveFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(fileName);
                                    saveFileDialog.FileName = System.IO.Path.GetFileName(fileName);
                                    switch (saveFileDialog.ShowDialog())
                                    {
                                        case DialogResult.OK: //Return the file name
                                            fileName = saveFileDialog.FileName;
                                            saveFile = true;
                                            break;
                                        case DialogResult.Cancel: //Cancel out completely
                                            suppressOutput = true;
                                            // Setting last to Cancel makes the check after saving
                                            // end the whole loop, just as Cancel in the first
                                            // prompt does.
                                            last = DialogResult.Cancel;
                                            break;
                                    }
                                    break;
                                case DialogResult.Yes:
                                    saveFile = true;
                                    break;
                            }
                        }
                        // Reached with saveFile true when overwriting is enabled or the user chose
                        // Yes or a new name. The target is deleted before writing, and if the
                        // delete fails this file is skipped.
                        if (saveFile)
                        {
                            if (!FileDelete(fileName))
                            {
                                suppressOutput = true; //Error deleting - cannot overwrite
                            }
                        }
                    }
                    if (saveFile && !suppressOutput)
                    {
                        //select all pages before saving
                        SolidFramework.PagesArray selectionPages = tempViewModel.Selection;
                        // Adds every page index from 0 to PageCount-1 to the selection, so a
                        // 3-page model gets 0, 1 and 2.
                        for (int i = 0; i < tempViewModel.PageCount; ++i) selectionPages.Add(i);
                        tempViewModel.Selection = selectionPages;

                        tempViewModel.Save(fileName, true);
                        if (!previouslySaved.Contains(fileName.ToLower()))
                        {
                            convertStatusResults.Add(fileName, ConversionStatus.SUCCESS);
                            previouslySaved.Add(fileName.ToLower());
                        }
                    }
                    tempViewModel.Close();
                    tempViewModel.Dispose();
                    tempViewModel = null;

                    // Only a Cancel answer ends the batch. A zero-page file or a failed delete
                    // just skips the current file.
                    if (suppressOutput && last == DialogResult.Cancel)
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // A failure for one file closes its model if one was created, shows a warning
                    // and moves on to the next path. No result entry is added for it.
                    if (tempViewModel != null)
                    {
                        tempViewModel.Close();
                        tempViewModel.Dispose();
                    }
                    string description = ex.Message;
                    SolidMessageBox msgBox = new SolidMessageBox(this);

                    // An empty message, or one starting with "Unsupported file type", is replaced
                    // by the localized not-supported text. {AppName}, {1} (the file name) and {CR}
                    // are substituted into it.
                    if ((description == string.Empty) || (description.StartsWith("Unsupported file type")))
                    {
                        description = @global.FileType_NotSupported;
                        description = description.Replace("{AppName}", BelsaTra.App.Application.Instance.ProductName);
                        description = description.Replace("{1}", Path.GetFileName(path));
                        description = description.Replace("{CR}", Environment.NewLine);
                    }
                    msgBox.Content = description;
                    msgBox.Text = pdfViewer1.PopupTitle;
                    msgBox.Buttons = MessageBoxButtons.OK;
                    msgBox.MessageIcon = MessageBoxIcon.Warning;
                    msgBox.Execute();
                }
            }
            // PostProcessPDF runs only when at least one file was saved; otherwise the empty map
            // is returned unchanged.
            if (convertStatusResults.Count > 0)
            {
                convertStatusResults = PostProcessPDF(convertStatusResults, OptionsStorage.Current.PdfACreateAlways, OptionsStorage.Current.PdfAValidationMode);
            }
            return convertStatusResults;
        }

        /////////////////////////////////////////////////////////////////////////
        private DialogResult PromptForPDFOptions(IList<string> paths)
        {
            //only need options if some of the files are image files
            bool promptImage = true;
            bool promptPresentation = true;

            // Extensions can only clear the flags. promptImage survives only if every file is
            // .docx, .doc, .rtf or .txt, and promptPresentation only if every file is .pptx or
            // .ppt; any other extension clears both. Example: a.docx with b.txt selects
            // PrintToPDFUI, while a.docx with c.pptx, or any .jpg, falls back to CreatePDFUI.
            foreach (string path in paths)
            {
                // Upper-casing the extension makes the match case-insensitive, so .Docx and .DOCX
                // are treated alike.
                switch (Path.GetExtension(path).ToUpperInvariant())
                {
                    case ".DOCX":
                    case ".DOC":
                    case ".RTF":
                    case ".TXT":
                        promptPresentation = false;
                        break;
                    case ".PPTX":
                    case ".PPT":
                        promptImage = false;
                        break;
                    default:
                        {
                            promptImage = false;
                            promptPresentation = false;
                        }
                        break;
                }
            }

            // all is the flag set of panels to show and always includes the four base panels; tab
            // picks the panel shown first.
            OptionPanels tab = OptionPanels.OptionsCreatePDFUI;
            OptionPanels all = OptionPanels.OptionsCreatePDFUI |
                               OptionPanels.OptionsPanelPDFA |
                               OptionPanels.OptionsPDFSECURITYUI |
                               OptionPanels.OptionsPanelGeneral ;

            if (promptImage)
            {
                tab = OptionPanels.OptionsPrintToPDFUI;
                all |= OptionPanels.OptionsPrintToPDFUI;
            }
            // With an empty list both flags stay true, and this later check wins, so ConvertPDFUI
            // becomes the tab.
            if (promptPresentation)
            {
                tab = OptionPanels.OptionsConvertPDFUI;
                all |= OptionPanels.OptionsConvertPDFUI;
            }

            // When prompting is off, OK is returned without showing anything, and callers go on
            // with the stored options.
            if (OptionsStorage.Current.CreatePromptforOptions == true )
            {
                return ShowOptions(tab, all);
            }
            else
            {
                return DialogResult.OK;
            }
        }

        /////////////////////////////////////////////////////////////////////////
        private void CreatePDFUI()
        {
            DisableCommands();
            SolidOpenFileDialog dlgOpenFile = new SolidOpenFileDialog(this);
            dlgOpenFile.Multiselect = true;
            // Supported input types with .pdf passed in, as a standard description|pattern filter
            // string.
            dlgOpenFile.Filter = SolidEnvironment.GetSupportedFileFilters(true, ".pdf");
            // Counts the filter's segments: n pipe characters give n+1 segments, and each entry is
            // a description|pattern pair, so index/2 is the number of entries. Example:
            // "Word|*.docx|All|*.*" has 3 pipes, giving index 4 and FilterIndex 2, the last entry,
            // since FilterIndex is 1-based.
            int index = 1;
            foreach (char c in dlgOpenFile.Filter)
            {
                if (c == '|') index++;
            }
            dlgOpenFile.FilterIndex = index / 2;

            if (dlgOpenFile.ShowDialog() == DialogResult.OK)
            {
                if (dlgOpenFile.FileNames.Length == 0)
                {
                    EnableCommands();
                    return; //Nothing to do
                }

                // Options are gathered before OfferSaveIfModified, so cancelling the options
                // returns before the current document is touched.
                if (PromptForPDFOptions(dlgOpenFile.FileNames) != DialogResult.OK)
                {
                    EnableCommands();
                    return; // cancelled out of properties
                }

                if (pdfViewer1.OfferSaveIfModified() == DialogResult.Cancel)
                {
                    EnableCommands();
                    return;
                }

                // Only results still marked SUCCESS after post-processing are opened in the
                // viewer.
                Dictionary<string, ConversionStatus> result = CreatePDF(dlgOpenFile.FileNames);
                
                List<string> paths = new List<string>();
                foreach (KeyValuePair<string, ConversionStatus> pair in result)
                {
                    if (pair.Value == ConversionStatus.SUCCESS)
                    {
                        paths.Add(pair.Key);
                    }
                }

                OpenPDFFilesInViewer(paths);
            }
            EnableCommands();
        }

        
        /////////////////////////////////////////////////////////////////////////
        private void pdfViewer1_OpenClicked(object sender, EventArgs e)
        {
            // BeginInvoke queues DoOpenFilesMultiple on the form's message loop, so the viewer's
            // click handler returns before the open dialog appears.
            BeginInvoke((MethodNoArguments)DoOpenFilesMultiple);
        }

        /////////////////////////////////////////////////////////////////////////
        private DialogResult OpenPDFFiles(bool multiple = true)
        {
            // Returns the dialog's own result when it is not OK. Otherwise it returns
            // OpenPDFFilesInViewer's result, which is Cancel only when the user declines to leave
            // unsaved changes.
            DisableCommands();
            SolidOpenFileDialog openFileDialog = new SolidOpenFileDialog(this);
            openFileDialog.Filter = @global.ImportFileFilter;
            openFileDialog.Multiselect = multiple;
            DialogResult result = openFileDialog.ShowDialog();
            if (result != DialogResult.OK)
            {
                EnableCommands();
                return result;
            }

            scanOptimization = ImageType.None;
            List<string> paths = new List<string>();
            paths.AddRange(openFileDialog.FileNames);
            result = OpenPDFFilesInViewer(paths);

            EnableCommands();

            return result;
        }

        /////////////////////////////////////////////////////////////////////////
        private DialogResult OpenPDFFilesInViewer(List<string> paths, bool minimize = false)
        {
            /////////////////////////////////////////////////////////////////////////
            if (paths.Count > 0)
            {
                // An empty list does nothing and returns OK. Otherwise unsaved changes are offered
                // for saving first, and Cancel there aborts before anything is opened.
                if (pdfViewer1.OfferSaveIfModified() == DialogResult.Cancel)
                {
                    return DialogResult.Cancel;
                }

                
                /////////////////////////////////////////////////////////////////////////
                PushUIUpdate();
                DisableCommands();
                scanOptimization = ImageType.None;


                //SET BUSY CURSOR                
                using (WaitCursor wait = new WaitCursor())
                {
                    // The wait cursor is restored when the using block ends, even if opening
                    // throws.
                    pdfViewer1.OpenPDFFiles(paths);
                }
                

                /////////////////////////////////////////////////////////////////////////
                //To ensure that the file list is up to date .....
                if (pdfViewer1.Model == null || pdfViewer1.Model.PageCount == 0)
                {
                    //hide empty doc
                    pdfViewer1.Hide();
                }
                else
                {
                    // A count mismatch means the file list does not hold exactly one entry per
                    // requested path. In that case, entries whose path matches a requested one
                    // (ignoring case) have any leftover Status text cleared.
                    if (paths.Count != pdfViewer1.FileList.Items.Count)
                    {
                        foreach (ListViewItem item in pdfViewer1.FileList.Items)
                        {
                            string path = (item.Tag as FileListData).Path;
                            foreach (string s in paths)
                            {
                                if (path.ToUpperInvariant() == s.ToUpperInvariant() && string.IsNullOrEmpty(item.SubItems[(int)Column.Status].Text) == false )
                                {
                                    item.SubItems[(int)Column.Status].Text = String.Empty; //item is ok, clear out any error messages 
                                }
                            }
                        }
                    }
                }
                EnableCommands();
                PopUIUpdate(true);

                /////////////////////////////////////////////////////////////////////////
                OfferToMRU(paths);
                // When the list holds a single entry flagged BadItem, it is cleared after the
                // paths have already been offered to the recent-file list.
                if ((pdfViewer1.FileList.Items.Count == 1) && (pdfViewer1.FileList.Items[0].Tag as FileListData).BadItem)
                {
                    pdfViewer1.FileList.Items.Clear();
                }
            }
            return DialogResult.OK;
        }

        /////////////////////////////////////////////////////////////////////////
        private void CombinePDFUI()
        {
            scanOptimization = ImageType.None;
            DisableCommands();
            CombineDialog combineDialog = new CombineDialog();
            combineDialog.Filter = SolidEnvironment.GetSupportedFileFilters(true);
            // The combine dialog's Options button opens the full set of creation panels through
            // OptionsButton_Click.
            combineDialog.OptionsButton.Click += new EventHandler(OptionsButton_Click);

            if (combineDialog.ShowDialog(this) != DialogResult.OK)
            {
                EnableCommands();
                return; //Cancelled out of combine UI
            }
            
            IList<string> combinePaths = combineDialog.FileNames;
            
            if (combinePaths.Count == 0) 
            {
                EnableCommands();
                return; //Nothing to do?
            }

            if (PromptForPDFOptions(combinePaths) != DialogResult.OK)
            {
                EnableCommands();
                return; // cancelled out of properties
            }

            // All open files are closed first, because DoCombine opens its result in the viewer in
            // their place. Cancel aborts the combine.
            if (CloseAllFiles() == DialogResult.Cancel)
            {
                EnableCommands();
                return;
            }


            combineProgress = new ProgressForm();

            combineProgress.DockControl = dockControl;
            // The maximum is the chosen path count plus a starting and a finishing step. DoCombine
            // later resets it from the count that survives the checks below.
            combineProgress.SetMaximum(combinePaths.Count + 2); //2 for starting and finishing..
            combineProgress.SetPosition(0);
            
            this.combinePaths = combinePaths;
            combineResults = null;
            // The two arrays are filled in step, so index i of combinePasswordsArray is the
            // password for index i of combineFilePathsArray. DoCombine relies on this pairing.
            combineFilePathsArray.Clear();
            combinePasswordsArray.Clear();


            foreach (string path in combinePaths)
            {
                // PDFs are probed here on the UI thread, so every password is asked for before the
                // worker starts.
                if (Path.GetExtension(path).ToUpper() == ".PDF")
                {
                    string password = string.Empty;

                    bool passwordRequired;
                    bool badFile;
                    // Each round opens the document with the current password, which is empty at
                    // first. PasswordRequiredException shows the password form and retries with
                    // the typed value, so a wrong password simply prompts again; BadDataException
                    // ends the loop and leaves the file out.
                    while (true)
                    {
                        passwordRequired = false;
                        badFile = false;

                        using (PdfDocument doc = new PdfDocument(path))
                        {
                            try
                            {
                                doc.Open(password);
                                doc.Close();
                            }
                            catch (PasswordRequiredException)
                            {
                                passwordRequired = true;
                            }
                            catch (BadDataException)
                            {
                                badFile = true;
                            }
                        }

                        if (!passwordRequired)
                        {
                            break;
                        }

                        using PasswordForm passwordForm = new PasswordForm(path);
                        passwordForm.Prompt = Utilities.ProcessResourceTags(@global.Cmn_Label_OwnerPasswordColon);

                        // Cancelling any password prompt aborts the whole combine before the
                        // worker starts.
                        if (passwordForm.ShowDialog(this) == DialogResult.Cancel)
                        {
                            EnableCommands();
                            PopUIUpdate(true);
                            if (File.Exists(pdfViewer1.OriginalPath))
                            {
                                Utilities.FileDelete(pdfViewer1.OriginalPath);
                            }
                            return;
                        }

                        password = passwordForm.Password;
                    }
                    
                    if (badFile == false)
                    {
                        combineFilePathsArray.Add(path);
                        combinePasswordsArray.Add(password);
                    }
                }
                else
                {
                    // Non-PDF files are passed on with an empty password and are converted by the
                    // worker.
                    combineFilePathsArray.Add(path);
                    combinePasswordsArray.Add(string.Empty);
                }
            }

            combineProgress.Show(this);


            // DoCombine is static, so it receives the form as its thread argument.
            Thread thread = new Thread(DoCombine);
            thread.Name ="CombinePDFUI DoCombine";
            thread.Start(this);

            // The UI thread waits by pumping messages with DoEvents every 10 ms. Without this, the
            // worker's synchronous Invoke calls for progress, warnings and the final open could
            // not run, and the worker would block.
            while (thread.IsAlive)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(10);
            }

            pdfViewer1.Silent = true; //Suppress an untitled page being assigned an output name
            
            PushUIUpdate();

            // After a cancel, DoCombine returned without saving or opening anything, so the
            // viewer's file is closed and the UI restored.
            if (combineProgress.Cancelled) 
            {
                CloseFile(true);
                pdfViewer1.Silent = false;

                EnableCommands();
                PopUIUpdate(true);
                return; 
            }

            combineProgress.Finished();

            
            pdfViewer1.DisableConformancePanel = true;
            // DoCombine ended by opening its temp file, so OriginalPath is that temp file here,
            // and it is post-processed as a successful conversion.
            combineResults = PostProcessPDF(pdfViewer1.OriginalPath, ConversionStatus.SUCCESS, OptionsStorage.Current.PdfACreateAlways, OptionsStorage.Current.PdfAValidationMode);
            // Marking the model untitled makes SaveFile route to SaveFileAs rather than writing
            // back to the temp path, which is deleted just below.
            pdfViewer1.Model.IsUntitled = true;
            pdfViewer1.Silent = false;
            pdfViewer1.Show();
            
            EnableCommands();
            PopUIUpdate(true);
            if (File.Exists(pdfViewer1.OriginalPath))
            {
                Utilities.FileDelete(pdfViewer1.OriginalPath);
            }

        }

        /////////////////////////////////////////////////////////////////////////
        private static void DoCombine(object arguments)
        {
            // Runs on the worker thread. Every touch of the progress form or the viewer goes
            // through Invoke, which CombinePDFUI's DoEvents loop services.
            MainForm _this = arguments as MainForm;

            int totalCount = 0;
            int subCount = 0;
            bool doFinalSave = false;

            SolidFramework.Model.Pdf.Pages.PagesModel combinedModel = new SolidFramework.Model.Pdf.Pages.PagesModel();
            List<SolidFramework.Model.Pdf.Pages.PagesModel> fileModels = new List<SolidFramework.Model.Pdf.Pages.PagesModel>();
            // Every partial and final save of the combined model goes to this one temp file.
            string tempFilePath = Utilities.CreateUniqueTempFileName(".pdf");

            // Uses the number of files that passed CombinePDFUI's checks. Example: 5 chosen paths
            // with one bad PDF make the UI set 7, and this resets it to 6.
            int actualMax = _this.combineFilePathsArray.Count;
            actualMax += 2;//allow for first and last lines

            // validate actual max versus the strange buggy one we just received

            _this.combineProgress.Invoke((MethodInvoker)(() => { _this.combineProgress.SetMaximum(actualMax); }));

            
            foreach (string path in _this.combineFilePathsArray)
            {
                doFinalSave = true;

                bool createAlways = OptionsStorage.Current.PdfACreateAlways;
                               
                // Each per-file model is kept in fileModels and closed only after the combined
                // model has been saved and closed.
                SolidFramework.Model.Pdf.Pages.PagesModel tempViewModel = new SolidFramework.Model.Pdf.Pages.PagesModel();
                fileModels.Add(tempViewModel);
                
                try
                {
                    // PDFs are opened with the password at the same index (totalCount) and all
                    // their pages are appended. Other types are appended by path, using the PDF/A
                    // create setting.
                    if (Path.GetExtension(path).ToLower() == ".pdf")
                    {
                        tempViewModel.OpenPDF(path, _this.combinePasswordsArray[totalCount]);
                        combinedModel.InsertRange(combinedModel.PageCount, tempViewModel.GetAllPages());
                    }
                    else
                    {
                        combinedModel.InsertRange(combinedModel.PageCount, path, createAlways);
                    }
                }
                catch (Exception ex)
                {
                    // the file is left out of the combined PDF: say why
                    _this.Invoke((MethodInvoker)(() => { SolidMessageBox.Show(_this.combineProgress, ex.Message, _this.pdfViewer1.PopupTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning); }));
                }
                
                // totalCount is both the password index and the progress position, so it advances
                // even when a file failed.
                ++totalCount;
                subCount += 1;
                // Invoke runs the lambda synchronously on the UI thread, so it reads totalCount's
                // current value even though the lambda captures the variable.
                _this.combineProgress.Invoke((MethodInvoker)(() => { _this.combineProgress.SetPosition(totalCount); }));
                // Cancel is checked once per file. It leaves at once, without saving, opening the
                // result or closing the models, and CombinePDFUI then closes the viewer's file.
                if (_this.combineProgress.Cancelled)
                {
                    return;
                }

                // Every 50 files the partial result is written to the temp file. doFinalSave is
                // cleared so a count that is an exact multiple of 50 is not saved twice: 100 files
                // save after 50 and 100, while 120 files save after 50, 100 and again at the end.
                if (subCount == 50)	//process every 50 files at a time		
                {
                    doFinalSave = false;//we can afford to do the final save without the sub count 0
                    subCount = 0;
                    combinedModel.Save(tempFilePath); //Temporary file
                }

            }

            if (doFinalSave)
            {
                combinedModel.Save(tempFilePath); //Temporary file
            }
            combinedModel.Close();
            combinedModel.Dispose();
            foreach (SolidFramework.Model.Pdf.Pages.PagesModel fileModel in fileModels)
            {
                fileModel.Close();
                fileModel.Dispose();
            }
            // Moves the position to the file count plus one, out of the count-plus-two maximum.
            totalCount += 1;
            _this.combineProgress.Invoke((MethodInvoker)(() => { _this.combineProgress.SetPosition(totalCount); }));

            
            // The temp file is opened in the viewer on the UI thread. CombinePDFUI reads it back
            // through pdfViewer1.OriginalPath after the thread ends.
            _this.Invoke((MethodInvoker)(() => { _this.pdfViewer1.OpenPDFFile(tempFilePath); }));
        }

        /////////////////////////////////////////////////////////////////////////
        private void OptionsButton_Click(object sender, EventArgs e)
        {
            // Deferred with BeginInvoke, so the combine dialog's click handler returns before the
            // options dialog opens over it.
            BeginInvoke((MethodNoArguments)DoOptionsButton);
        }

        /// <summary>
        /// Shows every creation-related panel, with the Create PDF panel selected. The dialog
        /// result is ignored, and later steps read the stored options.
        /// </summary>
        private void DoOptionsButton()
        {
            ShowOptions(OptionPanels.OptionsCreatePDFUI,
                    OptionPanels.OptionsPrintToPDFUI |
                    OptionPanels.OptionsCreatePDFUI |
                    OptionPanels.OptionsConvertPDFUI |
                    OptionPanels.OptionsPanelPDFA |
                    OptionPanels.OptionsPanelGeneral |
                    OptionPanels.OptionsPDFSECURITYUI);
        }

        /////////////////////////////////////////////////////////////////////////
        private void InsertPDF()
        {
            // Nothing is disabled until the dialog returns OK, so a cancelled dialog needs no
            // EnableCommands.
            SolidOpenFileDialog openFileDialog = new SolidOpenFileDialog(this);
            openFileDialog.Multiselect = true;
            openFileDialog.Filter = @global.ImportFileFilter;
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            DisableCommands();
            scanOptimization = ImageType.None;
            bool doReselect;
            int count;
            // Gets the start position and the current page count that GetNextInsertPosition uses
            // to measure each insert.
            int position = GetInsertPosition(out doReselect, out count);


            foreach (string path in openFileDialog.FileNames)
            {
                try
                {
                    pdfViewer1.InsertFile(position, path, OptionsStorage.Current.PdfACreateAlways);
                }
                catch (SystemException ex)
                {
                    // A failed file is reported and skipped with continue, so position is not
                    // advanced for it and the next file goes to the same place.
                    String description = ex.Message;
                    SolidMessageBox msgBox = new SolidMessageBox(this);
                    if ((description == string.Empty) || (description.StartsWith("Unsupported file type")))
                    {
                        description = @global.FileType_NotSupported;
                        description = description.Replace("{AppName}", BelsaTra.App.Application.Instance.ProductName);
                        description = description.Replace("{1}", Path.GetFileName(path));
                        description = description.Replace("{CR}", Environment.NewLine);
                    }
                    msgBox.Content = description;
                    msgBox.Text = pdfViewer1.PopupTitle;
                    msgBox.Buttons = MessageBoxButtons.OK;
                    msgBox.MessageIcon = MessageBoxIcon.Warning;
                    msgBox.Execute();
                    continue;
                }
                position = GetNextInsertPosition(position, ref count);
            }

            // A result of -1 means the viewer has no model, so no page is focused or reselected.
            if (position >= 0)
            {
                FinishInsertion(position, doReselect);
            }
            EnableCommands();
        }

        /////////////////////////////////////////////////////////////////////////
        private void InsertImage()
        {
            // Follows the same flow as InsertPDF and differs only in using the image file filter.
            SolidOpenFileDialog openFileDialog = new SolidOpenFileDialog(this);
            openFileDialog.Multiselect = true;
            openFileDialog.Filter = @global.ImportImageFilter;
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            DisableCommands();
            scanOptimization = ImageType.None;
            bool doReselect;
            int count;
            int position = GetInsertPosition(out doReselect, out count);


            foreach (String path in openFileDialog.FileNames)
            {
                try
                {
                    pdfViewer1.InsertFile(position, path, OptionsStorage.Current.PdfACreateAlways);
                }
                catch (SystemException ex)
                {
                    String description = ex.Message;
                    SolidMessageBox msgBox = new SolidMessageBox(this);
                    if ((description == string.Empty) || (description.StartsWith("Unsupported file type")))
                    {
                        description = @global.FileType_NotSupported;
                        description = description.Replace("{AppName}", BelsaTra.App.Application.Instance.ProductName);
                        description = description.Replace("{1}", Path.GetFileName(path));
                        description = description.Replace("{CR}", Environment.NewLine);
                    }
                    msgBox.Content = description;
                    msgBox.Text = pdfViewer1.PopupTitle;
                    msgBox.Buttons = MessageBoxButtons.OK;
                    msgBox.MessageIcon = MessageBoxIcon.Warning;
                    msgBox.Execute();
                    continue;
                }
                position = GetNextInsertPosition(position, ref count);
            }

            if (position >= 0)
            {
                FinishInsertion(position, doReselect);
            }
            EnableCommands();
        }

        /////////////////////////////////////////////////////////////////////////
        private void FinishInsertion(int position, bool reselect)
        {
            // Continuing the GetNextInsertPosition example, position 7 makes index 6, the last
            // inserted page, current. Reselecting then selects thumbnail 7, the page that was
            // selected before inserting.
            pdfViewer1.CurrentPage = (position - 1);
            if (reselect == true)
            {
                pdfViewer1.Thumbnails.Items[position].Selected = true;
            }
        }

        /////////////////////////////////////////////////////////////////////////
        private int GetInsertPosition(out bool reselect, out int count)
        {
            // With no model, position and count are both 0. Otherwise position is the page count
            // (append at the end), unless a thumbnail is selected; then it is the first selected
            // thumbnail's index and reselect is set.
            reselect = false;
            count = 0;
            int result = 0;
            if (pdfViewer1.Model != null)
            {
                result = pdfViewer1.Model.PageCount;
                count = pdfViewer1.Model.PageCount;
                if (pdfViewer1.Thumbnails.SelectedItems.Count > 0)
                {
                    result = pdfViewer1.Thumbnails.SelectedItems[0].Index;
                    reselect = true;
                }
            }
            return result;
        }

        /////////////////////////////////////////////////////////////////////////
        private int GetNextInsertPosition(int position, ref int count)
        {
            if (pdfViewer1.Model == null)
            {
                return -1;
            }
            // Example: 10 pages with thumbnail 3 selected gives position 3 and count 10. Inserting
            // a 4-page file gives pages 14-10=4, count 14 and position 7, so the next file follows
            // the first one's pages.
            int pages = pdfViewer1.Model.PageCount - count;
            count = pdfViewer1.Model.PageCount;
            position += pages;
            return position;
        }

        /////////////////////////////////////////////////////////////////////////
        private DialogResult OpenPdfFileForWord()
        {
            // In thumbnails-only mode, OpenFilesFromDialog handles the whole open. Otherwise a
            // single file is opened in the viewer and offered to the recent list, and only a
            // cancelled dialog yields Cancel.
            if (ThumbnailsOnly == true)
            {
                if (OpenFilesFromDialog(@global.ImportFileFilter) != DialogResult.OK)
                {
                    return DialogResult.Cancel;
                }
            }
            else
            {
                SolidOpenFileDialog openFileDialog = new SolidOpenFileDialog(this);
                openFileDialog.Filter = @global.ImportFileFilter;
                openFileDialog.Multiselect = false;
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return DialogResult.Cancel;
                }

                PushUIUpdate();
                
                List<String> paths = new List<string>();
                paths.Add(openFileDialog.FileName);
                using (WaitCursor wait = new WaitCursor())
                {
                    pdfViewer1.OpenPDFFiles(paths);
                }

                PopUIUpdate(true);
                OfferToMRU(openFileDialog.FileName, false);
            }
            return DialogResult.OK;
        }

        /////////////////////////////////////////////////////////////////////////
        private void startupControl_MRUClicked(object sender, EventArgs e)
        {
            if (pdfViewer1.OfferSaveIfModified() == DialogResult.Cancel)
            {
                return;
            }
            PushUIUpdate();
            DisableCommands();
            scanOptimization = ImageType.None;
            
            // The sender is a startup-screen Button whose Tag holds the file path to open.
            Button mruButton = sender as Button;
            using (WaitCursor wait = new WaitCursor())
            {
                pdfViewer1.OpenPDFFile(mruButton.Tag as string);
            }
            
            if ((pdfViewer1.FileList.Items.Count == 1) && (pdfViewer1.FileList.Items[0].Tag as FileListData).BadItem)
            {
                pdfViewer1.FileList.Items.Clear();
            }
            EnableCommands();
            PopUIUpdate(true);
        }

        /////////////////////////////////////////////////////////////////////////
        private void MRUItem_Click(object sender, EventArgs e)
        {
            // BeginInvoke passes the sender on to DoMRUItem after the menu click has returned.
            BeginInvoke((MethodSender)DoMRUItem, sender);
        }

        /// <summary>
        /// Same sequence as the startup-screen handler, except that the sender is a ToolStripButton
        /// and the path is offered to the recent list again after opening.
        /// </summary>
        private void DoMRUItem(object sender)
        {
            if (pdfViewer1.OfferSaveIfModified() == DialogResult.Cancel)
            {  
                return;
            }
            PushUIUpdate();
            DisableCommands();
            scanOptimization = ImageType.None;
            ToolStripButton mruButton = sender as ToolStripButton;
            using (WaitCursor wait = new WaitCursor())
            {
                pdfViewer1.OpenPDFFile(mruButton.Tag as string);
            }
            
            OfferToMRU(mruButton.Tag as string, false);
            if ((pdfViewer1.FileList.Items.Count == 1) && (pdfViewer1.FileList.Items[0].Tag as FileListData).BadItem)
            {
                pdfViewer1.FileList.Items.Clear();
            }
            EnableCommands();
            PopUIUpdate(true);
        }

        /////////////////////////////////////////////////////////////////////////
        private void SaveFile()
        {
            // Thumbnails-only mode saves through DoThumbnailsSave and refreshes the UI only while
            // a thumbnails model exists.
            if (ThumbnailsOnly == true)
            {
                DisableCommands();
                DoThumbnailsSave();
                EnableCommands();

                if (thumbnailsView.Model != null)
                {
                    UpdateUI();
                }
            }
            else
            {
                // Untitled documents, such as a combine result, have no path to write back to, so
                // they go through SaveFileAs.
                if (pdfViewer1.Model.IsUntitled == true)
                {
                    SaveFileAs();
                }
                else
                {
                    // Writes back to the model's own OriginalPath. A false result is reported as a
                    // locked file and ends the method before any PDF/A revalidation.
                    DisableCommands();
                    //Save file
                    if (pdfViewer1.Save(pdfViewer1.Model.OriginalPath, false) == false)
                    {
                        //cannot overwrite file because it is in use
                        EnableCommands();
                        UpdateUI();
                        SolidMessageBox.Show(this, @global.FileLocked, app.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    EnableCommands();

                    UpdateUI();

                    // Starts from the mode the document claims. When new scanned pages are visible
                    // and PDF/A creation is always on, the configured mode is used instead.
                    ValidationMode validationMode = pdfViewer1.Model.ClaimedValidationMode;

                    //in the modified non_archive case where new pages have been added we need to use the save as option
                    if (pdfViewer1.Model.HasVisibleNewScannedPages() && OptionsStorage.Current.PdfACreateAlways)
                    {
                        validationMode = OptionsStorage.Current.PdfAValidationMode;
                    }

                    // NONE means no PDF/A check is run after saving.
                    if (validationMode != ValidationMode.NONE)
                    {
                        RevalidatePDFA(validationMode);
                    }
                }
            }
        }

        /////////////////////////////////////////////////////////////////////////
        private void PostSaveProcessing(PagesModel pagesModel, bool wasCreatedOrScanned, bool createPDFAAlways, ValidationMode validationMode)
        {
            // The caller must pass the viewer's current model; any other model throws
            // InvalidOperationException before anything else happens.
            if (pdfViewer1.Model != pagesModel)
            {
                throw new InvalidOperationException();
            }

            if (wasCreatedOrScanned)
            {
                // Created or scanned documents are post-processed at their saved path and then
                // reopened from disk.
                string path = pdfViewer1.Model.OriginalPath;
                Dictionary<string, ConversionStatus> result = PostProcessPDF(path, ConversionStatus.SUCCESS, createPDFAAlways, validationMode);
                // Success means exactly one entry with SUCCESS. A single FAILED_VALIDATION entry
                // only shows a warning naming the configured PDF/A mode and still reloads; any
                // other outcome throws.
                if ((result.Count != 1) || (result.ContainsValue(ConversionStatus.SUCCESS) == false))
                {
                    if (result.Count == 1 && result.ContainsValue(ConversionStatus.FAILED_VALIDATION) == true)
                    {
                        SolidMessageBox.Show(this, string.Format(global::BelsaTra.Program.@global.FailedToSaveAs, Path.GetFileName(path), BelsaTra.App.Options.OptionsStorage.Current.PdfAValidationMode.ToString()), app.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        throw new InvalidOperationException("Error in save as");
                    }
                }


                //reload
                PushUIUpdate();
                using (WaitCursor wait = new WaitCursor())
                {
                    pdfViewer1.OpenPDFFile(path);
                }
                
                // A reload that yields no pages throws before PopUIUpdate runs.
                if (pdfViewer1.Model.PageCount == 0)
                {
                    throw new InvalidOperationException("Error in save as");
                }

                PopUIUpdate(true);
            }
            else
            {
                // Documents that were not created or scanned are revalidated only when they claim
                // a PDF/A mode, and against that claimed mode.
                if (pdfViewer1.Model.ClaimedValidationMode != ValidationMode.NONE)
                {
                    RevalidatePDFA(pdfViewer1.Model.ClaimedValidationMode);
                }
            }
        }
    }

}
