/*
 * Implements the document commands of the main window: removing or re-creating PDF/A conformance,
 * Save As, closing files, clipboard copy, owner-password checks, URL encoding and turning area
 * selections into page rectangles. SaveFileAs is the main path. It saves through pdfViewer1, then
 * picks a follow-up step from the chosen filter index. That step is RemovePDFA, RevalidatePDFA
 * (which may run RevalidateTagged first and falls back to RemovePDFA), RevalidateTagged or
 * PostSaveProcessing. The conversions rewrite the file in place and then reopen it in the viewer.
 * The solidProcess field holds the running conversion only while ConvertTo runs, and the close
 * methods reset scanOptimization together with the model.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.Win32;
using Syncfusion.Windows.Forms.Tools;

using BelsaTra.App;
using BelsaTra.App.Options;

using SolidFramework;
using SolidFramework.Converters;
using SolidFramework.Converters.Plumbing;
using SolidFramework.Forms;
using SolidFramework.Imaging;
using SolidFramework.Model.Pdf.Pages;
using SolidFramework.Model.Pdf.Pages.Plumbing;
using SolidFramework.Pdf;
using SolidFramework.Pdf.Plumbing;
using SolidFramework.Plumbing;

namespace BelsaTra.Program {
	/// <summary>
	/// Class MainForm is the main window of the application.
	/// </summary>
	/// <seealso cref="T:Syncfusion.Windows.Forms.Tools.RibbonForm" />
	public partial class MainForm : RibbonForm {
		#region PDF/A
		/// <summary>
		/// Removes the metadata stream from the current file.
		/// </summary>
		private void RemovePDFA() {
			// RemovePDFA rewrites the file on disk rather than the in-memory model, so the viewer
			// is reloaded from the same path afterwards.
			string pdfPath = pdfViewer1.Model.OriginalPath;
      
			// The document is opened and saved while a ThreadLock is held, and it is disposed
			// before the viewer reopens the same file.
			using (new ThreadLock()) {
				using (PdfDocument doc = new PdfDocument(pdfPath)) {
					doc.Open(pdfViewer1.Model.ReadOnlyInfo.OpenPassword);
					PdfDictionary catalogDictionary = doc.CatalogDictionary;
					// The file is saved only when the catalog has a Metadata entry; without one,
					// the document is left untouched and is simply reopened.
					if (catalogDictionary.ContainsKey("Metadata")) {
						catalogDictionary.ClearMetadata();
						doc.Dirty = true;
						doc.Save();
					}
				}
			}
			// The claimed mode is reset even when nothing was removed, so the UI no longer offers
			// the file as PDF/A.
			pdfViewer1.Model.ClaimedValidationMode = ValidationMode.Unknown;
			// Push/PopUIUpdate bracket the reload so the UI is refreshed once, after the new file
			// is open.
			this.PushUIUpdate();
			using (new WaitCursor()) {
				pdfViewer1.OpenPDFFile(pdfPath, null);
			}
			this.PopUIUpdate(true);
		}

		/// <summary>
		/// Ensures the that the PDF is tagged.
		/// </summary>
		/// <returns><c>true</c> if successful.</returns>
		private bool RevalidateTagged() {
			string pdfPath = pdfViewer1.Model.OriginalPath;
			// The conversion writes back over its own source path, so the open file is replaced by
			// a tagged copy.
			using (PdfToPdfConverter converter = new PdfToPdfConverter()) {
				converter.Password = pdfViewer1.Model.ReadOnlyInfo.OpenPassword;
				converter.OcrType = OcrType.Force;
				converter.CreateTags = true;
				converter.AddSourceFile(pdfPath);
				// solidProcess points to the running conversion only for the duration of ConvertTo
				// and is cleared straight after.
				this.solidProcess = new SolidProcess(converter, this);
				solidProcess.ConvertTo(pdfPath, true);
				this.solidProcess = null;
				// Success needs exactly one result whose status is Ok or OkButHasWarnings; any
				// other count or status shows a warning and returns false.
				if (converter.Results.Count != 1 || (converter.Results[0].Status != ConversionStatus.Ok && converter.Results[0].Status != ConversionStatus.OkButHasWarnings)) {
					SolidMessageBox.Show(this, string.Format("Failed to construct tags for {0}.", Path.GetFileName(pdfPath)), app.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Revalidates the PDF/A.
		/// </summary>
		private void RevalidatePDFA(ValidationMode mode) {
			string pdfPath = pdfViewer1.Model.OriginalPath;

			// When the tagging option is on, tags are built first, and a tagging failure stops the
			// PDF/A pass before it starts.
			if (OptionsStorage.Current.PdfTagged && !RevalidateTagged())
				return;

			// We don't want to invoke pdf2pdfa.exe on a source file with a non trivial encryption algorithm.
			// Locking people out for an overstep is not very good, but oh well.
			if (pdfViewer1.Model.ReadOnlyInfo.EncryptionAlgorithm != EncryptionAlgorithm.RC4_40)
				return;
			
			using (PdfToPdfAConverter converter = new PdfToPdfAConverter()) {
				converter.ShowWarnings = false;
				converter.ValidationMode = mode;
				converter.OcrType = OcrType.Force;
				// The trial watermark comes from GetTrialTextWatermark and is passed unchanged to
				// the converter.
				converter.TextWatermark = GetTrialTextWatermark();

				converter.OverwriteMode = OverwriteMode.Always;
				converter.OcrAutoRotate = true;
				converter.OcrEngine = TextRecoveryEngine.Best;
				// The final OCR mode is set here: Auto with the configured language when a
				// searchable layer is requested, otherwise Force.
				if (OptionsStorage.Current.PdfAAddSearchableLayer) {
					converter.OcrType = OcrType.Auto;
					converter.OcrLanguage = OptionsStorage.Current.OcrLanguageID;
				} else {
					converter.OcrType = OcrType.Force;
				}
				// Like RevalidateTagged, the converter reads and writes the same path, with
				// overwrite forced.
				converter.AddSourceFile(pdfPath);
				this.solidProcess = new SolidProcess(converter, this);
				solidProcess.ConvertTo(pdfPath, true);
				// Success follows the same rule as RevalidateTagged: exactly one result, with
				// status Ok or OkButHasWarnings.
				bool succeeded = converter.Results.Count == 1;
				if (succeeded)
					succeeded &= (converter.Results[0].Status == ConversionStatus.Ok || converter.Results[0].Status == ConversionStatus.OkButHasWarnings);
				if (succeeded) {
					this.PushUIUpdate();
					using (new WaitCursor()) {
						// The file is reopened so the viewer shows the converted output rather
						// than the pre-conversion model.
						pdfViewer1.OpenPDFFile(pdfPath, null);
					}
					this.PopUIUpdate(true);
					// A missing structure tree in the report means the converter built the tags
					// itself, and the user is told so.
					if (converter.Report.MissingStructTreeRoot) {
						SolidMessageBox.Show(this, string.Format(@global.TaggedByUs,
												Path.GetFileName(pdfPath), app.ProductName, Utilities.ValidationModeToString(mode)), app.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				} else {
					SolidMessageBox.Show(this, string.Format(@global.FailedToRevalidateAs, Path.GetFileName(pdfPath), Utilities.ValidationModeToString(mode)), app.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// After a failed conversion, the PDF/A metadata is removed so the saved file
					// no longer claims a conformance level it did not pass.
					this.RemovePDFA();
				}
				this.solidProcess = null;
			}
		}
		#endregion

		#region File Menu Commands
		/// <summary>
		/// Saves the content of the current file to a specified file.
		/// </summary>
		private void SaveFileAs() {
			// Commands stay disabled while the dialog and the follow-up processing run, and every
			// exit path below re-enables them.
			DisableCommands();
			
			SolidSaveFileDialog fileDialog = new SolidSaveFileDialog(this);
			// Filter index 1 is always the plain filter; the extra entries added below take
			// indices 2 to 9 in this order, and both the default selection and the switch after
			// saving depend on that order.
			string fileFilter = @global.ImportFileFilter;
			fileDialog.Filter = fileFilter;
			fileDialog.FilterIndex = 1;

			// PDF/A choices are offered only for RC4_40 documents when PDF-to-PDF/A is available,
			// the same encryption check RevalidatePDFA applies.
			if (pdfViewer1.Model.ReadOnlyInfo.EncryptionAlgorithm == EncryptionAlgorithm.RC4_40 && capabilities.PDFtoPDFA) {
				// Each added filter is the base filter with its "PDF " label text replaced by the
				// mode name, so the file patterns stay the same.
				fileDialog.Filter += "|" + fileFilter.Replace("PDF ", Utilities.ValidationModeToString(ValidationMode.A1a) + " ");
				fileDialog.Filter += "|" + fileFilter.Replace("PDF ", Utilities.ValidationModeToString(ValidationMode.A1b) + " ");
				fileDialog.Filter += "|" + fileFilter.Replace("PDF ", Utilities.ValidationModeToString(ValidationMode.A2a) + " ");
				fileDialog.Filter += "|" + fileFilter.Replace("PDF ", Utilities.ValidationModeToString(ValidationMode.A2b) + " ");
				fileDialog.Filter += "|" + fileFilter.Replace("PDF ", Utilities.ValidationModeToString(ValidationMode.A2u) + " ");
				fileDialog.Filter += "|" + fileFilter.Replace("PDF ", Utilities.ValidationModeToString(ValidationMode.A3a) + " ");
				fileDialog.Filter += "|" + fileFilter.Replace("PDF ", Utilities.ValidationModeToString(ValidationMode.A3b) + " ");
				fileDialog.Filter += "|" + fileFilter.Replace("PDF ", Utilities.ValidationModeToString(ValidationMode.A3u) + " ");

				ValidationMode defaultMode = pdfViewer1.Model.ClaimedValidationMode;
				// New or freshly scanned content has no real claimed mode, so the default comes
				// from the options, and only when PdfACreateAlways is set.
				if (pdfViewer1.Model.IsUntitled || pdfViewer1.Model.HasVisibleNewScannedPages()) {
					defaultMode = ValidationMode.Unknown;
					if (OptionsStorage.Current.PdfACreateAlways) { // NOTE: Only if this option is set, do we actually override the default.
						defaultMode = OptionsStorage.Current.PdfAValidationMode;
					}
				} else {
					defaultMode = pdfViewer1.Model.ClaimedValidationMode;
				}
				// An Unknown default with tagging on keeps index 1, as do an Unknown default
				// without tagging or any mode not listed here; for example, a claimed A2b selects
				// index 5.
				if (defaultMode == ValidationMode.Unknown && OptionsStorage.Current.PdfTagged) {
					fileDialog.FilterIndex = 1;
				} else if (defaultMode == ValidationMode.A1a) {
					fileDialog.FilterIndex = 2;
				} else if (defaultMode == ValidationMode.A1b) {
					fileDialog.FilterIndex = 3;
				} else if (defaultMode == ValidationMode.A2a) {
					fileDialog.FilterIndex = 4;
				} else if (defaultMode == ValidationMode.A2b) {
					fileDialog.FilterIndex = 5;
				} else if (defaultMode == ValidationMode.A2u) {
					fileDialog.FilterIndex = 6;
				} else if (defaultMode == ValidationMode.A3a) {
					fileDialog.FilterIndex = 7;
				} else if (defaultMode == ValidationMode.A3b) {
					fileDialog.FilterIndex = 8;
				} else if (defaultMode == ValidationMode.A3u) {
					fileDialog.FilterIndex = 9;
				}
			}

			if (!pdfViewer1.Model.IsUntitled) {
				fileDialog.InitialDirectory = Path.GetDirectoryName(pdfViewer1.Model.OriginalPath);
				fileDialog.FileName = Path.GetFileName(pdfViewer1.Model.OriginalPath);
			} else {
				string inputPath = pdfViewer1.Model.OriginalPath;
				// An untitled document without a path falls back to the temp directory as the
				// input folder for the output-directory lookup.
				if (inputPath == "") {
					inputPath = Path.GetTempPath();
				}
				fileDialog.InitialDirectory = OptionsStorage.GetOutputDirectory(OptionsStorage.Current.CreateTargetFolderList,
				                                                                OptionsStorage.Current.CreateCurrentSelectedFolder,
				                                                                Path.GetDirectoryName(inputPath),
				                                                                pdfViewer1.Model.IsUntitled);
			}

			if (fileDialog.ShowDialog() != DialogResult.OK) {
				this.EnableCommands();
				return;
			}

			// isSaveAs must be captured before IsUntitled is cleared, because it depends on the
			// untitled state.
			bool wasUntitled = pdfViewer1.Model.IsUntitled;
			bool isSaveAs = wasUntitled || pdfViewer1.Model.HasVisibleNewScannedPages();
			if (wasUntitled)
				pdfViewer1.Model.IsUntitled = false;
			
			// IsUntitled is cleared before saving and restored if the save fails, so the model
			// keeps its original state after a locked-file error.
			if (!pdfViewer1.Save(fileDialog.FileName, false)) {
				pdfViewer1.Model.IsUntitled = wasUntitled;
				EnableCommands();
				SolidMessageBox.Show(this, @global.FileLocked, app.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			ValidationMode mode = ValidationMode.Unknown;
			switch (fileDialog.FilterIndex) {
				case 1:
					// Choosing the plain PDF filter for a file that claims PDF/A strips its
					// metadata, so the saved copy no longer claims conformance.
					if (pdfViewer1.Model.ClaimedValidationMode != ValidationMode.Unknown) {
						this.RemovePDFA();
					}
					break;
				case 2:
					mode = ValidationMode.A1a;
					break;
				case 3:
					mode = ValidationMode.A1b;
					break;
				case 4:
					mode = ValidationMode.A2a;
					break;
				case 5:
					mode = ValidationMode.A2b;
					break;
				case 6:
					mode = ValidationMode.A2u;
					break;
				case 7:
					mode = ValidationMode.A3a;
					break;
				case 8:
					mode = ValidationMode.A3b;
					break;
				case 9:
					mode = ValidationMode.A3u;
					break;
				default:
				    break;
			}
			// When an existing file is saved without new scanned pages, it is revalidated in
			// place; otherwise PostSaveProcessing handles the new output.
			if (!isSaveAs) {
				if (mode != ValidationMode.Unknown) {
					// Owner-authenticated documents cannot be revalidated, so the user gets a
					// warning instead of a conversion.
					if (pdfViewer1.Model.ReadOnlyInfo != null && pdfViewer1.Model.ReadOnlyInfo.AuthenticationMode == AuthenticationModeType.Owner) {
						SolidMessageBox.Show(this, string.Format(@global.PdfAConversionFailureErrorProtected,
						                                         Path.GetFileName(pdfViewer1.Model.OriginalPath), Utilities.ValidationModeToString(mode)), app.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					} else {
						this.RevalidatePDFA(mode);
					}
				} else if (OptionsStorage.Current.PdfTagged) {
					// This warning uses the same message as the PDF/A case, with mode still
					// Unknown in the formatted text.
					if (pdfViewer1.Model.ReadOnlyInfo != null && pdfViewer1.Model.ReadOnlyInfo.AuthenticationMode == AuthenticationModeType.Owner) {
						SolidMessageBox.Show(this, string.Format(@global.PdfAConversionFailureErrorProtected,
						                                         Path.GetFileName(pdfViewer1.Model.OriginalPath), Utilities.ValidationModeToString(mode)), app.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					} else {
						this.RevalidateTagged();
					}
				}
			} else {
				bool createAlways = false;
				// createAlways is true when the user picked a PDF/A filter, or when the plain
				// filter was picked and PdfACreateAlways supplies the configured mode.
				if (mode == ValidationMode.Unknown) {
					createAlways = OptionsStorage.Current.PdfACreateAlways; // NOTE: Only if this option is set, do we actually override the default.
					if (createAlways) {
						mode = OptionsStorage.Current.PdfAValidationMode;
					}
				} else {
					createAlways = true;
				}
				this.PostSaveProcessing(pdfViewer1.Model, isSaveAs, createAlways, mode);
			}

			this.EnableCommands();
			this.UpdateUI();
		}

		/// <summary>
		/// Closes the current file.
		/// </summary>
		private void CloseFile() {
			CloseFile(false);
		}

		/// <summary>
		/// Closes the current file.
		/// </summary>
		private void CloseFile(bool wasCancelled = false) {
			// wasCancelled skips the save prompt; otherwise a Cancel answer leaves the file open.
			if (!wasCancelled && pdfViewer1.OfferSaveIfModified() == DialogResult.Cancel)
				return;
			if (pdfViewer1.Model != null) {
				// The untitled flag and path are read before Close, because the model is discarded
				// straight after.
				bool isUntitled = pdfViewer1.Model.IsUntitled;
				string path = pdfViewer1.Model.OriginalPath;
				pdfViewer1.Model.Close();
				pdfViewer1.Model = null;
				this.scanOptimization = ImageType.None;
				if (!isUntitled) {
					foreach (ListViewItem item in pdfViewer1.FileList.Items) {
						// Paths are compared case-insensitively, and only the first matching list
						// entry is removed.
						if ((item.Tag as FileListData).Path.ToUpperInvariant() == path.ToUpperInvariant()) {
							pdfViewer1.FileList.Items.Remove(item);
							break;
						}
					}
					if (pdfViewer1.FileList.Items.Count == 0) {
						pdfViewer1.Hide();
						UpdateUI();
						ShowStartPage();
					} else {
						// When other files remain, the first one in the list becomes current.
						pdfViewer1.SetCurrentFile(0);
						UpdateUI();
					}
				} else {
					if (pdfViewer1.FileList.Items.Count > 0) {
						// An untitled document is not matched by path; the first list entry is
						// removed and the start page is shown.
						pdfViewer1.FileList.Items.RemoveAt(0);
					}
					pdfViewer1.Hide();
					UpdateUI();
					ShowStartPage();
				}
			}
		}

		/// <summary>
		/// Closes all files.
		/// </summary>
		private DialogResult CloseAllFiles() {
			// Cancelling the save prompt aborts the whole close and is reported to the caller as
			// Cancel.
			if (pdfViewer1.OfferSaveIfModified() == DialogResult.Cancel)
				return DialogResult.Cancel;
			PagesModel model = pdfViewer1.Model;
			if (model != null) {
				// The viewer is detached from the model before the model is closed.
				pdfViewer1.Model = null;
				this.scanOptimization = ImageType.None;
				model.Close();
			}
			pdfViewer1.FileList.Items.Clear();
			pdfViewer1.Hide();
			UpdateUI();
			return DialogResult.OK;
		}
		#endregion

		#region Edit Menu Commands
		/// <summary>
		/// Copies the current selection to the clipboard.
		/// </summary>
		private void Copy() {
			// Area selections take precedence over page selections; with neither present, Copy
			// throws.
			if (pdfViewer1.Model.PageSelections != null && pdfViewer1.Model.PageSelections.Count > 0) {
				// Thumbnail selections and the thumbnail clipboard are cleared before an area
				// copy.
				pdfViewer1.Thumbnails.ClearSelections();
				pdfViewer1.Thumbnails.ClearClipboard();
				this.DoCopyAreaToClipBoard();
			} else if (pdfViewer1.Model.Selection.Count > 0) {
				pdfViewer1.Thumbnails.Copy();
				this.DoCopyToClipBoard(true);
			} else
				throw new InvalidOperationException();
			UpdateUI();
		}

		/// <summary>
		/// Copies the current selection to the clipboard and deletes the pages.
		/// </summary>
		private void Cut() {
			pdfViewer1.Thumbnails.Cut();
			UpdateUI();
		}

		/// <summary>
		/// Pastes the content of the clipboard into the PDF.
		/// </summary>
		private void Paste() {
			pdfViewer1.Thumbnails.Paste();
			UpdateUI();
		}
		#endregion

		private bool GetNeedOwnerForConversion(bool isSelectedArea = false) {
			bool passwordNeeded = false;
			// Only owner-authenticated documents are checked, and a password is needed when
			// ExtractText is not among their permissions.
			if (pdfViewer1.Model.ReadOnlyInfo.AuthenticationMode == AuthenticationModeType.Owner) {
				if (isSelectedArea) {
					passwordNeeded = ((pdfViewer1.Model.ReadOnlyInfo.AccessPermissions & AccessPermissions.ExtractText) == 0);
				} else {
					passwordNeeded = ((pdfViewer1.Model.ReadOnlyInfo.AccessPermissions & AccessPermissions.ExtractText) == 0);
				}
			}
			return passwordNeeded;
		}

		private DialogResult VerifyOwnerPassword(string pdfPath, ref string password) {
			DialogResult result = DialogResult.Cancel;
			// A null password is treated as empty, which opens the document without a password on
			// the first try.
			if (password == null)
				password = string.Empty;
			// NOTE: We actually copy file so that we can remove write permissions from the original in debug mode.
			// Also, if could have been opened by someone else when in release mode.
			string tempPath = Utilities.CreateUniqueTempFileName(".pdf");
			Utilities.FileCopy(pdfPath, tempPath, true);
			// Each pass opens the temp copy with the current password and keeps prompting until a
			// None or User mode gives OK or the dialog is cancelled, which leaves result as
			// Cancel.
			while (true) {
				using (PdfDocument doc = new PdfDocument(tempPath)) {
					bool passwordPromptRequired = false;
					try {
						if (string.IsNullOrEmpty(password)) {
							doc.Open();
						} else {
							doc.Open(password);
						}

						switch (doc.AuthenticationMode) {
							case AuthenticationModeType.None:
								result = DialogResult.OK;
								break;
							case AuthenticationModeType.User:
								result = DialogResult.OK;
								break;
							case AuthenticationModeType.Owner:
								passwordPromptRequired = true;
								break;
							default:
								throw new InvalidOperationException();
						}
					} catch (InvalidOperationException xcpt) {
						// Only PasswordRequiredException leads to a prompt; any other
						// InvalidOperationException is rethrown.
						if (xcpt is PasswordRequiredException) {
							passwordPromptRequired = true;
						} else {
							throw xcpt;
						}
					}
					if (passwordPromptRequired) {
						using PasswordForm passwordForm = new PasswordForm(Path.GetFileName(pdfPath));
						passwordForm.Prompt = Utilities.ProcessResourceTags(@global.Cmn_Label_OwnerPasswordColon);
						if (passwordForm.ShowDialog(this) != DialogResult.OK) {
							break;
						}
						// The entered password is written back through ref, so the caller gets the
						// last value tried.
						password = passwordForm.Password;
						// continue disposes the current document and retries the open with the new
						// password.
						continue;
					}
				}
				break;
			}
			// The temp copy is deleted once the loop ends, whether the result is OK or Cancel.
			Utilities.FileDelete(tempPath);
			return result;
		}

		/// <summary>
		/// Copies the selected pages to the clipboard.
		/// </summary>
		private void DoCopyPagesToClipBoard() {
			// A page copy with area selections also present is rejected; with no pages selected,
			// nothing happens.
			if (this.pdfViewer1.Model.Selection.Count != 0) {
				if (this.pdfViewer1.Model.PageSelections != null && this.pdfViewer1.Model.PageSelections.Count > 0)
					throw new InvalidOperationException();
				this.DoCopyToClipBoard(true);
			}
		}

		/// <summary>
		/// Percent-encodes each UTF-8 byte outside A-Z, a-z, 0-9 and -_.~. For example, a space
		/// becomes %20 and é, which is bytes C3 A9, becomes %C3%A9.
		/// </summary>
		private static string EncodeUrlComponent(string urlComponent) {
			List<byte> bytes = new List<byte>();
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(urlComponent)) {
				if (('A' <= b && b <= 'Z') || ('a' <= b && b <= 'z') || ('0' <= b && b <= '9') || b == '-' || b == '_' || b == '.' || b == '~') {
					bytes.Add(b);
				} else {
					bytes.AddRange(System.Text.Encoding.UTF8.GetBytes("%" + ((int)b).ToString("X2")));
				}
			}
			return System.Text.Encoding.UTF8.GetString(bytes.ToArray());
		}

		private static string EncodeUrlPath(string urlPath) {
			// Components are encoded separately so that the slashes are kept. For example, C:/My
			// Docs/a.pdf becomes C%3A/My%20Docs/a.pdf, and the Replace turns it back into
			// C:/My%20Docs/a.pdf.
			string[] components = urlPath.Split('/');
			for (int index = 0; index < components.Length; index++) {
				components[index] = EncodeUrlComponent(components[index]);
			}
			return string.Join("/", components).Replace("%3A/", ":/");
		}

		/// <summary>
		/// Copies the selected area to the clipboard.
		/// </summary>
		private void DoCopyAreaToClipBoard() {
			// An area copy needs area selections and no page selections; either violation throws.
			if (this.pdfViewer1.Model.PageSelections == null || this.pdfViewer1.Model.PageSelections.Count == 0)
				throw new InvalidOperationException();
			if (this.pdfViewer1.Model.Selection.Count > 0)
				throw new InvalidOperationException();
			this.DoCopyToClipBoard(false);
		}

		private SelectedAreas ConverttoSelectedAreas(PageSelectionsCollection pageSelections) {
			// A null selection collection gives null rather than an empty SelectedAreas.
			SelectedAreas areas = null;
			if (pageSelections != null) {
				areas = new SelectedAreas();
				foreach (PageSelection selection in pageSelections) {
					int pageHeight = (int)selection.Page.Height;
					int pageWidth = (int)selection.Page.Width;

					int width = (int)selection.Area.Size.Width;
					int height = (int)selection.Area.Size.Height;
					int left = (int)selection.Area.Location.X;
					// The top is measured from the opposite page edge. For example, with page
					// height 792, Y 100 and height 50, top is 792 - 150 = 642.
					int top = pageHeight - (int)(selection.Area.Location.Y + height);

					// Rotations other than 0, 90, 180 and 270 after normalization throw.
					switch (PagesModelBase.NormalizeRotation(selection.Page.Rotation)) {
						case 90:
							// At 90 degrees, left is taken from the height side and the width and
							// height are swapped. For example, height 792, top 642, area height 50
							// gives left 100.
							int nLeft = pageHeight - (top + height);
							top = left;
							left = nLeft;
							int nHeight = height;
							height = width;
							width = nHeight;
							break;
						case 180:
							// At 180 degrees, both offsets are mirrored within the page and the
							// size stays the same.
							left = pageWidth - (left + width);
							top = pageHeight - (top + height);
							break;
						case 270:
							// At 270 degrees, the old top becomes left, top is mirrored against
							// the page width, and the width and height are swapped.
							nLeft = top;
							top = pageWidth - (left + width);
							left = nLeft;
							nHeight = height;
							height = width;
							width = nHeight;
							break;
						case 0:
							break;
						default:
							throw new InvalidOperationException();
					}

					// When copying to clipboard there are no components to stream, so we keep things simple.
					PdfPageHolder pdfPage = selection.Page as PdfPageHolder;
					if (null != pdfPage) {
						// Only PdfPageHolder pages are shifted by their visible box origin, and
						// other page types keep the computed offsets.
						left += (int)pdfPage.PdfVisibleBox.X;
						top += (int)pdfPage.PdfVisibleBox.Y;
					}
					// CurrentIndex is zero-based, so adding 1 gives each area a one-based page
					// number.
					areas.Add(new SelectedArea(selection.Page.CurrentIndex + 1, left, top, width, height));
				}
			}
			return areas;
		}

	}
}
