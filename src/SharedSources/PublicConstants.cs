/*
 * Holds the installer's shared configuration as static members and derives paths, registry keys
 * and names from it. The plain fields start with built-in defaults; LoadManifestParams overwrites
 * them from the manifest, and Enable32Installing switches on 32-bit locations. The derived
 * properties recompute on every read, so a value read before those calls can differ from one read
 * after. CommonUtils adds the named-mutex check and the version-revision parsing.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;
using System.Threading;

namespace SharedSources
{
    public partial class PublicConstants
    {
        public static int InstallerVers { get; set; } = 14;

        public static string DornezoCAMExeFn { get; set; } = "";

        public static string ContainerName { get; set; } = "private";

        public static string MainManifestsName { get; } = "manifest.ini";

        public static bool Is64BitOperatingSystem { get; set; } = Environment.Is64BitOperatingSystem;
        public static bool Force32Enabled { get; set; } = false;
        private static string exeDir;

        public static string Vis_ProductName = "TelbeRa";
        public static string Vis_Version = "14";
        public static string Vis_Edition = "beta";

        public static string InnerTelbeRaVersion = "14";

        public static string CompanyName = "Dornezo Technology";
        public static string CamVersion = "14";

        public static string Duid = "En";
        public static Builds.Types Build = Builds.Types.Night;
        public static string ShortName = "TelbeRa";
        public static string ExeName = "TelbeRa";

        public static string UpdateUrl = "https://download.vendor.example/links/Beta14Setup.exe";
        /// <summary>
        /// Computed once, when the type is initialized, from the default ExeName, so a later
        /// ExeName from the manifest does not change it.
        /// </summary>
        public static string Updated_ExeName = ExeName + "_Install";
        /// <summary>
        /// UninstallHelper waits on all three names and then holds them while it runs.
        /// </summary>
        public static readonly string camMutex = "TelbeRa2020_[8C5B4352-015D-4C8B-885D-22EBB81FBFA9]";
        public static readonly string camMutex1 = @"Global/TelbeRa2020_[8C5B4352-015D-4C8B-885D-22EBB81FBFA9]";
        public static readonly string camMutex2 = @"Global\TelbeRa2020_[8C5B4352-015D-4C8B-885D-22EBB81FBFA9]";
        private static string ChangedInstalFolder { get; set; } = "";
        private static string ChangedDistribName { get; set; } = "";
        public static readonly string[] UNDISABABLE_MODULES = { "kernel", "kerneldeps", "author", "localization" };

        public static string Dornezo_ServerApi_URL = "https://www.vendor.example/ServerApi/ApiPublic";

        public static string IsInsideDornezoOfficeURL { get; } = "http://builder.office.vendor.example/checkinternal.html?nocache";
        public static string IsInsideDornezoOfficeURLControlValue { get; } = "{D19D01D9-F823-444E-A24D-035140AD7823}";

        public static string UninstallRegKey { get; } = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

        private static DateTime GetLinkerTimestampUtc(Assembly assembly)
        {
            return GetLinkerTimestampUtc(assembly.Location);
        }

        /// <summary>
        /// Reads the PE linker timestamp. The 32-bit value at offset 60 locates the PE header, and
        /// TimeDateStamp sits 8 bytes past it, after the 4-byte signature, the machine field and
        /// the section count. The value counts seconds since the Unix epoch in UTC. Only the first
        /// 2048 bytes are read, so the header must lie within them.
        /// </summary>
        private static DateTime GetLinkerTimestampUtc(string filePath)
        {
            const int PeHeaderOffset = 60;
            const int LinkerTimestampOffset = 8;

            byte[] b = new byte[2048];

            using (System.IO.FileStream s = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
            {
                s.Read(b, 0, 2048);
            }

            int i = BitConverter.ToInt32(b, PeHeaderOffset);
            int secondsSince1970 = BitConverter.ToInt32(b, i + LinkerTimestampOffset);

            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            return dt.AddSeconds(secondsSince1970);
        }

        /// <summary>
        /// An explicitly set value wins. Otherwise the name is ShortName, a space and CamVersion,
        /// for example "Name NB 14" for a night build whose ShortName got its suffix in
        /// LoadManifestParams. Setting "" returns to the derived name.
        /// </summary>
        public static string DistribName
        {
            get
            {
                if (!ChangedDistribName.Equals(""))
                {
                    return ChangedDistribName;
                }

                return ShortName + " " + CamVersion;
            }
            set { ChangedDistribName = value; }
        }

        /// <summary>
        /// Converts the entry assembly's linker time to local time and formats it as day-month-year
        /// with a 24-hour clock.
        /// </summary>
        public static string VersionTimeStamp
        {
            get
            {
                var dt = GetLinkerTimestampUtc(Assembly.GetEntryAssembly());
                dt = dt.ToLocalTime();
                return (dt.ToString("dd-MM-yy HH:mm") ?? "");
            }
        }

        public static string VersionsFolder => "version-" + InnerTelbeRaVersion;
        public static string TempFolder => Path.GetTempPath() + DistribName + " Installator";
        /// <summary>
        /// The log lives in the temp folder and its file name includes InstallerVers, so each
        /// installer version writes its own log.
        /// </summary>
        public static string LogFn => Path.GetTempPath() + "\\SCInstaller " + InstallerVers + ".log";

        public static string LicenseAgreementFileName => TempFolder + "\\LicenseAgreement.rtf";

        /// <summary>
        /// Lazily caches the entry assembly's folder. If that lookup fails, the value stays null
        /// and is tried again on the next read.
        /// </summary>
        public static string ExeDir
        {
            get
            {
                if (exeDir == null)
                {
                    try
                    {
                        exeDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                    }
                    catch { }
                }
                return exeDir;
            }
            set { exeDir = value; }
        }

        public static string ExternalLibsPath => TempFolder + @"\Libs\";

        /// <summary>
        /// On a 64-bit OS with Force32Enabled, the key goes under WOW6432Node. Otherwise it is
        /// SOFTWARE, then the company, then DistribName.
        /// </summary>
        public static string MainRegkey
        {
            get
            {
                if (Is64BitOperatingSystem && Force32Enabled)
                {
                    return @"SOFTWARE\WOW6432Node\" + CompanyName + @"\" + DistribName;
                }

                return BasicRegKey + DistribName;
            }
        }

        public static string BasicRegKey
        {
            get { return @"SOFTWARE\" + CompanyName + @"\"; }
        }

        public static string InstallationFolder
        {
            get
            {
                if (!ChangedInstalFolder.Equals(""))
                {
                    return ChangedInstalFolder;
                }

                return BasicInstallFolder;
            }

            // A value equal to the current default folder is not stored, so the path keeps
            // following DistribName and the 32-bit setting.
            set
            {
                if (!value.Equals(BasicInstallFolder))
                {
                    ChangedInstalFolder = value;
                }
            }
        }

        /// <summary>
        /// Program Files (x86) is chosen only on a 64-bit OS with Force32Enabled. Every other case
        /// uses Program Files plus the company and distribution names.
        /// </summary>
        private static string BasicInstallFolder
        {
            get
            {
                if (Is64BitOperatingSystem && !Force32Enabled)
                {
                    return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\" + CompanyName + @"\" + DistribName;
                }
                else if (Is64BitOperatingSystem && Force32Enabled)
                {
                    return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\" + CompanyName + @"\" + DistribName;
                }
                else
                {
                    return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\" + CompanyName + @"\" + DistribName;
                }
            }
        }

        /// <summary>
        /// Opens this HKLM key for writing on every read, returning a new handle each time, or null
        /// when the key does not exist.
        /// </summary>
        public static RegistryKey MainRegistryKey
        {
            get
            {
                return Registry.LocalMachine.OpenSubKey(MainRegkey, true);
            }
        }

        /// <summary>
        /// Does nothing on a 32-bit OS. On a 64-bit OS it moves BasicInstallFolder and MainRegkey
        /// to their 32-bit locations.
        /// </summary>
        public static void Enable32Installing()
        {
            try
            {
                if (!Environment.Is64BitOperatingSystem)
                    return;

                Logger.Log("OS is x64. Change install dir to 'Program Files (x86)'", Logger.LogMessageLevel.Info);
                Force32Enabled = true;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// The " NB" suffix is added only after both Build and ShortName have been read, so it
        /// follows the manifest's build type. A key missing from the manifest keeps its current
        /// value.
        /// </summary>
        public static void LoadManifestParams(string manifestContent)
        {
            try
            {
                InstallerManifestHelper.SetManifestContent(manifestContent);

                ExeName = InstallerManifestHelper.LoadParamFromManifest(InstallerManifestHelper.HeaderSection, "ExeName", ExeName);

                CompanyName = InstallerManifestHelper.LoadParamFromManifest(InstallerManifestHelper.HeaderSection, "CompanyName", CompanyName);
                CamVersion = InstallerManifestHelper.LoadParamFromManifest(InstallerManifestHelper.HeaderSection, "CamVersion", CamVersion);
                Build = Builds.GetBuildByString(InstallerManifestHelper.LoadParamFromManifest(InstallerManifestHelper.HeaderSection, "Build", GetBuildString()));
                ShortName = InstallerManifestHelper.LoadParamFromManifest(InstallerManifestHelper.HeaderSection, "ShortName", ShortName);

                if (Build == Builds.Types.Night)
                {
                    ShortName += " NB";
                }

                Duid = InstallerManifestHelper.LoadParamFromManifest(InstallerManifestHelper.HeaderSection, "Duid", Duid);

                UpdateUrl = InstallerManifestHelper.LoadParamFromManifest(InstallerManifestHelper.HeaderSection, "UpdateURL", UpdateUrl);

                Vis_ProductName = InstallerManifestHelper.LoadParamFromManifest(InstallerManifestHelper.VisualizationSection, "ProductName", Vis_ProductName);
                Vis_Version = InstallerManifestHelper.LoadParamFromManifest(InstallerManifestHelper.VisualizationSection, "Version", Vis_Version);
                Vis_Edition = InstallerManifestHelper.LoadParamFromManifest(InstallerManifestHelper.VisualizationSection, "Edition", Vis_Edition);

            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        public static string GetBuildString()
        {
            return Builds.GetStringValueByBuild(Build);
        }

        public static class CommonUtils
        {
            // Возвращает true, если мьютекс с заданным ключом существует (за него уже кто-то взялся)
            public static bool IsMutexOwned(string key)
            {
                try
                {
                    Mutex.OpenExisting(key).Close();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            // Ищет номер ревизии в конце версии продукта (закодированное время билда)
            public static int ExtractRevision(string versionStr)
            {
                string revStr = versionStr;

                try
                {
                    revStr = revStr.Substring(revStr.LastIndexOf(".") + 1);
                }
                catch (Exception) { }

                int rev;
                if (!int.TryParse(revStr, out rev))
                {
                    rev = -1;
                }
                return rev;
            }
        }
    }
}
