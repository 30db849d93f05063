/*
 * Exercises the shared library's registry helpers, manifest loading, path aliases, name patterns,
 * build names, log trimming and MD5 checks. Registry tests write under keys named from
 * ConstantsScope's test company and short name, so its Dispose removes exactly what they add.
 */
using System.IO;
using System.Linq;
using Microsoft.Win32;
using SharedSources;
using Xunit;

namespace EvreRix.Tests
{
    public class SharedSourcesTests
    {
        [Fact]
        public void RegisteredComponentsAreReadBackAsLocalModules()
        {
            using (new ConstantsScope())
            {
                // WriteInstallInfo creates the main key, which is read back below through
                // MainRegistryKey together with INSTDIR.
                Assert.True(RegistryHelper.WriteInstallInfo());
                Assert.True(RegistryHelper.WriteComponentInfo(new RemoteModule { Name = "main", Version = "14.0.1", TimeStamp = "1700000000" }, @"C:\Suite"));
                Assert.True(RegistryHelper.WriteComponentInfo(new RemoteModule { Name = "protocol", Version = "14.0.2", TimeStamp = "1700000001" }, @"C:\Suite"));

                var modules = LocalModulesManager.GetLocalModules(PublicConstants.MainRegistryKey);

                // The component written as main is read back under the name Kernel, while protocol
                // keeps its own name.
                Assert.Equal(new[] { "Kernel", "protocol" }, modules.Select(m => m.Name).OrderBy(n => n));
                LocalModule kernel = modules.Single(m => m.Name == "Kernel");
                Assert.Equal(RegistryHelper.GetCommandLine(@"C:\Suite"), kernel.CmdLnInst);
                // The install command line ends with /D= and the folder given. The uninstall
                // parameters quote /Version= with CamVersion, which the scope sets to 14.
                Assert.EndsWith(" /D=C:\\Suite", kernel.CmdLnInst);
                Assert.Equal(RegistryHelper.GetUninstallParam(@"C:\Suite"), kernel.CmdLnUninst);
                Assert.Contains("\"/Version=14\"", kernel.CmdLnUninst);
                Assert.Equal("14.0.1", kernel.Version);
                Assert.Equal("1700000000", kernel.Timestamp);
                Assert.Equal(PublicConstants.InstallationFolder, PublicConstants.MainRegistryKey.GetValue("INSTDIR"));
            }
        }

        [Fact]
        public void RemovingAnInstallationDeletesItsKeys()
        {
            using (new ConstantsScope())
            {
                RegistryHelper.WriteInstallInfo();
                RegistryHelper.WriteComponentInfo(new RemoteModule { Name = "Kernel" }, @"C:\Suite");
                Assert.True(RegistryHelper.WriteUninstallInfo());
                // DisplayName joins the short name and version set by ConstantsScope, TestCam and
                // 14.
                Assert.Equal("TestCam 14", Registry.LocalMachine.OpenSubKey(PublicConstants.UninstallRegKey + "\\" + PublicConstants.DistribName).GetValue("DisplayName"));

                Assert.True(RegistryHelper.DeleteComponentInfo(new LocalModule { Name = "Kernel" }));
                Assert.Empty(LocalModulesManager.GetLocalModules(PublicConstants.MainRegistryKey));
                Assert.True(RegistryHelper.DeleteUninstallInfo());
                // A second delete finds nothing and returns false, for the uninstall entry and the
                // main key alike.
                Assert.False(RegistryHelper.DeleteUninstallInfo());
                Assert.True(RegistryHelper.DeleteMainRegistry());
                // Deleting the main key also sets MainRegistryKey to null.
                Assert.Null(PublicConstants.MainRegistryKey);
                Assert.False(RegistryHelper.DeleteMainRegistry());
            }
        }

        [Fact]
        public void ManifestValuesReplaceDefaultsAndNightBuildsGetNB()
        {
            using (new ConstantsScope())
            {
                string exeName = PublicConstants.ExeName;
                PublicConstants.LoadManifestParams("[Header]\nCompanyName=Acme\nCamVersion=15\nBuild=night\nShortName=Cam\nDuid=Ru\n[Visualization]\nEdition=pro\n");

                // Keys absent from the manifest, such as ExeName, keep their previous values.
                Assert.Equal(exeName, PublicConstants.ExeName);
                Assert.Equal(Builds.Types.Night, PublicConstants.Build);
                Assert.Equal("Ru", PublicConstants.Duid);
                Assert.Equal("pro", PublicConstants.Vis_Edition);
                // For a night build the distribution name is the short name, NB and the version,
                // here Cam NB 15. The registry key and install folder end in the company and then
                // that name.
                Assert.Equal("Cam NB 15", PublicConstants.DistribName);
                Assert.Equal(@"SOFTWARE\Acme\Cam NB 15", PublicConstants.MainRegkey);
                Assert.EndsWith(@"\Acme\Cam NB 15", PublicConstants.InstallationFolder);

                // A name given on the command line (/distribname=) wins over the computed one.
                PublicConstants.DistribName = "Custom 1";
                Assert.Equal(@"SOFTWARE\Acme\Custom 1", PublicConstants.MainRegkey);
            }
        }

