/*
 * Switches the main form between converters and builds the commands around the current one.
 * SetConverter records the chosen converter type. It copies that menu item's text, tooltip and
 * image onto the ribbon convert button that the application variant shows, then refreshes the UI
 * and registers the form with the macro engine again. The Opening handlers of the application menu
 * and the two context menus rebuild their dynamic items each time they open, removing the previous
 * ones first so entries never pile up. Most click handlers post their work with BeginInvoke, and
 * several wrap it in DisableCommands/EnableCommands. Page extraction saves on a worker thread
 * while a modal progress form is shown.
 */
using System;
using Syncfusion.Windows.Forms.Tools;
using BelsaTra.App;
using BelsaTra.App.Options;
using SolidFramework.Forms;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;

namespace BelsaTra.Program
{
    partial class MainForm
    {
        /// <summary>
        /// Runs in two passes. The first switch maps the converter type to its menu item's text,
        /// tooltip and image, and to the option panel stored in defaultPanel. The second switch
        /// pushes those values onto whichever convert button the application variant uses.
        /// </summary>
        private void SetConverter(
            ConverterType converterType)
        {
            string converterText = string.Empty;
            string converterToolTipText = string.Empty;
            Image converterImage = null;
            // Assigned before the switch, so an unknown type leaves the field updated when the
            // exception is thrown, while the buttons and defaultPanel keep their old values.
            this.converterType = converterType;
            switch (this.converterType)
            {
                case ConverterType.PDFtoWord:
                    converterText = ToolStripConvertMenuItemPDFtoWord.Text;
                    converterToolTipText = ToolStripConvertMenuItemPDFtoWord.ToolTipText;
                    converterImage = ToolStripConvertMenuItemPDFtoWord.Image;
                    defaultPanel = OptionPanels.OptionsPanelWord;
                    break;
                case ConverterType.PDFtoExcel:
                    converterText = ToolStripMenuItemPDFtoExcel.Text;
                    converterToolTipText = ToolStripMenuItemPDFtoExcel.ToolTipText;
                    converterImage = ToolStripMenuItemPDFtoExcel.Image;
                    defaultPanel = OptionPanels.OptionsPanelSheet;
                    break;
                case ConverterType.PDFtoText:
                    converterText = ToolStripMenuItemPDFtoText.Text;
                    converterToolTipText = ToolStripMenuItemPDFtoText.ToolTipText;
                    converterImage = ToolStripMenuItemPDFtoText.Image;
                    defaultPanel = OptionPanels.OptionsPanelText;
                    break;
                case ConverterType.PDFtoHTML:
                    converterText = ToolStripMenuItemPDFtoHTML.Text;
                    converterToolTipText = ToolStripMenuItemPDFtoHTML.ToolTipText;
                    converterImage = ToolStripMenuItemPDFtoHTML.Image;
                    defaultPanel = OptionPanels.OptionsPanelHTML;
                    break;
                case ConverterType.ExtractData:
                    converterText = ToolStripMenuItemExtractData.Text;
                    converterToolTipText = ToolStripMenuItemExtractData.ToolTipText;
                    converterImage = ToolStripMenuItemExtractData.Image;
                    defaultPanel = OptionPanels.OptionsPanelExtractData;
                    break;
                case ConverterType.ExtractImages:
                    converterText = ToolStripMenuItemExtractImages.Text;
                    converterToolTipText = ToolStripMenuItemExtractImages.ToolTipText;
                    converterImage = ToolStripMenuItemExtractImages.Image;
                    defaultPanel = OptionPanels.OptionsPanelImages;
                    break;
                case ConverterType.PDFtoPowerPoint:
                    converterText = ToolStripMenuItemPDFtoPowerPoint.Text;
                    converterToolTipText = ToolStripMenuItemPDFtoPowerPoint.ToolTipText;
                    converterImage = ToolStripMenuItemPDFtoPowerPoint.Image;
                    // PDFtoPowerPoint has no panel of its own and shares the reconstruction
                    // options panel.
                    defaultPanel = OptionPanels.OptionsPanelReconstruction;
                    break;
                case ConverterType.PDFtoPDFA:
                    converterText = ToolStripMenuItemPDFtoPDFA.Text;
                    converterToolTipText = ToolStripMenuItemPDFtoPDFA.ToolTipText;
                    converterImage = ToolStripMenuItemPDFtoPDFA.Image;
                    defaultPanel = OptionPanels.OptionsPanelPDFA;
                    break;
                default:
                    // Every converter type this form offers must have a case above; any other
                    // value ends here.
                    throw new InvalidOperationException();
            }
            // Single-format variants hide the drop-down convert button, show the convert-only
            // button and also mirror the text and image onto the startup screen's convert button.
            // Every other variant does the reverse and leaves the startup button as it was.
            switch (capabilities.SolidApplication)
            {
                case SolidApplication.Word2PDF:
                case SolidApplication.WordExcel2PDFA:
                    ToolStripConvertButton.Visible = false;
                    ToolStripConvertOnlyButton.Text = converterText;
                    ToolStripConvertOnlyButton.ToolTipText = converterToolTipText;
                    ToolStripConvertOnlyButton.Image = converterImage;
                    startupControl.ConvertButton.Text =
                        " " + converterText;
                    ToolStripConvertOnlyButton.Visible = true;
                    {
                        Image image = converterImage;
                        // The startup button's current image height is the target. The converter
                        // image is redrawn at that height only when the heights differ; otherwise
                        // the menu item's own Image instance is assigned as it is.
                        int height = startupControl.ConvertButton.Image.Height;
                        if (image.Height != height)
                        {
                            {
                                // The multiplication by 1.0f forces float division, so 48/32 gives
                                // 1.5 rather than 1. The width keeps the aspect ratio: a 32x32
                                // icon into a 48-pixel button becomes 48 wide, and a 40x24 image
                                // becomes 80 wide. The int cast truncates, so a 33x20 image into
                                // 16 pixels gives 26.4, which becomes 26.
                                float scale =
                                    (1.0f * height) / (image.Height)
                                    ;
                                int width =
                                    (int)(image.Width*scale)
                                    ;

                                // A new bitmap of the target size, in the source's pixel format,
                                // receives the redraw, so the menu item's own image is left at its
                                // original size.
                                image =
                                    new Bitmap(width, height, image.PixelFormat)
                                    ;
                                Graphics graphics =
                                    Graphics.FromImage(image)
                                    ;
                                graphics.CompositingQuality =
                                    System.Drawing.Drawing2D.CompositingQuality.HighQuality
                                    ;
                                graphics.SmoothingMode =
                                    System.Drawing.Drawing2D.SmoothingMode.HighQuality
                                    ;
                                graphics.InterpolationMode =
                                    System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic
                                    ;
                                // The source image is stretched into the full target rectangle
                                // using the high-quality bicubic settings set just above.
                                graphics.DrawImage(converterImage, new Rectangle(0, 0, width, height));
                                // Releases only the drawing surface; the bitmap stays alive as the
                                // startup button's image.
                                graphics.Dispose();
                            }
                        }
                        startupControl.ConvertButton.Image =
                            image
                            ;
                    }
                    break;
                default:
                    ToolStripConvertOnlyButton.Visible = false;
                    ToolStripConvertButton.Text = converterText;
                    ToolStripConvertButton.ToolTipText = converterToolTipText;
                    ToolStripConvertButton.Image = converterImage;
                    ToolStripConvertButton.Visible = true;
                    break;
            }
            // Runs after converterType, defaultPanel and the buttons are set. The macro engine
            // then receives this form together with the component list from GetExtraStuff.
            UpdateUI();
            MacroEngine.Instance.SetCurrentForm(this, GetExtraStuff());
        }

