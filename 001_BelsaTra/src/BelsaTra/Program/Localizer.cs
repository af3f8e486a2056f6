/*
 * Supplies replacement text for the Syncfusion ribbon's quick-access toolbar, its menu and its
 * customize dialog by implementing Syncfusion's ILocalizationProvider. Each requested name is
 * matched in a switch and mapped to a property on the global class. Two customization labels get a
 * blank space instead, and any other name gets an empty string.
 */
using Syncfusion.Windows.Forms;
using BelsaTra.Program;


namespace BelsaTra.Program
{
    class Localizer : ILocalizationProvider
    {
        /// <summary>
        /// The culture and the extra object argument are ignored, so the result depends only on
        /// name and on whatever the global properties return.
        /// </summary>
        public string GetLocalizedString(System.Globalization.CultureInfo culture, string name, object o)
        {
            switch (name)
            {
                // These two return a single space rather than an empty string, so they come back
                // as non-empty blank text, unlike the empty fallback used for unknown names.
                case "CustomizationLabel":
                case "CustomizeQuickAccessLabel":
                    return " ";
                // The customize caption and the toolbar label share one text.
                case "QuickAccessCustomizeCaption":
                case "QuickAccessToolBarLabel":
                    return global.QuickAccessCustomizeCaption;
                case "QuickAccessCustomizeMenu":
                    return global.QuickAccessCustomizeMenu;
                case "QuickAccessPlaceAboveRibbon":
                    return global.QuickAccessPlaceAboveRibbon;
                case "QuickAccessPlaceBelowRibbon":
                    return global.QuickAccessPlaceBelowRibbon;

                #region QuickAccess Dialog localization
                case "QuickAccessAddItem":
                    return global.QuickAccessAddItem;
                case "QuickAccessRemoveItem":
                    return global.QuickAccessRemoveItem;
                case "QuickAccessDialogButtonAdd":
                    return global.QuickAccessDialogButtonAdd;
                case "QuickAccessDialogButtonRemove":
                    return global.QuickAccessDialogButtonRemove;
                case "QuickAccessDialogButtonOk":
                    return global.QuickAccessDialogButtonOk;
                case "QuickAccessDialogButtonCancel":
                    return global.QuickAccessDialogButtonCancel;
                case "QuickAccessDialogButtonReset":
                    return global.QuickAccessDialogButtonReset;
                case "QuickAccessDialogCommands":
                    return global.QuickAccessDialogCommands;
                    #endregion
            }
            // Any name with no case lands here with an empty string, and so does a null name,
            // since a null string matches no case.
            return string.Empty;
        }
    }

}
