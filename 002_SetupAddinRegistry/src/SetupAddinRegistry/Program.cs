using System;
using Microsoft.Win32;

namespace SetupAddinRegistry
{
    /// <summary>
    /// Registers or removes the Solid Word AddIn in HKLM. It is run with /I or /INSTALL plus the
    /// add-in folder, or with /U or /UNINSTALL.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            bool is64BitSystem = false;
            // Stays true when Word.Application\CurVer is missing or empty, so such machines take
            // the 12.0 User Settings path.
            bool isWord2007OrOlder = true;
            
            // This is the pointer size of the running process, so it is 8 only when this program
            // itself runs as 64-bit.
            if (IntPtr.Size == 8)
            {
                //64-bit system
                is64BitSystem = true;
            }

            //Check to see if VSTO 2005 SE is installed
            RegistryKey currVersionKey = Registry.ClassesRoot.OpenSubKey(@"Word.Application\CurVer");
            if (currVersionKey != null)
            {
                string currVersionValue = (string)currVersionKey.GetValue("");
                if (!string.IsNullOrEmpty(currVersionValue))
                {
                    // CurVer holds a name such as "Word.Application.12". Only a number above 12
                    // after the prefix selects the Addins keys. A suffix that is not a number
                    // makes Convert.ToInt16 throw before any key is written.
                    if (Convert.ToInt16(currVersionValue.Replace("Word.Application.", string.Empty)) > 12)
                    {
                        isWord2007OrOlder = false;
                    }                    
                }
                currVersionKey.Close();
            }

