/*
 * Describes a component offered for download, with a separate hash, size, URL list and file name
 * for the 32-bit and 64-bit packages. IsValidMD5 checks the file at Filename against Md5, and
 * RegistryHelper.WriteComponentInfo records Name, Version and TimeStamp in the component's
 * registry key.
 */
using System;
using System.Collections.Generic;

namespace SharedSources
{
    public class RemoteModule
    {
        #region Properties
        public string Name { get; set; } = "";
        public string Version { get; set; } = "";
        public string Md5 { get; set; } = "";
        public string Md5X64 { get; set; } = "";
        public long Size { get; set; }
        public long SizeX64 { get; set; }
        public long DownloadSize { get; set; }
        public List<string> Urls { get; set; } = new List<string>();
        public List<string> UrlsX64 { get; set; } = new List<string>();
        public string Filename { get; set; } = "";
        public string FilenameX64 { get; set; } = "";
        public string TimeStamp { get; set; } = "";
        public string HotFix { get; set; } = "";
        public bool NeedInstall { get; set; } = true;
        #endregion
        public bool NeedCheckInstallTime()
        {
            // True only for the localization component when the dealer ID is ru, compared
            // case-insensitively.
            return PublicConstants.Duid.ToLower().Equals("ru") && Name.ToLower().Equals("localization");
        }
        #region Public methods
        public bool IsValidMD5()
        {
            string md5;
            try
            {
                // Both hashes are lowercased before comparing; a missing file or any hashing
                // failure is caught and reported as an invalid hash.
                md5 = Md5Checker.GetHash(Filename).ToLower();
                Logger.Log("Server: " + md5, Logger.LogMessageLevel.Info);
                Logger.Log("Downloaded: " + Md5.ToLower(), Logger.LogMessageLevel.Info);
                if (!md5.Equals(Md5.ToLower()))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
