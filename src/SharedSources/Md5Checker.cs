/*
 * Returns the MD5 of a file's contents as 32 lowercase hex characters, two per byte; errors such
 * as a missing file are not caught and reach the caller.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SharedSources
{
    public class Md5Checker
    {
        public static string GetHash(string pathSrc)
        {
            StringBuilder hash = new StringBuilder();

            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(pathSrc))
                {
                    foreach (byte b in md5.ComputeHash(stream))
                        hash.Append(b.ToString("x2"));
                }
            }

            return hash.ToString();
        }
    }
}
