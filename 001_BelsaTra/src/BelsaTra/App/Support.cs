/*
 * Builds a plain-text support report in the constructor, one "Label: value" line each for the
 * product, the version, the registration state, the user folder, and the operating system and
 * runtime in use.
 */
using System;
using System.Text;

namespace BelsaTra.App
{
    // The support information: what the program is, where it keeps its files and what it runs on.
    public class Support
    {
        public Support(ref Application app, bool online, Capabilities capabilities)
        {
            SupportText = new StringBuilder();
            SupportText.AppendLine("Product: " + app.ProductName);
            SupportText.AppendLine("Version: " + app.CompleteVersion);
            // With no capabilities the Application line is left out; every other line is always
            // written.
            if (capabilities != null)
            {
                SupportText.AppendLine("Application: " + capabilities.SolidApplication);
            }
            SupportText.AppendLine("Registered: " + (app.VerifyUser() ? "Yes" : "No (trial)"));
            SupportText.AppendLine("User folder: " + app.UserPath);
            SupportText.AppendLine("Operating system: " + Environment.OSVersion);
            // Mono is told apart from .NET by whether the type Mono.Runtime can be loaded.
            SupportText.AppendLine("Runtime: " + (Type.GetType("Mono.Runtime") != null ? "Mono " : ".NET ") + Environment.Version);
            SupportText.AppendLine("64-bit process: " + Environment.Is64BitProcess);
            SupportText.AppendLine("Culture: " + System.Globalization.CultureInfo.CurrentUICulture.Name);
            SupportLoaded = true;
        }

        public StringBuilder SupportText { get; private set; }

        public bool SupportLoaded { get; private set; }
    }
}
