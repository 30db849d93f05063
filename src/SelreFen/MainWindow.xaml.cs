/*
 * Runs the uninstall from a window that shows one of four grids at a time by visibility:
 * preparing, in progress, completed, or a request to close the running program. BtnYes_Click and
 * StartSilentUninstall follow the same steps on a background task. They read the program's
 * executable from the registry value ExecuteCommand, wait while it runs if App.ShowWarnings is
 * set, then call UninstallHelper.UninstallProcess(true). Grid changes made from that task go
 * through the Dispatcher. The exitDisabled flag makes the exit button ignore clicks while files
 * are removed; the No button always shuts down.
 */
using SelreFen;
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Threading.Tasks;

using SharedSources;
using SelreFen.Helpers;
using Localizer.Properties;

namespace SelreFen
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Written by the uninstall task and read on the UI thread. It is true from just before
        /// UninstallProcess until the task ends, whether the uninstall succeeded or threw.
        /// </summary>
        private bool exitDisabled = false;

        public MainWindow()
        {
            InitializeComponent();
            // The title comes from a localized string passed through
            // DistNameConverter.ConvertReservedName.
            this.Title = DistNameConverter.ConvertReservedName(Strings.LabelCAMUninstaller);
        }

        //Закрытие окна приложения

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            // Clicks are ignored while the uninstall runs. BtnNo_Click has no such check.
            if (exitDisabled)
                return;
            Application.Current.Shutdown();
        }

        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        //Перемещение окна за шапку

        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // DragMove is valid only while the left button is held down, hence the button
                // test; any exception is passed to App.ExceptErrorDebug.
                if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
                    this.DragMove();
            }
            catch (Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            // Runs off the UI thread, so the polling sleeps below do not freeze the window; every
            // visible change goes through the dispatcher-based Show methods.
            Task.Factory.StartNew(()=>{
                // Without the registry key, PublicConstants.DornezoCAMExeFn keeps whatever value
                // it already had.
                if (PublicConstants.MainRegistryKey != null)
                {
                    PublicConstants.DornezoCAMExeFn = PublicConstants.MainRegistryKey.GetValue("ExecuteCommand")?.ToString();
                }

                Logger.Log("Check for runned WelvaRix", Logger.LogMessageLevel.Info);
                // Short-circuits: without ShowWarnings the running check is skipped and the
                // uninstall starts at once.
                if (App.ShowWarnings && ProcessScaner.CamIsLaunched(PublicConstants.DornezoCAMExeFn))
                {
                    ShowCloseCAMGrid();
                    // Polls every 2 s with no time limit until the program is no longer detected.
                    while (ProcessScaner.CamIsLaunched(PublicConstants.DornezoCAMExeFn))
                    {
                        System.Threading.Thread.Sleep(2000);
                        // Exit stays allowed during the wait, so the user can quit instead of
                        // closing the program.
                        exitDisabled = false;
                    }
                }
                
                //очищаем папку
                exitDisabled = true;
                // From here (exitDisabled set just above) the exit button is ignored until the
                // flag is cleared after the uninstall.
                ShowUninstallProccessGrid();
                try
                {
                    // If this throws, the completed grid is never shown and the in-progress grid
                    // stays; exitDisabled is still cleared afterwards.
                    UninstallHelper.UninstallProcess(true);
                    ShowUninstallCompletedGrid();
                }
                catch (Exception ex)
                {
                    App.ExceptErrorDebug(ex);
                }
                exitDisabled = false;
            });
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The preparing grid is always the first one shown when the window loads.
            ShowPreparingGrid();
        }

        /// <summary>
        /// Blocks the calling thread, checking every 5 s until the task finishes, then ends the
        /// process with exit code 1 whether or not the uninstall succeeded.
        /// </summary>
        public void StartSilentUninstall()
        {
            // Captured by the task's lambda: the task writes it and the wait loop below reads it.
            bool needClose = false;
            Task.Factory.StartNew(() => {
                try
                {
                    if (PublicConstants.MainRegistryKey != null)
                    {
                        PublicConstants.DornezoCAMExeFn = PublicConstants.MainRegistryKey.GetValue("ExecuteCommand")?.ToString();
                    }

                    Logger.Log("Check for runned WelvaRix", Logger.LogMessageLevel.Info);
                    if (App.ShowWarnings && ProcessScaner.CamIsLaunched(PublicConstants.DornezoCAMExeFn))
                    {
                        this.Dispatcher.BeginInvoke(new Action(() => {
                            Show();
                        }));
                        ShowCloseCAMGrid();
                        while (ProcessScaner.CamIsLaunched(PublicConstants.DornezoCAMExeFn))
                        {
                            System.Threading.Thread.Sleep(5000);
                        }
                    }
                    UninstallHelper.UninstallProcess(true);
                    Logger.Log("Uninstall complete. Close uninstaller", Logger.LogMessageLevel.Info);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
                // Set after the try/catch, so the wait loop also ends when the uninstall throws.
                needClose = true;
            });
            while (!needClose)
            {
                System.Threading.Thread.Sleep(5000);
            }
            Environment.Exit(1);
        }

        /// <summary>
        /// Sets visibility directly without the Dispatcher; it is called only from Window_Loaded,
        /// on the UI thread.
        /// </summary>
        private void ShowPreparingGrid()
        {
            this.preparingGrid.Visibility = Visibility.Visible;
            this.uninsProccessGrid.Visibility = Visibility.Hidden;
            this.uninsProccessComplGrid.Visibility = Visibility.Hidden;
            this.closeCAMGrid.Visibility = Visibility.Hidden;
        }

        private void ShowUninstallProccessGrid()
        {
            this.Dispatcher.BeginInvoke(new Action(() => {
                // In silent mode the in-progress grid is not shown; the completed and
                // close-program grids have no such check.
                if (!App.SilentMode)
                {
                    this.preparingGrid.Visibility = Visibility.Hidden;
                    this.uninsProccessGrid.Visibility = Visibility.Visible;
                    this.uninsProccessComplGrid.Visibility = Visibility.Hidden;
                    this.closeCAMGrid.Visibility = Visibility.Hidden;
                }
            }));
        }

        private void ShowUninstallCompletedGrid()
        {
            this.Dispatcher.BeginInvoke(new Action(() => 
            { 
                this.preparingGrid.Visibility = Visibility.Hidden;
                this.uninsProccessGrid.Visibility = Visibility.Hidden;
                this.uninsProccessComplGrid.Visibility = Visibility.Visible;
                this.closeCAMGrid.Visibility = Visibility.Hidden;
            }));
        }

        private void ShowCloseCAMGrid()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.preparingGrid.Visibility = Visibility.Hidden;
                this.uninsProccessGrid.Visibility = Visibility.Hidden;
                this.uninsProccessComplGrid.Visibility = Visibility.Hidden;
                this.closeCAMGrid.Visibility = Visibility.Visible;
                // Activate brings the window forward so the user sees the request to close the
                // program.
                this.Activate();
            }));
        }
    }
}