        private void MenuPanelButtonPrint_Click(object sender, EventArgs e)
        {
            // Posting with BeginInvoke lets the click event return before the viewer's print call
            // runs.
            BeginInvoke(new MethodNoArguments(Do_Print_Click));
        }
        private void Do_Print_Click()
        {
            pdfViewer1.FitAndPrint();
        }

        private void MenuPanelButtonProperties_Click(object sender, EventArgs e)
        {
            // Deferred the same way as Print; the properties view opens on its PDF document tab.
            BeginInvoke(new MethodNoArguments(Do_Properties_Click));
        }
        private void Do_Properties_Click()
        {
            pdfViewer1.DocumentProperties(SolidFramework.Forms.DocumentPropertiesTab.PDFDocument);
        }

        /// <summary>
        /// Stores the chosen encoding's code page as the text encoding option. The options are
        /// flagged as modified only when inUpdateUI is zero, so selections made while it is
        /// non-zero update the value without marking it changed.
        /// </summary>
        private void toolStripTextOptionsEncoding_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (toolStripTextOptionsEncoding.SelectedItem != null)
            {
                EncodingComboItem encodingComboItem =
                    toolStripTextOptionsEncoding.SelectedItem as EncodingComboItem
                    ;
                // The selected item is cast with as, and its Encoding supplies the numeric code
                // page that is stored.
                OptionsStorage.Current.TextEncoding = encodingComboItem.Encoding.CodePage;
                if (inUpdateUI == 0)
                {
                    OptionsStorage.Current.IsModified = true;
                }
            }
        }

