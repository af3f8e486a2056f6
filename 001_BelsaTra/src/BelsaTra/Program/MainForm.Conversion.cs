/*
 * Converts the document open in the viewer and handles the main form's menu, quick-access and
 * toolbar commands. DoConvert stages the current document in a writable temporary PDF, settles
 * passwords, collects a page range or marquee areas, and can show the options dialog. It then
 * passes everything to SolidJobManager, reprocessing after password prompts until the jobs succeed
 * or the user cancels, and reports the final job status. Menu handlers mostly defer their work
 * with BeginInvoke, and viewer events refresh the UI on the UI thread. Toolbar handlers write
 * straight into OptionsStorage.Current and mark it modified only when inUpdateUI is zero, so a
 * programmatic refresh of the controls does not count as a user edit.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelsaTra.App;
using SolidFramework;
using SolidFramework.Converters.Plumbing;
using SolidFramework.Forms;
using SolidFramework.Model.Pdf.Pages;
using SolidFramework.Plumbing;
using SolidFramework.Services.Plumbing;
using Syncfusion.Windows.Forms.Tools;

namespace BelsaTra.Program
{
	public partial class MainForm : RibbonForm
	{
		#region File Conversion

		/// <summary>
		/// Runs an interactive single-document conversion. Commands stay disabled for the whole
		/// run, so the user cannot start another action while DoConvert shows its dialogs and
		/// processes its jobs.
		/// </summary>
		private void DoConvert()
		{
			DisableCommands();

			DoConvert(false);

			EnableCommands();
		}

		/// <summary>
		/// Converts the current document. With batchMode set, it skips password handling, the
		/// page-range prompt and the result messages. With selection set, it uses the viewer's
		/// current selection instead of prompting. Each cancel path after the temporary file is
		/// created deletes that file before returning.
		/// </summary>
		private void DoConvert(bool batchMode, bool selection = false)
		{
			// Create a temporary file to use for the source file in the conversion
			string sourcePath = Utilities.CreateUniqueTempFileName(".pdf");

			// An untitled document has no file on disk, and a modified one differs from its file,
			// so in both cases the model itself must be written out.
			if (pdfViewer1.Model.Modified || pdfViewer1.Model.IsUntitled)
			{
				// If the content has been modified the save it to the new temp file name
				pdfViewer1.Model.Save(sourcePath, false, true);
			}
			else
			{
				// Otherwise just copy and ensure that we're using a writeable temp file
				try
				{
					// The copy overwrites the fresh temp name, and resetting the attributes drops
					// any read-only flag carried over from the original, so later steps can write
					// to the copy and delete it.
					Utilities.FileCopy(pdfViewer1.Model.OriginalPath, sourcePath, true);
					File.SetAttributes(sourcePath, FileAttributes.Normal);
				}
				catch (FileNotFoundException /*fnfex*/)
				{
					// When the original file is gone, the user is told and the conversion is
					// abandoned.
					var msg = string.Format(@global.FileNotFound, pdfViewer1.Model.OriginalPath);
					new SolidMessageBox(this) { Content = msg, Text = app.ProductName, Buttons = MessageBoxButtons.OK, MessageIcon = MessageBoxIcon.Hand }.Execute();
					return;
				}
			}

			if (!batchMode)
			{
				// If the conversion needs the owner password, the user is asked for it. Cancel
				// removes the temp file and aborts. An accepted password is stored in the current
				// file-list entry's FileListData for later use.
				if (GetNeedOwnerForConversion())
				{
					var entry = pdfViewer1.FileList.Items[pdfViewer1.GetCurrentFile()];
					var password = (entry.Tag as FileListData).Password;
					if (VerifyOwnerPassword(pdfViewer1.Model.OriginalPath, ref password) == DialogResult.Cancel)
					{
						File.Delete(sourcePath);
						return;
					}
					else
					{
						(entry.Tag as FileListData).Password = password;
					}
				}
				else
				{
					// If no owner password is needed, any open password from the model's
					// ReadOnlyInfo is still recorded on the entry.
					if ((pdfViewer1.Model.ReadOnlyInfo != null) && (!string.IsNullOrEmpty(pdfViewer1.Model.ReadOnlyInfo.OpenPassword)))
					{
						(pdfViewer1.FileList.Items[pdfViewer1.GetCurrentFile()].Tag as FileListData).Password = pdfViewer1.Model.ReadOnlyInfo.OpenPassword;
					}
				}
			}

			// Runs again for every path, including the Save branch, which skipped the earlier
			// attribute reset.
			File.SetAttributes(sourcePath, FileAttributes.Normal);

			PageRange pageRange = null;
			PageSelectionsCollection selections = null;

			// The page-range dialog is offered only when all three hold: interactive mode, the
			// PromptForPageRange option, and a converter other than PDF/A. For example, batchMode
			// true makes prompt false whatever the option says.
			bool prompt = !batchMode;
			prompt &= BelsaTra.App.Options.OptionsStorage.Current.PromptForPageRange;
			prompt &= (converterType != ConverterType.PDFtoPDFA);

			// In selection mode, marquee areas take precedence over a selected page range. If
			// there are neither, both pageRange and selections stay null.
			if (selection)
			{
				if ((pdfViewer1.Model.PageSelections != null) && (pdfViewer1.Model.PageSelections.Count > 0))
				{
					selections = pdfViewer1.Model.PageSelections;
				}
				else if (pdfViewer1.Model.SelectedPageRange != null)
				{
					pageRange = pdfViewer1.Model.SelectedPageRange;
				}
			}
			else if (prompt)
			{
				// A one-page document with no marquee selections needs no dialog, so the range is
				// fixed to page "1".
				bool showPageRangeForm = true;
				if ((pdfViewer1.Model.PageSelections == null) || (pdfViewer1.Model.PageSelections.Count <= 0))
				{
					if (pdfViewer1.Model.PageCount == 1)
					{
						showPageRangeForm = false;
						pageRange = PageRange.Parse("1");
					}
				}

				if (showPageRangeForm)
				{
					// The dialog works against the viewer's model, and any result other than OK
					// aborts the conversion.
					var pageRangeForm = new PageRangeForm();
					BelsaTra.App.MacroForm.Attach(pageRangeForm, null);
					pageRangeForm.Model = pdfViewer1.Model;
					if (pageRangeForm.ShowDialog(this) != DialogResult.OK)
					{
						File.Delete(sourcePath);
						return;
					}

					pageRange = pageRangeForm.PageRange;
					// UseSelectedArea adds the marquee selections on top of the chosen page range.
					if (pageRangeForm.UseSelectedArea)
					{
						selections = pdfViewer1.Model.PageSelections;
					}
				}
			}
			else
			{
				// When there is no selection mode and no prompt, the viewer's selections are
				// cleared and selections stays null.
				pdfViewer1.ClearSelections();
			}

			// The possibly null selection collection is turned into the area form that ProcessJobs
			// takes.
			var selectedAreas = ConverttoSelectedAreas(selections);

			// Also skipped for PDF/A. A non-OK result aborts, and that includes the Cancel that
			// ShowOptions returns after a language change closes the form.
			if (BelsaTra.App.Options.OptionsStorage.Current.PromptForOptions & (converterType != ConverterType.PDFtoPDFA))
			{
				if (ShowOptions(GetDefaultOptionsPanel(), GetVisibleOptionsPanels()) != DialogResult.OK)
				{
					File.Delete(sourcePath);
					return;
				}
			}

			// Every listed converter type follows the same job-manager path. Any other value goes
			// straight to UpdateUI and cleanup.
			switch (converterType)
			{
				case ConverterType.PDFtoWord:
				case ConverterType.PDFtoExcel:
				case ConverterType.PDFtoPowerPoint:
				case ConverterType.ScanToWord:
				case ConverterType.ScanToExcel:
				case ConverterType.ScanToPowerPoint:
				case ConverterType.ScanToImageConverter:
				case ConverterType.PDFtoText:
				case ConverterType.PDFtoHTML:
				case ConverterType.ExtractData:
				case ConverterType.ExtractImages:
				case ConverterType.PDFtoPDFA:
				{
					// The job manager covers the viewer's whole file list, not just the current
					// file, and carries the batch flag.
					var jm = new SolidJobManager(this, pdfViewer1.FileList, converterType, batchMode);
					var wordDocType = BelsaTra.App.Options.OptionsStorage.Current.WordDocType;

					// This handles either overwrite or copy the original modified or not
					if (jm.BuildPathSets(pdfViewer1.OriginalPath, pdfViewer1.Model.IsUntitled, sourcePath, ref wordDocType, officeFileName) == DialogResult.Cancel)
					{
						File.Delete(sourcePath);
						return;
					}

					ClearStatus();
					// The name shown in the result messages. An untitled document shows the
					// localized placeholder inside angle brackets.
					var filename = "<" + @global.UntitledDocument + ">";
					if (!pdfViewer1.Model.IsUntitled)
					{
						filename = Path.GetFileName(pdfViewer1.Model.OriginalPath);
					}

					bool bDone = false;
					
					// A false result from ProcessJobs leads to a password prompt and a new run. If
					// the user cancels the prompt, the loop ends with bDone still false, but
					// status reporting and OfferLaunch still follow.
					do
					{
						bDone = jm.ProcessJobs(pageRange, selectedAreas, dockControl, wordDocType);

						if (!bDone)
						{
							if (jm.PromptForPasswords() == System.Windows.Forms.DialogResult.Cancel )
							{
								break;
							}
						}

					} while (!bDone);

					if (!batchMode)
					{
						// Lets pending window messages run before the result message box opens.
						System.Windows.Forms.Application.DoEvents();

						var message = string.Empty;
						var checkboxText = string.Empty;
						var icon = MessageBoxIcon.Information;
						// Maps the last job status to a message. The no-tables and no-images
						// warnings appear only while their Warn option is on, and they come with a
						// "don't show again" checkbox. RegularFallback uses the exclamation icon,
						// and any other status shows nothing.
						switch (jm.LastStatus)
						{
							case JobStatus.NoTablesDetected:
								if (BelsaTra.App.Options.OptionsStorage.Current.WarnNoTables)
								{
									message = string.Format(@global.TableNotFoundToExtract, filename);
									checkboxText = @global.DontShowMeAgain;
								}
								break;

							case JobStatus.NoImagesFoundToExtractError:
								if (BelsaTra.App.Options.OptionsStorage.Current.WarnNoImages)
								{
									message = string.Format(@global.ImageNotFoundToExtract, filename);
									checkboxText = @global.DontShowMeAgain;
								}
								break;

							case JobStatus.RegularFallback:
								message = string.Format(@global.TaggedByUs, filename, app.ProductName, Utilities.ValidationModeToString(BelsaTra.App.Options.OptionsStorage.Current.PdfAValidationMode));
								icon = MessageBoxIcon.Exclamation;
								break;

							case JobStatus.ConversionFailureWithFallback:
								message = string.Format(@global.PdfAConversionFailureError, filename, Utilities.ValidationModeToString(BelsaTra.App.Options.OptionsStorage.Current.PdfAValidationMode));
								break;

							case JobStatus.ConversionFailureError:
								message = string.Format(@global.ConversionFailureError, filename, app.ProductName);
								break;
						}

						if (!string.IsNullOrEmpty(message))
						{
							var sbox = new SolidMessageBox(this);
							sbox.Content = message;
							sbox.Text = app.ProductName;
							sbox.Buttons = MessageBoxButtons.OK;
							sbox.MessageIcon = icon;
							if (!string.IsNullOrEmpty(checkboxText))
							{
								sbox.CheckBoxText = checkboxText;
							}
							sbox.Execute();
							// A ticked checkbox turns off the matching Warn option and marks the
							// options as modified.
							if (sbox.CheckBoxChecked)
							{
								switch (jm.LastStatus)
								{
									case JobStatus.NoTablesDetected:
										BelsaTra.App.Options.OptionsStorage.Current.WarnNoTables = false;
										BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
										break;

									case JobStatus.NoImagesFoundToExtractError:
										BelsaTra.App.Options.OptionsStorage.Current.WarnNoImages = false;
										BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
										break;
								}
							}
						}
					}

					// Called in batch mode as well, after the retry loop whatever its outcome.
					jm.OfferLaunch();
					break;
				}
			}

			// Normal completion: refresh the UI and remove the temporary source file.
			UpdateUI();
			File.Delete(sourcePath);

			// If we aren't running as a GUI and the last file was only here for converting THEN exit
			if (this.OfficeCalledType == OfficeCalledType.Pdf)
			{
				Exit();
			}
		}

		/// <summary>
		/// Returns null when app.VerifyUser succeeds, so callers get a watermark only for an
		/// unverified user. That watermark is drawn at 45 degrees with stroked, non-serif text in
		/// RGB 170,202,223 and no background.
		/// </summary>
		public TextWatermark GetTrialTextWatermark()
		{
			TextWatermark tw = null;

			if (!app.VerifyUser())
			{
				tw = new TextWatermark();
				tw.Angle = 45;
				tw.Color = Color.FromArgb(170,202,223);
				tw.Text = Utilities.ProcessResourceTags(@global.TrialWatermarkText, app.ProductName);
				tw.Url = "http://www.converter-vendor.example/";
				tw.Stroke = true;
				tw.LineWeight = 3;
				tw.SerifFont = false;
				tw.Background = false;
			}

			return tw;
		}

		#endregion

		/// <summary>
		/// Retries Directory.Delete until it succeeds or the path no longer exists, and then
		/// returns true. An IOException or UnauthorizedAccessException shows its message with
		/// Retry/Cancel, and Cancel returns false. Other exceptions propagate to the caller.
		/// </summary>
		private bool DirectoryDelete(string path, bool recursive)
		{
            while (true)
            {
                try
                {
                    if (Directory.Exists(path))
                    {
                        Directory.Delete(path, recursive);
                    }
                    break;
                }
                catch (IOException ioe)
                {
                    if (SolidMessageBox.Show(this, ioe.Message, pdfViewer1.PopupTitle, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
                catch (UnauthorizedAccessException uae)
                {
                    if (SolidMessageBox.Show(this, uae.Message, pdfViewer1.PopupTitle, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
            }
			return true;
		}

		/// <summary>
		/// Same retry loop as DirectoryDelete, applied to a single file.
		/// </summary>
		private bool FileDelete(string path)
		{
			while (true)
			{
                try
				{
					if (File.Exists(path))
                    {
						File.Delete(path);
                    }
                    break;
				}
				catch (IOException ioe)
				{
					if (SolidMessageBox.Show(this, ioe.Message, pdfViewer1.PopupTitle, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
                    {
						return false;
                    }
                }
                catch (UnauthorizedAccessException uae)
				{
					if (SolidMessageBox.Show(this, uae.Message, pdfViewer1.PopupTitle, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
                    {
						return false;
                    }
                }
			}
			return true;
		}

		#region PDF Progress Events

		/// <summary>
		/// Progress from both the PDF converter and the PDF/A converter is funnelled into
		/// DoProgress.
		/// </summary>
		private void solidConverterPdf_Progress(object sender, SolidFramework.ProgressEventArgs e)
		{
			DoProgress(e);
		}

		#endregion

		#region PDF/A Progress Events

		private void pdfToPdfAConverter_Progress(object sender, SolidFramework.ProgressEventArgs e)
		{
			DoProgress(e);
		}

		#endregion

		#region PDF Warning/Error Events

		/// <summary>
		/// Warnings are split by source: general PDF warnings go to DoWarnings, and PDF/A ones to
		/// DoPdfAWarnings.
		/// </summary>
		private void solidConverterPdf_Warning(object sender, SolidFramework.WarningEventArgs e)
		{
			DoWarnings(e);
		}

		#endregion

		#region PDF/A Warning/Error Events

		private void pdfToPdfAConverter_Warning(object sender, SolidFramework.WarningEventArgs e)
		{
			DoPdfAWarnings(e);
		}

		#endregion

		/// <summary>
		/// Offers OCR languages only when the capabilities name ScantoWord. On OK, the options are
		/// saved and the UI is refreshed. On any other result, nothing is saved and that result is
		/// returned.
		/// </summary>
		private DialogResult ShowOptions(BelsaTra.App.Options.OptionPanels defaultPanel = App.Options.OptionPanels.None, BelsaTra.App.Options.OptionPanels visiblePanels = App.Options.OptionPanels.None)
		{
			StringsArray langs = null;

			if (this.capabilities.SolidApplication == SolidApplication.ScantoWord)
			{
				langs = SolidFramework.Imaging.Ocr.Languages;
			}

			var result = BelsaTra.App.Options.OptionsForm.Create(this.capabilities, defaultPanel, visiblePanels, global::BelsaTra.Program.Properties.Resources.options_feature_image, langs).ShowDialog(this);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				// If language code has changed then we must restart
				if (myLanguage != BelsaTra.App.Options.OptionsStorage.Current.LanguageCode)
				{
					// If we're changing Language then need to force a new OCR language selection
					BelsaTra.App.Options.OptionsStorage.Current.OcrLanguageID = "au";
				}

				// Save changes now
				BelsaTra.App.Options.OptionsStorage.Current.Save();

				// A changed language code shows the restart warning, sets bShouldRestart and
				// closes the form. It then returns Cancel, so a caller such as DoConvert stops
				// instead of continuing with stale settings.
				if (myLanguage != BelsaTra.App.Options.OptionsStorage.Current.LanguageCode)
				{
					SolidMessageBox.Show(this, @global.RestartWarning, app.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

					bShouldRestart = true;
					this.Close();

					return DialogResult.Cancel;
				}

				UpdateUI();
			}

			return result;
		}

		#region Exit

		private void Exit()
		{
            this.Close();
		}

		#endregion

		#region Thumbnails View Event Handlers

		/// <summary>
		/// The event may arrive on another thread. In that case it is posted back through
		/// BeginInvoke and the method returns, so UpdateUI only ever runs on the UI thread.
		/// </summary>
		private void Thumbnails_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodThumbnails_SelectedIndexChanged(Thumbnails_SelectedIndexChanged), sender, e);
				return;
			}

			UpdateUI();
		}

		private void Thumbnails_ClipboardChanged(object sender, SolidFramework.Forms.ClipboardEventArgs e)
		{
			UpdateUI();
		}

		#endregion

		#region PDFViewer Event Handlers

		private void pdfViewer1_PagesChanged(object sender, SolidFramework.Model.Pdf.Pages.PagesChangedEventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodpdfViewer1_PagesChanged(pdfViewer1_PagesChanged), sender, e);
				return;
			}

			UpdateUI();
		}


		private void pdfViewer1_Changed(object sender, SolidFramework.Model.Pdf.Pages.ModelChangedEventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodpdfViewer1_Changed(pdfViewer1_Changed), sender, e);
				return;
			}

			UpdateUI();
		}

		private void pdfViewer1_MarqueeSelected(object sender, SolidFramework.Forms.MarqueEventArgs e)
		{
			UpdateUI();
		}

		#endregion

		#region Menu Self/Backstage

		/// <summary>
		/// In thumbnails-only mode, files are imported through the import filter; otherwise PDF
		/// files are opened. Commands are disabled around either one.
		/// </summary>
		private void DoOpenClick()
		{
			DisableCommands();

			if (ThumbnailsOnly)
			{
				OpenFilesFromDialog(@global.ImportFileFilter);
			}
			else
			{
				OpenPDFFiles();
			}

			EnableCommands();
		}

		/// <summary>
		/// The menu handlers post their work with BeginInvoke, so it runs after the click event has
		/// finished.
		/// </summary>
		private void MenuPanelButtonOpen_Click(object sender, EventArgs e)
		{
			BeginInvoke(new MethodDoOpenClick(DoOpenClick));
		}

		private void MenuPanelButtonSave_Click(object sender, EventArgs e)
		{
			BeginInvoke(new MethodSaveFile(SaveFile));
		}

		private void MenuPanelButtonSaveAs_Click(object sender, EventArgs e)
		{
			BeginInvoke(new MethodSaveFileAs(SaveFileAs));
		}

		/// <summary>
		/// In thumbnails-only mode, Close shuts the thumbnails model instead of the current file.
		/// </summary>
		private void MenuPanelButtonClose_Click(object sender, EventArgs e)
		{
			if (ThumbnailsOnly)
			{
				BeginInvoke(new MethodCloseThumbnailsModel(CloseThumbnailsModel));
				return;
			}

			BeginInvoke(new MethodCloseFile(CloseFile));
		}

		/// <summary>
		/// The start page appears only when closing all files was not cancelled.
		/// </summary>
		private void DoCloseAll()
		{
			if (CloseAllFiles() == DialogResult.Cancel)
			{
				return;
			}

			ShowStartPage();
		}

		private void MenuPanelButtonCloseAll_Click(object sender, EventArgs e)
		{
			BeginInvoke(new MethodDoCloseAll(DoCloseAll));
		}

		private void BackStageButtonPrint_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// When started from Office, the dialog is limited to the panels from
		/// GetVisibleOptionsPanels. In thumbnails mode it opens on the default panel with every tab
		/// visible. Otherwise it opens with no default panel.
		/// </summary>
		private void DoShowOptions()
		{
			if (this.OfficeCalledType != OfficeCalledType.None)
			{
				// We only have and scan page to show then. However if run like PDF then there is no conversion settings
				ShowOptions(GetDefaultOptionsPanel(), GetVisibleOptionsPanels());
				return;
			}

			if (ThumbnailsOnly)
			{
				// Want to focus on the scan page, but keep other tabs visible
				ShowOptions(GetDefaultOptionsPanel(), App.Options.OptionPanels.None);
			}
			else
			{
				ShowOptions(App.Options.OptionPanels.None, App.Options.OptionPanels.None);
			}
		}

		private void MenuPanelButtonOptions_Click(object sender, EventArgs e)
		{
			BeginInvoke(new MethodDoShowOptions(DoShowOptions));
		}

		private void MenuPanelButtonExit_Click(object sender, EventArgs e)
		{
			BeginInvoke(new MethodNoArguments(Exit));
		}

		#endregion

		#region Quick Access Toolbar

		#region Undo/Redo

		/// <summary>
		/// Uses the thumbnails model when the viewer has none. Nothing is redone when the split
		/// button's arrow part was pressed, because that click only opens the history list.
		/// </summary>
		private void quickRedoButton_Click(object sender, EventArgs e)
		{
			var model = pdfViewer1.Model;
			if (model == null)
			{
				model = thumbnailsView.Model;
			}

			if (!QuickToolStripSplitButtonRedo.DropDownButtonPressed)
			{
				model.Redo();
				UpdateUI();
			}
		}

		/// <summary>
		/// Mirrors the redo handler: the model falls back to thumbnailsView's, and a press on the
		/// arrow part is ignored.
		/// </summary>
		private void quickUndoButton_Click(object sender, EventArgs e)
		{
			var model = pdfViewer1.Model;
			if (model == null)
			{
				model = thumbnailsView.Model;
			}

			if (!QuickToolStripSplitButtonUndo.DropDownButtonPressed)
			{
				model.Undo();
				UpdateUI();
			}
		}

		/// <summary>
		/// Rebuilds the undo list on each opening, with one item per transaction in UndoStack's
		/// enumeration order, named by the transaction's operation.
		/// </summary>
		private void quickUndoButton_DropDownOpening(object sender, EventArgs e)
		{
			QuickToolStripSplitButtonUndo.DropDownItems.Clear();

			var model = pdfViewer1.Model;
			if (model == null)
			{
				model = thumbnailsView.Model;
			}

			foreach (SolidFramework.Model.Pdf.Pages.Transaction transaction in model.UndoStack)
			{
				QuickToolStripSplitButtonUndo.DropDownItems.Add(transaction.Operation.Name);
			}
		}

		private void quickUndoButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			var model = pdfViewer1.Model;
			if (model == null)
			{
				model = thumbnailsView.Model;
			}

			// clickedIndex counts the items before the selected one, and then clickedIndex + 1
			// undos run. For example, picking the third entry gives index 2 and three undos.
			int clickedIndex = 0;
			foreach (ToolStripItem toolStripItem in QuickToolStripSplitButtonUndo.DropDownItems)
			{
				if (toolStripItem.Selected)
				{
					// any of them is selected, we're done
					break;
				}
				clickedIndex++;
			}
			for (int i = 0; i <= clickedIndex; i++)
			{
				model.Undo();
			}

			UpdateUI();
		}

		/// <summary>
		/// Rebuilds the redo list from RedoStack in the same way as the undo list.
		/// </summary>
		private void quickRedoButton_DropDownOpening(object sender, EventArgs e)
		{
			var model = pdfViewer1.Model;
			if (model == null)
			{
				model = thumbnailsView.Model;
			}

			QuickToolStripSplitButtonRedo.DropDownItems.Clear();
			foreach (SolidFramework.Model.Pdf.Pages.Transaction transaction in model.RedoStack)
			{
				QuickToolStripSplitButtonRedo.DropDownItems.Add(transaction.Operation.Name);
			}
		}

		private void quickRedoButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			var model = pdfViewer1.Model;
			if (model == null)
			{
				model = thumbnailsView.Model;
			}

			// Same index count as the undo list. Choosing the first entry gives index 0 and a
			// single redo.
			int clickedIndex = 0;
			foreach (ToolStripItem toolStripItem in QuickToolStripSplitButtonRedo.DropDownItems)
			{
				if (toolStripItem.Selected)
				{
					// any of them is selected, we're done
					break;
				}
				clickedIndex++;
			}
			for (int i = 0; i <= clickedIndex; i++)
			{
				model.Redo();
			}

			UpdateUI();
		}

		#endregion

		#region Save

		/// <summary>
		/// The save is deferred through BeginInvoke, like the menu Save.
		/// </summary>
		private void quickSaveButton_Click(object sender, EventArgs e)
		{
			BeginInvoke(new MethodNoArguments(SaveFile));
		}

		#endregion

		#region Paste

		/// <summary>
		/// Paste and Cut run immediately, while Copy is posted with BeginInvoke.
		/// </summary>
		private void ToolStripButtonPaste_Click(object sender, EventArgs e)
		{
			Paste();
		}

		private void ToolStripButtonCut_Click(object sender, EventArgs e)
		{
			Cut();
		}
		#endregion

		#region Copy

		private void ToolStripButtonCopy_Click(object sender, EventArgs e)
		{
			BeginInvoke(new MethodNoArguments(Copy));
		}

		#endregion

		#region Search

		private void ToolStripButtonSearch_Click(object sender, EventArgs e)
		{
			pdfViewer1.ShowSearchToolbar();
		}

		#endregion

		#region Document Properties

		private void ToolStripButtonProperties_Click(object sender, EventArgs e)
		{
			pdfViewer1.DocumentProperties(SolidFramework.Forms.DocumentPropertiesTab.Description);
		}

		#endregion

		#endregion

		#region Tool Bar

		#region Scan To* Bar

		/// <summary>
		/// Batch conversion is deferred. DobatchConvertButton disables commands around
		/// DoConvert(true), which skips all interactive prompts.
		/// </summary>
		private void batchConvertButton_Click(object sender, EventArgs e)
		{
			BeginInvoke(new MethodNoArguments(DobatchConvertButton));
		}

		private void DobatchConvertButton()
		{
			DisableCommands();

			DoConvert(true);

			EnableCommands();
		}

		/// <summary>
		/// A selection that is not an OcrComboItem leaves the OCR language unchanged. The options
		/// are still marked modified unless inUpdateUI is nonzero.
		/// </summary>
		private void ToolStripComboBoxOCR_SelectedIndexChanged(object sender, EventArgs e)
		{
			var combo = ToolStripComboBoxOCR.SelectedItem as OcrComboItem;

			// Set the new OCR Language
			if (combo != null)
			{
				BelsaTra.App.Options.OptionsStorage.Current.OcrLanguageID = combo.Code;
			}

			if (inUpdateUI == 0)
			{
				BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
			}
		}

		#region Table Recognition

		/// <summary>
		/// Maps combo positions to modes: 0 is Normal, 1 is LinesOnly and 2 is None. Any other
		/// index, such as -1 for no selection, leaves the current mode as it is.
		/// </summary>
		private void ToolStripComboBoxReconstructionMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Set new recognition mode
			switch (ToolStripComboBoxReconstructionMode.SelectedIndex)
			{
				case 0:
					BelsaTra.App.Options.OptionsStorage.Current.ReconstructionMode = SolidFramework.Converters.Plumbing.ReconstructionMode.Normal;
					break;

				case 1:
					BelsaTra.App.Options.OptionsStorage.Current.ReconstructionMode = SolidFramework.Converters.Plumbing.ReconstructionMode.LinesOnly;
					break;

				case 2:
					BelsaTra.App.Options.OptionsStorage.Current.ReconstructionMode = SolidFramework.Converters.Plumbing.ReconstructionMode.None;
					break;
			}

			if (inUpdateUI == 0)
			{
				BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
			}
		}

		#endregion

		#region Prompt for Options

		/// <summary>
		/// Controls whether DoConvert shows the options dialog before converting.
		/// </summary>
		private void ToolStripCheckBoxPromptOptions_CheckedChanged(object sender, EventArgs e)
		{
			BelsaTra.App.Options.OptionsStorage.Current.PromptForOptions = ToolStripCheckBoxPromptOptions.Checked;
			if (inUpdateUI == 0)
			{
				BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
			}
		}

		#endregion

		#region Prompt for Page Range

		/// <summary>
		/// Controls whether DoConvert prompts for a page range in interactive, non-PDF/A
		/// conversions.
		/// </summary>
		private void ToolStripCheckBoxPromptPageRange_CheckedChanged(object sender, EventArgs e)
		{
			BelsaTra.App.Options.OptionsStorage.Current.PromptForPageRange = ToolStripCheckBoxPromptPageRange.Checked;
			if (inUpdateUI == 0)
			{
				BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
			}
		}

		#endregion

		#endregion

		#region PDF To Word Specific Tool bar

		#region Detect Tables

		private void ToolStripCheckBoxDetectTables_CheckedChanged(object sender, EventArgs e)
		{
			BelsaTra.App.Options.OptionsStorage.Current.DetectTables = ToolStripCheckBoxDetectTables.Checked;
			if (inUpdateUI == 0)
			{
				BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
			}
		}

		#endregion

		#region Launch Word

		/// <summary>
		/// The Word, HTML, PowerPoint and Excel launch checkboxes all write the same
		/// LaunchAssociated setting, so they share one value.
		/// </summary>
		private void ToolStripCheckBoxLaunchWord_CheckedChanged(object sender, EventArgs e)
		{
			BelsaTra.App.Options.OptionsStorage.Current.LaunchAssociated = ToolStripCheckBoxLaunchWord.Checked;
			if (inUpdateUI == 0)
			{
				BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
			}
		}

		#endregion

		#endregion

		#region PDF To Web Specific Tool bar

		#region Launch Web

		private void ToolStripCheckBoxLaunchHtml_CheckedChanged(object sender, EventArgs e)
		{
			BelsaTra.App.Options.OptionsStorage.Current.LaunchAssociated = ToolStripCheckBoxLaunchHtml.Checked;
			if (inUpdateUI == 0)
			{
				BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
			}
		}

		#endregion

		#endregion

		#region PDF To PowerPoint Specific Tool bar

		#region Launch PowerPoint

		private void ToolStripCheckBoxLaunchPowerPoint_CheckedChanged(object sender, EventArgs e)
		{
			BelsaTra.App.Options.OptionsStorage.Current.LaunchAssociated = ToolStripCheckBoxLaunchPowerPoint.Checked;
			if (inUpdateUI == 0)
			{
				BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
			}
		}

		#endregion

		#endregion

		#region PDF To Excel Specific Tool bar

		#region Convert Non-Table

		/// <summary>
		/// Sets whether content outside tables is also converted for the Excel output.
		/// </summary>
		private void ToolStripCheckBoxNonTableContent_CheckedChanged(object sender, EventArgs e)
		{
			BelsaTra.App.Options.OptionsStorage.Current.ConvertContent = ToolStripCheckBoxNonTableContent.Checked;
			if (inUpdateUI == 0)
			{
				BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
			}
		}

		#endregion

		#region Tables to One Sheet

		private void ToolStripCheckBoxTablesSingleSheet_CheckedChanged(object sender, EventArgs e)
		{
			BelsaTra.App.Options.OptionsStorage.Current.SingleSheet = ToolStripCheckBoxTablesSingleSheet.Checked;
			if (inUpdateUI == 0)
			{
				BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
			}
		}

		#endregion

		#region Launch Excel

		private void ToolStripCheckBoxLaunchExcel_CheckedChanged(object sender, EventArgs e)
		{
			BelsaTra.App.Options.OptionsStorage.Current.LaunchAssociated = ToolStripCheckBoxLaunchExcel.Checked;
			if (inUpdateUI == 0)
			{
				BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
			}
		}

		#endregion

		#endregion

		#region Scan To PDF/A Specific Tool bar

		#region PDF/A Compatibility

		/// <summary>
		/// Only a PdfAComplianceComboItem selection changes the validation mode. The same mode is
		/// quoted in the PDF/A fallback and failure messages in DoConvert.
		/// </summary>
		private void ToolStripComboBoxPDFACompliance_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Determine the PDF/A requirement
			var combo = ToolStripComboBoxPDFACompliance.SelectedItem as PdfAComplianceComboItem;
			if (combo != null)
			{
				BelsaTra.App.Options.OptionsStorage.Current.PdfAValidationMode = combo.Mode;
			}

			if (inUpdateUI == 0)
			{
				BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
			}
		}

		#endregion

		#region Scan To Specific Tool bar (PDF/A, PDF and Image)

		#region Compliance

		/// <summary>
		/// Choosing None turns off PdfACreateAlways and keeps the previous validation mode. Any
		/// other mode turns PdfACreateAlways on and stores that mode.
		/// </summary>
		private void ToolStripComboBoxScanPDFACompliance_SelectedIndexChanged(object sender, EventArgs e)
		{
			var combo = ToolStripComboBoxScanPDFACompliance.SelectedItem as PdfAComplianceComboItem;
			if (combo != null)
			{
				if (combo.Mode == SolidFramework.Plumbing.ValidationMode.None)
				{
					// Default mode simply routes to a new OCR constructor
					BelsaTra.App.Options.OptionsStorage.Current.PdfACreateAlways = false;
				}
				else
				{
					BelsaTra.App.Options.OptionsStorage.Current.PdfACreateAlways = true;
					BelsaTra.App.Options.OptionsStorage.Current.PdfAValidationMode = combo.Mode;
				}
			}

			if (inUpdateUI == 0)
			{
				BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
			}

		}

		#endregion

		#region Searchable Text

		/// <summary>
		/// Unlike most option toggles, this one also calls UpdateUI after storing the value.
		/// </summary>
		private void ToolStripCheckBoxPDFASearchableText_CheckedChanged(object sender, EventArgs e)
		{
			BelsaTra.App.Options.OptionsStorage.Current.PdfAAddSearchableLayer = ToolStripCheckBoxPDFASearchableText.Checked;
			if (inUpdateUI == 0)
			{
				BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
			}

			UpdateUI();
		}

		#endregion

		#region Tagged

		/// <summary>
		/// Also calls UpdateUI after storing the tagged setting.
		/// </summary>
		private void ToolStripCheckBoxPDFATagged_CheckedChanged(object sender, EventArgs e)
		{
			BelsaTra.App.Options.OptionsStorage.Current.PdfTagged = ToolStripCheckBoxPDFATagged.Checked;
			if (inUpdateUI == 0)
			{
				BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
			}

			UpdateUI();
		}

		#endregion

		#region Language

		/// <summary>
		/// Writes the same OcrLanguageID as the main OCR combo, so both combos share one OCR
		/// language setting.
		/// </summary>
		private void ToolStripComboBoxPDFASearchableOCR_SelectedIndexChanged(object sender, EventArgs e)
		{
			var combo = ToolStripComboBoxPDFASearchableOCR.SelectedItem as OcrComboItem;

			// Set the new OCR Language
			if (combo != null)
			{
				BelsaTra.App.Options.OptionsStorage.Current.OcrLanguageID = combo.Code;
			}

			if (inUpdateUI == 0)
			{
				BelsaTra.App.Options.OptionsStorage.Current.IsModified = true;
			}
		}

		#endregion

		#endregion

		#endregion

		#endregion
    }
}
