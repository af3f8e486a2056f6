/*
 * Names the tabs of the options dialog as bit flags, so one value can hold several panels.
 * OptionsForm uses this both for the set of visible panels and for the tab to select.
 */
using System;

namespace BelsaTra.App.Options
{
    [Flags]
    public enum OptionPanels
    {
        /// <summary>
        /// Passing None as the visible panels makes OptionsForm.Create derive them from the
        /// capabilities.
        /// </summary>
        None = 0,
        OptionsPanelGeneral = 1 << 0,
        OptionsPanelGeneralExt = 1 << 1,
        OptionsPanelPage = 1 << 2,
        OptionsPanelReconstruction = 1 << 3,
        OptionsPanelWord = 1 << 4,
        OptionsPanelScanner = 1 << 5,
        OptionsPanelSheet = 1 << 6,
        OptionsPanelText = 1 << 7,
        OptionsPanelHTML = 1 << 8,
        OptionsPanelImages = 1 << 9,
        OptionsPanelExtractData = 1 << 10,
        OptionsPanelPDFA = 1 << 11,
        OptionsCreatePDFUI = 1 << 12,
        OptionsConvertPDFUI = 1 << 13,
        OptionsPrintToPDFUI = 1 << 14,
        OptionsPDFSECURITYUI = 1 << 15,
    }
}
