/*
 * Shows read-only facts about one PDF page in a dialog with only an OK button. Sizes come from the
 * page's width and height in points, converted at 72 points per inch and 25.4 mm per inch.
 */
using System.Globalization;
using System.Windows.Forms;
using SolidFramework.Pdf.Plumbing;

namespace BelsaTra.App
{
    // Page information: number, size in points, inches and millimetres, orientation and rotation.
    public class PageAnalysis : DialogForm
    {
        public PageAnalysis(PdfPage page)
            : base("PageAnalysis", "Page Analysis")
        {
            CancelDialogButton.Visible = false;
            CancelButton = OkButton;
            // The page index is zero-based and is shown one-based.
            AddRow("Page:", Value("PageLabel", (page.Index + 1).ToString(CultureInfo.CurrentCulture)));
            AddRow("Size (points):", Value("PointsLabel", string.Format(CultureInfo.CurrentCulture, "{0:0.##} x {1:0.##}", page.Width, page.Height)));
            AddRow("Size (inches):", Value("InchesLabel", string.Format(CultureInfo.CurrentCulture, "{0:0.##} x {1:0.##}", page.Width / 72, page.Height / 72)));
            AddRow("Size (mm):", Value("MillimetresLabel", string.Format(CultureInfo.CurrentCulture, "{0:0.#} x {1:0.#}", page.Width / 72 * 25.4, page.Height / 72 * 25.4)));
            // A 90 or 270 degree rotation swaps the apparent orientation, so a 612 x 792 page
            // rotated by 90 shows as Landscape.
            bool landscape = (page.Width > page.Height) != (page.Rotation % 180 != 0);
            AddRow("Orientation:", Value("OrientationLabel", landscape ? "Landscape" : "Portrait"));
            AddRow("Rotation:", Value("RotationLabel", page.Rotation + "°"));
        }

        private static Label Value(string name, string text)
        {
            return new Label { Name = name, Text = text, AutoSize = true };
        }
    }
}
