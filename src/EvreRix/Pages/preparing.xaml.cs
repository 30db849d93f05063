/*
 * Shows a waiting page while module lists are gathered on a background task, then moves the wizard
 * on. On load it appends the signed-in name to the label, sizes the progress bar to the label, and
 * starts LoadRemoteModules without awaiting it. The task fills the App module lists, the installed
 * flag and App.RequiredSize, which the folder selector and module pages read later. It then
 * navigates to the folder selector or, in quick install with enough space, straight to the install
 * page, and shows an error when no modules are found.
 */
namespace EvreRix.Pages
{
    using Helpers.Modules;
    using Helpers.View;
    using SharedSources;
    using System.Windows;
    using System.Windows.Controls;
    using System.Threading.Tasks;

    public partial class Preparing : Page
    {
        public Preparing()
        {
            this.InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // When SignResponse is null the label text is left as it is.
            this.preparingLabel.Text += App.SignResponse != null ? " " + Localizer.Properties.Strings.LabelFor + " " + App.SignResponse.name : "";
            // The bar is as wide as the label but at least 150: a label measuring 120 gives 150,
            // one measuring 200 gives 200.
            this.progressBar.Width = ElementSize.GetTextBlockRealWidth(this.preparingLabel);

            if (this.progressBar.Width < 150)
            {
                this.progressBar.Width = 150;
            }

            try
            {
                // The returned Task is not awaited. An exception thrown inside it is logged and
                // shown by the continuation, since it never reaches this catch.
                this.LoadRemoteModules().ContinueWith(task =>
                {
                    App.ExceptErrorDebug(task.Exception);
                    App.MainAppWindow.ShowErrorInForm(Localizer.Properties.Strings.MsgInstallModulesNotFound);
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (System.Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        public Task LoadRemoteModules()
        {
            // The work runs on a thread-pool task; a thrown exception faults the task and is
            // handled by the continuation in Page_Loaded.
            return Task.Factory.StartNew(delegate
            {
                // Reads locally installed modules from the main registry key; a non-empty result
                // marks an earlier installation.
                App.LocalModules = LocalModulesManager.GetLocalModules(PublicConstants.MainRegistryKey);

                Logger.Log("Check for installed DornezoCAM", Logger.LogMessageLevel.Info);

                // Creation mode never sets the installed flag, so the uninstall option stays off
                // there.
                if (!App.CreationModeEnabled && App.LocalModules != null && App.LocalModules.Count > 0)
                {
                    Logger.Log("DornezoCAM installed", Logger.LogMessageLevel.Info);
                    App.DornezoCAMInstalled = true;
                }

                // Creation mode loads the x64-aware lists, from the custom manifest when one was
                // given and otherwise by device id, and takes the required size as total download
                // bytes.
                if (App.CreationModeEnabled)
                {
                    if (App.CustomManifestFile != null)
                    {
                        App.RemoteModules = RemoteModulesManager.LoadModulesWithX64(App.CustomManifestFile, PublicConstants.Build);
                    }
                    else
                    {
                        App.RemoteModules = RemoteModulesManager.GetRemoteModulesListWithX64(PublicConstants.Duid, PublicConstants.Build);
                    }

                    if (App.RemoteModules.Count > 0)
                    {
                        App.RequiredSize = RemoteModulesManager.GetTotalBytesToDownload(App.RemoteModules);
                    }
                }
                else
                {
                    Logger.Log("Check for offline modules", Logger.LogMessageLevel.Info);

                    // With offline install no list is fetched here and App.RequiredSize is not
                    // changed in this method.
                    if (!App.OfflineInstall)
                    {
                        Logger.Log("Offline modules not found, load remote modules", Logger.LogMessageLevel.Info);
                        if (App.CustomManifestFile != null)
                        {
                            App.RemoteModules = RemoteModulesManager.GetRemoteModulesListFromManifest(App.CustomManifestFile, PublicConstants.Build);
                        }
                        else
                        {
                            App.RemoteModules = RemoteModulesManager.GetRemoteModulesList(PublicConstants.Duid, PublicConstants.Build);
                        }

                        // Adds each module's install Size onto the current App.RequiredSize; a
                        // null or empty list adds nothing.
                        if (App.RemoteModules != null && App.RemoteModules.Count > 0)
                        {
                            foreach (RemoteModule module in App.RemoteModules)
                            {
                                App.RequiredSize += module.Size;
                            }
                        }
                    }
                }

                // Continues when installing offline, when the remote list has entries, or when RC
                // modules exist; a null remote list counts as empty through the null-conditional
                // comparison.
                if (App.OfflineInstall || App.RemoteModules?.Count > 0 || App.RCModules.Count > 0)
                {
                    Logger.Log("Remote or Offline modules found", Logger.LogMessageLevel.Info);

                    // In silent mode this page navigates nowhere.
                    if (!App.SilentMode)
                    {
                        // Keeps the preparing page on screen for 4 seconds before moving on.
                        System.Threading.Thread.Sleep(4000);
                        if (MainWindow.QuickInstall)
                        {
                            // Quick install skips the folder page, so removal of an existing
                            // installation follows the detection result without asking.
                            MainWindow.InstallPage.NeedUninstall = App.DornezoCAMInstalled;
                            // Uses the folder page's check against the shared folder and the size
                            // computed above; too little space sends the user to that page with an
                            // error.
                            if (!MainWindow.InstallFolderSelectorPage.CheckFreeSpace())
                            {
                                App.MainAppWindow.ShowErrorInForm(Localizer.Properties.Strings.MsgNotHaveEnoughDiskSpace);
                                App.MainAppWindow.NavigateToPage(MainWindow.InstallFolderSelectorPage);
                            }
                            else
                            {
                                App.MainAppWindow.NavigateToPage(MainWindow.InstallPage);
                            }
                        }
                        else
                        {
                            App.MainAppWindow.NavigateToPage(MainWindow.InstallFolderSelectorPage);
                        }
                    }
                }
                else
                {
                    // Reached when nothing is offline, the remote list is empty or null, and no RC
                    // modules exist.
                    App.MainAppWindow.ShowErrorInForm(Localizer.Properties.Strings.MsgInstallModulesNotFound);
                }
            });
        }
    }
}
