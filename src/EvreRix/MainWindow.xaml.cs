/*
 * Drives the installer's main window. A frame hosts one of five shared page instances, and the
 * buttons below it move the user from sign-in through folder and module selection to installation.
 * Navigation events decide which button set is shown. The public helpers let pages and background
 * tasks change buttons, errors and pages by queuing work on the window's dispatcher.
 * StartSilentInstall runs the same steps without user input, and only for the build types it
 * admits. While an install or offline-installer creation is running, Exit is routed to the cancel
 * confirmation.
 */
#region Using Directives

#region System

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;

#endregion

#region Other using directives

using Localizer;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using EvreRix.Helpers.View;
using EvreRix.Pages;
using Localizer.Properties;
using SharedSources;
using SharpVectors.Converters;

#endregion

#endregion

#region Namespace

namespace EvreRix {
    /// <summary>
    ///     Logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow {
        #region Static property

        /// <summary>
        /// Records which sign-in button started the flow: true for quick install, false for change
        /// settings. Both click handlers set it before their license check, so it keeps the new
        /// value even when they return early.
        /// </summary>
        public static bool QuickInstall {
            get;
            set;
        } = false;

        /// <summary>
        /// Each page is created once when the type initializes and reused on every navigation. Any
        /// state a page holds, such as the license acceptance read by the click handlers, therefore
        /// survives moving between pages.
        /// </summary>
        public static SignIn SignInPage {
            get;
            set;
        } = new SignIn();

        public static Preparing PreparingPage {
            get;
            set;
        } = new Preparing();

        public static InstallFolderSelector InstallFolderSelectorPage {
            get;
            set;
        } = new InstallFolderSelector();

        public static Install InstallPage {
            get;
            set;
        } = new Install();

        public static SelectModules SelectModulesPage {
            get;
            set;
        } = new SelectModules();

        #endregion

        #region Constructor

        /// <summary>
        /// Sizes the quick-install button before anything else and then queues navigation to the
        /// sign-in page. NavigateToPage only posts to the dispatcher, so the page appears after the
        /// constructor returns.
        /// </summary>
        public MainWindow() {
            this.InitializeComponent();
            this.ResizeLocalizedElements();
            this.NavigateToPage( SignInPage );
            this.Title = DistNameConverter.
                ConvertReservedName( Strings.LabelCAMInstaller );
            this.versionLabel.Text = PublicConstants.VersionTimeStamp;
        }

        #endregion

        #region Public method

        /// <summary>
        /// Runs installation without the wizard. Release builds shut down at once with code 0.
        /// Release_Cadidat builds continue only when App.InsideDornezoTechOffice is true; otherwise
        /// they shut down too. Night builds always continue. Any exception is logged and the
        /// application keeps running.
        /// </summary>
        public void StartSilentInstall() {

            try {

                bool isOfficeBuild = false;
                bool isBetaBuild = false;
                bool isNightBuild = false;

                if( PublicConstants.Build != Builds.Types.Release ) {
                    if( PublicConstants.Build == Builds.Types.Release_Cadidat ) {
                        isOfficeBuild = App.InsideDornezoTechOffice;
                    } else if( PublicConstants.Build == Builds.Types.Night ) {
                        isNightBuild = true;
                        Logger.Log( "Authorization disabled",
                                    Logger.LogMessageLevel.Info );
                    }
                }

                if( isOfficeBuild || isBetaBuild || isNightBuild ) {

                    Logger.Log( "Check modules for install",
                                Logger.LogMessageLevel.Info );

                    // Blocks the calling thread until the remote module list is loaded, because
                    // App.RemoteModules is read right after.
                    PreparingPage.LoadRemoteModules().Wait();

                    // When no modules were found or the folder check fails, the method ends here
                    // without installing and without requesting shutdown.
                    if( App.RemoteModules.Count > 0 &&
                        InstallFolderSelectorPage.CheckInstallFolder() ) {

                        if( !InstallFolderSelectorPage.CheckFreeSpace() ) {
                            Logger.Log(
                                "You not have enough free disk space",
                                Logger.LogMessageLevel.Info );
                            // AppShutdown only queues the shutdown on the dispatcher, so the
                            // return is what stops the install from starting in the meantime.
                            this.AppShutdown( 0 );
                            return;
                        }

                        // This must be set before StartInstallTask so the install task sees
                        // whether an existing DornezoCAM has to be removed first.
                        InstallPage.NeedUninstall =
                            App.DornezoCAMInstalled;
                        InstallPage.StartInstallTask();
                    }
                } else {
                    this.AppShutdown();
                }
            } catch( Exception exception ) {
                Logger.Error( exception );
            }
        }

