using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SharedSources
{
    public class Md5Checker
    {
        /// <summary>
        /// Returns 32 lowercase hex characters. A missing or locked file throws to the caller.
        /// </summary>
        public static string GetHash(string pathSrc)
        {
            string filename = pathSrc;
            StringBuilder sbCrcTest = new StringBuilder();

            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(filename))
                {
                    foreach (byte b in md5.ComputeHash(stream))
                        sbCrcTest.Append(b.ToString("x2").ToLower());
                }
            }

            return sbCrcTest.ToString();
        }
    }
}
