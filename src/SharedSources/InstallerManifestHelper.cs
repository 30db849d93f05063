/*
 * Parses installer manifest text in INI format and serves single values from it, falling back to
 * defaults. SetManifestContent stores the parsed data in one static field that ManifestInitialized
 * and LoadParamFromManifest both read, so it must be called first; until then every lookup returns
 * its default. The public string fields name the sections and keys that callers pass in.
 */
using IniParser;
using IniParser.Model;
using System;
using System.IO;
using System.Text;

namespace SharedSources
{
    public class InstallerManifestHelper
    {
        private static IniData INIdata { get; set; } = null;
        public static readonly string HeaderSection = "Header";
        public static readonly string VisualizationSection = "Visualization";
        public static readonly string InstallerImagesSection = "InstallerImages";
        public static readonly string SlideSection = "Slide";
        public static readonly string SlideImageKey = "Image";
        public static readonly string SlideHeaderKey = "Header";
        public static readonly string SlideDescriptionKey = "Description";
        public static readonly string SlideLinkKey = "Link";
        public static readonly string LogoImageKey = "LogoImage";

        public static readonly string SlidesCountKey = "Slides_count";
        public static readonly string ChangeIntervalKey = "Change_Interval";

        /// <summary>
        /// On a parse error the exception is logged and any data parsed earlier stays in place.
        /// </summary>
        public static void SetManifestContent(string content)
        {
            try
            {
                var iniParser = new FileIniDataParser();
                byte[] byteArray = Encoding.UTF8.GetBytes(content);
                MemoryStream stream = new MemoryStream(byteArray);

                INIdata = iniParser.ReadData(new System.IO.StreamReader(stream));
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        public static bool ManifestInitialized()
        {
            return (INIdata != null && (INIdata.Sections.Count > 0));
        }

        /// <summary>
        /// Returns defautValue when nothing has been parsed, when the value is null or empty, or
        /// when the lookup throws. Example: a Header ExeName key that is present but empty returns
        /// the default. Every result is logged as param=value.
        /// </summary>
        public static string LoadParamFromManifest(string section, string param, string defautValue)
        {
            string paramValue = "";

            try
            {
                if (INIdata != null)
                {
                    paramValue = INIdata[section].GetKeyData(param).Value;
                }

                if (paramValue == null || paramValue.Length == 0)
                {
                    paramValue = defautValue;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                paramValue = defautValue;
            }

            Logger.Log(param + "=" + paramValue, Logger.LogMessageLevel.Info);

            return paramValue;
        }
    }
}
