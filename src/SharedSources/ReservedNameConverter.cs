/*
 * Substitutes a value for a placeholder token such as %s or %n inside a string, accepting ASCII or
 * full-width percent, an optional space and either letter case. Spaces are added so the value does
 * not run into neighbouring text.
 */
using System;

namespace SharedSources
{
    public class ReservedNameConverter
    {
        public static readonly string[] DistNamePatters = new string[] { "%s", "% s", "%S", "% S", "％s", "％ s", "％S", "％ S" };
        public static readonly string[] NumPatters = new string[] { "%n", "% n", "%N", "% N", "％n", "％ n", "％N", "％ N" };

        #region public methods
        public static string ConvertReservedName(string s, string value, string[] reservedNamePatterns)
        {
            // Null or empty input yields an empty string; if no pattern matches, s is returned
            // unchanged.
            if (s == null || s.Length == 0) return "";
            foreach (string distName in reservedNamePatterns)
            {
                try
                {
                    int startIndex = s.IndexOf(distName);
                    if (startIndex >= 0)
                    {
                        // Patterns are tried in array order and the first one found decides the
                        // result; Replace swaps every occurrence of it.
                        if (s.StartsWith(distName))
                        {
                            // Example: s = "%sSetup", value = "Cam": the remainder "Setup" has no
                            // leading space, so the result is "Cam Setup".
                            if (!s.Replace(distName, "").StartsWith(" ")) value = value + " ";
                            return s.Replace(distName, value);
                        }
                        if (s.EndsWith(distName))
                        {
                            if (!s[startIndex - 1].Equals(' ')) value = " " + value;
                            return s.Replace(distName, value);
                        }
                        if (s.Contains(distName))
                        {
                            if (!s[startIndex + distName.Length].Equals(' ')) value = value + " ";
                            if (!s[startIndex - 1].Equals(' ')) value = " " + value;
                            return s.Replace(distName, value);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
            return s;
        }
        #endregion
    }
}
