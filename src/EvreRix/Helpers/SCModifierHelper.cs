/*
 * Applies a set of file-system changes described by INI text: it extracts archives or runs
 * installers, copies files, deletes files and folders, grants the Users group Modify rights, and
 * writes language settings into other INI files. InitSCModifier must run first, because it loads
 * the text into the shared static SCModifierIni. StartModify then reads the HEADER section, takes
 * a count for each section type and passes it to the matching private handler, which walks
 * numbered sections such as MOVESECTION1 and MOVESECTION2. Paths are expanded through
 * AliasesHelper everywhere except in deletion sections. Each handler logs and swallows its errors
 * per section, so one bad entry does not stop the rest.
 */
using Ionic.Zip;
using SharedSources;
using EvreRix.Models;
using EvreRix.Models.SCModifier;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using static SharedSources.Logger;

namespace EvreRix.Helpers
{
    class SCModifierHelper
    {
        /// <summary>
        /// Holds the product values and the count for each section type.
        /// </summary>
        private static readonly String headerSectionName = "HEADER";

        /// <summary>
        /// Filled from the header by StartModify and overwritten on each call; they stay empty
        /// until it runs.
        /// </summary>
        private static String company = "";
        private static String product = "";
        private static String version = "";
        private static String license = "";

        /// <summary>
        /// The list order is the processing order. Extraction runs before moves and deletes, so
        /// files unpacked there can be moved or removed in the same run. Each entry's enum name is
        /// also the header key for its count, and secCount is overwritten on every StartModify.
        /// </summary>
        static readonly List<Section> AllSections = new List<Section>()
            {
                new Section(SectionType.ExtractFileSections),
                new Section(SectionType.MoveSections),
                new Section(SectionType.DeleteSections),
                new Section(SectionType.OpenAccessSections),
                new Section(SectionType.RegisterSections),
                new Section(SectionType.SetLanguageSection),
                new Section(SectionType.MakeLicenceSection)
            };

        /// <summary>
        /// Shared by every handler. It is null until InitSCModifier succeeds and is replaced on
        /// each later successful call.
        /// </summary>
        private static INIFile SCModifierIni;

        /// <summary>
        /// The INI text arrives as a string but INIFile is built from a path, so the text goes
        /// through a temporary file. If writing that file fails, the error is logged and
        /// SCModifierIni keeps its previous value, so on a first call StartModify then returns
        /// false.
        /// </summary>
        public static void InitSCModifier(String iniContent)
        {
            try
            {
                String tempfile = System.IO.Path.GetTempFileName();
                File.WriteAllText(tempfile, iniContent);
                if (File.Exists(tempfile))
                {
                    SCModifierIni = new INIFile(tempfile);
                }
                // Deleted straight after loading, so every later read goes through SCModifierIni.
                File.Delete(tempfile);
            }
            catch (Exception ex)
            {
                SharedSources.Logger.Error(ex);
            }
        }

