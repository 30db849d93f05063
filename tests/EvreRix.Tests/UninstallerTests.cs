/*
 * Checks the uninstaller's folder cleaner, which finds the install folder through INSTDIR in the
 * test registry key. It must remove installed files and emptied folders, and delete user data only
 * when EnabledUserDataCleaning is on.
 */
using System.IO;
using Microsoft.Win32;
using SelreFen.Models.Cleaner;
using SharedSources;
using Xunit;

namespace EvreRix.Tests
{
    public class UninstallerTests
    {
        [Fact]
        public void CleaningDeletesListedFilesAndEmptiedFoldersButKeepsUserData()
        {
            using (ConstantsScope scope = new ConstantsScope())
            {
                string instDir = Path.Combine(scope.Folder, "Suite");
                Directory.CreateDirectory(Path.Combine(instDir, "Uninstallers", "Remote"));
                Directory.CreateDirectory(Path.Combine(instDir, "Empty", "Sub"));
                foreach (string name in new[] { "install.log", "sname.dll", "uninstaller.exe", "stNLC.ini" })
                {
                    File.WriteAllText(Path.Combine(instDir, name), name);
                }
                File.WriteAllText(Path.Combine(instDir, "Uninstallers", "Remote", "install.log"), "log");
                Registry.LocalMachine.CreateSubKey(PublicConstants.MainRegkey).SetValue("INSTDIR", instDir);

                FolderCleaner.StartClean();

                // Only stNLC.ini survives the first pass, and every subfolder goes, both the empty
                // ones and the one emptied of its install.log.
                Assert.Equal(new[] { Path.Combine(instDir, "stNLC.ini") }, Directory.GetFiles(instDir));
                Assert.Empty(Directory.GetDirectories(instDir));

                try
                {
                    FolderCleaner.EnabledUserDataCleaning = true;
                    FolderCleaner.StartClean();
                    Assert.False(Directory.Exists(instDir));
                }
                finally
                {
                    // The flag is static, so it is reset even when the assertion fails, keeping it
                    // from leaking into later tests.
                    FolderCleaner.EnabledUserDataCleaning = false;
                }
            }
        }
    }
}