            // args[0] must exist and is matched case-insensitively. Any other switch ends the
            // program without touching the registry.
            if (args[0].ToUpperInvariant().CompareTo("/I") == 0 ||
                args[0].ToUpperInvariant().CompareTo("/INSTALL") == 0)
            {
                //Installing the Add-in
                if (!isWord2007OrOlder)
                {
                    // This runs first so that an existing 12.0 User Settings registration becomes
                    // a pending Delete before the Addins keys are written. It does nothing when
                    // that key is absent.
                    Remove2007Addin();

                    RegistryKey addInDescriptionKey = null;
                    //Create 2007 Uninstallation keys
                    if (!is64BitSystem)
                    {
                        //Word Setup
                        addInDescriptionKey = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Office\Word\Addins\SolidWordAddIn");
                        addInDescriptionKey.SetValue("Description", "Solid Word AddIn");
                        addInDescriptionKey.SetValue("FriendlyName", "Solid Word AddIn");
                        // The Addins keys get LoadBehavior 16, while the 12.0 Create entry gets 3.
                        // Keep each value with its branch.
                        addInDescriptionKey.SetValue("LoadBehavior", 16);
                        addInDescriptionKey.SetValue("Manifest", "file:///" + args[1] + @"\SolidWordAddIn.vsto|vstolocal", RegistryValueKind.String);
                        addInDescriptionKey.Close();
                        
                    }
                    else
                    {
                        //64-bit system
                        //For Office 64-bit, Executable files, except drivers and VxDs, will run under Windows on Win64 as 32-bit Windows applications. 
                        //This means that all of the Office applications - Outlook, Excel, Access, Word, Publisher, PowerPoint - will need to use a 32-bit Add-ins key, just as they do on 32-bit Windows. 
                        //The self-registration information for COM servers (data stored in the HKEY_LOCAL_MACHINE\Software\Classes) will be redirected to a new 32-bit only HKEY_LOCAL_MACHINE\Software\Classes\Wow6432Node key.

                        //Create key only if office keys exists                        
                        addInDescriptionKey = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\Office");
                        // A 64-bit process writes both the Wow6432Node tree and the plain Office
                        // tree, each only when its Office key already exists. The 32-bit branch
                        // creates its key without that check.
                        if (addInDescriptionKey != null)
                        {
                            // This key was opened only to test that it exists. The variable is
                            // then reused for the created key.
                            addInDescriptionKey.Close();
                            //Word Setup
                            addInDescriptionKey = Registry.LocalMachine.CreateSubKey(@"Software\Wow6432Node\Microsoft\Office\Word\Addins\SolidWordAddIn");
                            addInDescriptionKey.SetValue("Description", "Solid Word AddIn");
                            addInDescriptionKey.SetValue("FriendlyName", "Solid Word AddIn");
                            addInDescriptionKey.SetValue("LoadBehavior", 16);
                            addInDescriptionKey.SetValue("Manifest", "file:///" + args[1] + @"\SolidWordAddIn.vsto|vstolocal", RegistryValueKind.String);
                            addInDescriptionKey.Close();
                        }

                        //For registry keys that do not use the Software\Wow6432Node subkey:
                        //- 32-bit components will not find these keys, and will not redirect on 64-bit Windows. 
                        //- 64-bit components will find these keys (since 64-bit components are not redirected). 

                        //If a 64-bit component needs to communicate with 32-bit components on all 32-bit and 64-bit Windows operating systems,
                        //it must use a manual detection process to locate the 32-bit keys. Most setup programs do this by using an INI file
                        //and have that file compiled into the 32-bit APIs, but since 64-bit Windows doesn't redirect the initialization files 
                        //stored in the Windows system directory, the results will be the same (manual split detection.)                        
                        

                        //Non redirected registry key is just the same registry key without Wow6432Node
                        addInDescriptionKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office");
                        if (addInDescriptionKey != null)
                        {
                            addInDescriptionKey.Close();
                            //Word Setup
                            addInDescriptionKey = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Office\Word\Addins\SolidWordAddIn");
                            addInDescriptionKey.SetValue("Description", "Solid Word AddIn");
                            addInDescriptionKey.SetValue("FriendlyName", "Solid Word AddIn");
                            addInDescriptionKey.SetValue("LoadBehavior", 16);
                            addInDescriptionKey.SetValue("Manifest", "file:///" + args[1] + @"\SolidWordAddIn.vsto|vstolocal", RegistryValueKind.String);
                            addInDescriptionKey.Close();
                        }
                    }
                }
                else
                {
                    //Create 2007 Uninstallation keys
                    RegistryKey addInSettingsKey = null;
                    // For Word 2007 or older, the add-in is recorded as Create and Delete entries
                    // under User Settings, not as the Addins key itself.
                    if (is64BitSystem)
                    {
                        addInSettingsKey = Registry.LocalMachine.CreateSubKey(@"Software\Wow6432Node\Microsoft\Office\12.0\User Settings\SolidWordAddIn");
                    }
                    else
                    {
                        addInSettingsKey = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Office\12.0\User Settings\SolidWordAddIn");
                    }
                    

                    //just increment the counter value by 1
                    int noOfAddins = Convert.ToInt32(addInSettingsKey.GetValue("Count", 0));
                    // A missing Count reads as 0, so the first install writes 1. Installs and
                    // removals only ever raise it.
                    noOfAddins++;
                    addInSettingsKey.SetValue("Count", noOfAddins);
                    
                    //Word Install                 
                    RegistryKey createSubKey1 = addInSettingsKey.CreateSubKey(@"Create\Software\Microsoft\Office\Word\Addins\SolidWordAddIn");
                    createSubKey1.SetValue("Description", "Solid Word AddIn");
                    createSubKey1.SetValue("FriendlyName", "Solid Word AddIn");
                    createSubKey1.SetValue("LoadBehavior", 3);
                    createSubKey1.SetValue("Manifest", @"file:///" + args[1] +@"\SolidWordAddIn.vsto|vstolocal");
                    createSubKey1.Close();
                                     

                    //If this subkey is not "Deleted" 
                    //then the addin will be added only first time 
                    //and the subsequent installs it will not be added.
                    RegistryKey deleteKey = addInSettingsKey.OpenSubKey("Delete", false);
                    // The Delete tree comes from Remove2007Addin. Clearing it here leaves only the
                    // new Create entry.
                    if (deleteKey != null)
                    {                       
                        deleteKey.Close();
                        addInSettingsKey.DeleteSubKeyTree("Delete", false);
                    }

                    addInSettingsKey.Close();
                }
                
            }
            else if (args[0].ToUpperInvariant().CompareTo("/U") == 0 ||
                     args[0].ToUpperInvariant().CompareTo("/UNINSTALL") == 0)
            {
                //Uninstalling the Add-in
                if (!isWord2007OrOlder)
                {
                    RegistryKey uninstallKey = null;
                    //Create 2007 Uninstallation keys
                    if (!is64BitSystem)
                    {
                        //Word Setup
                        uninstallKey = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Office\Word\Addins");
                        // CreateSubKey opens the Addins key or makes it, and DeleteSubKey with
                        // false does not throw when SolidWordAddIn is missing. A second uninstall
                        // therefore completes without error.
                        if (uninstallKey != null)
                        {
                            //Note:: just delete the SolidAddIn subkey as there may be many other addins installed
                            uninstallKey.DeleteSubKey("SolidWordAddIn", false);
                            uninstallKey.Close();                            
                        }
                    }
                    else
                    {
                        //64-bit system
                        //For Office 64-bit, Executable files, except drivers and VxDs, will run under Windows on Win64 as 32-bit Windows applications. 
                        //This means that all of the Office applications - Outlook, Excel, Access, Word, Publisher, PowerPoint - will need to use a 32-bit Add-ins key, just as they do on 32-bit Windows. 
                        //The self-registration information for COM servers (data stored in the HKEY_LOCAL_MACHINE\Software\Classes) will be redirected to a new 32-bit only HKEY_LOCAL_MACHINE\Software\Classes\Wow6432Node key.
                        //So we need to delete both these sub keys if they exist.

                        //delete key only if office keys exists                        
                        uninstallKey = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\Office");
                        // Same existence test as on install: a tree without an Office key is left
                        // as it is.
                        if (uninstallKey != null)
                        {
                            uninstallKey.Close();
                            //Word Setup
                            uninstallKey = Registry.LocalMachine.CreateSubKey(@"Software\Wow6432Node\Microsoft\Office\Word\Addins");
                            if (uninstallKey != null)
                            {
                                //Note:: just delete the SolidAddIn subkey as there may be many other addins installed
                                uninstallKey.DeleteSubKey("SolidWordAddIn", false);
                                uninstallKey.Close();
                            }
                        }

                        //For registry keys that do not use the Software\Wow6432Node subkey:
                        //- 32-bit components will not find these keys, and will not redirect on 64-bit Windows. 
                        //- 64-bit components will find these keys (since 64-bit components are not redirected). 

                        //If a 64-bit component needs to communicate with 32-bit components on all 32-bit and 64-bit Windows operating systems,
                        //it must use a manual detection process to locate the 32-bit keys. Most setup programs do this by using an INI file
                        //and have that file compiled into the 32-bit APIs, but since 64-bit Windows doesn't redirect the initialization files 
                        //stored in the Windows system directory, the results will be the same (manual split detection.)                        
                        
                        //delete key only if office keys exists                                                                              
                        //Non redirected registry key is just the office key without Wow6432Node
                        uninstallKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office");
                        if (uninstallKey != null)
                        {
                            uninstallKey.Close();
                            //Word Setup
                            uninstallKey = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Office\Word\Addins");
                            if (uninstallKey != null)
                            {
                                //Note:: just delete the SolidAddIn subkey as there may be many other addins installed
                                uninstallKey.DeleteSubKey("SolidWordAddIn", false);
                                uninstallKey.Close();
                            }
                        }
                    }
                }
                else
                {
                    // For Word 2007 or older, uninstall only records a pending Delete under User
                    // Settings. No Addins key is touched.
                    Remove2007Addin();
                }

            }

        }

        /// <summary>
        /// Turns a 12.0 User Settings registration into a pending removal: it raises Count, drops
        /// the Create tree and writes a Delete entry. Nothing happens when the SolidWordAddin key
        /// is absent, and the key is opened writable.
        /// </summary>
        private static void Remove2007Addin()
        {
            bool is64BitSystem = false;

            if (IntPtr.Size == 8)
            {
                //64-bit system
                is64BitSystem = true;
            }

            RegistryKey removeAddInKey = null;
            if (is64BitSystem)
            {
                removeAddInKey = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\Office\12.0\User Settings\SolidWordAddin", true);
            }
            else
            {
                removeAddInKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\12.0\User Settings\SolidWordAddin", true);
            }
           

            if (removeAddInKey != null)
            {
                //just increment the counter value by 1
                int noOfAddins = Convert.ToInt32(removeAddInKey.GetValue("Count", 0));
                noOfAddins++;
                removeAddInKey.SetValue("Count", noOfAddins);                                

                // Opened read-only just to probe for Create. The delete goes through the writable
                // parent.
                RegistryKey createKey = removeAddInKey.OpenSubKey("Create");
                if (createKey != null)
                {                                       
                    createKey.Close();
                    removeAddInKey.DeleteSubKeyTree("Create", false);
                }
                            

                //Word 
                RegistryKey deleteKey = removeAddInKey.CreateSubKey(@"Delete\Software\Microsoft\Office\Word\Addins\SolidWordAddIn");
                // The Delete entry names the same Addins path as Create, with empty strings and
                // LoadBehavior 0.
                deleteKey.SetValue("Description", String.Empty);
                deleteKey.SetValue("FriendlyName", String.Empty);
                deleteKey.SetValue("LoadBehavior", 0);
                deleteKey.SetValue("Manifest", String.Empty);
                deleteKey.Close();
                removeAddInKey.Close();
            }
        }
    }
}
