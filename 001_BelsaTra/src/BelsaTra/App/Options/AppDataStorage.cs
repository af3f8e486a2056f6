/*
 * Loaded once, from appdata.xml in the user folder, on the first access to Current. It is written
 * back by Save, or at process exit if IsModified is set. Code that changes a property without
 * setting IsModified must call Save itself, as Application.UpdateLogging does.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace BelsaTra.App.Options
{
    // Per-user program state that is not an option: thumbnail size, logging switch.
    public class AppDataStorage
    {
        public enum Iconsize
        {
            Small,
            Medium,
            Large,
            /// <summary>
            /// Text has the same value as Large, so once set the two cannot be told apart.
            /// </summary>
            Text = Large,
        }

        private static AppDataStorage current;

        public static AppDataStorage Current
        {
            get
            {
                if (current == null)
                {
                    current = Storage.Load<AppDataStorage>(FilePath);
                    // The exit hook is added only once, on the first load, and saves only if
                    // IsModified was set.
                    AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (current.IsModified) current.Save(); };
                }
                return current;
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.Instance.UserPath, "appdata.xml"); }
        }

        public void Save()
        {
            Storage.Save(this, FilePath);
            IsModified = false;
        }

        /// <summary>
        /// Not stored in the file, so a freshly loaded object starts unmodified.
        /// </summary>
        [XmlIgnore]
        public bool IsModified { get; set; }

        public Iconsize IconSize { get; set; } = Iconsize.Medium;

        public bool EnableLogging { get; set; }
    }
}
