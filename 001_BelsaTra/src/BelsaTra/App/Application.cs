/*
 * A single lazily created instance gives access to product facts and per-user locations: the
 * assembly's product name and version, the per-user data folder, the stored AppDataStorage, and a
 * licence check. UpdateLogging saves the app data and, when logging is on, writes a support report
 * to the log.
 */
using System;
using System.IO;
using System.Reflection;
using BelsaTra.App.Options;
using SolidFramework.Plumbing;

namespace BelsaTra.App
{
    public class Application
    {
        private static Application instance;
        private string userPath;

        public static Application Instance
        {
            // Created on first access and reused after that.
            get { return instance ?? (instance = new Application()); }
        }

        public string ProductName
        {
            get { return ((AssemblyProductAttribute)Attribute.GetCustomAttribute(typeof(Application).Assembly, typeof(AssemblyProductAttribute))).Product; }
        }

        public string CompleteVersion
        {
            get { return typeof(Application).Assembly.GetName().Version.ToString(); }
        }

        public string UserPath
        {
            get
            {
                if (userPath == null)
                {
                    // The path is worked out once: the roaming application-data folder plus a
                    // subfolder named after the product.
                    userPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ProductName);
                }
                // This runs on every read, not only the first, so a folder deleted while the
                // program runs is created again before anything is written into it.
                Directory.CreateDirectory(userPath);
                return userPath;
            }
        }

        public AppDataStorage AppData
        {
            get { return AppDataStorage.Current; }
        }

        public bool VerifyUser()
        {
            return SolidFramework.License.Allows(LicensePermissions.BasicEdition);
        }

        public void UpdateLogging()
        {
            AppData.Save();
            if (AppData.EnableLogging)
            {
                Application app = this;
                // Support takes its Application by ref, and `this` cannot be passed by ref in a
                // class, so a local copy of the reference is passed instead.
                Logging.Instance.WriteLine("Support Info:" + Environment.NewLine + new Support(ref app, false, null).SupportText);
            }
        }
    }
}
