/*
 * Removes files left after an uninstall, then deletes folders that end up empty.
 * LoadFilesToDeletion builds a list of file paths and wildcard patterns under the install folder
 * (registry INSTDIR), the common and per-user data folders from AliasesHelper, and the Start menu
 * folder. It also returns those four roots through its out parameter. StartClean sends each file
 * through DeleteFile, where MayDeleteFile skips missing files and, unless EnabledUserDataCleaning
 * is set, protected extensions. It then passes every root that exists to CleanFolder, which
 * removes empty directories from the bottom up and never deletes contents. Errors for one file or
 * folder are logged and the rest continue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using SharedSources;

namespace SelreFen.Models.Cleaner
{
    public class FolderCleaner
    {
        /// <summary>
        /// Must be set before StartClean. When true, MayDeleteFile drops the extension protection,
        /// so entries such as stNLC.ini, the .dsk and .cfg files and MachinesCache.bin are deleted
        /// too.
        /// </summary>
        public static bool EnabledUserDataCleaning = false;

        public static void StartClean()
        {
            try
            {
                Logger.Log("Start cleaning", Logger.LogMessageLevel.Info);
                List<string> mainFoldersToCleaning;
                // The folder list always holds four entries, in the order install, common data,
                // Start menu, user data; some may be empty or null.
                List<string> filesToDeletion = LoadFilesToDeletion(out mainFoldersToCleaning);
                foreach (string fileToDel in filesToDeletion)
                {
                    // A path with '*' is split into a directory and a pattern, and the search
                    // covers all subdirectories. For example, programdata\OfflineWelcomeHtml\*.png
                    // removes .png files in that folder and below. If the directory is missing,
                    // the exception is swallowed and the pattern is skipped.
                    if (fileToDel.Contains("*"))
                    {
                        try
                        {
                            var files = Directory.GetFiles(Path.GetDirectoryName(fileToDel), Path.GetFileName(fileToDel), SearchOption.AllDirectories);
                            foreach (string file in files)
                            {
                                DeleteFile(file);
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                    else
                        DeleteFile(fileToDel);
                }
                // Runs after every file deletion, so folders emptied above can be removed now.
                foreach (string folderToDel in mainFoldersToCleaning)
                {
                    try
                    {
                        // An empty or null root, such as installDir when INSTDIR is absent, fails
                        // Directory.Exists and is skipped.
                        if (!Directory.Exists(folderToDel))
                            continue;

                        Logger.Log("Start clean folder: " + folderToDel, Logger.LogMessageLevel.Info);
                        CleanFolder(folderToDel);
                        Logger.Log("End clean folder: " + folderToDel, Logger.LogMessageLevel.Info);
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                }
                Logger.Log("End cleaning", Logger.LogMessageLevel.Info);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        private static bool MayDeleteFile(string file)
        {
            // Matched as a case-insensitive suffix of the whole path, so "Settings.INI" is
            // protected, while "x.stoxcache" matches ".stoxcache" but not ".stox".
            List<string> ignored_exts = new List<string>()
            {
                ".ini",
                ".dsk",
                ".cfg",
                ".xml",
                ".stox",
                ".stoxcache",
                ".stfc",
                ".stj",
                ".stjc",
                ".txt",
                ".bin"
            }; //Список объектов, запрещённых к удалению, если не EnabledUserDataCleaning

            // Missing files return false, so DeleteFile logs only the check and moves on.
            if (file == null || file.Length == 0 || !File.Exists(file))
                return false;
            else if (EnabledUserDataCleaning)
                return true;
            
            foreach (var ignored_ext in ignored_exts)
            {
                if (file.ToLower().EndsWith(ignored_ext))
                {
                    return false;
                }
            }
            return true;
        }

        private static List<string> LoadFilesToDeletion(out List<string> mainFoldersToCleaning)
        {
            mainFoldersToCleaning = new List<string>();
            string installDir = "";
            // Either alias may come back null; the additions below test for null, empty and
            // existence.
            string programdata = AliasesHelper.INSTANCE.GetPathByAliasName("PROGRAM_COMMON_APPDATA");
            string appdata = AliasesHelper.INSTANCE.GetPathByAliasName("PROGRAM_APPDATA");
            // The Start menu Programs subfolder named after PublicConstants.DistribName.
            string programlinks = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu), "Programs", PublicConstants.DistribName);
            if (PublicConstants.MainRegistryKey != null)
            {
                var instd_key = PublicConstants.MainRegistryKey.GetValue("INSTDIR");
                if (instd_key != null)
                {
                    installDir = instd_key.ToString();
                }
            }
            // All four roots are added even when empty; StartClean filters them with
            // Directory.Exists.
            mainFoldersToCleaning.Add(installDir);
            mainFoldersToCleaning.Add(programdata);
            mainFoldersToCleaning.Add(programlinks);
            mainFoldersToCleaning.Add(appdata);

            List<string> filesToDel = new List<string>();

            // Entries under the install folder are listed only when INSTDIR was read and the
            // folder exists.
            if (installDir.Length > 0 && Directory.Exists(installDir))
            {
                string uninstDir = installDir + "\\Uninstallers\\Remote\\";
                filesToDel.Add(uninstDir + "install.log");
                // A wildcard, so every .exe in Uninstallers\Remote and its subfolders is included.
                filesToDel.Add(uninstDir + "*.exe");

                filesToDel.Add(installDir + "\\install.log");
                filesToDel.Add(installDir + "\\stNLC.ini");
                filesToDel.Add(installDir + "\\sname.dll");
                filesToDel.Add(installDir + "\\uninstaller.exe");
            }

            if (programdata != null && programdata.Length > 0 && Directory.Exists(programdata))
            {
                filesToDel.Add(programdata + "\\" + PublicConstants.ShortName + ".dsk"); //suffix
                filesToDel.Add(programdata + "\\stNLC.ini");
                filesToDel.Add(programdata + "\\UpdaterSettings.ini");
                filesToDel.Add(programdata + "\\OfflineWelcomeHtml\\*.ttf");
                filesToDel.Add(programdata + "\\OfflineWelcomeHtml\\*.png");
                filesToDel.Add(programdata + "\\OfflineWelcomeHtml\\*.svg");
                filesToDel.Add(programdata + "\\OfflineWelcomeHtml\\*.jpg");
                filesToDel.Add(programdata + "\\OfflineWelcomeHtml\\*.jpeg");
                filesToDel.Add(programdata + "\\OfflineWelcomeHtml\\*.css");
                filesToDel.Add(programdata + "\\OfflineWelcomeHtml\\*.gif");
                filesToDel.Add(programdata + "\\OfflineWelcomeHtml\\*.html");
                filesToDel.Add(programdata + "\\OfflineWelcomeHtml\\*.js");
                filesToDel.Add(programdata + "\\Machines\\Containers.lnk");
                filesToDel.Add(programdata + "\\Machines\\Schemas\\brinono_send.txt");
                filesToDel.Add(programdata + "\\Containers\\*.stfc");
                filesToDel.Add(programdata + "\\SmartHint\\CAMInfo.ini");
                filesToDel.Add(programdata + "\\SmartHint\\*.pak");
                filesToDel.Add(programdata + "\\SmartHint\\*.dll");
                filesToDel.Add(programdata + "\\SmartHint\\SmartHint.exe");
                filesToDel.Add(programdata + "\\SmartHint\\Locales\\*.pak");
                filesToDel.Add(programdata + "\\Languages\\*.lng");
            }

            if (appdata != null && appdata.Length > 0 && Directory.Exists(appdata))
            {
                filesToDel.Add(appdata + "\\Log\\*.log");
                filesToDel.Add(appdata + "\\MachinesCache.bin");
                filesToDel.Add(appdata + "\\" + PublicConstants.ShortName + ".cfg"); //suffix
                filesToDel.Add(appdata + "\\" + PublicConstants.ShortName + ".dsk"); //suffix
                filesToDel.Add(appdata + "\\" + PublicConstants.ShortName + ".rcf"); //suffix
                filesToDel.Add(appdata + "\\DornezoCM.dsk"); //suffix
                filesToDel.Add(appdata + "\\UserOperations.stoxcache");
            }

            if (programlinks != null && programlinks.Length > 0 && Directory.Exists(programlinks))
            {
                filesToDel.Add(programlinks + "\\*.lnk");//+\\DornezoCAM\\DornezoCAM\\* удалится рекурсивно, поскольку издание ярлыка закреплено за папкой \\DornezoCAM\\
            }
            return filesToDel;
        }

        /// <summary>
        /// Logs the check, deletes only when MayDeleteFile allows it, and logs any deletion error,
        /// such as a file in use, without stopping the caller's loop.
        /// </summary>
        private static void DeleteFile(string file)
        {
            try
            {
                Logger.Log("Check may delete file: " + file, Logger.LogMessageLevel.Info);
                if (MayDeleteFile(file))
                {
                    File.Delete(file);
                    Logger.Log("Deleted file: " + file, Logger.LogMessageLevel.Info);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// The folder's descendants are handled before its own emptiness test, so folders emptied
        /// by the file pass can go together with a parent that becomes empty. Directory.Delete is
        /// not recursive, so a folder that still holds anything stays.
        /// </summary>
        private static void CleanFolder(string folder)
        {
            Logger.Log("Check if folder empty: " + folder, Logger.LogMessageLevel.Info);
            try
            {
                // AllDirectories lists every descendant, not only the direct children. A failure
                // to list them skips the recursion, but the folder itself is still tested.
                IEnumerable<string> dirs = Directory.GetDirectories(folder, "*.*", SearchOption.AllDirectories);
                foreach (string dir in dirs)
                    CleanFolder(dir);
            }
            catch (Exception)
            {
            }

            if (IsDirectoryEmpty(folder))
            {
                Logger.Log("Folder is empty, delete: " + folder, Logger.LogMessageLevel.Info);
                try
                {
                    Directory.Delete(folder);
                    Logger.Log("Folder deleted: " + folder, Logger.LogMessageLevel.Info);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }
        }

        /// <summary>
        /// Stops at the first entry instead of listing everything. EnumerateFileSystemEntries
        /// throws for a missing path, and the caller's catch handles that.
        /// </summary>
        private static bool IsDirectoryEmpty(string path)
        {
            using (IEnumerator<string> enumerator = Directory.EnumerateFileSystemEntries(path).GetEnumerator())
            {
                return !enumerator.MoveNext();
            }
        }
    }
}
