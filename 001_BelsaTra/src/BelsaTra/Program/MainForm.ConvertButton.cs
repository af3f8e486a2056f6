/*
 * Picks the ribbon convert button whose image, text and tooltip the context menus reuse. When the
 * running application is one of the two single-format variants, the convert-only button is read;
 * in every other case the drop-down convert button is read.
 */
using System.Drawing;
using BelsaTra.App;
using SolidFramework;

namespace BelsaTra.Program
{
    partial class MainForm
    {
        /// <summary>
        /// True only for Word2PDF and WordExcel2PDFA, the same two values for which SetConverter
        /// shows the convert-only button, so the getters below read whichever button is visible.
        /// </summary>
        private bool IsSingleFormatConverter
        {
            get
            {
                return
                    capabilities.SolidApplication == SolidApplication.Word2PDF ||
                    capabilities.SolidApplication == SolidApplication.WordExcel2PDFA;
            }
        }

        private Image GetConvertButtonImage()
        {
            if (IsSingleFormatConverter)
            {
                return ToolStripConvertOnlyButton.Image;
            }

            return ToolStripConvertButton.Image;
        }

        private string GetConvertButtonText()
        {
            if (IsSingleFormatConverter)
            {
                return ToolStripConvertOnlyButton.Text;
            }

            return ToolStripConvertButton.Text;
        }

        private string GetConvertButtonToolTipText()
        {
            if (IsSingleFormatConverter)
            {
                return ToolStripConvertOnlyButton.ToolTipText;
            }

            return ToolStripConvertButton.ToolTipText;
        }
    }
}