        [Fact]
        public void AliasesResolveWithAndWithoutMask()
        {
            using (ConstantsScope scope = new ConstantsScope())
            {
                PublicConstants.InstallationFolder = scope.Folder;

                // Without the second argument a trailing file mask is dropped and the folder keeps
                // a trailing separator; with true the mask stays.
                Assert.Equal(Path.GetFullPath(Path.Combine(scope.Folder, "data\\")), AliasesHelper.INSTANCE.MakeFullPath("$(INSTALLDIR)\\data\\*.*"));
                // Alias names match regardless of case, so $(installdir) works like $(INSTALLDIR).
                Assert.Equal(Path.GetFullPath(scope.Folder) + "\\*.ini", AliasesHelper.INSTANCE.MakeFullPath("$(installdir)\\*.ini", true));
                Assert.Equal("", AliasesHelper.INSTANCE.GetPathByAliasName("NOSUCHALIAS"));
                // An unknown alias adds nothing, leaving a path relative to the current directory.
                Assert.Equal(Path.GetFullPath("data"), AliasesHelper.INSTANCE.MakeFullPath("$(NOSUCHALIAS)\\data"));
            }
        }

        [Fact]
        public void ReservedNamesArePaddedWhereverThePatternStands()
        {
            // The name replaces %s, %S or the full-width ％s and gains a space on any side where
            // text touches it directly. Existing spaces are not doubled, as the %n case shows, and
            // null text gives an empty string.
            Assert.Equal("CAM Setup", ReservedNameConverter.ConvertReservedName("%sSetup", "CAM", ReservedNameConverter.DistNamePatters));
            Assert.Equal("Run CAM", ReservedNameConverter.ConvertReservedName("Run%S", "CAM", ReservedNameConverter.DistNamePatters));
            Assert.Equal("Close CAM to go on", ReservedNameConverter.ConvertReservedName("Close％sto go on", "CAM", ReservedNameConverter.DistNamePatters));
            Assert.Equal("Downloaded 1.5 GB of", ReservedNameConverter.ConvertReservedName("Downloaded %n of", "1.5 GB", ReservedNameConverter.NumPatters));
            Assert.Equal("", ReservedNameConverter.ConvertReservedName(null, "CAM", ReservedNameConverter.DistNamePatters));
        }

        [Fact]
        public void BuildSpellingsMapAndRoundTrip()
        {
            foreach (string spelling in Builds.GetRCStringNames())
            {
                // Every release-candidate spelling maps to Release_Cadidat, while "Night" with a
                // capital yields Release. The next loop checks that each build's own string maps
                // back to that build.
                Assert.Equal(Builds.Types.Release_Cadidat, Builds.GetBuildByString(spelling));
            }
            Assert.Equal(Builds.Types.Release, Builds.GetBuildByString("Night"));
            foreach (Builds.Types build in new[] { Builds.Types.Old, Builds.Types.Night, Builds.Types.Release, Builds.Types.Release_Cadidat })
            {
                Assert.Equal(build, Builds.GetBuildByString(Builds.GetStringValueByBuild(build)));
            }
        }

        [Fact]
        public void ClearKeepsTheNewest2000Lines()
        {
            // 3500 lines go in, so Clear must drop the oldest 1500.
            File.WriteAllLines(PublicConstants.LogFn, Enumerable.Range(0, 3500).Select(i => "line " + i));

            Logger.Clear();

            // Empty lines are left out of the count.
            string[] lines = File.ReadAllLines(PublicConstants.LogFn).Where(l => l.Length > 0).ToArray();
            Assert.Equal(2000, lines.Length);
            Assert.Equal("line 1500", lines[0]);
            Assert.Equal("line 3499", lines[1999]);
        }

        [Fact]
        public void Md5IsCheckedAgainstTheFile()
        {
            using (ConstantsScope scope = new ConstantsScope())
            {
                // The digest matches the text abc, as the first check shows. Changing one
                // character or deleting the file makes IsValidMD5 return false rather than throw.
                RemoteModule module = new RemoteModule { Filename = Path.Combine(scope.Folder, "module.exe"), Md5 = "900150983CD24FB0D6963F7D28E17F72" };
                File.WriteAllText(module.Filename, "abc");
                Assert.True(module.IsValidMD5());

                File.WriteAllText(module.Filename, "abd");
                Assert.False(module.IsValidMD5());

                File.Delete(module.Filename);
                Assert.False(module.IsValidMD5());
            }
        }
    }
}
