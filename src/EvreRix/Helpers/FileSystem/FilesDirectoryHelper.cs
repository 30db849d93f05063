using System.IO;

namespace EvreRix.Helpers.FileSystem
{
    public class FilesDirectoryHelper
    {
        /// <summary>
        /// Whole megabytes, rounded down: 5 242 880 bytes give "5 Mb".
        /// </summary>
        public static string GetSizeString(long bytes)
        {
            return (bytes / 1024 / 1024) + " Mb";
        }

        /// <summary>
        /// The free bytes on the drive that holds path; the folder itself need not exist yet.
        /// </summary>
        public static long GetSelectedDiskSizeByPath(string path)
        {
            return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path))).AvailableFreeSpace;
        }

        public static void CopyFilesRecursively(string sourcePath, string targetPath)
        {
            foreach (string dirPath in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(dirPath.Replace(sourcePath, targetPath));
            }

            foreach (string filePath in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
            {
                File.Copy(filePath, filePath.Replace(sourcePath, targetPath), true);
            }
        }

        public static string FirstLetterToUpper(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }

            return char.ToUpper(s[0]) + s.Substring(1);
        }
    }
}
