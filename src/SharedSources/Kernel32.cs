using System.Runtime.InteropServices;

namespace SharedSources
{
    public static class Kernel32
    {
        /// <summary>
        /// Unicode entry point. nSize is the buffer length in characters, and the result counts the
        /// characters copied, excluding the terminating null.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetPrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpDefault,
            [In, Out]
      char[] lpReturnString,
            int nSize,
            string lpFilename);

        /// <summary>
        /// Unicode like the reader above, so the text written is the text read back.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        public static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
    }
}
