using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace EvreRix.Helpers
{
    /// <summary>
    /// Managed reader and writer of INI files, in place of the kernel32 profile functions. Section
    /// and key names are matched ignoring case, the first of a repeated key wins, and a missing
    /// value reads as "".
    /// </summary>
    public class INIFile
    {
        public readonly Dictionary<string, Dictionary<string, string>> _sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        private readonly string path;

        public INIFile(string path)
        {
            this.path = path;
            Encoding encoding;
            Dictionary<string, string> section = null;

            foreach (string rawLine in ReadLines(path, out encoding))
            {
                string line = rawLine.Trim();

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    if (!_sections.TryGetValue(name, out section))
                    {
                        section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        _sections.Add(name, section);
                    }
                }
                else if (section != null && line.Contains("=") && !line.StartsWith(";"))
                {
                    string key = line.Substring(0, line.IndexOf('=')).Trim();
                    if (!section.ContainsKey(key))
                    {
                        section.Add(key, line.Substring(line.IndexOf('=') + 1).Trim());
                    }
                }
            }
        }

        public string this[string section, string key]
        {
            get
            {
                return DoesParameterExist(section, key) ? _sections[section][key] : "";
            }
        }

        public bool DoesParameterExist(string section, string key)
        {
            return _sections.ContainsKey(section) && _sections[section].ContainsKey(key);
        }

        /// <summary>
        /// With key null this gives the key names of the section in file order, otherwise the value
        /// as a one-item array. A missing key gives defaultValue, or nothing when that is null.
        /// </summary>
        public string[] GetPrivateProfileString(string section, string key, string defaultValue, string file)
        {
            INIFile ini = file == path ? this : new INIFile(file);

            if (key == null)
            {
                return ini._sections.ContainsKey(section) ? new List<string>(ini._sections[section].Keys).ToArray() : new string[0];
            }

            if (ini.DoesParameterExist(section, key))
            {
                return new string[] { ini[section, key] };
            }

            return defaultValue == null ? new string[0] : new string[] { defaultValue };
        }

        /// <summary>
        /// Replaces the key's line, or adds it at the end of its section, or adds the section at the
        /// end of the file. The other lines and the file's encoding are kept; a missing file is
        /// created.
        /// </summary>
        public static void IniWriteValue(string section, string key, string value, string file)
        {
            Encoding encoding;
            List<string> lines = new List<string>(ReadLines(file, out encoding));
            int sectionStart = lines.FindIndex(l => l.Trim().Equals("[" + section + "]", StringComparison.OrdinalIgnoreCase));

            if (sectionStart < 0)
            {
                lines.Add("[" + section + "]");
                lines.Add(key + "=" + value);
            }
            else
            {
                int insertAt = sectionStart + 1;
                for (int i = sectionStart + 1; i < lines.Count && !lines[i].Trim().StartsWith("["); i++)
                {
                    string line = lines[i].Trim();
                    if (line.Contains("=") && line.Substring(0, line.IndexOf('=')).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                    {
                        lines[i] = key + "=" + value;
                        insertAt = -1;
                        break;
                    }

                    if (line.Length > 0)
                    {
                        insertAt = i + 1;
                    }
                }

                if (insertAt >= 0)
                {
                    lines.Insert(insertAt, key + "=" + value);
                }
            }

            File.WriteAllText(file, string.Join("\r\n", lines) + "\r\n", encoding);
        }

        /// <summary>
        /// The encoding comes from the byte order mark; a file without one is read and written as
        /// UTF-8 without a mark.
        /// </summary>
        private static string[] ReadLines(string path, out Encoding encoding)
        {
            encoding = new UTF8Encoding(false);
            if (!File.Exists(path))
            {
                return new string[0];
            }

            using (StreamReader reader = new StreamReader(path, encoding, true))
            {
                string text = reader.ReadToEnd();
                encoding = reader.CurrentEncoding;
                return text.Length == 0 ? new string[0] : text.Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
            }
        }
    }
}