        /// <summary>
        /// Returns true only when the INI was loaded and every section count in the header parsed
        /// and dispatched without an exception escaping. Errors inside individual sections are
        /// caught by the handlers and do not clear the result.
        /// </summary>
        public static bool StartModify()
        {
            bool result = false;
            try
            {
                if (SCModifierIni == null)
                {
                    Log("SCModifierIni not created", LogMessageLevel.Info);
                    return result;
                }

                Log("[SCModifier] Start read Header", LogMessageLevel.Info);
                ////Header
                if (!SCModifierIni.DoesParameterExist(headerSectionName, "Company")) {
                    Log("Parameter Company not found", LogMessageLevel.Info);}
                company = SCModifierIni[headerSectionName, "Company"];
                if (!SCModifierIni.DoesParameterExist(headerSectionName, "Product")) {
                    Log("Parameter Product not found", LogMessageLevel.Info);}
                product = SCModifierIni[headerSectionName, "Product"];
                if (!SCModifierIni.DoesParameterExist(headerSectionName, "Version")) {
                    Log("Parameter Version not found", LogMessageLevel.Info);}
                version = SCModifierIni[headerSectionName, "Version"];
                if (!SCModifierIni.DoesParameterExist(headerSectionName, "Licence")) {
                    Log("Parameter Licence not found", LogMessageLevel.Info);}
                license = SCModifierIni[headerSectionName, "Licence"];

                result = true;
                foreach (Section section in AllSections)
                {
                    try
                    {
                        // For example, a header line MoveSections=2 makes MoveSection process
                        // MOVESECTION1 and MOVESECTION2. A count that int.Parse rejects throws
                        // here, which clears the result and moves on to the next section type.
                        section.secCount = int.Parse(SCModifierIni[headerSectionName, section.type.ToString()]);
                        if (section.secCount > 0)
                        {
                            if (section.type == SectionType.ExtractFileSections)
                            {
                                ExtractFilesSection(section.secCount);
                            }
                            else if (section.type == SectionType.MoveSections)
                            {
                                MoveSection(section.secCount);
                            }
                            else if (section.type == SectionType.DeleteSections)
                            {
                                DeleteSection(section.secCount);
                            }
                            else if (section.type == SectionType.OpenAccessSections)
                            {
                                OpenAccessSection(section.secCount);
                            }
                            else if (section.type == SectionType.SetLanguageSection)
                            {
                                // The language section is a single unnumbered section, so any
                                // positive count runs it exactly once.
                                SetLanguageSection();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        result = false;
                        SharedSources.Logger.Error(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                SharedSources.Logger.Error(ex);
            }
            return result;
        }

        /// <summary>
        /// For DELETESECTIONn, the File and Folder entries are used exactly as written, without
        /// alias expansion. Missing counts default to zero, in which case the section does nothing.
        /// </summary>
        private static void DeleteSection(int sectionsCount)
        {
            for (int i = 1; i <= sectionsCount; i++)
            {
                try
                {
                    String sectionName = "DELETESECTION" + i;
                    int withSubFolders = 0;
                    int withNonemptyFolders = 0;
                    int filesCount = 0;
                    int foldersCount = 0;

                    if (SCModifierIni.DoesParameterExist(sectionName, "WithSubFolders"))
                        withSubFolders = int.Parse(SCModifierIni[sectionName, "WithSubFolders"]);
                    if (SCModifierIni.DoesParameterExist(sectionName, "WithNonemptyFolders"))
                        withNonemptyFolders = int.Parse(SCModifierIni[sectionName, "WithNonemptyFolders"]);
                    if (SCModifierIni.DoesParameterExist(sectionName, "FilesCount"))
                        filesCount = int.Parse(SCModifierIni[sectionName, "FilesCount"]);
                    if (SCModifierIni.DoesParameterExist(sectionName, "FoldersCount"))
                        foldersCount = int.Parse(SCModifierIni[sectionName, "FoldersCount"]);

                    // Files that no longer exist are skipped, so running the same section again
                    // does not fail on them.
                    for (int j = 1; j <= filesCount; j++)
                    {
                        if (SCModifierIni.DoesParameterExist(sectionName, "File" + j))
                        {
                            String fileName = SCModifierIni[sectionName, "File" + j];
                            if (File.Exists(fileName))
                            {
                                File.Delete(fileName);
                            }
                        }
                    }

                    for (int j = 1; j <= foldersCount; j++)
                    {
                        if (SCModifierIni.DoesParameterExist(sectionName, "Folder" + j))
                        {
                            String directoryName = SCModifierIni[sectionName, "Folder" + j];
                            // A folder with subfolders needs WithSubFolders, one holding files needs WithNonemptyFolders.
                            if (Directory.Exists(directoryName) && (withSubFolders > 0 || Directory.GetDirectories(directoryName).Length == 0) &&
                                (withNonemptyFolders > 0 || Directory.GetFiles(directoryName, "*", SearchOption.AllDirectories).Length == 0))
                            {
                                // Deletes recursively once the checks above pass, including every
                                // file under the folder.
                                Directory.Delete(directoryName, true);
                            }
                        }
                    }

                }
                catch (Exception e)
                {
                    Error(e);
                }
            }
        }

        /// <summary>
        /// For MOVESECTIONn, copies the files matching each File pattern from SourceFolder to
        /// DestinationFolder. When DeleteSource is positive, each source file is removed after its
        /// copy. Nothing happens unless both folders are given and the source folder exists.
        /// </summary>
        private static void MoveSection(int sectionsCount)
        {
            for (int i = 1; i <= sectionsCount; i++)
            {
                try
                {
                    String sectionName = "MOVESECTION" + i;
                    String fullSourceFolderName = "";
                    String fullDestinationFolderName = "";
                    bool deleteSource = false;
                    int fileNamesCount = 0;

                    if (SCModifierIni.DoesParameterExist(sectionName, "SourceFolder"))
                        fullSourceFolderName = AliasesHelper.INSTANCE.MakeFullPath(SCModifierIni[sectionName, "SourceFolder"], false);

                    if (SCModifierIni.DoesParameterExist(sectionName, "DeleteSource"))
                        deleteSource = (int.Parse(SCModifierIni[sectionName, "DeleteSource"]) > 0);

                    if (SCModifierIni.DoesParameterExist(sectionName, "DestinationFolder"))
                        fullDestinationFolderName = AliasesHelper.INSTANCE.MakeFullPath(SCModifierIni[sectionName, "DestinationFolder"], false);

                    if (SCModifierIni.DoesParameterExist(sectionName, "FilesCount"))
                        fileNamesCount = int.Parse(SCModifierIni[sectionName, "FilesCount"]);


                    if (fullSourceFolderName.Length > 0 &&
                        fullDestinationFolderName.Length > 0 &&
                        Directory.Exists(fullSourceFolderName))
                    {
                        DirectoryInfo sourceDirectory = new DirectoryInfo(fullSourceFolderName);
                        DirectoryInfo destDirectory = new DirectoryInfo(fullDestinationFolderName);

                        if (!destDirectory.Exists)
                        {
                            // A new destination is created with the source folder's access
                            // control, and the next line replaces an existing destination's access
                            // control with the source's, so both cases end with the same
                            // permissions.
                            destDirectory.Create(sourceDirectory.GetAccessControl());
                        }
                        destDirectory.SetAccessControl(sourceDirectory.GetAccessControl());

                        if (fileNamesCount > 0)
                        {
                            for (int j = 1; j <= fileNamesCount; j++)
                            {
                                if (
                                    SCModifierIni.DoesParameterExist(sectionName, "File" + j))
                                {
                                    // Each File entry is a search pattern matched only at the top
                                    // level of the source folder, so one entry such as *.cfg can
                                    // match many files.
                                    String[] files = Directory.GetFiles(fullSourceFolderName, SCModifierIni[sectionName, "File" + j]);
                                    foreach (String f in files)
                                    {
                                        String destFile = fullDestinationFolderName + "\\" + Path.GetFileName(f);
                                        FileInfo sourceFile = new FileInfo(f);
                                        // Copying and then optionally deleting means an existing
                                        // destination file is overwritten and then receives the
                                        // source file's access control.
                                        sourceFile.CopyTo(destFile, true);
                                        FileInfo destFileInfo = new FileInfo(destFile);
                                        destFileInfo.SetAccessControl(sourceFile.GetAccessControl());
                                        if (deleteSource)
                                        {
                                            sourceFile.Delete();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Error(e);
                }
            }
        }

        /// <summary>
        /// Reads SourceLanguageFile and writes the language and defaults into the two target INI
        /// files named by the section, but only when its Language lng value is non-empty. Each
        /// target is optional and is handled on its own.
        /// </summary>
        private static void SetLanguageSection()
        {
            try
            {
                String sectionName = "SETLANGUAGESECTION";
                String fullSourceLanguageFile = "";
                String fullSCFile = "";
                String fullINPFile = "";

                if (SCModifierIni.DoesParameterExist(sectionName, "SourceLanguageFile"))
                    fullSourceLanguageFile = AliasesHelper.INSTANCE.MakeFullPath(SCModifierIni[sectionName, "SourceLanguageFile"], false);

                if (fullSourceLanguageFile.Length > 0 && File.Exists(fullSourceLanguageFile))
                {
                    Log("Finded source language file : " + fullSourceLanguageFile, LogMessageLevel.Info);
                    INIFile inicfg = new INIFile(fullSourceLanguageFile);
                    String language = "";
                    try
                    {
                        if (inicfg.DoesParameterExist("Language", "lng"))
                        {
                            language = inicfg["Language", "lng"];
                            Log("Language: " + language, LogMessageLevel.Info);
                        }
                    }
                    catch (Exception e)
                    {
                        // A read failure is treated like a missing language, so neither target
                        // file is touched.
                        language = "";
                        Error(e);
                    }

                    if (language.Length > 0)
                    {
                        String dat = "";
                        if (SCModifierIni.DoesParameterExist(sectionName, "DornezoCAMdskFile"))
                        {
                            fullSCFile = AliasesHelper.INSTANCE.MakeFullPath(SCModifierIni[sectionName, "DornezoCAMdskFile"], false);
                            if (fullSCFile.Length > 0)
                            {
                                if (!File.Exists(fullSCFile))
                                {
                                    // A missing target is created as an empty UTF-16 file and
                                    // opened to Users before any values are written into it.
                                    File.WriteAllText(fullSCFile, "", System.Text.Encoding.Unicode);
                                    SetModifyPermissionsToUsers(fullSCFile);
                                }
                                Log("Update DornezoCAMdskFile: " + fullSCFile, LogMessageLevel.Info);
                                INIFile.IniWriteValue("Files", "Language", language, fullSCFile);
                                if (inicfg.DoesParameterExist("Defaults", "MUnits"))
                                {
                                    dat = inicfg["Defaults", "MUnits"];
                                }
                                else
                                {
                                    // MUnits and Background fall back to 0 when the source lacks
                                    // them. ToolLibrary is written only when present, which leaves
                                    // any existing value in the target as it was.
                                    dat = "0";
                                }
                                INIFile.IniWriteValue("Defaults", "MUnits", dat, fullSCFile);
                                if (inicfg.DoesParameterExist("Defaults", "ToolLibrary"))
                                {
                                    dat = inicfg["Defaults", "ToolLibrary"];
                                    INIFile.IniWriteValue("Defaults", "ToolLibrary", dat, fullSCFile);
                                }

                                if (inicfg.DoesParameterExist("Defaults", "Background"))
                                {

                                    dat = inicfg["Defaults", "Background"];
                                }
                                else
                                {
                                    dat = "0";
                                }
                                INIFile.IniWriteValue("Defaults", "Background", dat, fullSCFile);
                            }
                        }

                        if (SCModifierIni.DoesParameterExist(sectionName, "INPdskFile"))
                        {
                            fullINPFile = AliasesHelper.INSTANCE.MakeFullPath(SCModifierIni[sectionName, "INPdskFile"], false);
                            if (fullINPFile.Length > 0)
                            {
                                // The containing directory is created first so that the empty file
                                // below can be written.
                                if (!Directory.Exists(Path.GetDirectoryName(fullINPFile)))
                                {
                                    Directory.CreateDirectory(Path.GetDirectoryName(fullINPFile));
                                }

                                if (!File.Exists(fullINPFile))
                                {
                                    File.WriteAllText(fullINPFile, "", System.Text.Encoding.Unicode);
                                    SetModifyPermissionsToUsers(fullINPFile);
                                }
                                Log("Update INPdskFile: " + fullINPFile, LogMessageLevel.Info);
                                if (inicfg.DoesParameterExist("Language", "Inplng"))
                                {
                                    dat = inicfg["Language", "Inplng"];
                                }
                                else
                                {
                                    // Without Inplng, the Language file entry is written as empty,
                                    // which clears any earlier value.
                                    dat = "";
                                }
                                INIFile.IniWriteValue("Paths", "Language file", dat, fullINPFile);
                            }
                        }
                    }
                }
            }
            catch (Exception e) { Error(e); }
        }

        /// <summary>
        /// Merges every parameter of sourceFile into destFile, creating destFile with Users Modify
        /// rights if it does not exist. Matching parameters are overwritten, and parameters in
        /// destFile that the source lacks are kept.
        /// </summary>
        public static void CopyAllParamsFrom(String sourceFile, String destFile)
        {
            try
            {
                if (!File.Exists(destFile))
                {
                    File.Create(destFile).Dispose();
                    SCModifierHelper.SetModifyPermissionsToUsers(destFile);
                }

                INIFile iniSource = new INIFile(sourceFile);
                INIFile iniDest = new INIFile(destFile);

                foreach (var section in iniSource._sections.AsEnumerable())
                {
                    foreach (var parameter in section.Value.AsEnumerable())
                    {
                        INIFile.IniWriteValue(section.Key, parameter.Key, parameter.Value, destFile);
                    }
                }
            }
            catch (Exception ex)
            {
                Error(ex);
            }
        }

        /// <summary>
        /// For EXTRACTFILESECTIONn, the SourceFile path may carry a wildcard in its last segment,
        /// and DestinationFolder must already exist. Otherwise the raw and expanded values are
        /// logged and the section is skipped.
        /// </summary>
        private static void ExtractFilesSection(int sectionsCount)
        {
            for (int i = 1; i <= sectionsCount; i++)
            {
                try
                {
                    String sectionName = "EXTRACTFILESECTION" + i;
                    String fullSourceFileName = "";
                    String fullDestinationFolderName = "";

                    if (SCModifierIni.DoesParameterExist(sectionName, "SourceFile"))
                        fullSourceFileName = AliasesHelper.INSTANCE.MakeFullPath(SCModifierIni[sectionName, "SourceFile"], true);

                    if (SCModifierIni.DoesParameterExist(sectionName, "DestinationFolder"))
                        fullDestinationFolderName = AliasesHelper.INSTANCE.MakeFullPath(SCModifierIni[sectionName, "DestinationFolder"], false);

                    if (fullSourceFileName.Length > 0 &&
                        fullDestinationFolderName.Length > 0 &&
                        Directory.Exists(fullDestinationFolderName))
                    {
                        // Splits at the last backslash into folder and pattern, so
                        // C:\Pkg\extra*.zip gives folder C:\Pkg\ and pattern extra*.zip. A path
                        // with no backslash gives an empty folder, which GetFiles rejects, and the
                        // section's catch logs the error.
                        String shortFileName = fullSourceFileName.Substring(fullSourceFileName.LastIndexOf("\\") + 1);
                        String[] files = Directory.GetFiles(fullSourceFileName.Substring(0, fullSourceFileName.Length - shortFileName.Length), shortFileName);
                        foreach (String f in files)
                        {
                            try
                            {
                                Log("Extract Additional File: " + fullSourceFileName, LogMessageLevel.Info);
                                // Executables are run hidden with /auto and the quoted
                                // destination, and each must finish before the next match; any
                                // other match is read as a zip archive.
                                if (Path.GetExtension(f).ToLower().Equals(".exe"))
                                {
                                    try
                                    {
                                        using (var proc = new Process())
                                        {
                                            proc.StartInfo.FileName = f;
                                            proc.StartInfo.Arguments = " /auto \"" + fullDestinationFolderName + "\"";
                                            proc.StartInfo.RedirectStandardOutput = true;
                                            proc.StartInfo.UseShellExecute = false;
                                            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                                            proc.Start();
                                            // Standard output is drained before WaitForExit, so a
                                            // child that fills the redirected pipe cannot block
                                            // while this side waits.
                                            proc.StandardOutput.ReadToEnd();
                                            proc.WaitForExit();
                                        }
                                    }
                                    catch (Exception ex) { Error(ex); }
                                }
                                else
                                {
                                    if (Directory.Exists(fullDestinationFolderName))
                                    {
                                        Directory.CreateDirectory(fullDestinationFolderName);
                                    }
                                    using (ZipFile zip = ZipFile.Read(f))
                                    {
                                        // Existing files in the destination are overwritten
                                        // without prompting.
                                        zip.ExtractAll(fullDestinationFolderName, ExtractExistingFileAction.OverwriteSilently);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Error(ex);
                            }
                        }
                    }
                    else
                    {
                        // SourceFile is read again in raw form so that the log shows both the
                        // alias and its expansion.
                        Log("Extract files. Incorrect params. Source file: " + SCModifierIni[sectionName, "SourceFile"] +
                            " Decoded Alias: " + fullSourceFileName + ". Destination: " + fullDestinationFolderName, LogMessageLevel.Info);
                    }
                }
                catch (Exception e)
                {
                    Error(e);
                }
            }
        }

        /// <summary>
        /// For OPENACCESSSECTIONn, grants Users Modify rights on each FolderN and FileN after alias
        /// expansion. Folders must exist while files are not checked, and each entry has its own
        /// catch so one failure does not stop the rest.
        /// </summary>
        private static void OpenAccessSection(int sectionsCount)
        {
            for (int i = 1; i <= sectionsCount; i++)
            {
                try
                {
                    String sectionName = "OPENACCESSSECTION" + i;
                    int withSubFolders = 0;
                    int foldersCount = 0;
                    int filesCount = 0;

                    if (SCModifierIni.DoesParameterExist(sectionName, "WithSubFolders")) withSubFolders = int.Parse(SCModifierIni[sectionName, "WithSubFolders"]);
                    if (SCModifierIni.DoesParameterExist(sectionName, "FoldersCount")) foldersCount = int.Parse(SCModifierIni[sectionName, "FoldersCount"]);
                    if (SCModifierIni.DoesParameterExist(sectionName, "FilesCount")) filesCount = int.Parse(SCModifierIni[sectionName, "FilesCount"]);

                    for (int j = 1; j <= foldersCount; j++)
                    {
                        try
                        {
                            String fullFolderName = AliasesHelper.INSTANCE.MakeFullPath(SCModifierIni[sectionName, "Folder" + j], false);
                            // An empty expansion is logged as an alias error and the entry is
                            // skipped.
                            if (fullFolderName.Length == 0)
                            {
                                Log("Make full path from alias error. " + SCModifierIni[sectionName, "Folder" + j] + ". Path:" + fullFolderName, LogMessageLevel.Info);
                                continue;
                            }
                            if (!Directory.Exists(fullFolderName))
                            {
                                Log("Folder is not exists.  " + SCModifierIni[sectionName, "Folder" + j] + ". Path:" + fullFolderName, LogMessageLevel.Info);
                                continue;
                            }
                            Log("Open access to " + fullFolderName, LogMessageLevel.Info);
                            SetModifyPermissionsToUsers(fullFolderName);
                        }
                        catch (Exception e)
                        {
                            Error(e);
                        }
                    }

                    for (int j = 1; j <= filesCount; j++)
                    {
                        try
                        {
                            String fullFileName = AliasesHelper.INSTANCE.MakeFullPath(SCModifierIni[sectionName, "File" + j], false);
                            if (fullFileName.Length == 0)
                            {
                                Log("Make full path from alias error. " + SCModifierIni[sectionName, "File" + j] + ". Path:" + fullFileName, LogMessageLevel.Info);
                                continue;
                            }
                            Log("Open access to " + fullFileName, LogMessageLevel.Info);
                            SetModifyPermissionsToUsers(fullFileName);
                        }
                        catch (Exception e)
                        {
                            Error(e);
                        }
                    }
                }
                catch (Exception e)
                {
                    Error(e);
                }
            }
        }

        /// <summary>
        /// Gives the built-in Users group Modify rights on path through two rules: one on the
        /// object itself and one inherit-only rule passed to child files and folders. Failures are
        /// logged rather than thrown.
        /// </summary>
        public static void SetModifyPermissionsToUsers(String path)
        {
            try
            {
                SecurityIdentifier users = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                FileSystemAccessRule usersFileSystemAccessRule =
                    new FileSystemAccessRule(users, FileSystemRights.Modify, InheritanceFlags.None, PropagationFlags.NoPropagateInherit, AccessControlType.Allow);
                DirectoryInfo dirInfo = new DirectoryInfo(path);
                DirectorySecurity dirSecurity = dirInfo.GetAccessControl(AccessControlSections.Access);
                bool isAdded;
                // Set replaces the existing Users allow rules on the object with this one, so
                // repeated calls do not stack duplicate rules.
                dirSecurity.ModifyAccessRule(AccessControlModification.Set, usersFileSystemAccessRule, out isAdded);
                if (false == isAdded)
                {
                    Log("Failed to give modify permission to all users for path " + path, LogMessageLevel.Info);
                }
                FileSystemAccessRule inheritedFileSystemAccessRule =
                    new FileSystemAccessRule(users, FileSystemRights.Modify, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.InheritOnly, AccessControlType.Allow);
                bool isExist;
                // Add merges into a matching rule if one exists, and the flag reports whether the
                // change was applied.
                dirSecurity.ModifyAccessRule(AccessControlModification.Add, inheritedFileSystemAccessRule, out isExist);
                if (false == isExist)
                {
                    Log("Failed to give modify permission inheritance to all users for " + path, LogMessageLevel.Info);
                }
                // Neither rule takes effect until the modified security is written back here.
                dirInfo.SetAccessControl(dirSecurity);
            }
            catch (Exception e)
            {
                Error(e);
            }
        }
    }
}
