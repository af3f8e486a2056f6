/*
 * Maintains a most-recently-used path list that the caller owns. Paths compare case-insensitively,
 * the newest is at index 0, and the list is capped at 20 entries. Opened and Removed report
 * whether they changed the list. GetList picks paths of files that still exist, for display.
 */
using System;
using System.Collections.Generic;

namespace BelsaTra.App
{
    public class MRUManager
    {
        private const int MaxEntries = 20;

        public bool Opened(string path, List<string> list)
        {
            int index = list.FindIndex(p => string.Equals(p, path, StringComparison.OrdinalIgnoreCase));
            // The path is already first, so nothing changes; false tells the caller there is
            // nothing to save or redraw.
            if (index == 0)
            {
                return false;
            }
            if (index > 0)
            {
                list.RemoveAt(index);
            }
            list.Insert(0, path);
            if (list.Count > MaxEntries)
            {
                // Drops the oldest entries beyond 20, including any excess in a longer list passed
                // in.
                list.RemoveRange(MaxEntries, list.Count - MaxEntries);
            }
            return true;
        }

        public bool Removed(string path, List<string> list)
        {
            return list.RemoveAll(p => string.Equals(p, path, StringComparison.OrdinalIgnoreCase)) > 0;
        }

        public IList<string> GetList(int count, List<string> list, string exclude)
        {
            var result = new List<string>();
            foreach (string path in list)
            {
                if (result.Count == count)
                {
                    break;
                }
                // Paths whose files are gone are skipped here but stay in the list; a path equal
                // to exclude is also left out.
                if (!string.Equals(path, exclude, StringComparison.OrdinalIgnoreCase) && System.IO.File.Exists(path))
                {
                    result.Add(path);
                }
            }
            return result;
        }
    }
}
