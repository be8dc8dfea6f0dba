using Helpers.Logging;
using System;
using Microsoft.Win32;

namespace galraRix.ApiServices.Remoting
{
    class ApiRegistryEntry
    {
        public static void AddAllApiVersionsToRegistry()
        {
            AddApi("49BF02D1-93FE-4704-9CDF-EDCFB7AE6500", "GalraRixFactory");

            AddApi("49BF02D1-93FE-4704-9CDF-EDCFB7AE6501", "GalraRixFactoryV2");

            AddApi("49BF02D1-93FE-4704-9CDF-EDCFB7AE6502", "GalraRixFactoryV3");

            AddApi("5B7FAF73-651A-46B6-BF1E-101688F298AE", "GalraRixFactoryV4");
        }
        

        /// <summary>
        /// apiGuid is passed without braces; every path below wraps it in braces to form the CLSID
        /// key name.
        /// </summary>
        private static void AddApi(string apiGuid, string ibardFactoryName)
        {
            try
            {
                // if sub-key already exists - skip this api
                if (CheckIfSubKeyExistsInClassesRoot("Wow6432Node\\CLSID\\{" + apiGuid + "}"))
                    return;

                // CreateSubKey opens the key if it exists and creates it if not; it can return
                // null, which is why the result is null-checked.
                RegistryKey apiKey = Registry.ClassesRoot.CreateSubKey("Wow6432Node\\CLSID\\{" + apiGuid + "}\\");
                apiKey?.SetValue("", "galraRix.Api." + ibardFactoryName);
                // The category key is created with no values; having the key present is the whole
                // registration.
                Registry.ClassesRoot.CreateSubKey("Wow6432Node\\CLSID\\{" + apiGuid + "}\\Implemented Categories\\{62C8FE65-4EBB-45e7-B440-6E39B2CDBF29}");
                
                apiKey = Registry.ClassesRoot.CreateSubKey("Wow6432Node\\CLSID\\{" + apiGuid + "}\\InprocServer32");
                if (apiKey != null)
                {
                    apiKey.SetValue("", "mscoree.dll");
                    apiKey.SetValue("Assembly", "galraRix.Api, Version=1.0.0.0, Culture=neutral, PublicKeyToken=63b6960791111c89");
                    apiKey.SetValue("Class", "galraRix.Api." + ibardFactoryName);
                    // Codebase is copied from the non-Wow6432Node CLSID entry when one exists; if
                    // that key or value is missing, GetValue returns null and no Codebase is
                    // written.
                    string codeBase = Registry.GetValue("HKEY_CLASSES_ROOT\\CLSID\\{" + apiGuid + "}\\InprocServer32", "Codebase", null)?.ToString();
                    if (codeBase != null)
                        apiKey.SetValue("Codebase", codeBase);
                    apiKey.SetValue("RuntimeVersion", "v2.0.50727");
                    apiKey.SetValue("ThreadingModel", "Both");
                }

                // The version subkey repeats the assembly, class and runtime values but gets no
                // default value and no ThreadingModel.
                apiKey = Registry.ClassesRoot.CreateSubKey("Wow6432Node\\CLSID\\{" + apiGuid + "}\\InprocServer32\\1.0.0.0\\");
                if (apiKey != null)
                {
                    apiKey.SetValue("Assembly", "galraRix.Api, Version=1.0.0.0, Culture=neutral, PublicKeyToken=63b6960791111c89");
                    apiKey.SetValue("Class", "galraRix.Api." + ibardFactoryName);
                    string codeBase = Registry.GetValue("HKEY_CLASSES_ROOT\\CLSID\\{" + apiGuid + "}\\InprocServer32", "Codebase", null)?.ToString();
                    if (codeBase != null)
                        apiKey.SetValue("Codebase", codeBase);
                    apiKey.SetValue("RuntimeVersion", "v2.0.50727");
                }

                apiKey = Registry.ClassesRoot.CreateSubKey("Wow6432Node\\CLSID\\{" + apiGuid + "}\\ProgId");
                apiKey?.SetValue("", "galraRix.Api." + ibardFactoryName);
            }
            catch (Exception e)
            {
                // Catching here lets AddAllApiVersionsToRegistry go on to the remaining GUIDs.
                IbardLogManager.ApplicationWideLogger.Error("{message} {apiGuid} {ibardFactoryName}", e.Message, apiGuid, ibardFactoryName);
            }
        }

        private static bool CheckIfSubKeyExistsInClassesRoot(string key)
        {
            // On a 64-bit OS the 64-bit view is opened explicitly, so the Wow6432Node path
            // resolves the same way whatever the bitness of the process.
            RegistryKey classRoot = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey subKey = classRoot.OpenSubKey(key);
            if (subKey == null)
                return false;

            // Only existence matters, so the opened key is closed at once.
            subKey.Close();
            return true;
        }
    }
}
