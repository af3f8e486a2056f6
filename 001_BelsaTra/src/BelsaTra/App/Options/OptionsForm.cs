/*
 * Builds and runs the options dialog. Create chooses the panels, and the constructor makes one tab
 * per chosen panel and one editor per setting name. Each editor's initial state comes from the
 * OptionsStorage property of that name, found by reflection. The editors dictionary keeps them by
 * name. On OK, Store reads each editor back into the same property of OptionsStorage.Current and
 * marks the options modified. A setting listed under several panels gets one editor, on the first
 * tab built that lists it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SolidFramework;

namespace BelsaTra.App.Options
{
    // The options dialog: a tab per panel asked for, a named control per setting; OK stores the edits in OptionsStorage.Current.
    public class OptionsForm : Form
    {
        /// <summary>
        /// Maps each panel to the OptionsStorage properties it edits. Every name except
        /// OutputFolder must match a public property there, because CreateEditor and Store look
        /// them up by name. AutoDelimiters, DecimalSymbol, GroupingSymbol, PdfAAddSearchableLayer
        /// and CreateOverwrite each appear under two panels.
        /// </summary>
        private static readonly Dictionary<OptionPanels, string[]> PanelSettings = new Dictionary<OptionPanels, string[]>
        {
            { OptionPanels.OptionsPanelGeneral, new[] { "LanguageCode", "OutputFolder", "OverwriteFile", "LaunchAssociated", "PromptForOptions", "PromptForPageRange", "WarnNoTables", "WarnNoImages", "WarnNonStandardEncoding", "WarnCJKFonts" } },
            { OptionPanels.OptionsPanelGeneralExt, new[] { "OcrLanguageID", "TextRecovery", "TextRecoveryNSE", "AutoRotate", "KeepBackgroundColorText", "KeepInvisibleText", "VectorsAsImages" } },
            { OptionPanels.OptionsPanelPage, new[] { "HeaderAndFooterMode", "Annotations", "AverageCharacterSpacing" } },
            { OptionPanels.OptionsPanelReconstruction, new[] { "ReconstructionMode", "DetectTables", "DetectLists" } },
            { OptionPanels.OptionsPanelWord, new[] { "WordDocType" } },
            { OptionPanels.OptionsPanelScanner, new[] { "Optimize", "PdfAAddSearchableLayer" } },
            { OptionPanels.OptionsPanelSheet, new[] { "SingleSheet", "ConvertContent", "AutoDelimiters", "DecimalSymbol", "GroupingSymbol" } },
            { OptionPanels.OptionsPanelText, new[] { "TextLineLength", "TextTerminator" } },
            { OptionPanels.OptionsPanelHTML, new[] { "HtmlNavigation", "HtmlExactMode", "ImageExport", "ImageType", "SetWidthLimit", "ImageWidth" } },
            { OptionPanels.OptionsPanelImages, new[] { "ExtractImages", "ExtractFileFormatSelection", "ComboBoxImageDPIIndex", "ImageOverwriteFile" } },
            { OptionPanels.OptionsPanelExtractData, new[] { "DataFormat", "DataDelimeter", "DataTerminator", "AutoDelimiters", "DecimalSymbol", "GroupingSymbol" } },
            { OptionPanels.OptionsPanelPDFA, new[] { "PdfAValidationMode", "PdfACreateAlways", "PdfAAddSearchableLayer", "PdfTagged", "PdfACompression" } },
            { OptionPanels.OptionsCreatePDFUI, new[] { "CreateOverwrite", "CreatePromptforOptions" } },
            { OptionPanels.OptionsConvertPDFUI, new[] { "ViewMagnification", "ViewMagnificationPercent", "ViewPageLayout", "ViewNavigationTab", "ViewWindowShow", "ViewHideToolbars", "ViewHideMenubar", "ViewHideControls", "ViewWindowResize", "ViewWindowCenter", "ViewWindowFullScreen" } },
            { OptionPanels.OptionsPrintToPDFUI, new[] { "CreateOverwrite" } },
            { OptionPanels.OptionsPDFSECURITYUI, new[] { "SecurityEncryptionAlgorithm", "SecurityUsingDocumentPassword", "DocumentPassword", "SecurityUsingPermissionsPassword", "PermissionsPassword", "SecurityPrintingAllowed", "SecurityChangesAllowed", "SecurityEnableCopying", "SecurityEnableReader" } },
        };

        /// <summary>
        /// Interface language codes offered for LanguageCode; the stored code is added if it is not
        /// among them.
        /// </summary>
        private static readonly string[] InterfaceLanguages = { "en", "de", "fr", "es", "it", "nl", "pt", "ja" };

        private readonly TabControl tabs = new TabControl();
        /// <summary>
        /// Editors keyed by setting name. The constructor uses it to skip a setting already placed
        /// on an earlier tab, and Store walks it on OK.
        /// </summary>
        private readonly Dictionary<string, Control> editors = new Dictionary<string, Control>();
        /// <summary>
        /// OCR language codes given to Create. When this is null, CreateEditor falls back to a
        /// fixed two-entry list.
        /// </summary>
        private readonly StringsArray ocrLanguages;

        private OptionsForm(OptionPanels defaultPanel, OptionPanels visiblePanels, Image featureImage, StringsArray langs)
        {
            ocrLanguages = langs;
            Name = "OptionsForm";
            Text = "Options";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 420);

            var ok = new Button { Name = "OKButton", Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            var cancel = new Button { Name = "CancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            // The OK button closes the dialog through its DialogResult, and this handler stores
            // the edits first. Cancel only closes, so OptionsStorage stays untouched.
            ok.Click += (s, e) => Store();
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            // With right-to-left flow the first control added sits at the far right, so Cancel
            // ends up to the right of OK.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            tabs.Name = "OptionsTabs";
            tabs.Dock = DockStyle.Fill;
            TabPage selected = null;
            foreach (var panel in PanelSettings)
            {
                // A panel whose bit is not set in visiblePanels gets no tab.
                if ((visiblePanels & panel.Key) == 0)
                {
                    continue;
                }
                string name = panel.Key.ToString();
                // The title drops the OptionsPanel or Options prefix and spaces the rest.
                // OptionsPanelExtractData becomes "Extract Data" and OptionsCreatePDFUI becomes
                // "Create PDFUI". Tag keeps the panel flag.
                var page = new TabPage(Words(name.Replace("OptionsPanel", string.Empty).Replace("Options", string.Empty))) { Name = name, Tag = panel.Key, AutoScroll = true };
                // Two columns: a caption on the left and an editor on the right.
                var table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(6) };
                foreach (string setting in panel.Value)
                {
                    // A setting already placed on an earlier tab is not repeated. A control has
                    // one parent, and the dictionary holds one editor per name.
                    if (editors.ContainsKey(setting))
                    {
                        continue;
                    }
                    Control editor = CreateEditor(setting);
                    editors[setting] = editor;
                    // A check box carries its own caption, so it spans both columns instead of
                    // getting a label.
                    if (editor is CheckBox)
                    {
                        table.Controls.Add(editor);
                        table.SetColumnSpan(editor, 2);
                    }
                    else
                    {
                        // The caption is the setting name spaced by Words, so TextLineLength shows
                        // as "Text Line Length".
                        table.Controls.Add(new Label { Text = Words(setting), AutoSize = true, Anchor = AnchorStyles.Left });
                        table.Controls.Add(editor);
                    }
                }
                page.Controls.Add(table);
                tabs.TabPages.Add(page);
                // The first tab built whose flag is in defaultPanel becomes selected, and later
                // matches are ignored. If none match, the tab control keeps its first tab.
                if ((defaultPanel & panel.Key) != 0 && selected == null)
                {
                    selected = page;
                }
            }
            if (selected != null)
            {
                tabs.SelectedTab = selected;
            }
            // Docking handles later-added controls first. The buttons therefore take the bottom
            // and the picture the left, and the tabs fill what remains.
            Controls.Add(tabs);
            if (featureImage != null)
            {
                // The picture strip is 8 px wider than the image, with the image centred in it.
                Controls.Add(new PictureBox { Image = featureImage, Dock = DockStyle.Left, Width = featureImage.Width + 8, SizeMode = PictureBoxSizeMode.CenterImage });
            }
            Controls.Add(buttons);
        }

        /// <summary>
        /// Creates the dialog. An explicit visiblePanels is used exactly as given, even for
        /// features the capabilities lack.
        /// </summary>
        public static OptionsForm Create(Capabilities capabilities, OptionPanels defaultPanel, OptionPanels visiblePanels, Image featureImage, StringsArray langs)
        {
            if (visiblePanels == OptionPanels.None)
            {
                // When nothing is asked for, the four general panels always appear, and each other
                // panel is added only if its capability is reported.
                visiblePanels = OptionPanels.OptionsPanelGeneral | OptionPanels.OptionsPanelGeneralExt | OptionPanels.OptionsPanelPage | OptionPanels.OptionsPanelReconstruction;
                if (capabilities.PDFtoWord) visiblePanels |= OptionPanels.OptionsPanelWord;
                if (capabilities.ScantoWordAddin || capabilities.ScantoPDF) visiblePanels |= OptionPanels.OptionsPanelScanner;
                if (capabilities.PDFtoExcel) visiblePanels |= OptionPanels.OptionsPanelSheet;
                if (capabilities.PDFtoText) visiblePanels |= OptionPanels.OptionsPanelText;
                if (capabilities.PDFtoHTML) visiblePanels |= OptionPanels.OptionsPanelHTML;
                if (capabilities.ExtractImages) visiblePanels |= OptionPanels.OptionsPanelImages;
                if (capabilities.ExtractData) visiblePanels |= OptionPanels.OptionsPanelExtractData;
                if (capabilities.PDFtoPDFA || capabilities.ValidatePDFA) visiblePanels |= OptionPanels.OptionsPanelPDFA;
                // The PDF creator gets both the create panel and the security panel.
                // OptionsConvertPDFUI and OptionsPrintToPDFUI are not chosen here, so they appear
                // only when requested explicitly.
                if (capabilities.SolidPDFCreator) visiblePanels |= OptionPanels.OptionsCreatePDFUI | OptionPanels.OptionsPDFSECURITYUI;
            }
            return new OptionsForm(defaultPanel, visiblePanels, featureImage, langs);
        }

        /// <summary>
        /// Puts a space before each capital that follows a non-capital, so a run of capitals stays
        /// together. ViewHideMenubar gives "View Hide Menubar", and WarnCJKFonts gives "Warn
        /// CJKFonts".
        /// </summary>
        private static string Words(string name)
        {
            var text = new System.Text.StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i]) && !char.IsUpper(name[i - 1]))
                {
                    text.Append(' ');
                }
                text.Append(name[i]);
            }
            return text.ToString();
        }

        /// <summary>
        /// Finds the public OptionsStorage property with exactly the setting's name, or null when
        /// there is none.
        /// </summary>
        private static PropertyInfo Property(string setting)
        {
            return typeof(OptionsStorage).GetProperty(setting);
        }

        /// <summary>
        /// Picks an editor for the setting. OutputFolder, LanguageCode and OcrLanguageID are
        /// special cases. Otherwise the property type decides: bool gives a check box, an enum a
        /// drop-down of its values, anything else a text box. Each control's Name is the setting
        /// name.
        /// </summary>
        private Control CreateEditor(string setting)
        {
            OptionsStorage options = OptionsStorage.Current;
            if (setting == "OutputFolder")
            {
                // Shows the selected entry of TargetFolderList; an index outside the list, such as
                // -1, shows an empty box.
                int index = options.CurrentSelectedFolder;
                string folder = index >= 0 && index < options.TargetFolderList.Count ? options.TargetFolderList[index] : string.Empty;
                return new TextBox { Name = setting, Text = folder, Width = 300 };
            }
            if (setting == "LanguageCode" || setting == "OcrLanguageID")
            {
                var combo = new ComboBox { Name = setting, DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
                // The conditional picks the interface list for LanguageCode. For OcrLanguageID it
                // picks the langs given to Create, or the two fixed codes when langs is null.
                IEnumerable<string> codes = setting == "LanguageCode" ? InterfaceLanguages : (IEnumerable<string>)ocrLanguages ?? new[] { "au", "en" };
                string value = (string)Property(setting).GetValue(options, null);
                // The stored value is appended and duplicates removed, so it can always be
                // selected. A stored "ru" with the interface list gives nine items, ending with
                // "ru"; a stored "de" leaves eight.
                foreach (string code in codes.Concat(new[] { value }).Distinct())
                {
                    combo.Items.Add(code);
                }
                combo.SelectedItem = value;
                return combo;
            }
            PropertyInfo property = Property(setting);
            object current = property.GetValue(options, null);
            if (property.PropertyType == typeof(bool))
            {
                return new CheckBox { Name = setting, Text = Words(setting), Checked = (bool)current, AutoSize = true };
            }
            if (property.PropertyType.IsEnum)
            {
                var combo = new ComboBox { Name = setting, DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
                // Distinct compares the boxed values, so an enum value with two names is listed
                // once. The items are the enum values themselves, so Store can write SelectedItem
                // straight back.
                foreach (object value in Enum.GetValues(property.PropertyType).Cast<object>().Distinct())
                {
                    combo.Items.Add(value);
                }
                combo.SelectedItem = current;
                return combo;
            }
            // Numbers, chars, strings and other types are shown as invariant-culture text, and a
            // setting whose name ends in Password is masked.
            return new TextBox { Name = setting, Text = Convert.ToString(current, CultureInfo.InvariantCulture), Width = 200, UseSystemPasswordChar = setting.EndsWith("Password") };
        }

        /// <summary>
        /// Writes each editor back to OptionsStorage.Current by setting name. A value that cannot
        /// be read is skipped and keeps its stored value, so one bad entry does not block the rest.
        /// IsModified is set even when nothing changed.
        /// </summary>
        private void Store()
        {
            OptionsStorage options = OptionsStorage.Current;
            foreach (var editor in editors)
            {
                if (editor.Key == "OutputFolder")
                {
                    // The typed folder moves to the front of TargetFolderList and becomes the
                    // selection. Removing it first avoids a second copy, so with list A, B, typing
                    // B gives B, A and index 0. A blank entry inserts nothing and sets the
                    // selection to -1.
                    string folder = editor.Value.Text.Trim();
                    options.TargetFolderList.Remove(folder);
                    if (folder.Length > 0)
                    {
                        options.TargetFolderList.Insert(0, folder);
                    }
                    options.CurrentSelectedFolder = folder.Length > 0 ? 0 : -1;
                    continue;
                }
                PropertyInfo property = Property(editor.Key);
                object value;
                if (editor.Value is CheckBox)
                {
                    value = ((CheckBox)editor.Value).Checked;
                }
                else if (editor.Value is ComboBox)
                {
                    value = ((ComboBox)editor.Value).SelectedItem;
                    // A drop-down with nothing selected leaves the stored value as it was.
                    if (value == null)
                    {
                        continue;
                    }
                }
                else
                {
                    try
                    {
                        // A char setting takes the first character typed, and the added space
                        // makes an empty box store a space instead of failing. Other types are
                        // parsed in the invariant culture, so a decimal needs a dot whatever the
                        // user's locale.
                        value = property.PropertyType == typeof(char) ? (editor.Value.Text + " ")[0]
                            : Convert.ChangeType(editor.Value.Text, property.PropertyType, CultureInfo.InvariantCulture);
                    }
                    catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                    {
                        // Text that does not parse, such as "abc" for an int or "300" for a byte,
                        // is skipped and the stored value is kept.
                        continue;
                    }
                }
                property.SetValue(options, value, null);
            }
            // Set unconditionally, even if no value was written.
            options.IsModified = true;
        }
    }
}