        /// <summary>
        /// Queues Application.Shutdown with the given exit code through the dispatcher, so any
        /// thread can call it. The call returns before the application actually stops.
        /// </summary>
        public void AppShutdown( int code = 0 ) {
            this.Dispatcher.BeginInvoke( new Action( () => {
                System.Windows.Application.Current.Shutdown( code );
            } ) );
        }

        #region Methods for UI finalization

        /// <summary>
        /// Fits the quick-install button to its localized caption. For example, a measured text
        /// width of 100 with left and right padding of 10 gives a width of 120, and the surrounding
        /// border gets 122. A failure only leaves the default sizes.
        /// </summary>
        private void ResizeLocalizedElements() {

            try {

                this.btnQuickInstall.Width =
                    ElementSize.GetButtonRealWidth(
                        this.btnQuickInstall ) +
                    this.btnQuickInstall.Padding.Left +
                    this.btnQuickInstall.Padding.Right;

                this.quickBorder.Width = this.btnQuickInstall.Width + 2;

            } catch( Exception exc ) {
                App.ExceptErrorDebug( exc );
            }
        }

        #endregion

        #endregion

        #region Events handlers

        #region Window loaded

        /// <summary>
        /// In creation mode both buttons take the Start caption, and the button is resized because
        /// the caption changed. That branch returns before the build check, so creation mode is
        /// never blocked by it.
        /// </summary>
        private void Window_Loaded( object sender,
                                    System.Windows.RoutedEventArgs e ) {

            if( App.CreationModeEnabled ) {
                this.btnQuickInstall.Content = Strings.BtnStart;
                this.btnInstall.Content = Strings.BtnStart;
                this.ResizeLocalizedElements();
                return;
            }

            // A Release_Cadidat build run outside the office hides the window, shows a blocking
            // error naming the build, and exits with code -1.
            if( ( PublicConstants.Build ==
                  Builds.Types.Release_Cadidat ) &&
                ( !App.InsideDornezoTechOffice ) ) {
                this.Hide();

                System.Windows.MessageBox.Show(
                    Strings.MsgYouNotHavePermissionToInstallThisVersion +
                    ": " + Builds.GetStringValueByBuild(
                        PublicConstants.Build ),
                    Strings.LabelWarning,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error );

                this.AppShutdown( -1 );
            }
        }

        #endregion

        #region React to navigation. Buttons visibility control

        /// <summary>
        /// Chooses the button set from the exact runtime type of the page just shown. Pages other
        /// than these three, such as sign-in and preparing, leave the buttons as they were.
        /// </summary>
        private void MainFrame_Navigated( object sender,
                                          NavigationEventArgs e ) {
            try {

                if( e.Content is Page page ) {

                    if( page == null ) {
                        return;
                    }

                    if( page.GetType() ==
                        typeof( InstallFolderSelector ) ) {
                        this.SetButtonNextVisible();
                    } else if( page.GetType() ==
                        typeof( SelectModules ) ) {
                        this.SetButtonInstallVisible();
                    } else if( page.GetType() ==
                        typeof( Install ) ) {
                        this.SetButtonCancelVisible();
                    }
                }
            } catch( Exception exc ) {
                App.ExceptErrorDebug( exc );
            }
        }

        #endregion

        #region Buttons handlers

