/*
 * Runs the uninstaller, and only with administrator rights. OnStartup sets up logging and the
 * culture, then base.OnStartup raises the Startup event. Application_Startup loads the manifest
 * parameters and turns the /s and /enablewarnings arguments into the static flags SilentMode and
 * ShowWarnings, which MainWindow reads later. When the running executable's path contains "temp",
 * it does the uninstall itself, either silently or through MainWindow. Otherwise it copies itself
 * into the temp folder, starts that copy elevated with /s or /enablewarnings, and shuts down. A
 * copy launched without /s therefore always gets /enablewarnings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using SharedSources;
using System.Threading;
using SelreFen.Helpers;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using System.Globalization;
using Localizer.Properties;

namespace SelreFen
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Set only by the /s argument. The temp copy then runs StartSilentUninstall instead of
        /// showing the window, and the relaunch passes /s on.
        /// </summary>
        public static bool SilentMode { get; set; } = false;
        /// <summary>
        /// Set only by /enablewarnings. Only when it is true does MainWindow check whether the
        /// program being removed is still running and wait for it to close.
        /// </summary>
        public static bool ShowWarnings { get; set; } = false;

        /// <summary>
        /// Starts empty and nothing in this class adds to it; GetLocalModuleByName searches it.
        /// </summary>
        public static List<LocalModule> LocalModules { get; set; } = new List<LocalModule>();
        public static bool Is64BitOperatingSystem { get; set;  } = Environment.Is64BitOperatingSystem;  //нужно для udp главного установщика, т.к. с 32-битного процесса uninstaller не детектится 64-битная ОС

        //НЕ УДАЛЯТЬ!!!
        //Именно этот блок определяет запуск окна установки при входе в код метода Main(). 
        //Очевидно подмена метода OnStartup не эквивалентная переопределению метода OnStartup 
        protected override void OnStartup(StartupEventArgs e)
        {
            // The log source and the log clearing come first because LocalizeStrings below already
            // writes to the log.
            Logger.MsgSource = Logger.MessageSource.Unins;
            Logger.Clear();
            // Sets the culture before base.OnStartup raises Startup, so every later message is
            // already localized.
            LocalizeStrings();
            
            base.OnStartup(e);
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Logger.Log("Started Uninstaller", Logger.LogMessageLevel.Info);
            // Without administrator rights this handler neither opens a window nor relaunches
            // anything, and the process exits.
            if (IsAdministrator())
            {
                // Manifest parameters are loaded before the arguments are parsed and before
                // MainWindow is built, so PublicConstants values are ready for the rest of
                // startup.
                PublicConstants.LoadManifestParams(uninstaller.Properties.Resources.InstallerManifest);
                CheckArgs(e.Args);
                if (Assembly.GetEntryAssembly().Location.ToLower().Contains("temp"))//можно удалять исходный файл
                {
                    Logger.Log("Uninstaller location from temp", Logger.LogMessageLevel.Info);
                    MainWindow m = new MainWindow();
                    if (App.SilentMode)
                    {
                        // StartSilentUninstall waits for the uninstall and then ends the process
                        // itself, so no window is shown on this path.
                        m.StartSilentUninstall();
                        return;
                    }
                    else
                    {
                        m.Show();
                        // Switching Topmost on and then off pulls the window in front once without
                        // keeping it always on top.
                        m.Topmost = true;
                        m.Topmost = false;
                        User32Connector.SetForegroundWindow();
                    }

                }
                else
                {
                    Logger.Log("Uninstaller NOT from temp, run my copy from temp", Logger.LogMessageLevel.Info);
                    // Kills any other process named "uninstaller" and overwrites an earlier temp
                    // copy; an exception from the copy propagates out of this handler.
                    string myPath=CopyMyExeToTemp();
                    string args = "";
                    if (App.SilentMode)
                    {
                        args = "/s";
                    }
                    else
                    {
                        // A relaunch without /s always enables warnings, so the copy waits for the
                        // running program before removing it.
                        args = "/enablewarnings";
                    }
                    // The elevated copy is started, and this instance shut down, only when the
                    // copied file exists.
                    if (File.Exists(myPath))
                    {
                        // UseShellExecute with the "runas" verb asks Windows to start the copy
                        // elevated.
                        ProcessStartInfo psi = new ProcessStartInfo
                        {
                            FileName = myPath,
                            Arguments = args,
                            UseShellExecute = true,
                            Verb = "runas"
                        };
                        using (Process process = new Process { StartInfo = psi })
                        {
                            // A failed start, such as a declined elevation prompt, is ignored and
                            // shutdown is still queued below.
                            try
                            {
                                Logger.Log($"Starting {psi.FileName} {psi.Arguments}", Logger.LogMessageLevel.Info);
                                process.Start();
                            }
                            catch
                            {

                            }
                        }
                        // Shutdown is queued on the dispatcher, so it runs after this Startup
                        // handler has returned.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Current.Shutdown();
                        }));
                    }
                }
            }
            else
            {
                Shutdown();
            }
        }

        /// <summary>
        /// Applies the current culture to the Localizer library and to this thread's culture and UI
        /// culture; any failure is only logged.
        /// </summary>
        private void LocalizeStrings()
        {
            //Язык приложения

            //всё это уже необходимо, чтобы сообщения из библиотеки тоже выдавались на нужном языке
            //в остальных приложениях это можно делать в Application_Startup
            try
            {
                CultureInfo ci = CultureInfo.CurrentCulture;
                Logger.Log("Language: " + ci, Logger.LogMessageLevel.Info);
                Localizer.Localizer.SetLocalizationCulture(ci);
                
                //аналогично в библиотеке
                Thread.CurrentThread.CurrentCulture = ci;
                Thread.CurrentThread.CurrentUICulture = ci;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Matches each argument exactly after lowercasing, so "/S" also sets silent mode. Unknown
        /// arguments are ignored, and repeated ones only set the same flag again.
        /// </summary>
        private static void CheckArgs(string[] args)
        {
            foreach (string arg in args)
            {
                try
                {
                    string arg1 = arg.ToLower(); 
                    if (arg1.Equals("/s"))//пользователь выбрал YES
                    {
                        App.SilentMode = true;
                        Logger.Log("Check silent: true", Logger.LogMessageLevel.Info);
                    }
                    else if (arg1.Equals("/enablewarnings"))
                    {
                        App.ShowWarnings = true;
                        Logger.Log("finded param enablewarnings", Logger.LogMessageLevel.Info);
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }
        }

        /// <summary>
        /// Compares names case-insensitively and returns the first match, or null when none
        /// matches, as List.Find does.
        /// </summary>
        public static LocalModule GetLocalModuleByName(String wantedModuleName)
        {
            return LocalModules.Find(m => m.Name.ToLower().Equals(wantedModuleName.ToLower()));
        }



        /// <summary>
        /// Other processes named "uninstaller" are killed first, waiting up to 2000 ms each, so the
        /// temp file is not held open while it is overwritten. The process name is matched
        /// regardless of where the executable lives. The target is the temp path plus this
        /// executable's file name, e.g. ...\Temp\ + uninstaller.exe.
        /// </summary>
        public static string CopyMyExeToTemp()
        {
            Process[] procs = Process.GetProcessesByName("uninstaller");
            foreach (Process proc in procs)
            {
                if (Process.GetCurrentProcess().Id != proc.Id)
                {
                    proc.Kill();
                    proc.WaitForExit(2000);
                }
            }
                    string FilePath = Path.GetTempPath() + Path.GetFileName(Assembly.GetEntryAssembly().Location);
            File.Copy(Assembly.GetEntryAssembly().Location, FilePath, true);
            return FilePath;
        }

        /// <summary>
        /// MainWindow calls this when a drag or the uninstall task throws; it only writes the
        /// exception to the log.
        /// </summary>
        public static void ExceptErrorDebug(Exception e)
        {
            Logger.Error(e);
        }

        /// <summary>
        /// Проверяет, есть ли у текущего пользователя полномочия администратора.
        /// </summary>
        /// <returns>true, если пользователь является ли членом роли "Администраторы", в противном случае — false.</returns>
        public static bool IsAdministrator()
        {
            // Checks the current process token, so under UAC an administrator account that is
            // running without elevation gets false.
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                return principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
    }

}
