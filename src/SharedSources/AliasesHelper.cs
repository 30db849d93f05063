/*
 * Turns paths written as $(ALIAS)\rest into absolute paths by replacing the alias with a folder
 * built from system special folders and PublicConstants. The single INSTANCE fills its alias list
 * in the constructor, so the folder strings use the PublicConstants values current at that moment.
 * MakeFullPath gets the alias name with GetAliasNameFromPath, looks it up with GetPathByAliasName,
 * and resolves the rest of the path under it. Every method logs errors and returns an empty string
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace SharedSources
{
    public class AliasesHelper
    {
        /// <summary>
        /// If any Add throws, the list keeps only the aliases added before it.
        /// </summary>
        private AliasesHelper()
        {
            try
            {
                Aliases.Add(new Alias("SETUPEXEDIR", PublicConstants.ExeDir));
                Aliases.Add(new Alias("INSTALLDIR", PublicConstants.InstallationFolder));
                Aliases.Add(new Alias("PROGRAM_APPDATA", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\" + PublicConstants.CompanyName + @"\" + PublicConstants.ShortName + @"\Version " + PublicConstants.CamVersion));
                Aliases.Add(new Alias("COMMON_APPDATA", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                Aliases.Add(new Alias("PROGRAM_COMMON_DOCUMENTS", Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + @"\" + PublicConstants.ShortName + @"\Version " + PublicConstants.CamVersion));
                Aliases.Add(new Alias("PROGRAM_PERSONAL", Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + PublicConstants.ShortName + @"\Version " + PublicConstants.CamVersion));
                Aliases.Add(new Alias("PROGRAM_COMMON_APPDATA", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + PublicConstants.CompanyName + @"\" + PublicConstants.ShortName + @"\Version " + PublicConstants.CamVersion));
                Aliases.Add(new Alias("LICENCE_COMMON_APPDATA", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + PublicConstants.CompanyName + @"\Licence"));
                Aliases.Add(new Alias("CONTAINERS_LIC_FOLDER", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + PublicConstants.CompanyName + @"\Common Licenses"));
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }


        public static AliasesHelper INSTANCE = new AliasesHelper();

        private List<Alias> Aliases = new List<Alias>();

        /// <summary>
        /// The mask is the text after the last backslash. Example with withMask,
        /// "$(INSTALLDIR)\bin\*.dll": the part before the mask loses its alias prefix, is resolved
        /// under the install folder, and gets the mask appended after a backslash. Without
        /// withMask, wildcard pieces are stripped first, so "$(INSTALLDIR)\bin\*.*" resolves to the
        /// bin folder itself. An unknown alias gives an empty base, and the remainder then resolves
        /// against the current directory.
        /// </summary>
        public string MakeFullPath(string path, bool withMask = false)
        {
            string fullPath = "";

            try
            {
                string name = GetAliasNameFromPath(path);
                string mask = path.Substring(path.LastIndexOf(@"\") + 1);

                if (withMask)
                {
                    fullPath = Path.GetFullPath(Path.Combine(GetPathByAliasName(name), path.Substring(0, path.Length - mask.Length).Replace("$(" + name + ")\\", "").Replace("$(" + name + ")", "")));
                    fullPath = fullPath + @"\" + mask;
                }
                else
                {
                    fullPath = Path.GetFullPath(Path.Combine(GetPathByAliasName(name), path.Replace("*.*", "").Replace("*.", "").Replace("*", "").Replace("$(" + name + ")\\", "").Replace("$(" + name + ")", "")));
                }

            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return fullPath;
        }

        private string GetAliasNameFromPath(string pathWithAlias)
        {
            string name = "";

            try
            {
                // \w* also yields empty matches. For "$(INSTALLDIR)\bin" the matches are "" at
                // "$", "" at "(", then "INSTALLDIR", so index 2 holds the name only when the path
                // starts with "$(". With fewer than three matches the indexer throws and the
                // result is "".
                Regex regex = new Regex(@"(\w*)");
                name = regex.Matches(pathWithAlias)[2].Value;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return name;
        }

        /// <summary>
        /// Compares names case-insensitively and returns the first match. With no match, or a null
        /// name, the result is an empty string.
        /// </summary>
        public string GetPathByAliasName(string name)
        {
            string path = "";

            try
            {
                foreach (var alias in Aliases)
                {
                    if (alias.name.ToLower().Equals(name.ToLower()))
                    {
                        return alias.GetPath();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return path;
        }

    }
}
