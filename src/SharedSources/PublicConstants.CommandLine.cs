/*
 * Reads the process command line into static settings that the rest of the program reads later.
 * ReadArgs walks each argument once and tests it against a chain of switch prefixes. On a match it
 * writes the matching static property, using setValue to cut off the switch name and drop quotes.
 * The fields hold fixed lists: main parameter names, the backup folder name, reserved name
 * placeholders, temporary folder names and a two-character delimiter. Until ReadArgs runs, each
 * property declared here keeps the initializer shown.
 */
using Microsoft.Win32;
using System.Windows;
using System;

namespace SharedSources
{
    /// <summary>
    /// Process-wide settings, mostly filled by ReadArgs before the registry helpers use them.
    /// </summary>
    public partial class PublicConstants
    {
        #region Fields
        public static readonly string[] MainParams = new string[] { "HP_x64", "HType", "ETRNL", "Force32", "kvHash", "120pp", "BetaTest" };
        public static readonly string BackupDir = "backup";
        /// <summary>
        /// The array is declared with length 7, so the initializer must list exactly seven patterns
        /// or it does not compile. The letters s, n and u each appear in lower and upper case, and
        /// h appears only in lower case.
        /// </summary>
        public static readonly string[] ReservedNamesPatters = new string[7]
        {
            "%s%",
            "%n%",
            "%u%",
            "%S%",
            "%N%",
            "%U%",
            "%h%"
        };

        /// <summary>
        /// Twenty-one names, IXP000.TMP through IXP020.TMP, each numbered with three digits.
        /// </summary>
        public static readonly string[] ReservedTempFolders = new string[]
       {
            "IXP000.TMP",
            "IXP001.TMP",
            "IXP002.TMP",
            "IXP003.TMP",
            "IXP004.TMP",
            "IXP005.TMP",
            "IXP006.TMP",
            "IXP007.TMP",
            "IXP008.TMP",
            "IXP009.TMP",
            "IXP010.TMP",
            "IXP011.TMP",
            "IXP012.TMP",
            "IXP013.TMP",
            "IXP014.TMP",
            "IXP015.TMP",
            "IXP016.TMP",
            "IXP017.TMP",
            "IXP018.TMP",
            "IXP019.TMP",
            "IXP020.TMP"
       };
        /// <summary>
        /// Being static readonly, it is set once when the type initializes and cannot be changed
        /// later.
        /// </summary>
        public static readonly string _delimeter = "##";
        #endregion
        #region Properties
        public static bool AllUsers { get; set; } = false;
        /// <summary>
        /// This must already be true when ReadArgs reaches a /build= argument, because ReadArgs
        /// never sets it. With the default false, /build= matches none of the later prefixes and is
        /// ignored.
        /// </summary>
        public static bool Is120DpiInstall { get; set; } = false;
        public static string ScriptURL { get; set; } = "";
        public static int CurrentLCID { get; set; } = 0;
        public static string SystemFilesFolder { get; set; } = "";
        public static string Logo { get; set; } = "";
        public static bool OpenCAM { get; set; } = false;
        public static bool IsTestBuild { get; set; } = false;
        #endregion

        #region "Static methods"

