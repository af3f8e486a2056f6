/*
 * Runs the installer's registry program in this process through its entry point, with install and
 * uninstall switches, and checks the keys it writes into the registry. The first test checks the
 * Create and Delete keys under Office's User Settings. The second, with CurVer set, checks an
 * Addins key under both Office roots. The constructor and Dispose delete the same key trees, so
 * each test starts and ends with no Office keys; DeleteSubKeyTree with false does not throw when a
 * tree is absent. The two tests spell the switches differently: /I and /install, /UNINSTALL and
 * /U.
 */
using System;
using Microsoft.Win32;
using Xunit;

namespace BelsaTra.Tests
{
    // Jobs 18 and 19: program 002 run as the installer runs it, against Mono's registry.
    public class SetupAddinRegistryTests : IDisposable
    {
        /// <summary>
        /// In a 64-bit process the expected root is the Wow6432Node branch, otherwise the plain
        /// Office key.
        /// </summary>
        static readonly string Office = IntPtr.Size == 8 ? @"Software\Wow6432Node\Microsoft\Office" : @"Software\Microsoft\Office";
        const string Folder = @"C:\Program Files\Solid";
        const string Manifest = "file:///" + Folder + @"\SolidWordAddIn.vsto|vstolocal";

        /// <summary>
        /// Calls Dispose first, so keys left over from an earlier run cannot change what a test
        /// sees.
        /// </summary>
        public SetupAddinRegistryTests() { Dispose(); }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Microsoft\Office", false);
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Wow6432Node", false);
            Registry.ClassesRoot.DeleteSubKeyTree("Word.Application", false);
        }

        static void Run(params string[] args)
        {
            // Main takes a string[], so the array is wrapped as the one argument; the program runs
            // to its end on the test's thread.
            System.Reflection.Assembly.Load("SetupAddinRegistry").EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void Word2007OrNoneWritesUserSettingsCreateThenDeleteKeys()
        {
            string settingsPath = Office + @"\12.0\User Settings\SolidWordAddIn";
            // A Delete key left in place beforehand; install must remove it, as the check below
            // shows.
            Registry.LocalMachine.CreateSubKey(settingsPath + @"\Delete\Software\Microsoft\Office\Word\Addins\SolidWordAddIn").Close();

            Run("/I", Folder);
            RegistryKey settings = Registry.LocalMachine.OpenSubKey(settingsPath);
            Assert.Equal(1, settings.GetValue("Count"));
            Assert.Null(settings.OpenSubKey("Delete"));
            RegistryKey create = settings.OpenSubKey(@"Create\Software\Microsoft\Office\Word\Addins\SolidWordAddIn");
            Assert.Equal(Manifest, create.GetValue("Manifest"));
            Assert.Equal("Solid Word AddIn", create.GetValue("FriendlyName"));

            // Uninstall swaps Create for Delete and raises Count from 1 to 2.
            Run("/UNINSTALL");
            settings = Registry.LocalMachine.OpenSubKey(settingsPath);
            Assert.Equal(2, settings.GetValue("Count"));
            Assert.Null(settings.OpenSubKey("Create"));
            RegistryKey delete = settings.OpenSubKey(@"Delete\Software\Microsoft\Office\Word\Addins\SolidWordAddIn");
            Assert.Equal(0, delete.GetValue("LoadBehavior"));
            Assert.Equal(string.Empty, delete.GetValue("Manifest"));
        }

        [Fact]
        public void Word2010OrLaterWritesAddinKeyThenRemovesIt()
        {
            // CurVer is the value this test adds to the registry before running, in addition to
            // the two Office roots.
            Registry.ClassesRoot.CreateSubKey(@"Word.Application\CurVer").SetValue("", "Word.Application.14");
            Registry.LocalMachine.CreateSubKey(Office).Close();
            Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Office").Close();

            Run("/install", Folder);
            RegistryKey addin = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\Word\Addins\SolidWordAddIn");
            Assert.Equal(16, addin.GetValue("LoadBehavior"));
            Assert.Equal(Manifest, addin.GetValue("Manifest"));
            Assert.Equal("Solid Word AddIn", addin.GetValue("Description"));
            Assert.NotNull(Registry.LocalMachine.OpenSubKey(Office + @"\Word\Addins\SolidWordAddIn"));

            Run("/U");
            Assert.Null(Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\Word\Addins\SolidWordAddIn"));
            Assert.Null(Registry.LocalMachine.OpenSubKey(Office + @"\Word\Addins\SolidWordAddIn"));
            // Uninstall removes only the SolidWordAddIn key and leaves its Addins parent.
            Assert.NotNull(Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\Word\Addins"));
        }
    }
}
