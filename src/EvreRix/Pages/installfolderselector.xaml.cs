/*
 * Lets the user choose and check the installation folder, keeping the choice in the shared
 * PublicConstants.InstallationFolder so other pages read the latest value. On load it shows or
 * hides the optional checkboxes from App flags, fills the size and folder boxes, and compares free
 * disk space with App.RequiredSize to toggle a warning icon. Folder edits, typed or picked in the
 * dialog, are written straight back to the shared setting. The public check methods log errors and
 * return false instead of throwing, so callers such as the preparing page can use them directly.
 * The release-candidate checkbox switches the build type and recomputes the required size from the
 * matching module list.
 */
namespace EvreRix.Pages
{
    using Helpers.View;
    using Helpers.FileSystem;
    using SharedSources;
    using System.Windows;
    using System.Windows.Controls;
    using System.Collections.Generic;

    public partial class InstallFolderSelector : Page
    {
        /// <summary>
        /// Available to XAML bindings because DataContext is the page itself; nothing in this class
        /// changes it after initialization, and the displayed size goes to requiredSize.Text
        /// instead.
        /// </summary>
        public string RequiredSizeString { get; set; } = "0 Mb";

        public InstallFolderSelector()
        {
            this.InitializeComponent();
            // Places the size value after its localized caption; Page_Loaded repeats the same
            // measurement each time the page is loaded.
            this.ResizeLocalizedElements();
            // Binding paths in the XAML resolve against this page's own properties.
            this.DataContext = this;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.ResizeLocalizedElements();

                // The release-candidate option appears only when the office flag is set and at
                // least one RC module was loaded.
                this.SelectReleaseCand.Visibility = App.InsideDornezoTechOffice && App.RCModules.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                // In creation mode the shortcut option is hidden and, below, the folder caption
                // switches to the offline-build wording.
                this.SelectCreateShortcut.Visibility = App.CreationModeEnabled ? Visibility.Collapsed : Visibility.Visible;
                // Offered only when a previous installation was detected during preparation and
                // the page is not in creation mode.
                this.DeleteOldDornezoCAM.Visibility = App.DornezoCAMInstalled && !App.CreationModeEnabled ? Visibility.Visible : Visibility.Collapsed;
                this.installFolderLabel.Text = App.CreationModeEnabled ? Localizer.Properties.Strings.TbOfflineVersionBuildFolder : Localizer.Properties.Strings.TbInstallfolder;

                this.requiredSize.Text = FilesDirectoryHelper.GetSizeString(App.RequiredSize);
                this.installFolder.Text = PublicConstants.InstallationFolder;
                // The warning shows whenever CheckFreeSpace is false, which also happens when the
                // free space cannot be read.
                this.SetWarningRequireSizeVisibiliy(!this.CheckFreeSpace());
            }
            catch (System.Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        private void ResizeLocalizedElements()
        {
            try
            {
                // The new left margin is the caption's left margin plus its measured width plus
                // 20, so a caption at 10 measuring 80 puts the value at 110; the other three sides
                // stay as they were.
                this.requiredSize.Margin = new Thickness(this.requiredSizeCaption.Margin.Left + ElementSize.GetTextBlockRealWidth(this.requiredSizeCaption) + 20, 
                    this.requiredSize.Margin.Top, this.requiredSize.Margin.Right, this.requiredSize.Margin.Bottom);
            }
            catch (System.Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        private void BtnChangeInstallFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog())
                {
                    // Non-empty text seeds the dialog only if that folder exists, otherwise the
                    // dialog opens at its default; empty text falls back to the shared folder when
                    // it exists.
                    if (this.installFolder.Text.Length != 0)
                    {
                        if (System.IO.Directory.Exists(this.installFolder.Text))
                        {
                            fbd.SelectedPath = this.installFolder.Text;
                        }
                    }
                    else if (System.IO.Directory.Exists(PublicConstants.InstallationFolder))
                    {
                        fbd.SelectedPath = PublicConstants.InstallationFolder;
                    }

                    // Only an OK result whose path still exists is accepted; cancelling leaves the
                    // box and shared setting unchanged.
                    if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK && System.IO.Directory.Exists(fbd.SelectedPath))
                    {
                        // Setting Text also raises InstallFolder_TextChanged, which writes the
                        // same value to the shared setting.
                        this.installFolder.Text = fbd.SelectedPath;
                        PublicConstants.InstallationFolder = this.installFolder.Text;
                        this.SetWarningRequireSizeVisibiliy(!this.CheckFreeSpace());
                        // Clears an error shown earlier in the main window, such as the
                        // not-enough-space message, once a new folder is chosen.
                        App.MainAppWindow.HideErrorInForm();
                    }
                }
            }
            catch (System.Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        public bool CheckDriveExists()
        {
            try
            {
                // Checks the drive by its root, so "D:\Apps\Tool" tests "D:\"; a path that makes
                // GetPathRoot throw is logged and reported as false.
                return System.IO.Directory.Exists(System.IO.Path.GetPathRoot(PublicConstants.InstallationFolder));
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }

        public bool CheckFreeSpace()
        {
            try
            {
                // The comparison is strict, so free space exactly equal to App.RequiredSize counts
                // as too little.
                return FilesDirectoryHelper.GetSelectedDiskSizeByPath(PublicConstants.InstallationFolder) > App.RequiredSize;
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }

        public bool CheckInstallFolder()
        {
            try
            {
                // CreateDirectory also creates missing parent folders; any failure, for example
                // denied access, is logged and gives false.
                if (!System.IO.Directory.Exists(PublicConstants.InstallationFolder))
                {
                    System.IO.Directory.CreateDirectory(PublicConstants.InstallationFolder);
                }

                return true;
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }

        private void RecalculateRequiredSize()
        {
            try
            {
                // The empty list is replaced by one of the three sources below, chosen in the
                // order RC, offline, remote.
                List<RemoteModule> currentModuleDataGridData = new List<RemoteModule>();

                if (MainWindow.InstallPage.InstallRCModules)
                {
                    currentModuleDataGridData = App.RCModules;
                }
                else if (App.OfflineInstall)
                {
                    currentModuleDataGridData = App.OfflineModules;
                }
                else
                {
                    currentModuleDataGridData = App.RemoteModules;
                }

                // Resets before summing Size over modules marked NeedInstall only; sizes 100 and
                // 50 with just the first selected give 100.
                App.RequiredSize = 0;
                foreach (RemoteModule module in currentModuleDataGridData)
                {
                    if (module.NeedInstall)
                    {
                        App.RequiredSize += module.Size;
                    }
                }

                // Updates the warning against the new total before showing it; exceptions in this
                // method are ignored without logging.
                this.SetWarningRequireSizeVisibiliy(!this.CheckFreeSpace());
                this.requiredSize.Text = FilesDirectoryHelper.GetSizeString(App.RequiredSize);
            }
            catch (System.Exception) { }
        }

        private void InstallFolder_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Runs on every keystroke, so the shared folder always mirrors the box text, even
                // partial paths.
                PublicConstants.InstallationFolder = this.installFolder.Text;
            }
            catch (System.Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        public void SetWarningRequireSizeVisibiliy(bool flag)
        {
            try
            {
                // Hidden rather than Collapsed keeps the icon's space in the layout, so nearby
                // elements do not shift.
                this.imgWarningRequireSize.Visibility = flag ? Visibility.Visible : Visibility.Hidden;
            }
            catch (System.Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        private void DeleteOldDornezoCAM_Checked(object sender, RoutedEventArgs e)
        {
            // Both check handlers copy the checkbox's current state to the install page's
            // uninstall flag.
            MainWindow.InstallPage.NeedUninstall = this.DeleteOldDornezoCAM.IsChecked.Value;
        }

        private void DeleteOldDornezoCAM_Unchecked(object sender, RoutedEventArgs e)
        {
            MainWindow.InstallPage.NeedUninstall = this.DeleteOldDornezoCAM.IsChecked.Value;
        }

        private void SelectReleaseCand_Unchecked(object sender, RoutedEventArgs e)
        {
            MainWindow.InstallPage.InstallRCModules = false;
            // Unchecking returns to the release build and recomputes the size from the offline or
            // remote list.
            PublicConstants.Build = Builds.Types.Release;

            this.RecalculateRequiredSize();
        }

        private void SelectReleaseCand_Checked(object sender, RoutedEventArgs e)
        {
            MainWindow.InstallPage.InstallRCModules = true;
            PublicConstants.Build = Builds.Types.Release_Cadidat;
            // Reloads the folder box from the shared setting after switching to the
            // release-candidate build.
            this.installFolder.Text = PublicConstants.InstallationFolder;
            this.RecalculateRequiredSize();
        }

        private void SelectCreateShortcut_Unchecked(object sender, RoutedEventArgs e)
        {
            // Both shortcut handlers only store the checkbox state in the App-wide flag.
            App.CreateShortcutOnDesktop = false;
        }

        private void SelectCreateShortcut_Checked(object sender, RoutedEventArgs e)
        {
            App.CreateShortcutOnDesktop = true;
        }
    }
}