        /// <summary>
        /// Switch names match case-insensitively by prefix, and the first matching branch wins, so
        /// branch order matters. Unknown arguments, including the executable path at index 0, are
        /// ignored. A repeated switch overwrites the earlier value. An exception stops parsing,
        /// keeps values already read and shows an error box.
        /// </summary>
        public static void ReadArgs()
        {
            try
            {
                // For a normal process the array holds at least the program path, so this check
                // passes. Every test below calls GetCommandLineArgs again rather than keeping the
                // array.
                if (Environment.GetCommandLineArgs() != null && Environment.GetCommandLineArgs().Length > 0)
                {
                    // j is used only as the out target for /lang= values before they are copied to
                    // CurrentLCID.
                    int j = 0;
                    for (int i = 0; i < Environment.GetCommandLineArgs().Length; i++)
                    {
                        // "/s" matches exactly and is deliberately ignored, so it never reaches a
                        // later prefix test.
                        if (Environment.GetCommandLineArgs()[i].ToLower().Equals("/s"))
                        {
                        }
                        else if (Environment.GetCommandLineArgs()[i].ToLower().StartsWith("/allusers"))
                        {
                            // Any argument that begins with /allusers sets this, so /allusersX
                            // does too, and nothing here sets it back to false.
                            PublicConstants.AllUsers = true;
                        }
                        else if (Environment.GetCommandLineArgs()[i].ToLower().StartsWith("/duid="))
                        {
                            // Only the switch name is case-insensitive. The value keeps its
                            // casing, and all double quotes are removed.
                            PublicConstants.Duid = Environment.GetCommandLineArgs()[i].Substring("/duid=".Length).Replace("\"", "");
                        }
                        else if (Environment.GetCommandLineArgs()[i].ToLower().StartsWith("/lang="))
                        {
                            // TryParse sets j to 0 on failure, so a non-numeric value yields
                            // CurrentLCID 0.
                            Int32.TryParse(setValue(i, "/lang="), out j);
                            // With two /lang= switches the last one wins. For example, /lang=1033
                            // /lang=abc leaves CurrentLCID at 0.
                            PublicConstants.CurrentLCID = j;
                        }
                        else if (Environment.GetCommandLineArgs()[i].ToLower().StartsWith("/camversion="))
                        {
                            PublicConstants.CamVersion = setValue(i, "/camversion=");
                        }
                        else if (PublicConstants.Is120DpiInstall &&
                            Environment.GetCommandLineArgs()[i].ToLower().StartsWith("/build="))
                        {
                            // The text after /build= goes to Builds.GetBuildByString with only its
                            // quotes removed.
                            PublicConstants.Build = Builds.GetBuildByString(setValue(i, "/build="));
                        }
                        else if (Environment.GetCommandLineArgs()[i].ToLower().StartsWith("/companyname="))
                        {
                            PublicConstants.CompanyName = setValue(i, "/companyname=");
                        }
                        else if (Environment.GetCommandLineArgs()[i].ToLower().StartsWith("/printerslibrarymmfilename="))
                        {
                        }
                        else if (Environment.GetCommandLineArgs()[i].ToLower().StartsWith("/exename="))
                        {
                            PublicConstants.ExeName = setValue(i, "/exename=");
                        }
                        else if (Environment.GetCommandLineArgs()[i].ToLower().StartsWith("/scripturl="))
                        {
                            PublicConstants.ScriptURL = setValue(i, "/scripturl=");
                        }
                        else if (Environment.GetCommandLineArgs()[i].ToLower().StartsWith("/logo="))
                        {
                            // setValue removes quotes before the check, so /logo="QUJD" validates
                            // and stores QUJD.
                            string lg = setValue(i, "/logo=");
                            // Decoding only checks the value. Malformed base64 throws
                            // FormatException and aborts the remaining arguments, and the raw
                            // string is what gets stored.
                            System.Convert.FromBase64String(lg);
                            PublicConstants.Logo = lg;
                        }
                        else if (Environment.GetCommandLineArgs()[i].ToLower().StartsWith("/distribname="))
                        {
                            PublicConstants.DistribName = setValue(i, "/distribname=");
                        }
                        else if (Environment.GetCommandLineArgs()[i].ToLower().StartsWith("/instdir="))
                        {
                            PublicConstants.InstallationFolder = setValue(i, "/instdir=");
                        }
                        else if (Environment.GetCommandLineArgs()[i].ToLower().StartsWith("/shortname="))
                        {
                            PublicConstants.ShortName = setValue(i, "/shortname=");
                        }
                        else if (Environment.GetCommandLineArgs()[i].ToLower().StartsWith("/force32"))
                        {
                            // Like /opencam and /istestbuild below, this is a bare flag that only
                            // ever sets true. Because matching is by prefix, any suffix is
                            // accepted, so /force32=no still turns it on.
                            PublicConstants.Force32Enabled = true;
                        }
                        else if (Environment.GetCommandLineArgs()[i].ToLower().StartsWith("/opencam"))
                        {
                            PublicConstants.OpenCAM = true;
                        }
                        else if (Environment.GetCommandLineArgs()[i].ToLower().StartsWith("/istestbuild"))
                        {
                            PublicConstants.IsTestBuild = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                User32Connector.SetForegroundWindow();
                // Only the message text is shown and the exception is not rethrown, so the caller
                // carries on with whatever settings were read before the failure.
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Strips the prefix by length and removes every double quote. For example, /instdir="C:\A
        /// B" gives C:\A B.
        /// </summary>
        static string setValue(int i, string str)
        {
            // Substring cuts by the prefix's length whatever case the user typed. For example,
            // /LANG=1049 with prefix /lang= leaves 1049. Quotes anywhere in the value are dropped,
            // not only the outer pair.
            return Environment.GetCommandLineArgs()[i].Substring(str.Length).Replace("\"", "");
        }
        #endregion
    }
}
