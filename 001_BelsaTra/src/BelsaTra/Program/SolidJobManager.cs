/*
 * Plans and runs PDF conversion jobs, either for the one open document or for every checked item
 * of a file list, and puts the results at paths the user confirms. A caller first calls
 * BuildPathSets, which fills jobInformationList with a source path, output path, known password
 * and list item for each job. It prompts for a file or folder, settles clashes with existing
 * outputs and clears old results. ProcessJobs then builds a converter envelope for each entry from
 * OptionsStorage.Current and submits it to a JobProcessor behind a modal progress form. The
 * completion handler copies the produced files to their final paths, updates list status on the UI
 * thread and collects jobs that stopped for a password. Those jobs become the next job list for
 * PromptForPasswords and another ProcessJobs call, and OfferLaunch can then open the last output.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BelsaTra.App.Options;
using SolidFramework;
using SolidFramework.Converters;
using SolidFramework.Converters.Plumbing;
using SolidFramework.Forms;
using SolidFramework.Pdf.Reports;
using SolidFramework.Plumbing;
using SolidFramework.Services;
using SolidFramework.Services.Plumbing;
using SyncfusionWin = Syncfusion.Windows.Forms;


namespace BelsaTra.Program {
	
	/// <summary>
	/// Keeps state across one build, process and retry cycle. The owner form, list view and batch
	/// flag are fixed at construction, and ConverterType picks the branch taken in every step.
	/// </summary>
	public class SolidJobManager {

		/// <summary>
		/// Supplies the checked items in batch mode and the per-file passwords and status cells.
		/// Every item's Tag is cast to FileListData.
		/// </summary>
		private ListView listView;
		private App.Application app;
		/// <summary>
		/// True gives one job per checked list item and one shared output folder. False gives a
		/// single job for the open document. It also stops OfferLaunch.
		/// </summary>
		private bool batchMode;
		/// <summary>
		/// Set by the Build methods for each converter type, from the LaunchAssociated option and
		/// whether a matching viewer or Office program was found.
		/// </summary>
		private bool doLaunch; // Launch file after conversion
		/// <summary>
		/// Reset at the start of ProcessJobs and overwritten with each job's output path in
		/// submission order, so it ends as the last job's output.
		/// </summary>
		private string launchPath;

		public MainForm Owner { get; set; }
		public ConverterType ConverterType { get; set; }
		public SolidJobManager(MainForm owner, ListView listView, ConverterType converterType, bool batchMode) {
            app = App.Application.Instance;
			// Pumps pending window messages before the fields are assigned.
			System.Windows.Forms.Application.DoEvents();
			
			Owner = owner;
			ConverterType = converterType;
			this.listView = listView;
			this.batchMode = batchMode;
		}

		/// <summary>
		/// Replaced on every BuildPathSets call. At the end of ProcessJobs it is swapped for the
		/// list of jobs that needed a password.
		/// </summary>
		private List<JobInformation> jobInformationList;

		/// <summary>
		/// Picks the builder for the output shape. A single output file goes to BuildFilePathSets,
		/// and a folder or an HTML page with companion files goes to BuildFolderPathSets. Any
		/// prompt the user cancels returns Cancel. currentWordOutputType is updated only when the
		/// user types a .rtf or .docx name.
		/// </summary>
		internal DialogResult BuildPathSets(string originalPath, bool isUntitled, 
			string savedCopyPath, ref WordDocumentType currentWordOutputType, string outputFilename) {

			// A fresh list, so entries from an earlier build never carry into this one.
			jobInformationList = new List<JobInformation>();

			switch (this.ConverterType) {
				case ConverterType.ExtractData:
					// DataFormat 0 writes into a folder. Values 1 to 3 each give a single Excel,
					// MySQL or MSSQL file, as mapped in BuildFilePathSets.
					if (OptionsStorage.Current.DataFormat != 0)
						return this.BuildFilePathSets(originalPath, isUntitled, savedCopyPath, ref currentWordOutputType, outputFilename);
					else return this.BuildFolderPathSets(originalPath, isUntitled, savedCopyPath);

				// HTML output is an .htm file plus extra files, so it goes through the folder
				// builder with an extension set.
				case ConverterType.PDFtoHTML:
				case ConverterType.ExtractImages:
					return this.BuildFolderPathSets(originalPath, isUntitled, savedCopyPath);

				default:
					return this.BuildFilePathSets(originalPath, isUntitled, savedCopyPath, ref currentWordOutputType, outputFilename);
			}
		}

		/// <summary>
		/// Works in four phases: per-type settings, job entries with prompts, overwrite checks for
		/// existing outputs, then deletion of each output path that exists. Any Cancel along the
		/// way returns Cancel at once, and jobInformationList may then hold a partial set.
		/// </summary>
		private DialogResult BuildFilePathSets(string originalPath, bool isUntitled,
			string savedCopyPath, ref WordDocumentType currentWordOutputType, string outputFilename) {

			// Stays empty for a document with no original path. It is handed, with isUntitled, to
			// the output-folder lookup.
			string sourceDirectory = string.Empty;
			if (!string.IsNullOrEmpty(originalPath)) {
				sourceDirectory = Path.GetDirectoryName(originalPath);
			}

			string outputDirectory = string.Empty;
			bool overwriteOutput = false;
			string extension = string.Empty;
			string filter = string.Empty;

			switch (this.ConverterType) {
				case ConverterType.PDFtoPDFA:
					overwriteOutput = OptionsStorage.Current.OverwriteFile;
					// OptionsStorage.GetOutputDirectory picks the folder from the target-folder
					// list, the current selection, the source folder and the untitled flag.
					outputDirectory = OptionsStorage.GetOutputDirectory(OptionsStorage.Current.TargetFolderList, OptionsStorage.Current.CurrentSelectedFolder, sourceDirectory, isUntitled);
					extension = ".pdf";
					filter = global.ImportFileFilter;

					// Launching a PDF/A result also requires a PDF viewer to be installed.
					this.doLaunch = OptionsStorage.Current.LaunchAssociated && App.SystemInfo.PdfViewerInstalled();
					break;
				case ConverterType.PDFtoWord:
					overwriteOutput = OptionsStorage.Current.OverwriteFile;
					outputDirectory = OptionsStorage.GetOutputDirectory(OptionsStorage.Current.TargetFolderList, OptionsStorage.Current.CurrentSelectedFolder, sourceDirectory, isUntitled);

					// Any WordDocType other than Word2007 gives an .rtf name.
					extension = OptionsStorage.Current.WordDocType == WordDocumentType.Word2007 ? ".docx" : ".rtf";

					filter = global.SaveAsFilter;
					// No launch when no Word path is known or when the converter was started from
					// an Office host.
					this.doLaunch = OptionsStorage.Current.LaunchAssociated && !string.IsNullOrEmpty(SolidEnvironment.Word) && this.Owner.OfficeCalledType == OfficeCalledType.None;
					break;
				case ConverterType.PDFtoText:
					overwriteOutput = OptionsStorage.Current.OverwriteFile;
					outputDirectory = OptionsStorage.GetOutputDirectory(OptionsStorage.Current.TargetFolderList, OptionsStorage.Current.CurrentSelectedFolder, sourceDirectory, isUntitled);
					extension = ".txt";
					filter = global.TextFileFilter;

					this.doLaunch = OptionsStorage.Current.LaunchAssociated;
					break;
				case ConverterType.PDFtoExcel:
					overwriteOutput = OptionsStorage.Current.OverwriteFile;
					outputDirectory = OptionsStorage.GetOutputDirectory(OptionsStorage.Current.TargetFolderList, OptionsStorage.Current.CurrentSelectedFolder, sourceDirectory, isUntitled);
					extension = ".xlsx";
					filter = global.ExcelFileFilter;

					this.doLaunch = OptionsStorage.Current.LaunchAssociated && !string.IsNullOrEmpty(SolidEnvironment.Excel);
					break;
				case ConverterType.PDFtoPowerPoint:
					overwriteOutput = OptionsStorage.Current.OverwriteFile;
					outputDirectory = OptionsStorage.GetOutputDirectory(OptionsStorage.Current.TargetFolderList, OptionsStorage.Current.CurrentSelectedFolder, sourceDirectory, isUntitled);
					extension = ".pptx";
					filter = global.PowerPointFileFilter;

					this.doLaunch = OptionsStorage.Current.LaunchAssociated && !string.IsNullOrEmpty(SolidEnvironment.PowerPoint);
					break;
				case ConverterType.ExtractData:
					overwriteOutput = OptionsStorage.Current.OverwriteFile;
					outputDirectory = OptionsStorage.GetOutputDirectory(OptionsStorage.Current.TargetFolderList, OptionsStorage.Current.CurrentSelectedFolder, sourceDirectory, isUntitled);
					// DataFormat 0 never gets here, because BuildPathSets sends it to the folder
					// builder. Values above 3 throw.
					switch (OptionsStorage.Current.DataFormat) {
						case 1:
							extension = ".xlsx";
							filter = global.ExcelFileFilter;
							break;
						case 2:
							extension = ".sql";
							// Appends the *.sql pattern to the resource text to complete the
							// dialog filter.
							filter = global.MySQLFileFilter + "|*.sql";
							break;
						case 3:
							extension = ".sql";
							filter = global.MSSQLFileFilter + "|*.sql";
							break;
						default:
							throw new NotImplementedException();
					}
					break;

				default:
					// PDFtoHTML and ExtractImages are handled by BuildFolderPathSets, so they
					// throw here.
					throw new NotImplementedException();
			}

			if (!this.batchMode) {
                JobInformation newJobInfo = new JobInformation();
				// The conversion reads savedCopyPath. The output name prefers originalPath, so it
				// keeps the document's real name.
				newJobInfo.SourcePath = savedCopyPath;
				string newFileName = string.Empty;

				if (string.IsNullOrEmpty(outputFilename)) {
					if (!string.IsNullOrEmpty(originalPath)) {
						// Example: originalPath C:\docs\report.pdf, output folder D:\out,
						// PDFtoWord with Word2007 gives D:\out\report.docx after ChangeExtension.
						newFileName = Path.Combine(outputDirectory, Path.GetFileName(originalPath));
					}
					else {
						newFileName = Path.Combine(outputDirectory, Path.GetFileName(savedCopyPath));
					}
					newFileName = Path.ChangeExtension(newFileName, extension);
				}
				else {
					// An explicit outputFilename is used as given, with no extension change.
					newFileName = outputFilename;
				}

				// The prompt may replace newFileName and the Word output type. From an Office host
				// it returns OK without showing anything.
				if (OfferPromptForFile(ref newFileName, isUntitled, ref currentWordOutputType) == DialogResult.Cancel) return DialogResult.Cancel;

				// Runs after the prompt, so the PDF/A suffix applies to the confirmed name.
				if (this.ConverterType == ConverterType.PDFtoPDFA)
					this.PdfaFixExtensionIfNeeded(ref newFileName, ref sourceDirectory);

				newJobInfo.OutputPath = newFileName;
				ListViewItem currentListItem = null;

				if (!string.IsNullOrEmpty(originalPath))
					newJobInfo.KnownPassword = this.GetKnownPassword(originalPath, out currentListItem);
				else
					newJobInfo.KnownPassword = string.Empty;

                newJobInfo.Item = currentListItem;

                jobInformationList.Add(newJobInfo);
			}
			else {				
				// One folder prompt serves every checked item. Passing true shows the batch
				// description.
				if (OfferPromptForDirectory(ref outputDirectory, true) == DialogResult.Cancel) return DialogResult.Cancel;

				foreach (ListViewItem currentItem in this.listView.CheckedItems) {

					JobInformation newJobInfo = new JobInformation();

					FileListData data = (currentItem.Tag as FileListData);
					newJobInfo.SourcePath = data.Path;
					newJobInfo.Item = currentItem;
					
					// The item text is used as the file name. For example, item "a.pdf" in D:\out
					// with .xlsx gives D:\out\a.xlsx.
					string newFileName = System.IO.Path.Combine(outputDirectory, currentItem.Text);
					newFileName = Path.ChangeExtension(newFileName, extension);

					if (this.ConverterType == ConverterType.PDFtoPDFA)
						this.PdfaFixExtensionIfNeeded(ref newFileName, ref sourceDirectory);

					newJobInfo.OutputPath = newFileName;
					// The password comes from the first list item whose text matches the source
					// file name, ignoring case.
					newJobInfo.KnownPassword = GetKnownPassword(newJobInfo.SourcePath);
					// Compares without regard to case, so the checked item that is the open
					// document is read from its saved copy.
					if (newJobInfo.SourcePath.ToUpperInvariant() == originalPath.ToUpperInvariant())
						newJobInfo.SourcePath = savedCopyPath; // Swap out saved with original

					this.jobInformationList.Add(newJobInfo);
				}
			}

			// Runs only when the overwrite option is off. Otherwise the delete loop below clears
			// existing outputs without asking.
			if (!overwriteOutput) {
				DialogResult overwriteAnswer = DialogResult.OK;
				// The answer persists between iterations. Once the check box is ticked, later
				// clashes reuse it without a new prompt.
				bool applyAnswerToAllFiles = false;

				foreach (JobInformation jobInfo in this.jobInformationList) {
					if (System.IO.File.Exists(jobInfo.OutputPath)) {
						if (!applyAnswerToAllFiles) {
							SolidMessageBox confirmOverwrite = new SolidMessageBox(Owner);
							confirmOverwrite.Content = global.AlreadyExists_Question.ProcessResourceTags(jobInfo.OutputPath);
							confirmOverwrite.Text = app.ProductName;
							confirmOverwrite.Buttons = MessageBoxButtons.YesNoCancel;
							confirmOverwrite.MessageIcon = MessageBoxIcon.Asterisk;
							// The "do for all files" check box appears only when more than one job
							// exists.
							if (this.jobInformationList.Count > 1)
								confirmOverwrite.CheckBoxText = global.DoForAllFiles;
							overwriteAnswer = confirmOverwrite.Execute();
							applyAnswerToAllFiles = confirmOverwrite.CheckBoxChecked;
						}

						// Yes keeps the path, and the file is deleted below. Cancel aborts the
						// whole build. No opens Save As, seeded with the clashing path.
						switch (overwriteAnswer) {
							case DialogResult.Yes:
								break;

							case DialogResult.Cancel:
								return DialogResult.Cancel;

							case DialogResult.No:
								SolidSaveFileDialog saveAsDialog = new SolidSaveFileDialog(Owner);
								saveAsDialog.Filter = filter;
								saveAsDialog.InitialDirectory = Path.GetDirectoryName(jobInfo.OutputPath);
								saveAsDialog.FileName = Path.GetFileName(jobInfo.OutputPath);
								// OverwritePrompt is true here, so the dialog itself confirms if
								// the user picks another existing file.
								saveAsDialog.OverwritePrompt = true;

								DialogResult dialogResult = saveAsDialog.ShowDialog();
								if (dialogResult == DialogResult.Cancel)
									return DialogResult.Cancel;
								// Any result other than OK or Cancel keeps the original output
								// path.
								if (dialogResult != DialogResult.OK)
									break;

								jobInfo.OutputPath = saveAsDialog.FileName;
								break;
						}
					}
				}
			}

			// Removes every existing output, including those the user agreed to replace, before
			// any conversion starts. If the user cancels a failed delete, the build returns
			// Cancel.
			foreach (JobInformation jobInfo in this.jobInformationList) {
				if (!this.FileDelete(jobInfo.OutputPath)) return DialogResult.Cancel;
			}

			return DialogResult.OK;
		}

		/// <summary>
		/// Acts only when the output folder equals the source folder, compared without regard to
		/// case. It then swaps the last extension for one tagged with the validation mode. Example:
		/// C:\docs\report.pdf with Pdfa2b becomes C:\docs\report.2b.pdf, and with None becomes
		/// report.pdf.pdf. sourceDirectory is only read.
		/// </summary>
		private void PdfaFixExtensionIfNeeded(ref string outputPath, ref string sourceDirectory) {
			if (System.IO.Path.GetDirectoryName(outputPath).ToUpperInvariant() == sourceDirectory.ToUpperInvariant()) {
				switch (OptionsStorage.Current.PdfAValidationMode) {
					case ValidationMode.None:
						outputPath = System.IO.Path.ChangeExtension(outputPath, ".pdf.pdf");
						break;
					case ValidationMode.Pdfa1a:
						outputPath = System.IO.Path.ChangeExtension(outputPath, ".1a.pdf");
						break;
					case ValidationMode.Pdfa1b:
						outputPath = System.IO.Path.ChangeExtension(outputPath, ".1b.pdf");
						break;
					case ValidationMode.Pdfa2a:
						outputPath = System.IO.Path.ChangeExtension(outputPath, ".2a.pdf");
						break;
					case ValidationMode.Pdfa2b:
						outputPath = System.IO.Path.ChangeExtension(outputPath, ".2b.pdf");
						break;
					case ValidationMode.Pdfa2u:
						outputPath = System.IO.Path.ChangeExtension(outputPath, ".2u.pdf");
						break;
					case ValidationMode.Pdfa3a:
						outputPath = System.IO.Path.ChangeExtension(outputPath, ".3a.pdf");
						break;
					case ValidationMode.Pdfa3b:
						outputPath = System.IO.Path.ChangeExtension(outputPath, ".3b.pdf");
						break;
					case ValidationMode.Pdfa3u:
						outputPath = System.IO.Path.ChangeExtension(outputPath, ".3u.pdf");
						break;
					// A validation mode with no listed suffix throws NotImplementedException.
					default:
						throw new NotImplementedException();
				}
			}
		}

		/// <summary>
		/// Opens a Save As dialog set up from the current extension of outputPath. A result other
		/// than OK is returned unchanged, with outputPath untouched. On OK, outputPath takes the
		/// chosen name, with the initial extension added where needed, and the Word output type
		/// follows a typed .rtf or .docx.
		/// </summary>
		private DialogResult OfferPromptForFile(ref string outputPath, bool isUntitled, 
			ref WordDocumentType currentWordOutputType) {

			// From an Office host the path passes through with no dialog.
			if (this.Owner.OfficeCalledType != OfficeCalledType.None) return DialogResult.OK;

			string initialExtension = System.IO.Path.GetExtension(outputPath);
			SolidSaveFileDialog saveAsDialog = new SolidSaveFileDialog(Owner);

			// The filter is picked by extension. Any extension not listed throws
			// InvalidDataException, so every caller must pass one of these.
			switch (initialExtension.ToUpperInvariant()) {
				case ".TXT":
					saveAsDialog.Filter = global.TextFileFilter;
					break;
				case ".DOCX":
				case ".RTF":
					saveAsDialog.Filter = global.SaveAsFilter;
					// FilterIndex is 1-based, so 2 preselects the second entry of SaveAsFilter for
					// RTF names.
					if (initialExtension.ToUpperInvariant() == ".RTF")
						saveAsDialog.FilterIndex = 2;
					break;
				case ".PPTX":
					saveAsDialog.Filter = global.PowerPointFileFilter;
					break;
				case ".XLSX":
					saveAsDialog.Filter = global.ExcelFileFilter;
					break;
				case ".HTM":
					saveAsDialog.Filter = global.HtmlFilter;
					break;
				case ".PDF":
					saveAsDialog.Filter = global.ImportFileFilter;
					break;
				case ".SQL":
					// DataFormat 2 gives the MySQL filter. Any other value here gives MSSQL.
					if (OptionsStorage.Current.DataFormat == 2)
						saveAsDialog.Filter = global.MySQLFileFilter + "|*.sql";
					else
						saveAsDialog.Filter = global.MSSQLFileFilter + "|*.sql";
					break;
				
				default:
					throw new InvalidDataException();
			}
			saveAsDialog.AddExtension = true;
			saveAsDialog.DefaultExt = initialExtension;
			// An untitled document starts with an empty file name box, but in the suggested
			// folder.
			saveAsDialog.FileName = isUntitled ? string.Empty : Path.GetFileName(outputPath);
			saveAsDialog.InitialDirectory = Path.GetDirectoryName(outputPath);
			// No overwrite prompt here, because the callers run their own existing-file check
			// after this returns.
			saveAsDialog.OverwritePrompt = false;

			// centre dialog before use
			using (new CenterDialog(Owner)) {
				DialogResult dialogResult;
				dialogResult = saveAsDialog.ShowDialog();
				// Returning inside the using block still disposes CenterDialog, and outputPath is
				// left as it was.
				if (dialogResult != DialogResult.OK) return dialogResult;
			}

			outputPath = saveAsDialog.FileName;
			// Taken before any extension is appended, so the Word type check below sees only what
			// the user typed.
			string userExtension = System.IO.Path.GetExtension(outputPath).ToUpperInvariant();
			// When file doesn't have an extension, it is not added automatically, so manually good idea
			if (userExtension.Length == 0 || !saveAsDialog.Filter.ToUpperInvariant().Contains(userExtension))
				outputPath = outputPath + initialExtension;
			// Only a typed .rtf or .docx changes currentWordOutputType. A missing or other
			// extension leaves it as passed in.
			switch (userExtension.ToUpperInvariant()) {
				case ".RTF":
					currentWordOutputType = WordDocumentType.RTF;
					break;
				case ".DOCX":
					currentWordOutputType = WordDocumentType.Word2007;
					break;
			}

			return DialogResult.OK;
		}

		/// <summary>
		/// Shows a folder browser starting at outputPath, creating that folder first if it is
		/// missing so it can be preselected. It removes that created folder again on Cancel, or
		/// when the user picks a different existing folder. The batchMode parameter hides the field
		/// of the same name.
		/// </summary>
		private DialogResult OfferPromptForDirectory(ref string outputPath, bool batchMode) {

			SolidFolderBrowserDialog saveAsDialog = new SolidFolderBrowserDialog(Owner);
			saveAsDialog.ShowNewFolderButton = true;
			if (batchMode)
				saveAsDialog.Description = global.BatchOutputFolder;
			else {
				switch (this.ConverterType) {
					case ConverterType.ExtractData:
						saveAsDialog.Description = global.ExtractData;
						break;
					case ConverterType.ExtractImages:
						if (OptionsStorage.Current.ExtractImages)
							saveAsDialog.Description = global.ExtractImages;
						else
							saveAsDialog.Description = global.ExtractPageImages;
						break;
					default:
						// Outside batch mode only ExtractData and ExtractImages have a
						// description. Other types throw.
						throw new NotImplementedException();
				}
			}
			
			bool createdOutputDirectory = false;
			if (!Directory.Exists(outputPath)) {
				// Created so that SelectedPath points at an existing folder when the dialog opens.
				Directory.CreateDirectory(outputPath);
				createdOutputDirectory = true;
			}

			saveAsDialog.SelectedPath = outputPath;
			if (saveAsDialog.ShowDialog() == DialogResult.Cancel) {
				if (createdOutputDirectory)
					Directory.Delete(outputPath);
				return DialogResult.Cancel;
			}
			// A selection that does not exist as a folder leaves outputPath unchanged, and the
			// method still returns OK.
			if (Directory.Exists(saveAsDialog.SelectedPath.Trim())) {
				// string.Compare is case-sensitive here, so a selection that differs only in case
				// counts as different and the created folder is deleted.
				if (createdOutputDirectory && string.Compare(outputPath, saveAsDialog.SelectedPath.Trim()) != 0)
					Directory.Delete(outputPath);
				outputPath = saveAsDialog.SelectedPath.Trim();
			}

			return DialogResult.OK;
		}

		/// <summary>
		/// Deletes a folder tree, retrying for as long as the user picks Retry after an IO or
		/// access error. It returns false on Cancel. A folder that does not exist counts as
		/// success.
		/// </summary>
		private bool FolderDelete(string path) {
			while (true) {
				try {
					if (Directory.Exists(path))
						Directory.Delete(path, true);
					return true;
				}
				catch (IOException ioe) {
					if (SolidMessageBox.Show(Owner, ioe.Message, this.app.ProductName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
						return false;
				}
				catch (UnauthorizedAccessException uae) {
					if (SolidMessageBox.Show(Owner, uae.Message, this.app.ProductName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
						return false;
				}
			}
		}

		/// <summary>
		/// Deletes one file with the same Retry and Cancel loop as FolderDelete. A missing file
		/// counts as success.
		/// </summary>
		private bool FileDelete(string path) {
			while (true) {
				try {
					if (File.Exists(path))
						File.Delete(path);
					return true;
				}
				catch (IOException ioe) {
					if (SolidMessageBox.Show(Owner, ioe.Message, this.app.ProductName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
						return false;
				}
				catch (UnauthorizedAccessException uae) {
					if (SolidMessageBox.Show(Owner, uae.Message, this.app.ProductName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
						return false;
				}
			}
		}

		/// <summary>
		/// Convenience overload that drops the matched list item.
		/// </summary>
		private string GetKnownPassword(string path) {
			return GetKnownPassword(path, out _);
		}

		/// <summary>
		/// Matches the file-name part of path against each item's text in upper case, and the first
		/// match wins. Example: C:\a\Report.PDF matches item "report.pdf". A null stored password
		/// becomes an empty string, and no match throws InvalidOperationException.
		/// </summary>
		private string GetKnownPassword(string path, out ListViewItem currentItem) {
			string fileName = Path.GetFileName(path).ToUpperInvariant();
			
			foreach (ListViewItem item in this.listView.Items) {
				if (item.Text.ToUpperInvariant() == fileName) {
					string password = (item.Tag as FileListData).Password;
					currentItem = item;
					if (password != null)
						return password;
					return string.Empty;
				}
			}

			throw new InvalidOperationException();
		}

		/// <summary>
		/// Follows the same four phases as BuildFilePathSets for outputs that involve a folder.
		/// PDFtoHTML sets an extension and yields an .htm file. ExtractData and ExtractImages set a
		/// suffix and yield a folder. The cleanup phase checks existing folders for unexpected
		/// content and refuses to delete them if found.
		/// </summary>
		private DialogResult BuildFolderPathSets(string originalPath, bool isUntitled, 
			string savedCopyPath) {

			string sourceDirectory = string.Empty;
			string outputDirectory = string.Empty;
			bool overwriteOutput = false;
			string extension = string.Empty;
			string filter = string.Empty;
			string suffix = string.Empty;

			if (!string.IsNullOrEmpty(originalPath))
				sourceDirectory = Path.GetDirectoryName(originalPath);

			switch (this.ConverterType) {
				case ConverterType.PDFtoHTML:
					overwriteOutput = OptionsStorage.Current.OverwriteFile;
					outputDirectory = OptionsStorage.GetOutputDirectory(OptionsStorage.Current.TargetFolderList, OptionsStorage.Current.CurrentSelectedFolder, sourceDirectory, isUntitled);
					extension = ".htm";
					filter = global.HtmlFilter;

					// No suffix for HTML, so the output stays a plain .htm file name.
					this.doLaunch = OptionsStorage.Current.LaunchAssociated;
					break;

				case ConverterType.ExtractData:
					overwriteOutput = OptionsStorage.Current.OverwriteFile;
					outputDirectory = OptionsStorage.GetOutputDirectory(OptionsStorage.Current.TargetFolderList, OptionsStorage.Current.CurrentSelectedFolder, sourceDirectory, isUntitled);
					this.doLaunch = false;
					// The suffix is added to the folder name so the extracted data sits in its own
					// folder beside the source name.
					suffix = "_data";
					break;

				case ConverterType.ExtractImages:
					// Image extraction uses its own overwrite flag and its own target-folder
					// options.
					overwriteOutput = OptionsStorage.Current.ImageOverwriteFile;
					outputDirectory = OptionsStorage.GetOutputDirectory(OptionsStorage.Current.ImageTargetFolderList, OptionsStorage.Current.ImageCurrentSelectedFolder, sourceDirectory, isUntitled);
					this.doLaunch = false;
					// "_images" for image extraction and "_pages" for page rendering, following
					// the same option that picks the conversion type later.
					suffix = OptionsStorage.Current.ExtractImages ? "_images" : "_pages";
					break;

				default:
					throw new NotImplementedException();
			}

			if (!this.batchMode) {
                JobInformation newJobInfo = new JobInformation();
				newJobInfo.SourcePath = savedCopyPath;

				string outputPath = string.Empty;
				// Only PDFtoHTML sets an extension. Example: report.pdf in D:\out gives
				// D:\out\report.htm.
				if (!string.IsNullOrEmpty(extension)) {
					if (!string.IsNullOrEmpty(originalPath))
						outputPath = System.IO.Path.Combine(outputDirectory, System.IO.Path.GetFileName(originalPath));
					else
						outputPath = System.IO.Path.Combine(outputDirectory, System.IO.Path.GetFileName(savedCopyPath));
					outputPath = Path.ChangeExtension(outputPath, extension);
					if (!string.IsNullOrEmpty(suffix))
						outputPath += suffix;
				}
				else {
					// The folder name is the base name cut to 60 characters plus the suffix.
					// Example: report.pdf with ExtractImages on gives D:\out\report_images.
					// Untitled documents use the UntitledDocument resource instead.
					if (!string.IsNullOrEmpty(originalPath) && !isUntitled) {
						string pathName = System.IO.Path.GetFileNameWithoutExtension(originalPath);
						if (pathName.Length > 60)
							pathName = pathName.Substring(0, 60);
						outputPath = System.IO.Path.Combine(outputDirectory, pathName);
					}
					else
						outputPath = System.IO.Path.Combine(outputDirectory, global.UntitledDocument);
					if (!string.IsNullOrEmpty(suffix))
						outputPath += suffix;
				}

				// HTML output is chosen with a file dialog, and folder outputs with the folder
				// browser.
				if (this.ConverterType == ConverterType.PDFtoHTML || (this.ConverterType == ConverterType.ExtractData && OptionsStorage.Current.DataFormat != 0)) {
					// Receives any Word type change from the prompt, which is then discarded.
					WordDocumentType dummyType = WordDocumentType.Word2007;
					if (OfferPromptForFile(ref outputPath, isUntitled, ref dummyType) == DialogResult.Cancel) return DialogResult.Cancel;
				}
				else {
					// The folder browser creates the proposed folder first if it is missing.
					if (OfferPromptForDirectory(ref outputPath, false) == DialogResult.Cancel) return DialogResult.Cancel;
				}
                newJobInfo.OutputPath = outputPath;

				ListViewItem currentListItem = null;
				if (!string.IsNullOrEmpty(originalPath))
					newJobInfo.KnownPassword = GetKnownPassword(originalPath, out currentListItem);
				else
					newJobInfo.KnownPassword = string.Empty;

                newJobInfo.Item = currentListItem;

                jobInformationList.Add(newJobInfo);
			}
			else {
				// One shared folder for all checked items, chosen with the batch description.
				if (OfferPromptForDirectory(ref outputDirectory, true) == DialogResult.Cancel) return DialogResult.Cancel;

				foreach (ListViewItem currentItem in this.listView.CheckedItems) {
                    JobInformation newJobInfo = new JobInformation();

					FileListData data = (currentItem.Tag as FileListData);
					newJobInfo.SourcePath = data.Path;
					newJobInfo.Item = currentItem;

					if (!string.IsNullOrEmpty(extension)) {
						string newFileName = System.IO.Path.Combine(outputDirectory, currentItem.Text);
						newFileName = Path.ChangeExtension(newFileName, extension);
						if (!string.IsNullOrEmpty(suffix))
							newFileName += suffix;
						newJobInfo.OutputPath = newFileName;
					}
					else {
						// Batch folders use the full base name plus the suffix, with no
						// 60-character cut. Example: item "a.pdf" for ExtractData gives
						// D:\out\a_data.
						string newFileName = System.IO.Path.Combine(outputDirectory, System.IO.Path.GetFileNameWithoutExtension(currentItem.Text));
						if (!string.IsNullOrEmpty(suffix))
							newFileName += suffix;
						newJobInfo.OutputPath = newFileName;
					}
					newJobInfo.KnownPassword = GetKnownPassword(newJobInfo.SourcePath);
					if (newJobInfo.SourcePath.ToUpperInvariant() == originalPath.ToUpperInvariant())
						newJobInfo.SourcePath = savedCopyPath; // Swap out saved with original

					this.jobInformationList.Add(newJobInfo);
				}
			}

			if (!overwriteOutput) {
				foreach (JobInformation jobInfo in this.jobInformationList) {
					bool existsPrompt = false;
					// For HTML output, a clash is either the .htm file or a folder with the same
					// base name. Example: D:\out\report.htm also checks D:\out\report.
					if (!string.IsNullOrEmpty(extension)) {
						existsPrompt = File.Exists(jobInfo.OutputPath);
						string finalPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(jobInfo.OutputPath), System.IO.Path.GetFileNameWithoutExtension(jobInfo.OutputPath));
						existsPrompt |= Directory.Exists(finalPath);
					}
					else {
						// An existing folder clashes only if it holds files or subfolders, so an
						// empty folder is reused without a prompt.
						existsPrompt = Directory.Exists(jobInfo.OutputPath);
						if (existsPrompt) {
							try {
								existsPrompt = Directory.GetFiles(jobInfo.OutputPath).Length != 0;
								existsPrompt |= Directory.GetDirectories(jobInfo.OutputPath).Length != 0;
							}
							catch (SystemException se) {
								SolidMessageBox.Show(Owner, se.Message, this.app.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return DialogResult.Cancel;
							}
						}
					}

					// Each clash is asked about separately. There is no apply-to-all choice in
					// this builder.
					if (existsPrompt) {
						DialogResult saveAsResult = DialogResult.OK;

						string question = global.AlreadyExistsFiles_Question.ProcessResourceTags(jobInfo.OutputPath);
						DialogResult confirmDialogResult = SolidMessageBox.Show(Owner, question, this.app.ProductName,
							MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
						switch (confirmDialogResult) {
							case DialogResult.Yes:
								break;

							case DialogResult.Cancel:
								return DialogResult.Cancel;

							case DialogResult.No:
								string folderPathOutput = string.Empty;
								if (!string.IsNullOrEmpty(extension)) {
									// HTML clashes offer a Save As dialog that confirms overwrites
									// itself.
									SolidSaveFileDialog saveAsDialog = new SolidSaveFileDialog(Owner) {
										Filter = filter,
										InitialDirectory = Path.GetDirectoryName(jobInfo.OutputPath),
										FileName = Path.GetFileName(jobInfo.OutputPath),
										OverwritePrompt = true,
									};

									saveAsResult = saveAsDialog.ShowDialog();
									folderPathOutput = saveAsDialog.FileName;
								}
								else {
									// Folder clashes offer the folder browser, with the same
									// descriptions as OfferPromptForDirectory.
									SolidFolderBrowserDialog saveAsDialog = new SolidFolderBrowserDialog(Owner);
									if (batchMode)
										saveAsDialog.Description = global.BatchOutputFolder;
									else {
										switch (this.ConverterType) {
											case ConverterType.ExtractData:
												saveAsDialog.Description = global.ExtractData;
												break;
											case ConverterType.ExtractImages:
												if (OptionsStorage.Current.ExtractImages)
													saveAsDialog.Description = global.ExtractImages;
												else
													saveAsDialog.Description = global.ExtractPageImages;
												break;
											default:
												throw new NotImplementedException();
										}
									}
									saveAsDialog.SelectedPath = jobInfo.OutputPath;
									saveAsDialog.ShowNewFolderButton = true;

									saveAsResult = saveAsDialog.ShowDialog();
									folderPathOutput = saveAsDialog.SelectedPath;
								}

								if (saveAsResult == DialogResult.Cancel)
									return DialogResult.Cancel;
								// Any result other than OK or Cancel keeps the clashing path.
								if (saveAsResult != DialogResult.OK)
									break;

								jobInfo.OutputPath = folderPathOutput;
								break;
						}
					}
				}
			}
			
			// Cleanup of old outputs before converting. For HTML, the .htm file is deleted and the
			// folder named after its base name is then checked. For folder outputs, the output
			// folder itself is checked. A checked folder is deleted recursively only if it passes
			// the content rules below.
			foreach (JobInformation jobInfo in this.jobInformationList) {
				string finalPath = jobInfo.OutputPath;
				if (!string.IsNullOrEmpty(extension)) {
					if (!this.FileDelete(finalPath)) return DialogResult.Cancel;
					// Example: D:\out\report.htm makes D:\out\report the folder to check.
					finalPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(finalPath), System.IO.Path.GetFileNameWithoutExtension(finalPath));
				}
				if (Directory.Exists(finalPath)) {
					string errorMessage = string.Empty;
					int dirCount = 0;
					try {
						dirCount = Directory.GetDirectories(finalPath).Length;
					}
					catch (SystemException se) {
						SolidMessageBox.Show(Owner, se.Message, this.app.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return DialogResult.Cancel;
					}
					// Any subfolder blocks the deletion with an error.
					if (dirCount > 0) {
						errorMessage = global.TargetFolderContainsSubFolders;
					}
					else {
						// Spreadsheet, SQL and CSV files are allowed only for ExtractData, and
						// image files only for ExtractImages. Any other extension is refused for
						// every type, and HTML refuses all files. The loop stops at the first
						// refused file.
						foreach (string filePath in Directory.GetFiles(finalPath, "*.*", SearchOption.TopDirectoryOnly)) {
							switch (System.IO.Path.GetExtension(filePath).ToUpperInvariant()) {
								case ".XLSX":
								case ".SQL":
								case ".CSV":
									if (this.ConverterType != ConverterType.ExtractData)
										errorMessage = global.TargetFolderContainsNonImages;
									break;

								case ".PNG":
								case ".BMP":
								case ".JPG":
								case ".JPEG":
								case ".GIF":
								case ".TIF":
								case ".TIFF":
									if (this.ConverterType != ConverterType.ExtractImages)
										errorMessage = global.TargetFolderContainsNonData;
									break;

								default:
									if (this.ConverterType == ConverterType.ExtractData)
										errorMessage = global.TargetFolderContainsNonData;
									else if (this.ConverterType == ConverterType.ExtractImages)
										errorMessage = global.TargetFolderContainsNonImages;
									else errorMessage = global.TargetFolderContainsFiles;
									break;
							}
							if (!string.IsNullOrEmpty(errorMessage))
								break;
						}
					}

					if (!string.IsNullOrEmpty(errorMessage)) {
						SolidMessageBox.Show(Owner, errorMessage, this.app.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return DialogResult.Cancel;
					}
				}
				// Reached when the folder passes the checks or does not exist. A missing folder
				// counts as success.
				if (!this.FolderDelete(finalPath)) return DialogResult.Cancel;
			}

			return DialogResult.OK;
		}

		/// <summary>
		/// Builds and submits one envelope per job and waits on the modal progress form. It returns
		/// true when no job asked for a password. False means jobInformationList now holds those
		/// jobs, ready for PromptForPasswords and another call.
		/// </summary>
		public bool ProcessJobs(PageRange pageRange, SelectedAreas selectedAreas,
			Control dockControl, WordDocumentType currentWordOutputType) {

            // Cleared so that a run which throws before any job is built leaves nothing to launch.
            this.launchPath = null;

			using ProgressForm progressForm = new ProgressForm();
			progressForm.DockControl = dockControl;

			JobProcessor jobProcessor = null;
			try {
				// A watermark image in the user folder is deleted first and written as PNG only
				// when VerifyUser fails. Otherwise the path becomes null, so the envelopes skip
				// ImageWatermarkPath.
				string trialImageFile = System.IO.Path.Combine(this.app.UserPath, "SolidDefault_DocTrial");
				if (File.Exists(trialImageFile))
					File.Delete(trialImageFile);
				if (!this.app.VerifyUser()) {
					Properties.Resources.watermark.Save(trialImageFile, ImageFormat.Png);
				}
				else {
					trialImageFile = null;
				}

				jobProcessor = new JobProcessor();
				// The handler locks the password list and marshals list updates, so it can run off
				// the UI thread.
				jobProcessor.JobCompletedEvent += this.jobProcessor_JobCompletedEvent;

				// Created before any submission so the completion handler always has a list to add
				// to.
				this.passwordJobInformationList = new List<JobInformation>();

				foreach (JobInformation jobInfo in this.jobInformationList) {
					
					// Updated before each submission, so after the loop it names the last job's
					// output.
					this.launchPath = jobInfo.OutputPath;

					JobEnvelope jobEnvelope = null;

					switch (this.ConverterType) {
						case ConverterType.PDFtoPDFA:
							// Two options select one of four envelopes: with or without an OCR
							// searchable layer, and plain PDF or a specific PDF/A mode. Only the
							// PDF/A variants receive the trial text watermark.
							if (OptionsStorage.Current.PdfAAddSearchableLayer) {
								if (OptionsStorage.Current.PdfAValidationMode == ValidationMode.None) {
									jobEnvelope = new ToSearchablePdfJobEnvelope {
										OcrLanguage = OptionsStorage.Current.OcrLanguageID,
										OcrImageCompression = OptionsStorage.Current.PdfACompression,
										Password = jobInfo.KnownPassword,
										CreateTagged = OptionsStorage.Current.PdfTagged,
									};
								}
								else {
									jobEnvelope = new ToSearchablePdfAJobEnvelope {
										OcrLanguage = OptionsStorage.Current.OcrLanguageID,
										OcrImageCompression = OptionsStorage.Current.PdfACompression,
										ValidationMode = OptionsStorage.Current.PdfAValidationMode,
										Password = jobInfo.KnownPassword,
										TextWatermark = this.Owner.GetTrialTextWatermark(),
										CreateTagged = OptionsStorage.Current.PdfTagged,
									};
								}
							}
							else {
								if (OptionsStorage.Current.PdfAValidationMode == ValidationMode.None) {
									jobEnvelope = new ToPdfJobEnvelope {
										Password = jobInfo.KnownPassword,
										CreateTagged = OptionsStorage.Current.PdfTagged,
									};
								}
								else {
									jobEnvelope = new ToPdfAJobEnvelope {
										ValidationMode = OptionsStorage.Current.PdfAValidationMode,
										Password = jobInfo.KnownPassword,
										TextWatermark = this.Owner.GetTrialTextWatermark(),
										CreateTagged = OptionsStorage.Current.PdfTagged,
									};
								}
							}
							break;
						case ConverterType.PDFtoWord:
							PdfToWordJobEnvelope pw = new PdfToWordJobEnvelope {
								GraphicsAsImages = OptionsStorage.Current.VectorsAsImages,
							};
							// Page range and areas are set only when given, so otherwise the
							// envelope keeps its own defaults.
							if (pageRange != null) pw.PageRange = pageRange;
							if (selectedAreas != null) pw.SelectedAreas = selectedAreas;
							if (trialImageFile != null) pw.ImageWatermarkPath = trialImageFile;
							pw.AutoRotate = OptionsStorage.Current.AutoRotate;
							pw.KeepBackgroundColorText = OptionsStorage.Current.KeepBackgroundColorText;
							pw.KeepInvisibleText = OptionsStorage.Current.KeepInvisibleText;
							pw.TextRecoveryLanguage = OptionsStorage.Current.OcrLanguageID;
							pw.TextRecoveryType = OptionsStorage.Current.TextRecovery;
							pw.TextRecoveryNseType = OptionsStorage.Current.TextRecoveryNSE;
							pw.HeaderAndFooterMode = OptionsStorage.Current.HeaderAndFooterMode;
							pw.DetectLists = OptionsStorage.Current.DetectLists;
							pw.DetectTables = OptionsStorage.Current.DetectTables;
							// Markup annotations are appended to the output when the option is on,
							// and left out otherwise.
							pw.MarkupAnnotConversionType = OptionsStorage.Current.Annotations ? MarkupAnnotConversionType.Append : MarkupAnnotConversionType.None;
							pw.ReconstructionMode = OptionsStorage.Current.ReconstructionMode;
							pw.Password = jobInfo.KnownPassword;
							// Uses the parameter, which may reflect the extension typed in the
							// save prompt, rather than the stored option.
							pw.OutputType = currentWordOutputType;
							pw.AverageCharacterSpacing = OptionsStorage.Current.AverageCharacterSpacing;
							jobEnvelope = pw;
							break;
						case ConverterType.PDFtoText:
							PdfToTextJobEnvelope pt = new PdfToTextJobEnvelope {
								GraphicsAsImages = OptionsStorage.Current.VectorsAsImages,
							};
							if (pageRange != null) pt.PageRange = pageRange;
							if (selectedAreas != null) pt.SelectedAreas = selectedAreas;
							pt.AutoRotate = OptionsStorage.Current.AutoRotate;
							pt.KeepBackgroundColorText = OptionsStorage.Current.KeepBackgroundColorText;
							pt.KeepInvisibleText = OptionsStorage.Current.KeepInvisibleText;
							pt.TextRecoveryLanguage = OptionsStorage.Current.OcrLanguageID;
							pt.TextRecoveryType = OptionsStorage.Current.TextRecovery;
							pt.TextRecoveryNseType = OptionsStorage.Current.TextRecoveryNSE;
							pt.Password = jobInfo.KnownPassword;
							// Encoding.GetEncoding throws for a value it cannot resolve, which
							// ends the run with jobProcessor still closed in finally.
							pt.Encoding = Encoding.GetEncoding(OptionsStorage.Current.TextEncoding);
							pt.LineLength = OptionsStorage.Current.TextLineLength;
							pt.LineTerminator = OptionsStorage.Current.TextTerminator;
							jobEnvelope = pt;
							break;
						case ConverterType.PDFtoExcel:
							PdfToExcelJobEnvelope pe = new PdfToExcelJobEnvelope {
								GraphicsAsImages = OptionsStorage.Current.VectorsAsImages,
							};
							if (pageRange != null) pe.PageRange = pageRange;
							if (selectedAreas != null) pe.SelectedAreas = selectedAreas;
							if (trialImageFile != null) pe.ImageWatermarkPath = trialImageFile;
							pe.AutoRotate = OptionsStorage.Current.AutoRotate;
							pe.KeepBackgroundColorText = OptionsStorage.Current.KeepBackgroundColorText;
							pe.KeepInvisibleText = OptionsStorage.Current.KeepInvisibleText;
							pe.TextRecoveryLanguage = OptionsStorage.Current.OcrLanguageID;
							pe.TextRecoveryType = OptionsStorage.Current.TextRecovery;
							pe.TextRecoveryNseType = OptionsStorage.Current.TextRecoveryNSE;
							pe.Password = jobInfo.KnownPassword;
							pe.AutoDetectSeparators = OptionsStorage.Current.AutoDelimiters;
							// SingleSheet picks Single, otherwise Multiple.
							if (OptionsStorage.Current.SingleSheet) {
								pe.SingleTable = ExcelTablesOnSheet.Single;
							}
							else {
								pe.SingleTable = ExcelTablesOnSheet.Multiple;
							}
							if (OptionsStorage.Current.ConvertContent) {
								pe.KeepNonTableContent = true;
							}
							else {
								pe.KeepNonTableContent = false;
							}
							// Only comma and period are mapped. Any other symbol leaves the
							// envelope's default separator.
							switch (OptionsStorage.Current.DecimalSymbol) {
								case ',':
									pe.DecimalSeparator = SolidFramework.Converters.Plumbing.DecimalSeparator.Comma;
									break;
								case '.':
									pe.DecimalSeparator = SolidFramework.Converters.Plumbing.DecimalSeparator.Period;
									break;
							}
							// Comma, period and space are mapped. Other symbols leave the default.
							switch (OptionsStorage.Current.GroupingSymbol) {
								case ',':
									pe.ThousandsSeparator = SolidFramework.Converters.Plumbing.ThousandsSeparator.Comma;
									break;
								case '.':
									pe.ThousandsSeparator = SolidFramework.Converters.Plumbing.ThousandsSeparator.Period;
									break;
								case ' ':
									pe.ThousandsSeparator = SolidFramework.Converters.Plumbing.ThousandsSeparator.Space;
									break;
							}
							jobEnvelope = pe;
							break;
						case ConverterType.PDFtoPowerPoint:
							PdfToPowerPointJobEnvelope pp = new PdfToPowerPointJobEnvelope {
								GraphicsAsImages = OptionsStorage.Current.VectorsAsImages,
							};
							if (pageRange != null) pp.PageRange = pageRange;
							if (selectedAreas != null) pp.SelectedAreas = selectedAreas;
							if (trialImageFile != null) pp.ImageWatermarkPath = trialImageFile;
							pp.AutoRotate = OptionsStorage.Current.AutoRotate;
							pp.KeepBackgroundColorText = OptionsStorage.Current.KeepBackgroundColorText;
							pp.KeepInvisibleText = OptionsStorage.Current.KeepInvisibleText;
							pp.TextRecoveryLanguage = OptionsStorage.Current.OcrLanguageID;
							pp.TextRecoveryType = OptionsStorage.Current.TextRecovery;
							pp.TextRecoveryNseType = OptionsStorage.Current.TextRecoveryNSE;
							pp.Password = jobInfo.KnownPassword;
							pp.DetectLists = OptionsStorage.Current.DetectLists;
							jobEnvelope = pp;
							break;
						case ConverterType.PDFtoHTML:
							PdfToHtmlJobEnvelope po = new PdfToHtmlJobEnvelope {
								GraphicsAsImages = OptionsStorage.Current.VectorsAsImages,
							};
							if (pageRange != null) po.PageRange = pageRange;
							if (selectedAreas != null) po.SelectedAreas = selectedAreas;
							if (trialImageFile != null) po.ImageWatermarkPath = trialImageFile;
							po.AutoRotate = OptionsStorage.Current.AutoRotate;
							po.KeepBackgroundColorText = OptionsStorage.Current.KeepBackgroundColorText;
							po.KeepInvisibleText = OptionsStorage.Current.KeepInvisibleText;
							po.TextRecoveryLanguage = OptionsStorage.Current.OcrLanguageID;
							po.TextRecoveryType = OptionsStorage.Current.TextRecovery;
							po.TextRecoveryNseType = OptionsStorage.Current.TextRecoveryNSE;
							po.ExactMode = OptionsStorage.Current.HtmlExactMode;
							po.Password = jobInfo.KnownPassword;
							po.DetectLists = OptionsStorage.Current.DetectLists;
							// Only the file name part of the final path is passed. The handler
							// copies the result to the full path afterwards.
							po.OutputFileName = System.IO.Path.GetFileName(jobInfo.OutputPath);
							jobEnvelope = po;

							po.HtmlNavigation = OptionsStorage.Current.HtmlNavigation;
							// With no navigation, splitting falls back to bookmarks. Single and
							// Multiple each read their own splitting option.
							switch (OptionsStorage.Current.HtmlNavigation) {
								case HtmlNavigation.None:
									po.HtmlSplittingUsing = HtmlNavigation.Bookmarks;
									break;
								case HtmlNavigation.Single:
									po.HtmlSplittingUsing = OptionsStorage.Current.HtmlSingleUsing;
									break;
								case HtmlNavigation.Multiple:
									po.HtmlSplittingUsing = OptionsStorage.Current.HtmlMultipleUsing;
									break;
							}
							po.Images = OptionsStorage.Current.ImageExport;
							po.ImageType = OptionsStorage.Current.ImageType;
							// Zero unless SetWidthLimit is on, in which case the stored image
							// width applies.
							po.WidthLimit = 0;
							if (OptionsStorage.Current.SetWidthLimit)
								po.WidthLimit = OptionsStorage.Current.ImageWidth;
							break;
						case ConverterType.ExtractData:
							PdfToDataJobEnvelope pa = new PdfToDataJobEnvelope();
							if (pageRange != null) pa.PageRange = pageRange;
							if (selectedAreas != null) pa.SelectedAreas = selectedAreas;
							if (trialImageFile != null) pa.ImageWatermarkPath = trialImageFile;
							pa.AutoRotate = OptionsStorage.Current.AutoRotate;
							pa.KeepBackgroundColorText = OptionsStorage.Current.KeepBackgroundColorText;
							pa.KeepInvisibleText = OptionsStorage.Current.KeepInvisibleText;
							pa.TextRecoveryLanguage = OptionsStorage.Current.OcrLanguageID;
							pa.TextRecoveryType = OptionsStorage.Current.TextRecovery;
							pa.TextRecoveryNseType = OptionsStorage.Current.TextRecoveryNSE;
							pa.Password = jobInfo.KnownPassword;
							pa.LineTerminator = OptionsStorage.Current.DataTerminator;
							pa.Encoding = Encoding.GetEncoding(OptionsStorage.Current.EncodingPage);
							pa.AutoDetectSeparators = OptionsStorage.Current.AutoDelimiters;

							// CSV is the default for DataFormat 0 or any value without a case. 1,
							// 2 and 3 pick Excel, MySQL and MSSQL.
							pa.ExportFormat = DataExportFormat.CommaSeparatedValues;
							switch (OptionsStorage.Current.DataFormat) {
								case 1:
									pa.ExportFormat = DataExportFormat.Excel;
									break;
								case 2:
									pa.ExportFormat = DataExportFormat.MySQL;
									break;
								case 3:
									pa.ExportFormat = DataExportFormat.MSSQL;
									break;
							}

							// Values 0 to 2 map to Default, Line and Paragraph. Others leave the
							// envelope default.
							switch (OptionsStorage.Current.DataDelimeter) {
								case 0:
									pa.DelimiterOption = DelimiterOptions.Default;
									break;
								case 1:
									pa.DelimiterOption = DelimiterOptions.Line;
									break;
								case 2:
									pa.DelimiterOption = DelimiterOptions.Paragraph;
									break;
							}

							switch (OptionsStorage.Current.DecimalSymbol) {
								case ',':
									pa.DecimalSeparator = SolidFramework.Converters.Plumbing.DecimalSeparator.Comma;
									break;
								case '.':
									pa.DecimalSeparator = SolidFramework.Converters.Plumbing.DecimalSeparator.Period;
									break;
							}
							switch (OptionsStorage.Current.GroupingSymbol) {
								case ',':
									pa.ThousandsSeparator = SolidFramework.Converters.Plumbing.ThousandsSeparator.Comma;
									break;
								case '.':
									pa.ThousandsSeparator = SolidFramework.Converters.Plumbing.ThousandsSeparator.Period;
									break;
								case ' ':
									pa.ThousandsSeparator = SolidFramework.Converters.Plumbing.ThousandsSeparator.Space;
									break;
							}

							jobEnvelope = pa;
							break;
						case ConverterType.ExtractImages:
							PdfToImagesJobEnvelope pi = new PdfToImagesJobEnvelope();
							if (trialImageFile != null) pi.ImageWatermarkPath = trialImageFile;
							// An explicit page range wins. Otherwise the pages of the selected
							// areas are joined with commas. Example: areas on pages 3, 3 and 5
							// give "3,3,5" for PageRange.Parse.
							if (pageRange != null) pi.PageRange = pageRange;
							else if (selectedAreas != null) {
								string pages = string.Empty;
								foreach (SelectedArea page in selectedAreas) {
									if (pages.Length > 0)
										pages += ",";
									pages += page.Page;
								}
								pi.PageRange = PageRange.Parse(pages);
							}
							pi.Password = jobInfo.KnownPassword;

							ImageConversionType imageType = OptionsStorage.Current.ExtractImages ? ImageConversionType.Intelligent : ImageConversionType.PageToImage;
							pi.ConversionType = imageType;
							pi.OutputType = OptionsStorage.Current.ExtractFileFormatSelection;
							// DPI applies only when whole pages are rendered to images.
							if (imageType == ImageConversionType.PageToImage)
								pi.PageDPI = OptionsStorage.Current.ImageDPI;
							
							jobEnvelope = pi;
							break;
						
						default:
							throw new NotImplementedException();
					}
                    // Set after the switch for every envelope type. CustomData carries the
                    // JobInformation back to the completion handler.
                    jobEnvelope.SourcePath = jobInfo.SourcePath;
					jobEnvelope.CustomData = jobInfo;
					// Per-job progress is requested only when exactly one job runs, matching
					// SetProgressBySingleJob below.
					if (this.jobInformationList.Count == 1) jobEnvelope.DoProgress = true;
					jobProcessor.SubmitJob(jobEnvelope);
				}

				if (this.jobInformationList.Count == 1) progressForm.SetProgressBySingleJob(jobProcessor);
				else progressForm.SetProgressByMultipleJobs(jobProcessor);
				// Modal, so the method continues only after the progress form closes.
				progressForm.ShowDialog(Owner);
			}
			finally {
				// Closed in finally, even if building an envelope throws part way through the
				// list.
				jobProcessor?.Close();
			}

			// Processed entries are dropped, and the jobs that asked for a password become the
			// next job list.
			this.jobInformationList.Clear();
			this.jobInformationList = this.passwordJobInformationList;

			return this.jobInformationList.Count == 0;
		}

		/// <summary>
		/// Filled under a lock by the completion handler with jobs that ended in Password status.
		/// </summary>
		private List<JobInformation> passwordJobInformationList;
		/// <summary>
		/// Asks for a password for each job in the current list, which after ProcessJobs holds the
		/// password-blocked jobs. The name comes from the list item text, or from the source path
		/// when there is no item. Cancelling any dialog returns Cancel, and passwords already
		/// entered stay set.
		/// </summary>
		public DialogResult PromptForPasswords() {
			foreach (JobInformation jobInfo in this.jobInformationList) {
                string fileName = string.Empty;
                if (jobInfo.Item != null && !string.IsNullOrEmpty(jobInfo.Item.Text))
                    fileName = System.IO.Path.GetFileName(jobInfo.Item.Text);
                else fileName = System.IO.Path.GetFileName(jobInfo.SourcePath);
				using PasswordForm passwordForm = new PasswordForm(fileName);
				// The resource text is passed through ProcessResourceTags before it is shown.
				passwordForm.Prompt = global.Cmn_Label_OwnerPasswordColon.ProcessResourceTags();
				if (passwordForm.ShowDialog(Owner) != DialogResult.OK)
					return DialogResult.Cancel;
				jobInfo.KnownPassword = passwordForm.Password;
			}
			return DialogResult.OK;
		}

		/// <summary>
		/// Handles each finished job according to ConverterType. On Success it copies the produced
		/// files to JobInformation.OutputPath. On Password it queues the job and marks its row.
		/// Other statuses only update the status cell. The envelope is disposed at the end.
		/// </summary>
		private void jobProcessor_JobCompletedEvent(object sender, JobCompletedEventArgs e) {
			
			// Events without an envelope are ignored.
			if (e.JobEnvelope == null) return;

			JobInformation jobInfo = (e.JobEnvelope.CustomData as JobInformation);
			bool showStatus = true;
			
			JobStatus newStatus = e.JobEnvelope.Status;
			switch (this.ConverterType) {
				case ConverterType.PDFtoPDFA:
					if (e.JobEnvelope.Status == JobStatus.Success) {
						// The .pdf output is copied to the final path. An .xml report whose
						// MissingStructTreeRoot is true turns the status into CreatedTagged.
						foreach (string filePath in e.JobEnvelope.OutputPaths) {
							string extension = Path.GetExtension(filePath);
							if (extension.ToUpperInvariant() == ".PDF") {
								Utilities.FileCopy(filePath, jobInfo.OutputPath, true);
							}
							else if (extension.ToUpperInvariant() == ".XML"
								&& new SolidFramework.Pdf.Reports.PdfAReport(filePath).MissingStructTreeRoot) {
								newStatus = JobStatus.CreatedTagged;
							}
						}
					}
					else if (e.JobEnvelope.Status == JobStatus.Password) {
						showStatus = false;
						// Locked because completion events may run on several threads at once.
						lock (this.passwordJobInformationList) {
							this.passwordJobInformationList.Add(jobInfo);
                            this.UpdateListStatus(jobInfo.Item, e.JobEnvelope.Status, string.Empty);
						}
					}
					else if (e.JobEnvelope.Status == JobStatus.Failure
						&& e.JobEnvelope is ToPdfAJobEnvelope
						&& ((e.JobEnvelope as ToPdfAJobEnvelope).PdfAStatus == PdfAConversionStatus.SourcePdfToWordFailed
						|| (e.JobEnvelope as ToPdfAJobEnvelope).PdfAStatus == PdfAConversionStatus.SourcePdfToImageFailed)) {
						// Combines the flags for source conversion failures. UpdateListStatus
						// still shows Failed, because the Failure bit is set.
						newStatus = JobStatus.Failure | JobStatus.SourceConversionFailed;
					}
					break;
				case ConverterType.PDFtoWord:
				case ConverterType.PDFtoPowerPoint:
				case ConverterType.PDFtoExcel:
				case ConverterType.PDFtoText:
					if (e.JobEnvelope.Status == JobStatus.Success) {
						// Single-file converters take their result from the first output path and
						// overwrite the destination.
						Utilities.FileCopy(e.JobEnvelope.OutputPaths[0], jobInfo.OutputPath, true);
					}
					else if (e.JobEnvelope.Status == JobStatus.Password) {
						showStatus = false;
						lock (this.passwordJobInformationList) {
							this.passwordJobInformationList.Add(jobInfo);
							this.UpdateListStatus(jobInfo.Item, e.JobEnvelope.Status, string.Empty);
						}
					}
					break;
				case ConverterType.PDFtoHTML:
					if (e.JobEnvelope.Status == JobStatus.Success) {
						// The first output is the page itself. The rest go into "<base>_files"
						// beside it. Example: D:\out\report.htm puts img1.png at
						// D:\out\report_files\img1.png.
						string saveAsPath = jobInfo.OutputPath;
						Utilities.FileCopy(e.JobEnvelope.OutputPaths[0], saveAsPath, true);

						// Copy the _files directory
						string filesFolderName = System.IO.Path.GetFileNameWithoutExtension(saveAsPath) + "_files";
						string filesFolderPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(saveAsPath), filesFolderName);
						if (e.JobEnvelope.OutputPaths.Count > 1) {
							if (!Directory.Exists(filesFolderPath))
								Directory.CreateDirectory(filesFolderPath);
							// ignore first file
							for (int fileIndex = 1; fileIndex < e.JobEnvelope.OutputPaths.Count; fileIndex++) {
								string filePath = e.JobEnvelope.OutputPaths[fileIndex];
								Utilities.FileCopy(filePath, System.IO.Path.Combine(filesFolderPath, System.IO.Path.GetFileName(filePath)), true);
							}
						}
					}
					else if (e.JobEnvelope.Status == JobStatus.Password) {
						showStatus = false;
						lock (this.passwordJobInformationList) {
							this.passwordJobInformationList.Add(jobInfo);
							this.UpdateListStatus(jobInfo.Item, e.JobEnvelope.Status, string.Empty);
						}
					}
					break;
				case ConverterType.ExtractData:
				case ConverterType.ExtractImages:
					// An ExtractData format other than 0 is a single file. CSV data and images go
					// into a folder.
					if (this.ConverterType == ConverterType.ExtractData && OptionsStorage.Current.DataFormat != 0) {
						if (e.JobEnvelope.Status == JobStatus.Success) {
							Utilities.FileCopy(e.JobEnvelope.OutputPaths[0], jobInfo.OutputPath, true);

						}
						else if (e.JobEnvelope.Status == JobStatus.Password) {
							showStatus = false;
							lock (this.passwordJobInformationList) {
								this.passwordJobInformationList.Add(jobInfo);
								this.UpdateListStatus(jobInfo.Item, e.JobEnvelope.Status, string.Empty);
							}
						}
					}
					else {
						// Each output is copied as the base name cut to 60 characters, then _n and
						// its own extension, numbered from 1. Example: item report.pdf, third
						// output x.png gives report_3.png.
						if (e.JobEnvelope.Status == JobStatus.Success) {
							if (e.JobEnvelope.OutputPaths.Count > 0) {
								if (!Directory.Exists(jobInfo.OutputPath))
									Directory.CreateDirectory(jobInfo.OutputPath);
								for (int i = 0; i < e.JobEnvelope.OutputPaths.Count; i++) {
									string sourcePath = e.JobEnvelope.OutputPaths[i];
									string extension = System.IO.Path.GetExtension(sourcePath);

									string newFileName = string.Empty;
									// Jobs with no list item take the UntitledDocument resource as
									// their base name.
									if (jobInfo.Item == null)
										newFileName = global.UntitledDocument;
									else {
										newFileName = System.IO.Path.GetFileNameWithoutExtension(jobInfo.Item.Text);
										if (newFileName.Length > 60)
											newFileName = newFileName.Substring(0, 60);
									}

									newFileName += String.Format("_{0}{1}", (i + 1), extension);
									string destinationPath = System.IO.Path.Combine(jobInfo.OutputPath, newFileName);

									try {
										Utilities.FileCopy(sourcePath, destinationPath, true);
									}
									catch (System.IO.PathTooLongException) {
										Owner.ShowErrorMessage(destinationPath + ": The specified path exceeded the system-defined maximum length!");
										e.JobEnvelope.Dispose();
										return;
									}
								}
							}
						}
						else if (e.JobEnvelope.Status == JobStatus.Password) {
							showStatus = false;
							lock (this.passwordJobInformationList) {
								this.passwordJobInformationList.Add(jobInfo);
								this.UpdateListStatus(jobInfo.Item, e.JobEnvelope.Status, string.Empty);
							}
						}
					}
					break;

				default:
					throw new NotImplementedException();
			}

			// Password jobs already had their row updated inside the lock, so they skip this
			// update.
			if (showStatus)
				UpdateListStatus(jobInfo.Item, newStatus, jobInfo.KnownPassword);

			e.JobEnvelope.Dispose();
		}
		/// <summary>
		/// Holds the status of the most recent update applied on the UI thread, whether or not a
		/// list item was present.
		/// </summary>
		public JobStatus LastStatus { get; set; }
		public delegate void MethodUpdateListStatus(System.Windows.Forms.ListViewItem listViewItem, JobStatus status, string password);
		/// <summary>
		/// Re-posts itself to the owner's UI thread with BeginInvoke when called from another
		/// thread. It writes the status text to the Status column, testing exact combined values
		/// before the generic Failure bit and falling back to the enum name. On Success it stores
		/// the password used in FileListData, so GetKnownPassword can offer it next time.
		/// </summary>
		private void UpdateListStatus(ListViewItem listViewItem, JobStatus status, string password) {
			if (this.Owner.InvokeRequired) {
				this.Owner.BeginInvoke(new MethodUpdateListStatus(this.UpdateListStatus), listViewItem, status, password);
			}
			else {
				// With no list item, only LastStatus changes.
				if (listViewItem != null) {
					if (status == JobStatus.Success) {
						listViewItem.SubItems[(int)App.Column.Status].Text = global.Success;
						if (!string.IsNullOrEmpty(password))
							(listViewItem.Tag as FileListData).Password = password;
					}
					else if (status == JobStatus.Password)
						listViewItem.SubItems[(int)App.Column.Status].Text = global.Password;
					else if (status == (JobStatus.Failure | JobStatus.NoTables))
						listViewItem.SubItems[(int)App.Column.Status].Text = global.NoTables;
					else if (status == (JobStatus.Failure | JobStatus.NoImages))
						listViewItem.SubItems[(int)App.Column.Status].Text = global.NoImages;
					else if (status == JobStatus.CreatedTagged)
						listViewItem.SubItems[(int)App.Column.Status].Text = global.Tagged;
					else if (status == JobStatus.Unknown)
						listViewItem.SubItems[(int)App.Column.Status].Text = global.Failed;
					else if ((status & JobStatus.Failure) != 0)
						listViewItem.SubItems[(int)App.Column.Status].Text = global.Failed;
					else listViewItem.SubItems[(int)App.Column.Status].Text = status.ToString();
				}
				this.LastStatus = status;
			}
		}

		/// <summary>
		/// Opens the last output with its associated program, using Process.Start on the path.
		/// </summary>
		public void OfferLaunch() {
			if (this.batchMode)
				return; // Do not start another application in the case of batch mode.

			if (!this.doLaunch)
				return; // Do not start another application when launching is not enabled.

			// File.Exists is false for folder outputs, so extracted folders are never opened here.
			if (!string.IsNullOrEmpty(this.launchPath) && File.Exists(this.launchPath))
				Process.Start(this.launchPath);
		}
	}
}