        /// <summary>
        /// Requires the license agreement to be accepted, then leaves the UI thread. There, either
        /// sign-in is skipped (buttons hidden, preparing page shown) or SignInPage.StartSignIn is
        /// called. The background call is safe for the window helpers because they marshal through
        /// the dispatcher.
        /// </summary>
        private void BtnQuickInstall_Click( object sender,
                                            System.Windows.RoutedEventArgs
                                                e ) {
            try {

                this.HideErrorInForm();
                SignInPage.acceptErrorMessage.Visibility =
                    Visibility.Hidden;
                QuickInstall = true;

                if( !SignInPage.LicenseAgreementAccepted ) {
                    SignInPage.acceptErrorMessage.Text =
                        Strings
                            .MsgNeedAcceptLicenseAgreement;
                    SignInPage.acceptErrorMessage.
                        Visibility = Visibility.Visible;
                    SignInPage.acceptAgreement.Focus();
                    return;
                }

                Task.Factory.StartNew( () => {
                    if( App.CheckIfNeedHideAuthorizeBox() ) {
                        App.MainAppWindow.
                            HideAllButtons();
                        App.MainAppWindow.NavigateToPage(
                            PreparingPage );

                        return;
                    }
                    SignInPage.StartSignIn();
                } );
            } catch( Exception exc ) {
                App.ExceptErrorDebug( exc );
            }
        }

        /// <summary>
        /// Same flow as the quick-install button, except that QuickInstall is set to false.
        /// </summary>
        private void BtnChangeSettings_Click( object sender,
                                              System.Windows.
                                              RoutedEventArgs e ) {

            try {

                this.HideErrorInForm();
                SignInPage.acceptErrorMessage.Visibility =
                    Visibility.Hidden;
                QuickInstall = false;

                if( !SignInPage.LicenseAgreementAccepted ) {
                    SignInPage.acceptErrorMessage.Text =
                        Strings
                            .MsgNeedAcceptLicenseAgreement;
                    SignInPage.acceptErrorMessage.
                        Visibility = Visibility.Visible;
                    SignInPage.acceptAgreement.Focus();
                    return;
                }

                Task.Factory.StartNew( () => {
                    if( App.CheckIfNeedHideAuthorizeBox() ) {
                        App.MainAppWindow.
                            HideAllButtons();
                        App.MainAppWindow.NavigateToPage(
                            PreparingPage );

                        return;
                    }
                    SignInPage.StartSignIn();
                } );
            } catch( Exception exc ) {
                App.ExceptErrorDebug( exc );
            }
        }

        /// <summary>
        /// Validates the chosen folder in order: the drive must exist, then there must be enough
        /// free space. Only then does it move on to module selection. Clearing the size warning
        /// first keeps a warning from an earlier attempt from lingering.
        /// </summary>
        private void BtnNext_Click( object sender,
                                    System.Windows.RoutedEventArgs e ) {

            try {
                this.HideErrorInForm();
                InstallFolderSelectorPage.
                    SetWarningRequireSizeVisibiliy( false );

                if( !InstallFolderSelectorPage.CheckDriveExists() ) {
                    App.MainAppWindow.ShowErrorInForm(
                        Strings.MsgIncorrectPath );
                    return;
                }

                if( !InstallFolderSelectorPage.CheckFreeSpace() ) {
                    InstallFolderSelectorPage.
                        SetWarningRequireSizeVisibiliy( true );
                    App.MainAppWindow.ShowErrorInForm(
                        Strings.MsgNotHaveEnoughDiskSpace );
                    return;
                }

                this.NavigateToPage( SelectModulesPage );
            } catch( Exception exc ) {
                App.ExceptErrorDebug( exc );
            }
        }

        /// <summary>
        /// Only navigates; MainFrame_Navigated then swaps in the Cancel button for the install
        /// page.
        /// </summary>
        private void BtnInstall_Click( object sender,
                                       System.Windows.RoutedEventArgs e ) {

            try {
                this.HideErrorInForm();
                this.NavigateToPage( InstallPage );
            } catch( Exception exc ) {
                App.ExceptErrorDebug( exc );
            }
        }

