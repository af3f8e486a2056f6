// Stand-in for Syncfusion's Windows Forms tools: the plain button, the localization hook and the super tooltip.
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
    public class ButtonAdv : Button
    {
        public Size BeforeTouchSize { get; set; }
        public bool IsBackStageButton { get; set; }
    }

    public interface ILocalizationProvider
    {
        string GetLocalizedString(CultureInfo culture, string name, object obj);
    }

    // The ribbon asks the registered provider for its own texts.
    public static class LocalizationProvider
    {
        public static ILocalizationProvider Provider { get; set; }

        internal static string Say(string name, string fallback, object obj = null)
        {
            string text = Provider?.GetLocalizedString(CultureInfo.CurrentUICulture, name, obj);
            return string.IsNullOrEmpty(text) ? fallback : text;
        }
    }
}

namespace Syncfusion.Windows.Forms.Tools
{
    public class SuperToolTip : Component
    {
        public SuperToolTip(Control owner)
        {
        }

        public Color MetroColor { get; set; }
    }

    public enum RibbonHeaderImage
    {
        None
    }

    public class RibbonForm : Form
    {
        public Image HelpButtonImage { get; set; }

        // The title bar's help button lives at the right end of the ribbon's header.
        protected override void OnLoad(System.EventArgs e)
        {
            foreach (Control control in Controls)
            {
                (control as RibbonControlAdv)?.ShowHelpButton(HelpButton, HelpButtonImage, () => OnHelpButtonClicked(new CancelEventArgs()));
            }
            base.OnLoad(e);
        }
    }
}
