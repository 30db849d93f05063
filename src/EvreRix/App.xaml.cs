/*
 * Starts the installer and holds the state its pages share. OnStartup sets up the log and the
 * culture before Application_Startup runs. Application_Startup loads the embedded manifest, reads
 * the switches and probes the office page and the server host. When a manifest sits beside the
 * exe, it loads the offline module list. It then builds the windows and either runs the silent
 * install or shows the main window. On exit, the folders queued for deletion are removed, and
 * TaskBarInfo sends progress to the main window's taskbar button from any thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Shell;

using EvreRix.Helpers;
using EvreRix.Helpers.Modules;
using EvreRix.Models;
using SharedSources;

namespace EvreRix
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Null until Application_Startup creates the window; TaskBarInfo.SetProgress does nothing
        /// while it is null.
        /// </summary>
        public static MainWindow MainAppWindow { get; set; }
        public static FeedbackWindow FeedbackWindow { get; set; }

        /// <summary>
        /// Set by /s; Application_Startup then calls StartSilentInstall and never shows the window.
        /// </summary>
        public static bool SilentMode { get; set; } = false;
        /// <summary>
        /// Set by /creationmode; while set, a manifest beside the exe is ignored and the run is
        /// never treated as an offline install.
        /// </summary>
        public static bool CreationModeEnabled { get; set; } = false;
        /// <summary>
        /// The path given after /manifest= with double quotes removed; stays null when the switch
        /// is absent.
        /// </summary>
        public static string CustomManifestFile { get; set; } = null;

        /// <summary>
        /// Release-candidate builds install only inside the office. Set once at startup by
        /// CheckInsideDornezoTechOffice and by nothing else.
        /// </summary>
        public static bool InsideDornezoTechOffice { get; private set; } = false;
        /// <summary>
        /// True only when the server host answered within 5 s at startup.
        /// </summary>
        public static bool HaveInternetConnection { get; private set; } = false;

        public static List<RemoteModule> RemoteModules { get; set; } = new List<RemoteModule>();
        public static List<RemoteModule> RCModules { get; set; } = new List<RemoteModule>();
        /// <summary>
        /// Filled only at startup and only for an offline install; RequiredSize is then the sum of
        /// these modules' sizes.
        /// </summary>
        public static List<RemoteModule> OfflineModules { get; set; } = new List<RemoteModule>();
        public static List<LocalModule> LocalModules { get; set; } = new List<LocalModule>();
        /// <summary>
        /// Each folder listed here is removed with its contents in Application_Exit.
        /// </summary>
        public static List<string> FoldersToDeletion { get; set; } = new List<string>();
        public static long RequiredSize { get; set; } = 0;

        public static bool DornezoCAMInstalled { get; set; } = false;
        public static bool OfflineInstall { get; set; } = false;
        public static bool CreateShortcutOnDesktop { get; set; } = false;
        public static SignResponse SignResponse { get; set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            // As in the uninstaller: the log source is set and the log trimmed before the first
            // Log call, and the culture is set before Startup is raised.
            Logger.MsgSource = Logger.MessageSource.Inst;
            Logger.Clear();
            LocalizeStrings();

            base.OnStartup(e);
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Logger.Log("Started Installer", Logger.LogMessageLevel.Info);
            PublicConstants.LoadManifestParams(EvreRix.Properties.Resources.InstallerManifest);
            PublicConstants.ReadArgs();
            CheckArgs(e.Args);

            // Each probe may block startup for up to its 5 s timeout before any window appears.
            InsideDornezoTechOffice = CheckInsideDornezoTechOffice();
            HaveInternetConnection = CheckInternetConnection();
            SCModifierHelper.InitSCModifier(EvreRix.Properties.Resources.SCModifier_DornezoCAM14);

            // An offline installer made in creation mode keeps its main manifest in
            // Modules\<Duid>\manifest.ini beside the exe.
            string offlineManifest = PublicConstants.ExeDir + "\\Modules\\" + PublicConstants.Duid + "\\" + PublicConstants.MainManifestsName;
            if (!CreationModeEnabled && File.Exists(offlineManifest))
            {
                Logger.Log("Offline install from " + offlineManifest, Logger.LogMessageLevel.Info);
                OfflineInstall = true;
                OfflineModules = RemoteModulesManager.GetOfflineModulesListByManifest(offlineManifest, PublicConstants.Build);
                // An offline manifest that lists no modules gives a RequiredSize of 0.
                RequiredSize = OfflineModules.Sum(m => m.Size);
            }

            // The window's static pages read App and the manifest when the type is first touched.
            MainAppWindow = new MainWindow();
            MainWindow = MainAppWindow;
            // Created hidden; Feedback_MouseDown shows and activates it.
            FeedbackWindow = new FeedbackWindow();

            if (SilentMode)
            {
                // This runs on the UI thread, and StartSilentInstall blocks it on
                // LoadRemoteModules().Wait() until the module list arrives.
                MainAppWindow.StartSilentInstall();
            }
            else
            {
                MainAppWindow.Show();
            }
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            foreach (string folder in FoldersToDeletion)
            {
                // Each folder has its own try, so a locked or failing folder is logged and the
                // remaining folders are still deleted.
                try
                {
                    if (Directory.Exists(folder))
                    {
                        Directory.Delete(folder, true);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
        }

        private void LocalizeStrings()
        {
            try
            {
                CultureInfo ci = CultureInfo.CurrentCulture;
                Logger.Log("Language: " + ci, Logger.LogMessageLevel.Info);
                Localizer.Localizer.SetLocalizationCulture(ci);

                // Both the formatting culture and the resource lookup culture are set to the same
                // culture that Localizer got, so Strings resolve in one language. If anything
                // throws, the error is logged and the thread keeps its defaults.
                Thread.CurrentThread.CurrentCulture = ci;
                Thread.CurrentThread.CurrentUICulture = ci;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// /s installs without the UI, /creationmode builds an offline installer, and
        /// /manifest=&lt;file&gt; reads the module list from a local main manifest. Switch names
        /// ignore case.
        /// </summary>
        private static void CheckArgs(string[] args)
        {
            foreach (string arg in args)
            {
                // The lowered copy is used only for matching; the manifest path below is cut from
                // the raw argument, so its case is kept. Unknown arguments are only logged, and a
                // repeated /manifest= keeps the last one.
                string arg1 = arg.ToLower();
                if (arg1.Equals("/s"))
                {
                    SilentMode = true;
                }
                else if (arg1.Equals("/creationmode"))
                {
                    CreationModeEnabled = true;
                }
                else if (arg1.StartsWith("/manifest="))
                {
                    CustomManifestFile = arg.Substring("/manifest=".Length).Replace("\"", "");
                }
                Logger.Log("Argument " + arg, Logger.LogMessageLevel.Info);
            }
        }

        /// <summary>
        /// True only when the office page answers with the control value; any error gives false.
        /// </summary>
        private static bool CheckInsideDornezoTechOffice()
        {
            try
            {
                using (CustomWebClient client = new CustomWebClient { Timeout = TimeSpan.FromSeconds(5) })
                {
                    // Any answer that contains the control value counts. A timeout, an error
                    // status or a missing network throws and gives false.
                    return client.DownloadString(PublicConstants.IsInsideDornezoOfficeURL).Contains(PublicConstants.IsInsideDornezoOfficeURLControlValue);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return false;
            }
        }

        private static bool CheckInternetConnection()
        {
            try
            {
                using (CustomWebClient client = new CustomWebClient { Timeout = TimeSpan.FromSeconds(5) })
                {
                    // GetLeftPart(Authority) drops the path, so an API URL ending in /api/v1 is
                    // probed at its scheme and host only. Any successful response counts as a
                    // connection, while error statuses throw and give false.
                    client.DownloadString(new Uri(PublicConstants.Dornezo_ServerApi_URL).GetLeftPart(UriPartial.Authority));
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return false;
            }
        }

        /// <summary>
        /// Night builds, and release candidates inside the office, install without signing in.
        /// </summary>
        public static bool CheckIfNeedHideAuthorizeBox()
        {
            // Release builds, and release candidates run outside the office, always keep the
            // sign-in box.
            return PublicConstants.Build == Builds.Types.Night ||
                (PublicConstants.Build == Builds.Types.Release_Cadidat && InsideDornezoTechOffice);
        }

        /// <summary>
        /// Ends running uninstallers so that the copy in temp can be overwritten.
        /// </summary>
        public static void CheckForRunnedUninstaller()
        {
            // Matches processes named exactly "uninstaller". A process that has already exited or
            // that is denied is logged, and the loop moves on.
            foreach (Process proc in Process.GetProcessesByName("uninstaller"))
            {
                try
                {
                    proc.Kill();
                    // Waits at most 2 s; its result is ignored, so the process may still be
                    // running when this returns.
                    proc.WaitForExit(2000);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }
        }

        public static RemoteModule GetRemoteModuleByName(string wantedModuleName)
        {
            // Returns the first module whose name matches ignoring case, or null when none does.
            return RemoteModules.Find(m => m.Name.ToLower().Equals(wantedModuleName.ToLower()));
        }

        public static RemoteModule GetOfflineModuleByName(string wantedModuleName)
        {
            return OfflineModules.Find(m => m.Name.ToLower().Equals(wantedModuleName.ToLower()));
        }

        public static int GetTotalModulesCountToInstall(List<RemoteModule> modules)
        {
            // Counts only the modules flagged NeedInstall; an empty list gives 0.
            return modules.Count(m => m.NeedInstall);
        }

        public static void ExceptErrorDebug(Exception e)
        {
            Logger.Error(e);
        }

        /// <summary>
        /// Shows the installation's progress on the main window's taskbar button.
        /// </summary>
        public static class TaskBarInfo
        {
            public static void ShowPauseInstall()
            {
                // A null percent keeps the bar at its last value while showing the paused state.
                SetProgress(TaskbarItemProgressState.Paused, null);
            }

            public static void ChangeDownloadProgress(double percent)
            {
                SetProgress(TaskbarItemProgressState.Normal, percent);
            }

            public static void ChangeInstallProgress(double percent)
            {
                // Download and install share one bar; each call takes 0 to 100, so 45 becomes a
                // ProgressValue of 0.45.
                SetProgress(TaskbarItemProgressState.Normal, percent);
            }

            public static void ShowCompletedInstall()
            {
                // None removes the progress bar from the taskbar button.
                SetProgress(TaskbarItemProgressState.None, null);
            }

            private static void SetProgress(TaskbarItemProgressState state, double? percent)
            {
                // Calls made before the main window exists are dropped rather than queued.
                if (MainAppWindow == null)
                {
                    return;
                }

                // BeginInvoke lets background tasks call this, and updates are applied in the
                // order they were queued.
                MainAppWindow.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainAppWindow.TaskBarInstallProgress.ProgressState = state;
                    if (percent.HasValue)
                    {
                        MainAppWindow.TaskBarInstallProgress.ProgressValue = percent.Value / 100.0;
                    }
                }));
            }
        }
    }
}
