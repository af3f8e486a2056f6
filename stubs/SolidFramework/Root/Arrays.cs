// Stand-in for the SolidFramework PDF SDK: the string list and selected page areas it passes around.
using System.Collections.Generic;
using System.Drawing;

namespace SolidFramework
{
    public class StringsArray : List<string>
    {
    }

    // An area of a page: one-based page number; location and size in PDF points, y measured from the top of the page.
    public class SelectedArea
    {
        public SelectedArea(int page, int x, int y, int width, int height)
        {
            Page = page;
            Location = new Point(x, y);
            Width = width;
            Height = height;
        }

        public int Page { get; set; }

        public Point Location { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }

    public class SelectedAreas : List<SelectedArea>
    {
    }
}
