// Stand-in for Syncfusion's Windows Forms tools: the plain button, the localization hook, the super tooltip and the ribbon form.
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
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

        // The title bar's help button lives at the right end of the ribbon's header; the ribbon is part of the frame,
        // so it docks before the controls that fill the rest of the window.
        protected override void OnLoad(System.EventArgs e)
        {
            foreach (Control control in Controls)
            {
                (control as RibbonControlAdv)?.ShowHelpButton(HelpButton, HelpButtonImage, () => OnHelpButtonClicked(new CancelEventArgs()));
            }
            Controls.OfType<RibbonControlAdv>().FirstOrDefault()?.SendToBack();
            base.OnLoad(e);
        }
    }
}
