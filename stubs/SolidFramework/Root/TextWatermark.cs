// Stand-in for the SolidFramework PDF SDK: the description of a text watermark stamped on converted output.
using System.Drawing;

namespace SolidFramework
{
    public class TextWatermark
    {
        public string Text { get; set; }

        public string Url { get; set; }

        public int Angle { get; set; }

        public Color Color { get; set; }

        public bool Stroke { get; set; }

        public int LineWeight { get; set; }

        public bool SerifFont { get; set; }

        public bool Background { get; set; }
    }
}
