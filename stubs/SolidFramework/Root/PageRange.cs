// Stand-in for the SolidFramework PDF SDK: a page range such as "1-3,5" (one-based page numbers).
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolidFramework
{
    public class PageRange
    {
        private readonly List<Tuple<int, int>> parts = new List<Tuple<int, int>>();

        public static PageRange Parse(string text)
        {
            var range = new PageRange();
            foreach (string part in text.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] ends = part.Split('-');
                int first = ends[0].Trim().Length == 0 ? 1 : int.Parse(ends[0].Trim());
                int last = ends.Length == 1 ? first : (ends[1].Trim().Length == 0 ? int.MaxValue : int.Parse(ends[1].Trim()));
                if (first < 1 || last < first)
                    throw new FormatException("Invalid page range: " + text);
                range.parts.Add(Tuple.Create(first, last));
            }
            if (range.parts.Count == 0)
                throw new FormatException("Invalid page range: " + text);
            return range;
        }

        // The one-based page numbers of the range that exist in a document of pageCount pages, in range order.
        public int[] ToArray(int pageCount)
        {
            var pages = new List<int>();
            foreach (var part in parts)
                for (int p = part.Item1; p <= Math.Min(part.Item2, pageCount); p++)
                    if (!pages.Contains(p))
                        pages.Add(p);
            return pages.ToArray();
        }

        public override string ToString()
        {
            return string.Join(",", parts.Select(p => p.Item1 == p.Item2 ? p.Item1.ToString() : p.Item1 + "-" + (p.Item2 == int.MaxValue ? "" : p.Item2.ToString())));
        }
    }
}
