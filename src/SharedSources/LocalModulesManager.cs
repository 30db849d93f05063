/*
 * Builds the list of installed modules from the Components subkey of the given registry key, one
 * LocalModule per subkey, named after that subkey. Along the way it rewrites the shared
 * PublicConstants.Duid for two specific dealer ids. A null key gives an empty list, and on any
 * exception the message is printed to the console and the modules read so far are still returned.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace SharedSources
{
    public class LocalModulesManager
    {
        public static List<LocalModule> GetLocalModules(RegistryKey regKey)
        {
            List<LocalModule> local_packages = new List<LocalModule>();

            if (regKey == null)
            {
                return local_packages;
            }

            try
            {
                // Changes the global Duid, so every later reader sees the short "Ru" or "En"
                // value.
                if (PublicConstants.Duid.ToLower().Equals("ru_dornezo"))
                {
                    PublicConstants.Duid = "Ru";
                }

                if (PublicConstants.Duid.ToLower().Equals("en_dornezo"))
                {
                    PublicConstants.Duid = "En";
                }


                Logger.Log("Dealer id is " + PublicConstants.Duid, Logger.LogMessageLevel.Info);
                Logger.Log("build is " + PublicConstants.Build, Logger.LogMessageLevel.Info);

                using RegistryKey componentsKey = regKey.OpenSubKey("Components");

                if (componentsKey != null)
                {
                    Logger.Log("Found components key " + PublicConstants.Build, Logger.LogMessageLevel.Info);


                    var comps = componentsKey.GetSubKeyNames();

                    foreach (var comp in comps)
                    {
                        Logger.Log("Scan " + comp, Logger.LogMessageLevel.Info);

                        RegistryKey modKey = componentsKey.OpenSubKey(comp);

                        Logger.Log("Scan " + comp, Logger.LogMessageLevel.Info);

                        LocalModule lmodule = new LocalModule(modKey)
                        {
                            Name = comp
                        };

                        if (lmodule != null)
                        {
                            // A component stored as "main", in any letter case, is renamed to
                            // "Kernel", so the rest of the code sees it under that name.
                            if (lmodule.Name.ToLower().Equals("main")) //legacy database gaving bullshit
                            {
                                lmodule.Name = "Kernel";
                            }

                            local_packages.Add(lmodule);
                        }

                        modKey.Close();
                    }
                    componentsKey.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return local_packages;
        }
    }
}
