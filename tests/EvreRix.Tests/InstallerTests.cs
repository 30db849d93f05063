/*
 * Runs installer pieces against real files in a scoped temp folder. The pieces are the modifier
 * script that extracts, deletes and writes language settings, the INI writer, the offline module
 * manifest reader and the embedded uninstaller. Each test sets the constants it needs inside a
 * ConstantsScope, so paths resolve into the test's own folder.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using EvreRix.Helpers;
using EvreRix.Helpers.Modules;
using Ionic.Zip;
using SelreFen.Models.Cleaner;
using SharedSources;
using Xunit;

namespace EvreRix.Tests
{
    public class InstallerTests
    {
        [Fact]
        public async Task ModifierExtractsDeletesAndSetsTheLanguage()
        {
            using (ConstantsScope scope = new ConstantsScope())
            {
                PublicConstants.InstallationFolder = scope.Folder;
                string dir = scope.Folder;
                using (ZipFile zip = new ZipFile())
                {
                    zip.AddEntry("readme.txt", "extracted");
                    zip.Save(Path.Combine(dir, "pack.zip"));
                }
                Directory.CreateDirectory(Path.Combine(dir, "out"));
                Directory.CreateDirectory(Path.Combine(dir, "old"));
                File.WriteAllText(Path.Combine(dir, "old.txt"), "old");
                // kept has content, so a plain delete section must leave it; full gets the same
                // content for the section that allows non-empty folders.
                Directory.CreateDirectory(Path.Combine(dir, "kept", "sub"));
                File.WriteAllText(Path.Combine(dir, "kept", "sub", "data.txt"), "data");
                Directory.CreateDirectory(Path.Combine(dir, "full", "sub"));
                File.WriteAllText(Path.Combine(dir, "full", "sub", "data.txt"), "data");
                // An installer that writes more than a pipe holds must not hang the modifier.
                File.WriteAllText(Path.Combine(dir, "noisy.exe"), "#!/bin/sh\nhead -c 200000 /dev/zero\n");
                // The script runs through /bin/sh, so it needs the execute bit before it can be
                // started.
                System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, "noisy.exe")).WaitForExit();
                File.WriteAllText(Path.Combine(dir, "lang.ini"), "[Language]\nlng=Russian\nInplng=rus.lng\n[Defaults]\nMUnits=1\n");

                // The header counts say how many numbered sections of each kind are read: two
                // extract, two delete and one language section here.
                SCModifierHelper.InitSCModifier(
                    "[HEADER]\nCompany=Acme\nProduct=Cam\nVersion=14\nLicence=\nExtractFileSections=2\nMoveSections=0\nDeleteSections=2\n" +
                    "OpenAccessSections=0\nRegisterSections=0\nSetLanguageSection=1\nMakeLicenceSection=0\n" +
                    "[EXTRACTFILESECTION1]\nSourceFile=$(INSTALLDIR)\\pack.zip\nDestinationFolder=$(INSTALLDIR)\\out\n" +
                    "[EXTRACTFILESECTION2]\nSourceFile=$(INSTALLDIR)\\noisy.exe\nDestinationFolder=$(INSTALLDIR)\\out\n" +
                    "[DELETESECTION1]\nFilesCount=1\nFile1=" + Path.Combine(dir, "old.txt") + "\nFoldersCount=2\nFolder1=" + Path.Combine(dir, "old") + "\nFolder2=" + Path.Combine(dir, "kept") + "\n" +
                    "[DELETESECTION2]\nWithSubFolders=1\nWithNonemptyFolders=1\nFoldersCount=1\nFolder1=" + Path.Combine(dir, "full") + "\n" +
                    "[SETLANGUAGESECTION]\nSourceLanguageFile=$(INSTALLDIR)\\lang.ini\nDornezoCAMdskFile=$(INSTALLDIR)\\cam.dsk\nINPdskFile=$(INSTALLDIR)\\inp.dsk\n");

                // Racing against a 30-second delay turns a hang into a failed assertion instead of
                // a stuck test run.
                var modify = Task.Run(() => SCModifierHelper.StartModify());
                Assert.Same(modify, await Task.WhenAny(modify, Task.Delay(30000)));
                Assert.True(await modify);

                Assert.Equal("extracted", File.ReadAllText(Path.Combine(dir, "out", "readme.txt")));
                Assert.False(File.Exists(Path.Combine(dir, "old.txt")));
                Assert.False(Directory.Exists(Path.Combine(dir, "old")));
                // Delete section 1 removed the file and the empty folder but left the non-empty
                // one. Section 2, with both With flags set, removed full together with its
                // subfolder.
                Assert.True(File.Exists(Path.Combine(dir, "kept", "sub", "data.txt")));
                Assert.False(Directory.Exists(Path.Combine(dir, "full")));
                // lng lands as Language in [Files] and MUnits is carried into [Defaults].
                // Background is written as 0 though the source has none, and Inplng becomes
                // Language file in inp.dsk.
                INIFile dsk = new INIFile(Path.Combine(dir, "cam.dsk"));
                Assert.Equal("Russian", dsk["Files", "Language"]);
                Assert.Equal("1", dsk["Defaults", "MUnits"]);
                Assert.Equal("0", dsk["Defaults", "Background"]);
                Assert.Equal("rus.lng", new INIFile(Path.Combine(dir, "inp.dsk"))["Paths", "Language file"]);
                // The first two bytes are the UTF-16 little-endian byte order mark, so cam.dsk is
                // written in that encoding.
                Assert.Equal(new byte[] { 0xFF, 0xFE }, File.ReadAllBytes(Path.Combine(dir, "cam.dsk")).Take(2));

                // A header count that is not a number fails the run.
                SCModifierHelper.InitSCModifier("[HEADER]\nExtractFileSections=x\n");
                Assert.False(SCModifierHelper.StartModify());
            }
        }

        [Fact]
        public void IniWriteValueReplacesOrAddsOneKeyAndKeepsTheRest()
        {
            using (ConstantsScope scope = new ConstantsScope())
            {
                string file = Path.Combine(scope.Folder, "settings.ini");
                File.WriteAllText(file, "; comment\n[Files]\nlanguage=English\nUnits=0\n\n[Other]\nKey=1\n");

                // Section and key match regardless of case: FILES finds [Files], and
                // language=English is replaced using the caller's spelling Language.
                INIFile.IniWriteValue("FILES", "Language", "Russian", file);
                // A new key goes at the end of its section, before the blank line, and a new
                // section is appended at the end of the file.
                INIFile.IniWriteValue("Files", "Tools", "lib.stl", file);
                INIFile.IniWriteValue("New", "A", "b", file);

                // Line endings come back as CRLF, and the comment line and the other section are
                // untouched.
                Assert.Equal("; comment\r\n[Files]\r\nLanguage=Russian\r\nUnits=0\r\nTools=lib.stl\r\n\r\n[Other]\r\nKey=1\r\n[New]\r\nA=b\r\n", File.ReadAllText(file));
                INIFile ini = new INIFile(file);
                // A null key lists the section's key names in file order. A missing key gives an
                // empty array, while the indexer gives an empty string.
                Assert.Equal(new[] { "Language", "Units", "Tools" }, ini.GetPrivateProfileString("Files", null, null, file));
                Assert.Equal(new[] { "1" }, ini.GetPrivateProfileString("other", "KEY", null, file));
                Assert.Empty(ini.GetPrivateProfileString("Other", "Missing", null, file));
                Assert.Equal("", ini["Other", "Missing"]);
            }
        }

        [Fact]
        public void OfflineManifestGivesOneModulePerMirrorKey()
        {
            using (ConstantsScope scope = new ConstantsScope())
            {
                string modules = Path.Combine(scope.Folder, "modules");
                Directory.CreateDirectory(Path.Combine(modules, "kernel"));
                Directory.CreateDirectory(Path.Combine(modules, "protocol"));
                // Only keys ending in _mirror, in any case, become modules, named by the part
                // before the suffix. The plain Kernel key is ignored, and Missing_mirror yields
                // nothing because its manifest does not exist.
                File.WriteAllText(Path.Combine(modules, "manifest.ini"),
                    "[Modules_release]\nKernel=En/kernel/release/manifest.ini\nKernel_mirror=kernel/manifest.ini\nProtocol_Mirror=protocol/manifest.ini\nMissing_mirror=missing/manifest.ini\n");
                File.WriteAllText(Path.Combine(modules, "kernel", "manifest.ini"),
                    "[Module]\nFile_Mirror=kernel/kernel32.exe\nMD5=aaa\nSize=100\n[Module64]\nFile=En/kernel/release/kernel64.exe\nFile_Mirror=kernel/kernel64.exe\nMD5=bbb\nSize=200\n[Version]\nSVN=14.0.1\n[Build]\nTimestamp=1700000000\n");
                File.WriteAllText(Path.Combine(modules, "protocol", "manifest.ini"),
                    "[Module64]\nFile_Mirror=protocol/protocol.exe\nSize=50\n[Version]\nSVN=14.0.2\n");
                // A 64-bit system without forced 32-bit makes the reader take [Module64], hence
                // kernel64.exe, MD5 bbb and size 200.
                PublicConstants.Is64BitOperatingSystem = true;
                PublicConstants.Force32Enabled = false;
                // File_Mirror paths resolve under the current directory's modules folder, so the
                // temp folder is made current.
                Directory.SetCurrentDirectory(scope.Folder);

                var found = RemoteModulesManager.GetOfflineModulesListByManifest(Path.Combine(modules, "manifest.ini"), Builds.Types.Release);

                Assert.Equal(new[] { "Kernel", "Protocol" }, found.Select(m => m.Name));
                Assert.Equal(Directory.GetCurrentDirectory() + "\\modules\\kernel\\kernel64.exe", found[0].Filename);
                // A module section without an MD5 key gives "0".
                Assert.Equal(new[] { "bbb", "0" }, found.Select(m => m.Md5));
                Assert.Equal(new long[] { 200, 50 }, found.Select(m => m.Size));
                Assert.Equal(new[] { "14.0.1", "14.0.2" }, found.Select(m => m.Version));
                Assert.Equal("1700000000", found[0].TimeStamp);
            }
        }

        [Fact]
        public void TheUninstallerWrittenOutIsCurrentAndBothExesCarryTheirReferences()
        {
            // Install writes Resources.uninstallerx86/x64 out as uninstaller.exe and starts it alone.
            Assembly uninstaller = typeof(FolderCleaner).Assembly;
            // The uninstaller assembly must be byte-identical to the copy embedded in the
            // installer's resources, so rebuilding one without the other fails here.
            Assert.Equal(File.ReadAllBytes(uninstaller.Location), EvreRix.Properties.Resources.uninstallerx86);
            // Because the uninstaller runs alone, its libraries must travel inside it as
            // compressed resources. The zip library likewise has to be inside the assembly that
            // holds SCModifierHelper.
            Assert.Contains("costura.sharedsources.dll.compressed", uninstaller.GetManifestResourceNames());
            Assert.Contains("costura.localizer.dll.compressed", uninstaller.GetManifestResourceNames());
            Assert.Contains("costura.dotnetzip.dll.compressed", typeof(SCModifierHelper).Assembly.GetManifestResourceNames());
        }
    }
}