        /// <summary>
        /// Acts only when the modal confirmation returns true; a null result counts as no. The
        /// Cancel button is disabled before the discard starts so it cannot be pressed twice, and
        /// it is re-enabled if starting the discard throws.
        /// </summary>
        private void BtnCancel_Click( object sender,
                                      System.Windows.RoutedEventArgs e ) {
            if( CustomMessageBox.ShowModal( Strings.TbCancelInstall ).
                GetValueOrDefault() ) {

                try {
                    Logger.Log( "Installing canceled",
                                Logger.LogMessageLevel.Info );
                    this.HideErrorInForm();
                    this.SetEnabledCancelButton( false );
                    InstallPage.StartDiscardChangesProcess();
                } catch( Exception exc ) {
                    this.SetEnabledCancelButton( true );
                    App.ExceptErrorDebug( exc );
                }
            }
        }

        private void BtnExit_Click( object sender,
                                    System.Windows.RoutedEventArgs e ) {

            try {
                this.HideErrorInForm();

                // Once cancel has been pressed, Exit does nothing. This is checked first, so a
                // cancellation already in progress is not asked about again.
                if( InstallPage.CreatingOfflineInstallerCanceled &&
                    InstallPage.CancelPressed ) {
                    return;
                }

                if( InstallPage.CancelPressed ) {
                    return;
                }

                // While an install runs, or while an offline installer is being created and has
                // neither been canceled nor completed, Exit asks the cancel question instead of
                // quitting. Otherwise the application shuts down directly.
                if( InstallPage.InstallProcessWorking ||
                    ( App.CreationModeEnabled &&
                      !InstallPage.CreatingOfflineInstallerCanceled &&
                      !InstallPage.CreatingOfflineInstallerCompleted ) ) {

                    this.BtnCancel_Click( sender, e );
                    return;
                }
                System.Windows.Application.Current.Shutdown();
            } catch( Exception exc ) {
                App.ExceptErrorDebug( exc );
            }
        }

        #endregion

        #region Misc handlers

        /// <summary>
        /// Lets the borderless window be dragged by its body. DragMove is called only for the left
        /// button, since WPF throws when that button is not pressed.
        /// </summary>
        private void Window_MouseDown( object sender,
                                       System.Windows.Input.
                                       MouseButtonEventArgs e ) {

            try {
                if( e.ChangedButton ==
                    System.Windows.Input.MouseButton.Left ) {
                    this.DragMove();
                }
            } catch( Exception exc ) {
                App.ExceptErrorDebug( exc );
            }
        }

        #endregion

        #endregion

        #region Public methods

        /// <summary>
        /// Posts navigation through the dispatcher, so background tasks such as the sign-in
        /// handlers can switch pages. Pages are switched by instance, so passing a static page
        /// shows its existing state.
        /// </summary>
        public void NavigateToPage( System.Windows.Controls.Page page ) {
            this.Dispatcher.BeginInvoke( new Action( () => {
                this.mainFrame.NavigationService.Navigate( page );
            } ) );
        }

        /// <summary>
        /// Enables or disables both sign-in buttons together.
        /// </summary>
        public void SetEnabledNextButton( bool flag ) {
            this.Dispatcher.BeginInvoke( new Action( () => {
                this.btnQuickInstall.IsEnabled = flag;
                this.btnChangeSettings.IsEnabled = flag;
            } ) );
        }

        public void SetEnabledCancelButton( bool flag ) {
            try {
                this.Dispatcher.BeginInvoke( new Action( () => {
                    this.btnCancel.IsEnabled = flag;
                } ) );
            } catch( Exception exc ) {
                Logger.Error( exc );
            }
        }

        #region Hide and visibility methods

        /// <summary>
        /// Each button-set method below assigns all seven elements, so the result does not depend
        /// on which set was shown before. This one hides every button, for example while the
        /// preparing page runs.
        /// </summary>
        public void HideAllButtons() {

            try {

                this.Dispatcher.BeginInvoke( new Action( () => {

                    this.quickBorder.Visibility = Visibility.Hidden;
                    this.quickBorderSettings.Visibility =
                        Visibility.Hidden;
                    this.btnQuickInstall.Visibility = Visibility.Hidden;
                    this.btnChangeSettings.Visibility =
                        Visibility.Hidden;
                    this.btnInstall.Visibility = Visibility.Hidden;
                    this.btnCancel.Visibility = Visibility.Hidden;
                    this.btnNext.Visibility = Visibility.Hidden;
                } ) );

            } catch( Exception exc ) {
                Logger.Error( exc );
            }
        }

