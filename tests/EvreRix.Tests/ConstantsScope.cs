/*
 * Isolates tests that change process-wide state. Field initializers snapshot the shared constants,
 * a private install-folder property and the current directory before the constructor assigns test
 * values. Dispose removes what the tests wrote and then restores the snapshot. Because all of this
 * is static and shared, the assembly-level attribute turns off parallel test runs.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using SharedSources;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvreRix.Tests
{
    /// <summary>
    /// Gives a test its own product name and company in the registry and a temp folder, and puts
    /// back PublicConstants, the registry and the folder when disposed.
    /// </summary>
    public sealed class ConstantsScope : IDisposable
    {
        /// <summary>
        /// Reached through reflection because the property is not public; its value is saved in
        /// installFolder and set back in Dispose.
        /// </summary>
        private static readonly PropertyInfo ChangedInstalFolder = typeof(PublicConstants).GetProperty("ChangedInstalFolder", BindingFlags.NonPublic | BindingFlags.Static);
        /// <summary>
        /// Field initializers run before the constructor body, so these hold the values in force
        /// before the test values are assigned.
        /// </summary>
        private readonly string exeName = PublicConstants.ExeName, companyName = PublicConstants.CompanyName, camVersion = PublicConstants.CamVersion;
        private readonly string shortName = PublicConstants.ShortName, duid = PublicConstants.Duid, updateUrl = PublicConstants.UpdateUrl;
        private readonly string productName = PublicConstants.Vis_ProductName, version = PublicConstants.Vis_Version, edition = PublicConstants.Vis_Edition;
        private readonly Builds.Types build = PublicConstants.Build;
        private readonly bool is64 = PublicConstants.Is64BitOperatingSystem, force32 = PublicConstants.Force32Enabled;
        private readonly object installFolder = ChangedInstalFolder.GetValue(null);
        private readonly string currentDirectory = Directory.GetCurrentDirectory();

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "EvreRix.Tests." + Guid.NewGuid().ToString("N"));

        public ConstantsScope()
        {
            PublicConstants.CompanyName = "EvreRix Tests";
            PublicConstants.ShortName = "TestCam";
            PublicConstants.CamVersion = "14";
            Directory.CreateDirectory(Folder);
        }

        public void Dispose()
        {
            // Keys are deleted first, while the constants still hold the test's company and short
            // name, so only keys named from those are removed. The false argument makes a missing
            // key no error.
            Registry.LocalMachine.DeleteSubKeyTree(PublicConstants.BasicRegKey.TrimEnd('\\'), false);
            Registry.LocalMachine.DeleteSubKeyTree(PublicConstants.UninstallRegKey + PublicConstants.DistribName, false);
            PublicConstants.ExeName = exeName;
            PublicConstants.CompanyName = companyName;
            PublicConstants.CamVersion = camVersion;
            PublicConstants.ShortName = shortName;
            PublicConstants.Duid = duid;
            PublicConstants.UpdateUrl = updateUrl;
            PublicConstants.Vis_ProductName = productName;
            PublicConstants.Vis_Version = version;
            PublicConstants.Vis_Edition = edition;
            PublicConstants.Build = build;
            PublicConstants.Is64BitOperatingSystem = is64;
            PublicConstants.Force32Enabled = force32;
            // DistribName is cleared rather than restored from a snapshot.
            PublicConstants.DistribName = "";
            ChangedInstalFolder.SetValue(null, installFolder);
            // The current directory is put back before the folder is deleted, since a test may
            // have made that folder current.
            Directory.SetCurrentDirectory(currentDirectory);
            Directory.Delete(Folder, true);
        }
    }
}
