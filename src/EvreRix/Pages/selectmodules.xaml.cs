/*
 * Lists the modules the user can tick, keeps each module's NeedInstall flag in step with its
 * checkbox, and shows the total size. On load the grid is bound to RC modules when the install
 * page requests them and some exist, otherwise to offline modules, otherwise to remote ones. Each
 * checkbox change updates its module, re-derives the install-type combo selection, then recomputes
 * App.RequiredSize, summing DownloadSize in creation mode and Size otherwise. Picking Typical or
 * Minimal in the combo rewrites the flag of every row and refreshes the grid.
 */
using EvreRix.Helpers.View;

namespace EvreRix.Pages
{
    using Helpers.FileSystem;
    using SharedSources;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class SelectModules : Page
    {
        public SelectModules()
        {
            this.InitializeComponent();
            // Binding paths in the XAML resolve against this page's own properties.
            this.DataContext = this;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Creation mode only downloads, so the download-size column replaces the
                // install-size column and the install-type choice is hidden.
                if (App.CreationModeEnabled)
                {
                    this.aboutModulesLabel.Content = Localizer.Properties.Strings.LabelFollowingModulesWillBeDownload;
                    this.downloadSizeHeader.Visibility = Visibility.Visible;
                    this.installSizeHeader.Visibility = Visibility.Hidden;
                    this.TextBlockInstallType.Visibility = Visibility.Hidden;
                    this.ComboboxInstallType.Visibility = Visibility.Hidden;
                }
                else
                {
                    // Places the combo 5 units after its localized label; a label at left 10
                    // measuring 60 puts the combo at 75.
                    this.ComboboxInstallType.Margin = new Thickness(ElementSize.GetTextBlockRealWidth(this.TextBlockInstallType) + this.TextBlockInstallType.Margin.Left + 5,
                        this.ComboboxInstallType.Margin.Top, this.ComboboxInstallType.Margin.Right, this.ComboboxInstallType.Margin.Bottom);
                    this.aboutModulesLabel.Content = Localizer.Properties.Strings.LabelFollowingModulesWillBeDownload;
                }

                // RC modules are used only when requested and the list is non-empty, unlike the
                // folder selector, which checks only the request flag.
                if (MainWindow.InstallPage.InstallRCModules && App.RCModules.Count > 0)
                {
                    this.modulesData.ItemsSource = App.RCModules;
                }
                else if (App.OfflineInstall)
                {
                    this.modulesData.ItemsSource = App.OfflineModules;
                }
                else
                {
                    this.modulesData.ItemsSource = App.RemoteModules;
                }

                // Computes the initial total after the grid is bound, since the sum walks the
                // grid's items.
                this.RecalculateRequiredSize();
            }
            catch (System.Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        private void RecalculateRequiredSize()
        {
            try
            {
                App.RequiredSize = 0;
                // Sums over the grid's items; in creation mode two checked modules with download
                // sizes 30 and 20 give 50.
                foreach (RemoteModule module in this.modulesData.Items)
                {
                    if (module.NeedInstall)
                    {
                        if (App.CreationModeEnabled)
                        {
                            App.RequiredSize += module.DownloadSize;
                        }
                        else
                        {
                            App.RequiredSize += module.Size;
                        }
                    }
                }
                this.requiredSize.Text = FilesDirectoryHelper.GetSizeString(App.RequiredSize);
            }
            catch (System.Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        private void SelectModuleCb_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The checkbox's DataContext is the row's module; a null context skips the flag
                // update, but the combo and size are still recomputed.
                object module = ((CheckBox)e.Source).DataContext;
                if (module != null)
                {
                    ((RemoteModule)module).NeedInstall = true;
                }
                // The flag is set first so both the combo evaluation and the size sum see the new
                // state.
                this.CheckIfNeedShowCustomBuild();
                this.RecalculateRequiredSize();
            }
            catch (System.Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        private void SelectModuleCb_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                object module = ((CheckBox)e.Source).DataContext;
                if (module != null)
                {
                    ((RemoteModule)module).NeedInstall = false;
                }
                this.CheckIfNeedShowCustomBuild();
                this.RecalculateRequiredSize();
            }
            catch (System.Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        private void ComboboxItemTypicalType_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.modulesData.Items == null)
                {
                    return;
                }

                // Typical marks every module for installation; non-module items are skipped.
                foreach (object obj in this.modulesData.Items)
                {
                    if (obj is RemoteModule)
                    {
                        (obj as RemoteModule).NeedInstall = true;
                    }
                }

                // Refresh redraws the rows so the checkboxes show the rewritten flags.
                this.modulesData.Items.Refresh();
            }
            catch (System.Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        private void ComboboxItemMinimalType_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.modulesData.Items == null)
                {
                    return;
                }

                foreach (object obj in this.modulesData.Items)
                {
                    // Minimal keeps only modules that CheckCanDisableModule reports cannot be
                    // disabled and clears all others.
                    if (obj is RemoteModule)
                    {
                        (obj as RemoteModule).NeedInstall = !DisableModuleConverter.CheckCanDisableModule(obj as RemoteModule);
                    }
                }

                this.modulesData.Items.Refresh();
            }
            catch (System.Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        /// <summary>
        /// Index 0 is Typical, 1 is Minimal and 2 is Custom. Typical holds only while every row is
        /// checked, and Minimal only while exactly 4 are checked. Any other count switches to
        /// Custom. For example, 10 rows with 9 checked gives Custom. From Custom, Minimal is chosen
        /// only when the 4 checked rows are the required modules.
        /// </summary>
        private void CheckIfNeedShowCustomBuild()
        {
            try
            {
                if (this.modulesData.Items == null)
                {
                    return;
                }

                // itemsCount covers all rows, while currentChecked and optionalChecked count only
                // checked modules, the latter being those that could be unchecked.
                int itemsCount = this.modulesData.Items.Count;
                int currentChecked = 0;
                int optionalChecked = 0;

                foreach (object obj in this.modulesData.Items)
                {
                    if (obj is RemoteModule && ((RemoteModule)obj).NeedInstall)
                    {
                        currentChecked++;
                        if (DisableModuleConverter.CheckCanDisableModule((RemoteModule)obj))
                        {
                            optionalChecked++;
                        }
                    }
                }

                // From Typical, any unchecked row reveals the Custom item and selects it; with
                // every row checked Custom stays hidden.
                if (this.ComboboxInstallType.SelectedIndex == 0)
                {
                    this.ComboboxItemCustomType.Visibility = itemsCount != currentChecked ? Visibility.Visible : Visibility.Collapsed;
                    this.ComboboxInstallType.SelectedIndex = itemsCount != currentChecked ? 2 : 0;
                }
                else if (this.ComboboxInstallType.SelectedIndex == 1)
                {
                    // From Minimal only the checked count is compared with the required-module
                    // count; which modules are checked is not examined here.
                    this.ComboboxItemCustomType.Visibility = currentChecked != PublicConstants.UNDISABABLE_MODULES.Length ? Visibility.Visible : Visibility.Collapsed;
                    this.ComboboxInstallType.SelectedIndex = currentChecked != PublicConstants.UNDISABABLE_MODULES.Length ? 2 : 1;
                }
                else
                {
                    // From Custom, all rows checked returns to Typical; otherwise Minimal is
                    // chosen only when no optional module is checked and the count matches, and
                    // anything else stays Custom.
                    if (itemsCount == currentChecked)
                    {
                        this.ComboboxItemCustomType.Visibility = Visibility.Collapsed;
                        this.ComboboxInstallType.SelectedIndex = 0;
                    }
                    else if (currentChecked == PublicConstants.UNDISABABLE_MODULES.Length && optionalChecked == 0)
                    {
                        this.ComboboxItemCustomType.Visibility = Visibility.Collapsed;
                        this.ComboboxInstallType.SelectedIndex = 1;
                    }
                    else
                    {
                        this.ComboboxItemCustomType.Visibility = Visibility.Visible;
                        this.ComboboxInstallType.SelectedIndex = 2;
                    }
                }
            }
            catch (System.Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        private void ModulesData_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Tab is marked handled so the grid does not act on it; every other key passes
                // through unchanged.
                if (e.Key == Key.Tab)
                {
                    e.Handled = true;
                }
            }
            catch { }
        }
    }
}