        /// <summary>
        /// Same pattern as the text encoding handler, but it writes the code page into EncodingPage
        /// for the data options.
        /// </summary>
        private void toolStripDataOptionsEncoding_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (toolStripDataOptionsEncoding.SelectedItem != null)
            {
                EncodingComboItem encodingComboItem =
                    toolStripDataOptionsEncoding.SelectedItem as EncodingComboItem
                    ;
                OptionsStorage.Current.EncodingPage = encodingComboItem.Encoding.CodePage;
                if (inUpdateUI == 0)
                {
                    OptionsStorage.Current.IsModified = true;
                }
            }
        }

        /// <summary>
        /// Stores the format as its raw list index. Index 1 disables the data encoding combo and
        /// any other index enables it again, so the combo's state always follows the latest format
        /// choice.
        /// </summary>
        private void toolStripDataOptionsFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (toolStripDataOptionsFormat.SelectedItem != null)
            {
                OptionsStorage.Current.DataFormat = toolStripDataOptionsFormat.SelectedIndex;
                if (inUpdateUI == 0)
                {
                    OptionsStorage.Current.IsModified = true;
                }
                if (toolStripDataOptionsFormat.SelectedIndex == 1)
                {
                    toolStripDataOptionsEncoding.Enabled = false;
                }
                else
                {
                    toolStripDataOptionsEncoding.Enabled = true;
                }
            }
        }

        private void ConvertButton_Click(object sender, EventArgs e)
        {
            // Deferred to DoConvertButton so the file dialog opens after the click event has
            // returned.
            BeginInvoke(new MethodNoArguments(DoConvertButton));
        }
        /// <summary>
        /// Begins with the open-file step; if OpenPDFFiles returns anything but OK, the method
        /// stops with nothing changed. Each remaining path selects the Home tab. Single-format
        /// variants then fix their converter (PDFtoPDFA or PDFtoWord) and focus the convert-only
        /// button. All other variants default to PDFtoWord and pop open the convert drop-down so
        /// the user can pick another target.
        /// </summary>
        private void DoConvertButton()
        {
            if (OpenPDFFiles(false) != DialogResult.OK)
            {
                return;
            }
            switch (capabilities.SolidApplication)
            {
                case SolidApplication.WordExcel2PDFA:
                    ribbonControlAdv1.SelectedTab = ToolStripTabItemHome;
                    SetConverter(ConverterType.PDFtoPDFA);
                    UpdateUI();
                    ToolStripConvertOnlyButton.Select();
                    return;
                case SolidApplication.Word2PDF:
                    ribbonControlAdv1.SelectedTab = ToolStripTabItemHome;
                    SetConverter(ConverterType.PDFtoWord);
                    UpdateUI();
                    ToolStripConvertOnlyButton.Select();
                    return;
            }
            ribbonControlAdv1.SelectedTab = ToolStripTabItemHome;
            SetConverter(ConverterType.PDFtoWord);
            UpdateUI();
            // The DropDownOpening handler is called by hand with a null sender and null arguments,
            // so it must accept nulls. The drop-down is then shown at the top-left corner (0, 0)
            // of the button's parent strip.
            ToolStripConvertButton_DropDownOpening(null, null);
            this.ToolStripConvertButton.DropDown.Show(ToolStripConvertButton.GetCurrentParent(), 0, 0);
            ToolStripConvertButton.Select();
        }

        private void ScanButton_Click(object sender, EventArgs e)
        {
            // Deferred like the other ribbon clicks; the actual work is done by DoScanningWork.
            BeginInvoke(new MethodNoArguments(DoScanningWork));
        }

        private void DoScanButton()
        {
            // Only switches the ribbon to the Insert tab.
            ribbonControlAdv1.SelectedTab = ToolStripTabItemInsert;
        }
        /// <summary>
        /// Rebuilds the recent-documents section of the application menu each time it opens. The
        /// current auxiliary items are copied to an array, the live collection is cleared, and each
        /// old item is then disposed from the array. The new recent list comes from the MRU
        /// manager, which is given a count of 10, the stored MRU list and the open file's path
        /// (null when no model is loaded).
        /// </summary>
        private void OfficeMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ToolStripItem[] oldItems = new ToolStripItem[this.ribbonControlAdv1.OfficeMenu.AuxItems.Count];
            this.ribbonControlAdv1.OfficeMenu.AuxItems.CopyTo(oldItems, 0);
            this.ribbonControlAdv1.OfficeMenu.AuxItems.Clear();
            foreach (ToolStripItem oldItem in oldItems)
            {
                if (oldItem is System.Windows.Forms.ToolStripLabel)
                {
                    // Label fonts are disposed along with the labels; the recent-documents label
                    // below is given a new bold Font of its own each time.
                    oldItem.Font.Dispose();
                }
                oldItem.Dispose();
            }
            string currentFilename = null;
            if (this.pdfViewer1.Model != null)
            {
                currentFilename = pdfViewer1.Model.OriginalPath;
            }
            // In thumbnails-only mode the two separators and the Properties entry are hidden, and
            // the condition below also skips the recent list.
            if (ThumbnailsOnly)
            {
                toolStripSeparator1.Visible = false;
                toolStripSeparator2.Visible = false;
                MenuPanelButtonProperties.Visible = false;
            }
            IList<string> list =
                mruManager.GetList(10, OptionsStorage.Current.MRUList, currentFilename)
                ;
            // The recent list is added only when it is non-empty, OfficeCalledType is None and the
            // form is not in thumbnails-only mode. Otherwise the auxiliary area stays empty after
            // the clear above.
            if (list.Count > 0 && OfficeCalledType == OfficeCalledType.None && !ThumbnailsOnly)
            {
                System.Windows.Forms.ToolStripLabel toolStripLabel = new System.Windows.Forms.ToolStripLabel();
                toolStripLabel.Text = global.Recent_Documents;
                toolStripLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                toolStripLabel.Font = new System.Drawing.Font(System.Drawing.SystemFonts.MenuFont, System.Drawing.FontStyle.Bold);
                this.ribbonControlAdv1.OfficeMenu.AuxItems.Add(toolStripLabel);
                System.Windows.Forms.ToolStripSeparator toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
                this.ribbonControlAdv1.OfficeMenu.AuxItems.Add(toolStripSeparator8);
                int index = 1;
                foreach (string fn in list)
                {
                    System.Windows.Forms.ToolStripButton button = new System.Windows.Forms.ToolStripButton();
                    button.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
                    button.Text = System.IO.Path.GetFileName(fn);
                    // Tag holds the full path for MRUItem_Click, while Text shows only the file
                    // name. For example, a path ending in Reports\q1.pdf is displayed as q1.pdf.
                    button.Tag = fn;
                    button.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    button.Image = startupControl.MRUImage;
                    button.Width = 200;
                    button.Click += new System.EventHandler(this.MRUItem_Click);
                    // Item names run MostRecentlyUsedMenuItem1, MostRecentlyUsedMenuItem2 and so
                    // on, in list order.
                    button.Name = "MostRecentlyUsedMenuItem" + index.ToString();
                    this.ribbonControlAdv1.OfficeMenu.AuxItems.Add(button);
                    index += 1;
                }
            }
            this.ribbonControlAdv1.OfficeMenu.MainPanel.MinimumSize = new System.Drawing.Size(135, 0);
            this.ribbonControlAdv1.OfficeMenu.AutoSize = true;
            // The form is registered again here because GetExtraStuff includes the auxiliary items
            // that were just replaced.
            MacroEngine.Instance.SetCurrentForm(this, GetExtraStuff());
        }

        /// <summary>
        /// Builds the extra component list that is passed to MacroEngine.SetCurrentForm. It holds
        /// the five surrogate launcher and help buttons, then every main item and every auxiliary
        /// item the application menu holds at the time of the call. The list is a snapshot, so both
        /// callers register again after the menu items change.
        /// </summary>
        private List<System.ComponentModel.Component> GetExtraStuff()
        {
            List<System.ComponentModel.Component> extra =
                new List<System.ComponentModel.Component>()
                ;
            extra.Add(surrogateHelpButton);
            extra.Add(surrogateConvertOptionsLauncherButton);
            extra.Add(surrogateConvertToWordOptionsLauncherButton);
            extra.Add(surrogateScanToPDFOptionsLauncherButton);
            extra.Add(surrogateScanToWordOptionsLauncherButton);
            foreach (ToolStripItem item in ribbonControlAdv1.OfficeMenu.MainItems)
            {
                extra.Add(item);
            }
            foreach (ToolStripItem item in ribbonControlAdv1.OfficeMenu.AuxItems)
            {
                extra.Add(item);
            }

            return extra;
        }
        /// <summary>
        /// Rebuilds the page view's custom entries on every opening. Items tagged "Custom" are
        /// collected first and removed in a second loop, because removing from Items while
        /// enumerating it would break the enumeration. Each new entry is inserted at index 0, so
        /// the last one inserted appears first: Copy (if shown), then the extract entry, then the
        /// separator, all above the menu's fixed items.
        /// </summary>
        private void PageViewContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.ContextMenuStrip contextMenu =
                sender as System.Windows.Forms.ContextMenuStrip
                ;
            List<System.Windows.Forms.ToolStripItem> customItems =
                new List<System.Windows.Forms.ToolStripItem>()
                ;
            foreach (System.Windows.Forms.ToolStripItem item in contextMenu.Items)
            {
                // The as cast gives null for a tag that is not a string, so only the string
                // "Custom" matches.
                if (item.Tag != null && item.Tag as string == "Custom")
                {
                    customItems.Add(item);
                }
            }
            foreach (System.Windows.Forms.ToolStripItem item in customItems)
            {
                contextMenu.Items.Remove(item);
            }
            System.Windows.Forms.ToolStripSeparator separator =
                new System.Windows.Forms.ToolStripSeparator()
                ;
            separator.Name = "myToolStripSeparator";
            separator.Tag = "Custom";
            separator.Size = new Size(6, 25);
            contextMenu.Items.Insert(0, separator);
            // The extract and copy entries are enabled only when the model has at least one page
            // selection; a null PageSelections counts as none.
            bool pageOperation = pdfViewer1.Model.PageSelections != null && pdfViewer1.Model.PageSelections.Count > 0;
            // No extract entry in PDF/A mode. In other modes its caption fills the
            // ExtractSelectedContent format with the visible convert button's text, and its image
            // comes from that same button.
            if (converterType != ConverterType.PDFtoPDFA)
            {
                System.Windows.Forms.ToolStripMenuItem convertStrip =
                new System.Windows.Forms.ToolStripMenuItem()
                ;
                convertStrip.Name = "myConvertStripMenuItem";
                convertStrip.Tag = "Custom";
                convertStrip.Size = new System.Drawing.Size(174, 22);
                convertStrip.Text = string.Format(global.ExtractSelectedContent, GetConvertButtonText());
                convertStrip.Image = GetConvertButtonImage();
                convertStrip.Enabled = pageOperation;
                convertStrip.Click += new System.EventHandler(this.myConvertStripMenuItem_Click);
                contextMenu.Items.Insert(0, convertStrip);
            }
            // The Copy entry appears only when OfficeCalledType is None. It displays Ctrl+C as its
            // shortcut, and a click posts DoCopyAreaToClipBoard.
            if (OfficeCalledType == OfficeCalledType.None)
            {
                System.Windows.Forms.ToolStripMenuItem copyStrip =
                    new System.Windows.Forms.ToolStripMenuItem()
                    ;
                copyStrip.Name = "myCopyStripMenuItem";
                copyStrip.Tag = "Custom";
                copyStrip.ShortcutKeys = Keys.C | Keys.Control;
                copyStrip.Size = new System.Drawing.Size(174, 22);
                copyStrip.Text = global.Copy_command;
                copyStrip.Enabled = pageOperation;
                copyStrip.Click += new System.EventHandler(this.myCopyStripMenuItem_Click);
                contextMenu.Items.Insert(0, copyStrip);
            }
        }

        /// <summary>
        /// Uses the same remove-and-rebuild approach as the page menu, with each entry controlled
        /// by capabilities. When all of them apply, the top of the menu reads: convert selected
        /// pages, extract pages, separator. Delete and insert follow the Select All item, and page
        /// analysis is appended at the very end.
        /// </summary>
        private void ThumbnailsContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.ContextMenuStrip contextMenu =
                sender as System.Windows.Forms.ContextMenuStrip
                ;
            List<System.Windows.Forms.ToolStripItem> customItems =
                new List<System.Windows.Forms.ToolStripItem>()
                ;
            foreach (System.Windows.Forms.ToolStripItem item in contextMenu.Items)
            {
                if (item.Tag != null && item.Tag as string == "Custom")
                {
                    customItems.Add(item);
                }
            }
            foreach (System.Windows.Forms.ToolStripItem item in customItems)
            {
                contextMenu.Items.Remove(item);
            }
            // The top separator depends on PDFtoWord or PDFtoPDFA, separately from the conditions
            // of the entries later inserted above it.
            if (capabilities.PDFtoWord || capabilities.PDFtoPDFA )
            {
                System.Windows.Forms.ToolStripSeparator separator =
                    new System.Windows.Forms.ToolStripSeparator()
                    ;
                separator.Name = "myToolStripSeparator";
                separator.Size = new System.Drawing.Size(6, 25);
                separator.Tag = "Custom";
                contextMenu.Items.Insert(0, separator);
            }
            // The extract, convert and page-analysis entries are enabled only while at least one
            // thumbnail is selected.
            bool pageOperation = pdfViewer1.Thumbnails.SelectedItems.Count > 0;
            // Extract pages requires an editable viewer and a document whose authentication mode
            // is NoPasswordSet or UserPasswordSet; a null ReadOnlyInfo leaves the entry out.
            if (capabilities.PdfViewerEditable && pdfViewer1.Model.ReadOnlyInfo != null &&
                (pdfViewer1.Model.ReadOnlyInfo.AuthenticationMode == SolidFramework.Pdf.AuthenticationModeType.NoPasswordSet ||
                pdfViewer1.Model.ReadOnlyInfo.AuthenticationMode == SolidFramework.Pdf.AuthenticationModeType.UserPasswordSet)
)
            {
                System.Windows.Forms.ToolStripMenuItem extractStrip =
                    new System.Windows.Forms.ToolStripMenuItem()
                    ;
                extractStrip.Tag = "Custom";
                extractStrip.Name = "myConvertStripMenuItem";
                extractStrip.Size = new System.Drawing.Size(174, 22);
                extractStrip.Text = global.ExtractPages;
                extractStrip.Image = global.document_16x16.ToBitmap();
                extractStrip.Enabled = pageOperation;
                extractStrip.Click += new System.EventHandler(this.myExtractStripMenuItem_Click);
                contextMenu.Items.Insert(0, extractStrip);
            }
            if (capabilities.PDFtoWord || capabilities.InsertPDF)
            {
                System.Windows.Forms.ToolStripMenuItem convertStrip =
                    new System.Windows.Forms.ToolStripMenuItem()
                    ;
                convertStrip.Tag = "Custom";
                convertStrip.Name = "myConvertStripMenuItem";
                convertStrip.Size = new System.Drawing.Size(174, 22);
                // The caption fills ConvertSelectedPages with the visible convert button's text,
                // so it names the current target format.
                convertStrip.Text = string.Format(global.ConvertSelectedPages, GetConvertButtonText());
                convertStrip.Image = GetConvertButtonImage();
                convertStrip.Enabled = pageOperation;
                convertStrip.Click += new System.EventHandler(this.myConvertStripMenuItem_Click);
                contextMenu.Items.Insert(0, convertStrip);

                // Select All is looked up after the top entries were inserted, so its index
                // already accounts for them. The separator, Delete and Insert then land directly
                // below it: with Select All at 5, they go to 6, 7 and 8. If the menu has no item
                // with that key, Delete and Insert are not offered.
                int index =
                    contextMenu.Items.IndexOfKey("toolStripMenuItemSelectAll")
                    ;
                if (index != -1)
                {

                    var separator1 =
                        new System.Windows.Forms.ToolStripSeparator()
                        ;
                    separator1.Name = "myDeleteSeparator";
                    separator1.Size = new System.Drawing.Size(6, 25);
                    separator1.Tag = "Custom";
                    contextMenu.Items.Insert(index + 1, separator1);

                    System.Windows.Forms.ToolStripMenuItem deleteStrip =
                        new System.Windows.Forms.ToolStripMenuItem()
                        ;
                    deleteStrip.Tag = "Custom";
                    deleteStrip.Name = "myDeletePagesMenuItem";
                    deleteStrip.Size = new System.Drawing.Size(174, 22);
                    deleteStrip.Text = global.DeletePagesMenuItem;
                    deleteStrip.Image = global.delete_pages_26x26.ToBitmap();
                    // Delete and Insert stay enabled whatever the selection, because each one asks
                    // for its own page range or file.
                    deleteStrip.Enabled = true;
                    deleteStrip.Click += new System.EventHandler(this.myDeletePagesMenuItem_Click);
                    contextMenu.Items.Insert(index + 2, deleteStrip);

                    System.Windows.Forms.ToolStripMenuItem insertStrip =
                        new System.Windows.Forms.ToolStripMenuItem()
                        ;
                    insertStrip.Tag = "Custom";
                    insertStrip.Name = "myInsertPagesMenuItem";
                    insertStrip.Size = new System.Drawing.Size(174, 22);
                    insertStrip.Text = global.InsertPagesMenuItem;
                    insertStrip.Image = global.InsertPages_26x26.ToBitmap();
                    insertStrip.Enabled = true;
                    insertStrip.Click += new System.EventHandler(this.myInsertPagesStripMenuItem_Click);
                    contextMenu.Items.Insert(index + 3, insertStrip);
                }

            }
            // Page analysis is offered only when exactly one thumbnail is selected, so
            // pageOperation is always true for this entry.
            if (capabilities.PDFtoWord && capabilities.PDFtoSearchablePDF && pdfViewer1.Thumbnails.SelectedItems.Count == 1)
            {
                System.Windows.Forms.ToolStripSeparator separator1 =
                    new System.Windows.Forms.ToolStripSeparator()
                    ;
                separator1.Name = "myPageAnalysisSeparator";
                separator1.Size = new System.Drawing.Size(6, 25);
                separator1.Tag = "Custom";
                contextMenu.Items.Add(separator1);
                System.Windows.Forms.ToolStripMenuItem pageAnalysisMenuItem =
                    new System.Windows.Forms.ToolStripMenuItem()
                    ;
                pageAnalysisMenuItem.Tag = "Custom";
                pageAnalysisMenuItem.Name = "myAnalysistripMenuItem";
                pageAnalysisMenuItem.Size = new System.Drawing.Size(174, 22);
                pageAnalysisMenuItem.Text = global.PageAnalysis;
                pageAnalysisMenuItem.Enabled = pageOperation;
                pageAnalysisMenuItem.Click += new System.EventHandler(this.myPageAnalysisMenuItem_Click);
                contextMenu.Items.Add(pageAnalysisMenuItem);
            }
        }
        private void myPageAnalysisMenuItem_Click(object sender, EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(DoPageAnalysis));
        }
        /// <summary>
        /// Opens the analysis dialog for the first selected thumbnail, using the ListViewItem's
        /// Index as the zero-based page index into the source's page list. The source and the page
        /// are disposed only after the modal dialog closes. Any exception, including an empty
        /// selection by the time the posted call runs, shows a fixed error message instead.
        /// </summary>
        private void DoPageAnalysis()
        {
            try
            {
                System.Windows.Forms.ListViewItem selected = pdfViewer1.Thumbnails.SelectedItems[0];
                using (var source = pdfViewer1.Model.GetSinglePDFSource())
                {
                    using (SolidFramework.Pdf.Plumbing.PdfPage page = source.GetPages()[selected.Index])
                    {
                        BelsaTra.App.PageAnalysis pageAnalysis = new PageAnalysis(page);
                        pageAnalysis.ShowDialog(this);
                    }
                }
            }
            catch
            {
                new SolidFramework.Forms.SolidMessageBox(this)
                {
                    Content = "Error getting page information",
                    Text = this.pdfViewer1.PopupTitle,
                    Buttons = MessageBoxButtons.OK,
                    MessageIcon = MessageBoxIcon.Error
                }.Execute();
            }
        }
        private void myExtractStripMenuItem_Click(object sender, System.EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(DomyExtractStripMenuItem));
        }
        /// <summary>
        /// Lets the user pick a target file, then saves the viewer's model there on a worker
        /// thread. The starting folder comes from OptionsStorage.GetOutputDirectory, which is
        /// passed the document's folder, or null when the document is untitled. Cancelling the save
        /// dialog returns before any commands are disabled.
        /// </summary>
        private void DomyExtractStripMenuItem()
        {
            SolidFramework.Forms.SolidSaveFileDialog saveFileDialog =
                new SolidFramework.Forms.SolidSaveFileDialog(this)
                ;
            saveFileDialog.Filter = global.ImportFileFilter;
            string currentDirectory = null;
            if (!pdfViewer1.Model.IsUntitled)
            {
                currentDirectory = System.IO.Path.GetDirectoryName(pdfViewer1.OriginalPath);
            }
            saveFileDialog.InitialDirectory = OptionsStorage.GetOutputDirectory(
                OptionsStorage.Current.TargetFolderList,
                OptionsStorage.Current.CurrentSelectedFolder,
                currentDirectory,
                pdfViewer1.Model.IsUntitled
                );
            // The suggested name fills the PagesFromFile_FileName format with the current file's
            // name.
            saveFileDialog.FileName = string.Format(global.PagesFromFile_FileName, System.IO.Path.GetFileName(pdfViewer1.OriginalPath)
            );
            if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            DisableCommands();
            extractProgress = new ProgressForm();
            extractProgress.SetCylonMode();
            extractProgress.DockControl = dockControl;
            // extractPath and extractProgress are fields because the static worker reaches them
            // through the MainForm instance passed to Thread.Start.
            extractPath = saveFileDialog.FileName;
            System.Threading.Thread thread =
                new System.Threading.Thread(DoExtraction)
                ;
            thread.Name = "DomyExtractStripMenuItem DoExtraction";
            thread.Start(this);
            pdfViewer1.Silent = true;
            PushUIUpdate();
            // ShowDialog blocks until the progress form closes, and the worker may still be
            // running at that point, hence the wait loop below.
            extractProgress.ShowDialog(this);
            // DoEvents keeps processing messages every 10 ms while waiting, so the warning that
            // the worker posts with BeginInvoke can still run before the thread ends.
            while (thread.IsAlive)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            // If the progress form reports that it was cancelled, the open file is closed. Silent
            // mode, the commands and the UI updates are then restored in reverse order.
            if (extractProgress.Cancelled)
            {
                CloseFile(true);
            }
            pdfViewer1.Silent = false;
            EnableCommands();
            PopUIUpdate(true);
        }
        /// <summary>
        /// Runs on the worker thread. A failed save is reported as a warning with the exception
        /// message, posted to the UI thread with BeginInvoke. extractProgress.Finished is reached
        /// on both the success path and the failure path.
        /// </summary>
        private static void DoExtraction(object arguments)
        {
            MainForm main =
                arguments as MainForm
            ;
            try
            {
                main.pdfViewer1.Model.Save(main.extractPath, true);
            }
            catch (Exception ex)
            {
                // the pages were not saved: say why once the progress has finished
                main.BeginInvoke(new MethodNoArguments(() => SolidFramework.Forms.SolidMessageBox.Show(main, ex.Message, main.pdfViewer1.PopupTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning)));
            }
            main.extractProgress.Finished();
        }
        private void myConvertStripMenuItem_Click(object sender, System.EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(DomyConvertStripMenuItem));
        }
        /// <summary>
        /// Both context menus attach this handler to their convert entries, so page and thumbnail
        /// conversion share one path.
        /// </summary>
        private void DomyConvertStripMenuItem()
        {
            DisableCommands();
            DoConvert(false, true);
            EnableCommands();
        }
        private void myDeletePagesMenuItem_Click(object sender, System.EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(DomyDeletePagesMenuItem));
        }
        /// <summary>
        /// Shows a page range dialog owned by this form and bound to the current model. On OK, the
        /// range is expanded against the page count, each page number is reduced by one into the
        /// model's selection (which is cleared first), and the Delete operation runs on that
        /// selection. For example, pages 2-3 select indexes 1 and 2. The using declaration disposes
        /// the form when the method returns.
        /// </summary>
        private void DomyDeletePagesMenuItem()
        {
            DisableCommands();
            using SolidFramework.Forms.PageRangeForm pageRangeForm =
                new SolidFramework.Forms.PageRangeForm()
                ;
            pageRangeForm.Text = global.DeletePagesMenuItem;
            pageRangeForm.Owner = this;
            pageRangeForm.Model = pdfViewer1.Model;
            if (pageRangeForm.ShowDialog() == DialogResult.OK)
            {
                SolidFramework.PageRange pageRange = pageRangeForm.PageRange;
                pdfViewer1.Model.Selection.Clear();
                foreach (int index in pageRange.ToArray(pdfViewer1.PageCount))
                {
                    // The subtraction by one assumes the range holds one-based page numbers, while
                    // the selection uses zero-based indexes.
                    pdfViewer1.Model.Selection.Add(index - 1);
                }
                pdfViewer1.Thumbnails.Model.GetOperation(
                    SolidFramework.Model.Pdf.Pages.ModelOperation.Delete).Execute();
            }
            EnableCommands();
        }
        private void myInsertPagesStripMenuItem_Click(object sender, System.EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(DomyInsertPagesMenuItem));
        }
        /// <summary>
        /// Uses two dialogs: a single-file picker, then InsertPagesDialog, which chooses the insert
        /// location. The chosen file becomes a page source with all access permissions. If
        /// CreateSource returns null nothing is inserted, and cancelling either dialog goes
        /// straight to EnableCommands.
        /// </summary>
        private void DomyInsertPagesMenuItem()
        {
            DisableCommands();
            SolidFramework.Forms.SolidOpenFileDialog solidOpenFileDialog =
                new SolidFramework.Forms.SolidOpenFileDialog(this)
                ;
            solidOpenFileDialog.Multiselect = false;
            solidOpenFileDialog.Filter = global.ImportFileFilter;
            if (solidOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                BelsaTra.App.InsertPagesDialog inserter =
                    new InsertPagesDialog(this, pdfViewer1.Model)
                    ;
                inserter.SetFilename(solidOpenFileDialog.FileName);
                if (inserter.ShowDialog() == DialogResult.OK)
                {
                    int locationIndex = inserter.GetLocationIndex();
                    SolidFramework.Model.Pdf.Pages.IPageSource insertableSource =
                        pdfViewer1.Model.CreateSource(
                            solidOpenFileDialog.FileName,
                            SolidFramework.Pdf.AccessPermissions.All,
                            System.String.Empty
                            );
                    if (insertableSource != null)
                    {
                    pdfViewer1.Model.GetOperation(
                        SolidFramework.Model.Pdf.Pages.ModelOperation.Insert).Execute(
                        new SolidFramework.Model.Pdf.Pages.Operations.InsertParameter(
                            locationIndex, insertableSource));
                    }
                }
            }
            EnableCommands();
        }
        private void Thumbnails_ContextMenuItemClicked(
            object
            sender,
            System.Windows.Forms.ToolStripItemClickedEventArgs e
            )
        {
            // Only the thumbnail menu's Copy item is handled here, and it runs at once rather than
            // being posted.
            if (e.ClickedItem.Name == "toolStripMenuItemCopy")
            {
                DisableCommands();
                DoCopyPagesToClipBoard();
                EnableCommands();
            }
        }
        private void myCopyStripMenuItem_Click(object sender, System.EventArgs e)
        {
            BeginInvoke(new MethodNoArguments(this.DoCopyAreaToClipBoard));
        }
        /// <summary>
        /// Offers each path in turn, with remove left at false.
        /// </summary>
        private void OfferToMRU(IList<string> paths)
        {
            foreach (string path in paths)
            {
                OfferToMRU(path);
            }
        }
        /// <summary>
        /// Returns early for any path the file list marks as a bad item, comparing paths
        /// case-insensitively. Only files with a .pdf extension, in any case, go further. With
        /// remove, the path is dropped from the MRU list. Otherwise it is recorded as opened only
        /// if the file list currently contains it. The options are flagged as modified only when
        /// the MRU manager reports a change.
        /// </summary>
        private void OfferToMRU(string path, bool remove = false)
        {
            foreach (object m in pdfViewer1.FileList.Items)
            {
                SolidFramework.Forms.FileListData data =
                    (m as System.Windows.Forms.ListViewItem).Tag as SolidFramework.Forms.FileListData
                    ;
                if(data.BadItem)
                {
                    if (path.ToUpperInvariant() == data.Path.ToUpperInvariant())
                    {
                        //Do not retry something that has already failed
                        return;
                    }
                }
            }
            if (System.IO.Path.GetExtension(path).ToUpperInvariant() == ".PDF")
            {
                if (remove)
                {
                    if (mruManager.Removed(path, OptionsStorage.Current.MRUList))
                    {
                        OptionsStorage.Current.IsModified = true;
                    }
                }
                else
                {
                    string upperPath =
                        path.ToUpperInvariant()
                        ;
                    bool found =
                        false
                        ;
                    foreach (object m in pdfViewer1.FileList.Items)
                    {
                        SolidFramework.Forms.FileListData data =
                            (m as System.Windows.Forms.ListViewItem).Tag as SolidFramework.Forms.FileListData
                            ;
                        if (data.Path.ToUpperInvariant() == upperPath)
                        {
                            found =
                                true
                                ;
                            break;
                        }
                    }
                    if (found)
                    {
                        if (mruManager.Opened(path, OptionsStorage.Current.MRUList))
                        {
                            OptionsStorage.Current.IsModified = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Defaults to .pdf alone. When any of WordtoPDF, PowerPointtoPDF or SolidPDFCreator is
        /// available, the whole table from SolidEnvironment.SupportedFileTypes replaces that
        /// default, so .pdf is then listed only if that table contains it. The extensions are
        /// returned in the dictionary's key order.
        /// </summary>
        private List<string> GetDroppableTypes()
        {
            Dictionary<string, string> supportedTypes =
                new Dictionary<string, string>()
                ;
            supportedTypes[".pdf"] = "PDF Files";

            if (capabilities.WordtoPDF | capabilities.PowerPointtoPDF | capabilities.SolidPDFCreator)
            {
                supportedTypes = SolidFramework.SolidEnvironment.SupportedFileTypes;
            }
            List<string> extensions =
                new List<string>()
                ;
            foreach (string key in supportedTypes.Keys)
            {
                extensions.Add(key);
            }
            return extensions;
        }
        /// <summary>
        /// Blanks the Status cell of every file-list row; the Column enum gives the subitem index.
        /// </summary>
        private void ClearStatus()
        {
            foreach (System.Windows.Forms.ListViewItem item in pdfViewer1.FileList.Items)
            {
                item.SubItems[(int)Column.Status].Text = System.String.Empty;
            }
        }

        private void HideProgress()
        {
            // Tells the shared solidProcess object that the current work has finished.
            solidProcess.Finished();
        }
    }
}
