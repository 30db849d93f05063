/*
 * Reads, writes and deletes the installer's registry entries under HKEY_LOCAL_MACHINE: the
 * product's main key, one subkey per component under its Components key, and the uninstall entry
 * under UninstallRegKey named by DistribName. Key paths come from PublicConstants, and the silent
 * install and uninstall command lines stored for each component are built here from the same
 * settings. Each Write and Delete method catches any exception, logs it and returns false, so
 * callers learn of failure only from the result. WriteInstallInfo and WriteComponentInfo create
 * the main and Components keys when their check finds the main key missing.
 */
using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace SharedSources
{
    public class RegistryHelper
    {
        #region "Private members"
        /// <summary>
        /// Returns the system default locale ID, which is written in decimal to the /lang switch
        /// and to the InstallerLanguage value.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern uint GetSystemDefaultLCID();

        private static void CreateRegistryMainValue()
        {
            // Opened writable only to test existence; CreateSubKey also builds any missing parent
            // keys in the path.
            if (Registry.LocalMachine.OpenSubKey(PublicConstants.MainRegkey, true) == null)
            {
                Registry.LocalMachine.CreateSubKey(PublicConstants.MainRegkey);
            }
        }

        #endregion
        #region "Components"
        public static void CreateComponentsKey()
        {
            // The existence test uses a read-only open; CreateSubKey also creates missing parents,
            // so this creates the main key too if needed.
            string pathCompKey = PublicConstants.MainRegkey + "\\Components";
            if (Registry.LocalMachine.OpenSubKey(pathCompKey) == null)
            {
                Registry.LocalMachine.CreateSubKey(pathCompKey);
            }
        }

        public static RegistryKey GetComponentsKey()
        {
            string pathCompKey = PublicConstants.MainRegkey + "\\Components";
            // Returns null when the Components key does not exist; DeleteComponentInfo then
            // returns false.
            RegistryKey compKey = Registry.LocalMachine.OpenSubKey(pathCompKey, true);
            return compKey;
        }

        public static RegistryKey GetComponentKeyByModule(RemoteModule module)
        {
            // Returns a newly created writable key only when the component subkey does not exist
            // yet; for a null module or an existing subkey the result is null.
            RegistryKey res = null;
            if (module != null)
            {
                if (PublicConstants.MainRegistryKey.OpenSubKey(PublicConstants.MainRegkey + "\\Components\\" + module.Name, true) == null)
                {
                    res = Registry.LocalMachine.CreateSubKey(PublicConstants.MainRegkey + "\\Components\\" + module.Name);
                }
            }
            return res;
        }
        #endregion
        #region Uninstaller
        public static RegistryKey GetUninstallKey()
        {
            // Opened writable, or created when absent, so the result is a writable key unless
            // creation throws.
            RegistryKey res = Registry.LocalMachine.OpenSubKey(PublicConstants.UninstallRegKey + "\\" + PublicConstants.DistribName, true);
            if (res == null)
            {
                res = Registry.LocalMachine.CreateSubKey(PublicConstants.UninstallRegKey + "\\" + PublicConstants.DistribName);
            }
            return res;
        }
        #endregion

        public static string GetCommandLine(string installFolder)
        {
            // Example: installFolder C:\Cam gives /UnDir=C:\Cam\Uninstallers\Remote and the string
            // ends with /D=C:\Cam.
            string commandLine = "/NCRC " +
                "/S " +
                "\"/StartMenuGroup=" + PublicConstants.DistribName + "\" " +
                "\"/UnKey=Remote\" " +
                "\"/UnDir=" + installFolder + "\\Uninstallers\\Remote\" " +
                "/lang=" + GetSystemDefaultLCID() + " " +
                "\"/CompanyName=" + PublicConstants.CompanyName + "\" " +
                "\"/ProductName=" + PublicConstants.ShortName + "\" " +
                "\"/Version=" + PublicConstants.CamVersion + "\" " +
                "\"/EXEName=" + PublicConstants.ExeName + "\" " +
                "\"/DealerID=" + PublicConstants.Duid + "\" " +
                "/D=" + installFolder;
            // /Force32 is prepended on a 32-bit OS or when forced, matching the Bin32 choice in
            // WriteInstallInfo and GetCAMExeFileName.
            if (!PublicConstants.Is64BitOperatingSystem || PublicConstants.Force32Enabled) commandLine = "/Force32 " + commandLine;
            return commandLine;
        }
        public static string GetUninstallParam(string installFolder)
        {
            // Every switch is quoted except the final _?=, which carries the install folder; the
            // uninstall log goes to un_child.log inside that folder.
            return "\"/S\" " +
                "\"/StartMenuGroup=" + PublicConstants.DistribName + "\" " +
                "\"/LogFile=" + installFolder + "\\un_child.log\" " +
                "\"/UnKey=Remote\" " +
                "\"/CompanyName=" + PublicConstants.CompanyName + "\" " +
                "\"/ProductName=" + PublicConstants.ShortName + "\" " +
                "\"/Version=" + PublicConstants.CamVersion + "\" " +
                "\"/EXEName=" + PublicConstants.ExeName + "\" " +
                "\"/DealerID=" + PublicConstants.Duid + "\" " +
                "_?=" + installFolder;
        }

        public static bool WriteInstallInfo() 
        {
            try
            {
                using RegistryKey mainKey = Registry.LocalMachine.OpenSubKey(PublicConstants.MainRegkey, true);
                // When the main key is missing, both it and Components are created before the
                // values below are written.
                if (mainKey == null)
                {
                    CreateRegistryMainValue();
                    CreateComponentsKey();
                }
                // Values are written through PublicConstants.MainRegistryKey, not the key opened
                // above, which serves only as the existence check and is disposed on exit.
                PublicConstants.MainRegistryKey.SetValue("DealerID", PublicConstants.Duid);
                PublicConstants.MainRegistryKey.SetValue("SelectedBuild", Builds.GetStringValueByBuild(PublicConstants.Build));
                // This bitness choice must stay in step with GetCommandLine and GetCAMExeFileName:
                // Bin64 only on a 64-bit OS without Force32.
                if (PublicConstants.Is64BitOperatingSystem && !PublicConstants.Force32Enabled)
                {
                    PublicConstants.MainRegistryKey.SetValue("ExecutablePath", PublicConstants.InstallationFolder + "\\Bin64");
                    PublicConstants.MainRegistryKey.SetValue("ExecuteCommand", PublicConstants.InstallationFolder + "\\Bin64\\" + PublicConstants.ExeName + ".exe");
                }
                else
                {
                    PublicConstants.MainRegistryKey.SetValue("ExecutablePath", PublicConstants.InstallationFolder + "\\Bin32");
                    PublicConstants.MainRegistryKey.SetValue("ExecuteCommand", PublicConstants.InstallationFolder + "\\Bin32\\" + PublicConstants.ExeName + ".exe");
                }
                PublicConstants.MainRegistryKey.SetValue("InstallerLanguage", GetSystemDefaultLCID().ToString());
                PublicConstants.MainRegistryKey.SetValue("INSTDIR", PublicConstants.InstallationFolder);
                PublicConstants.MainRegistryKey.SetValue("Path", PublicConstants.InstallationFolder);
                PublicConstants.MainRegistryKey.SetValue("StartMenuGroup", PublicConstants.DistribName);
                
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }

        public static string GetCAMExeFileName()
        {
            // Same path as the ExecuteCommand value written by WriteInstallInfo, e.g.
            // C:\Cam\Bin64\<ExeName>.exe on a 64-bit OS.
            if (PublicConstants.Is64BitOperatingSystem && !PublicConstants.Force32Enabled)
                return PublicConstants.InstallationFolder + "\\Bin64\\" + PublicConstants.ExeName + ".exe";
            else
                return PublicConstants.InstallationFolder + "\\Bin32\\" + PublicConstants.ExeName + ".exe";
        }

        public static bool WriteComponentInfo(RemoteModule module, string installFolder)
        {
            try
            {
                // A missing main key is created together with Components before the component
                // subkey is requested.
                if (PublicConstants.MainRegistryKey == null)
                {
                    CreateRegistryMainValue();
                    CreateComponentsKey();
                }
                using RegistryKey rkMod = GetComponentKeyByModule(module);
                // If GetComponentKeyByModule returned null, this call throws and the method logs
                // it and returns false. The command lines use installFolder as passed, not
                // InstallationFolder.
                rkMod.SetValue("", "1");
                rkMod.SetValue("CmdLine", GetCommandLine(installFolder));
                rkMod.SetValue("version", module.Version);
                rkMod.SetValue("timestamp", module.TimeStamp);
                rkMod.SetValue("uninstallParameters", GetUninstallParam(installFolder));
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }

        public static bool WriteUninstallInfo()
        {
            try
            {
                using RegistryKey uninstallRKey = GetUninstallKey();
                // DisplayIcon and UninstallString both point to uninstaller.exe in the install
                // folder; NoModify and NoRepair are written as DWORD 1.
                uninstallRKey.SetValue("DisplayIcon", PublicConstants.InstallationFolder + "\\uninstaller.exe");
                uninstallRKey.SetValue("DisplayName", PublicConstants.DistribName);
                uninstallRKey.SetValue("DisplayVersion", PublicConstants.CamVersion);
                uninstallRKey.SetValue("InstallLocation", PublicConstants.InstallationFolder);
                uninstallRKey.SetValue("NoModify", 1);
                uninstallRKey.SetValue("NoRepair", 1);
                uninstallRKey.SetValue("Publisher", PublicConstants.CompanyName);
                uninstallRKey.SetValue("UninstallString", PublicConstants.InstallationFolder + "\\uninstaller.exe");
                uninstallRKey.SetValue("URLInfoAbout", "http://www.camsuite.example");
                uninstallRKey.SetValue("VersionMajor", PublicConstants.CamVersion);
                uninstallRKey.SetValue("VersionMinor", "0");
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }

        public static bool DeleteMainRegistry()
        {
            bool res = false;
            try
            {
                // Deletes the whole DistribName subtree under BasicRegKey. A missing BasicRegKey
                // returns false without logging, and a missing subtree makes DeleteSubKeyTree
                // throw, which is logged.
                RegistryKey regkey = Registry.LocalMachine.OpenSubKey(PublicConstants.BasicRegKey, true);
                if (regkey != null)
                {
                    regkey.DeleteSubKeyTree(PublicConstants.DistribName);
                    regkey.Close();
                    res = true;
                    Logger.Log("Delete main key. Success: " + res.ToString(), Logger.LogMessageLevel.Info);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                res = false;
            }
            return res;
        }

        public static bool DeleteComponentInfo(LocalModule module)
        {
            bool res = false;
            try
            {
                RegistryKey rkCompKey = GetComponentsKey();
                if (rkCompKey != null)
                {
                    // Passing false makes a missing component subkey count as success rather than
                    // an error.
                    rkCompKey.DeleteSubKey(module.Name, false);
                    rkCompKey.Close();
                    res = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                res = false;
            }
            return res;
        }

        public static bool DeleteUninstallInfo()
        {
            bool res = false;
            try
            {
                RegistryKey regkey = Registry.LocalMachine.OpenSubKey(PublicConstants.UninstallRegKey, true);
                if (regkey != null)
                {
                    // Unlike the component delete, a missing DistribName entry throws here and
                    // yields false; DeleteSubKey also throws if the entry has subkeys.
                    regkey.DeleteSubKey(PublicConstants.DistribName);
                    regkey.Close();
                    res = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                res = false;
            }
            return res;
        }
    }
}