        /// <summary>
        /// Shows the two sign-in buttons with their borders and hides the wizard buttons.
        /// </summary>
        public void SetButtonQuickVisible() {

            this.Dispatcher.BeginInvoke( new Action( () => {

                this.quickBorder.Visibility = Visibility.Visible;
                this.quickBorderSettings.Visibility =
                    Visibility.Visible;
                this.btnQuickInstall.Visibility = Visibility.Visible;
                this.btnChangeSettings.Visibility = Visibility.Visible;
                this.btnInstall.Visibility = Visibility.Hidden;
                this.btnCancel.Visibility = Visibility.Hidden;
                this.btnNext.Visibility = Visibility.Hidden;
            } ) );
        }

        public void SetButtonNextVisible() {

            this.Dispatcher.BeginInvoke( new Action( () => {

                this.quickBorder.Visibility = Visibility.Hidden;
                this.quickBorderSettings.Visibility = Visibility.Hidden;
                this.btnQuickInstall.Visibility = Visibility.Hidden;
                this.btnChangeSettings.Visibility = Visibility.Hidden;
                this.btnInstall.Visibility = Visibility.Hidden;
                this.btnCancel.Visibility = Visibility.Hidden;
                this.btnNext.Visibility = Visibility.Visible;
            } ) );

        }

        public void SetButtonInstallVisible() {

            this.Dispatcher.BeginInvoke( new Action( () => {

                this.quickBorder.Visibility = Visibility.Hidden;
                this.quickBorderSettings.Visibility = Visibility.Hidden;
                this.btnQuickInstall.Visibility = Visibility.Hidden;
                this.btnChangeSettings.Visibility = Visibility.Hidden;
                this.btnInstall.Visibility = Visibility.Visible;
                this.btnCancel.Visibility = Visibility.Hidden;
                this.btnNext.Visibility = Visibility.Hidden;
            } ) );
        }

        public void SetButtonCancelVisible() {

            this.Dispatcher.BeginInvoke( new Action( () => {

                this.quickBorder.Visibility = Visibility.Hidden;
                this.quickBorderSettings.Visibility = Visibility.Hidden;
                this.btnQuickInstall.Visibility = Visibility.Hidden;
                this.btnChangeSettings.Visibility = Visibility.Hidden;
                this.btnInstall.Visibility = Visibility.Hidden;
                this.btnCancel.Visibility = Visibility.Visible;
                this.btnNext.Visibility = Visibility.Hidden;
            } ) );
        }

        #endregion

        /// <summary>
        /// The error text and the feedback link take turns: hiding the error brings the link back,
        /// and ShowErrorInForm does the reverse.
        /// </summary>
        public void HideErrorInForm() {

            try {

                this.Dispatcher.BeginInvoke( new Action( () => {
                    this.errorMessage.Visibility = Visibility.Hidden;
                    this.feedbackLink.Visibility = Visibility.Visible;
                } ) );

            } catch( Exception exc ) {
                Logger.Error( exc );
            }
        }

        /// <summary>
        /// The message passes through the localizer before it is displayed, and the update is
        /// queued so callers on any thread can report errors.
        /// </summary>
        public void ShowErrorInForm( string message ) {

            this.Dispatcher.BeginInvoke( new Action( () => {

                this.feedbackLink.Visibility = Visibility.Hidden;
                this.errorMessage.Visibility = Visibility.Visible;

                this.errorMessage.Text =
                    Localizer.Localizer.GetLocalizedString( message );
            } ) );
        }

        #endregion

        #region Methods that used by this form

        /// <summary>
        /// Shows the shared feedback window, and Activate brings it to the front if it was already
        /// open behind this window.
        /// </summary>
        private void Feedback_MouseDown( object sender,
                                         MouseButtonEventArgs e ) {
            App.FeedbackWindow.Show();
            App.FeedbackWindow.Activate();
        }

        #endregion
    }
}

    #endregion
