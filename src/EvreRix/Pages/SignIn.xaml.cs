/*
 * Backs the installer's sign-in page. When the page appears it loads the license agreement text
 * into a rich text box. It also exposes whether the agreement box is ticked and sends the typed
 * credentials to the server API. The reply it stores in App.SignResponse is what FeedbackWindow
 * later reads the user name from.
 */
namespace EvreRix.Pages
{
    using Helpers;
    using Models;
    using Newtonsoft.Json;
    using SharedSources;
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    public partial class SignIn : Page
    {
        /// <summary>
        /// IsChecked is a nullable bool, so an indeterminate box counts as not accepted.
        /// </summary>
        public bool LicenseAgreementAccepted => this.acceptAgreement.IsChecked == true;

        public SignIn()
        {
            this.InitializeComponent();
            // Builds that install without signing in show no login box.
            this.authorizeBox.Visibility = App.CheckIfNeedHideAuthorizeBox() ? Visibility.Collapsed : Visibility.Visible;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Directory.CreateDirectory(PublicConstants.TempFolder);
                // The RTF resource is written to disk and read back as a stream for
                // TextRange.Load, which replaces whatever the document held.
                File.WriteAllText(PublicConstants.LicenseAgreementFileName, EvreRix.Properties.Resources.LicenceAgreement);

                using (FileStream stream = File.OpenRead(PublicConstants.LicenseAgreementFileName))
                {
                    new TextRange(this.licenseAgreementText.Document.ContentStart, this.licenseAgreementText.Document.ContentEnd).Load(stream, DataFormats.Rtf);
                }
            }
            catch (Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        /// <summary>
        /// Runs on a pool thread. The login goes to the server API; an accepted one is kept in
        /// App.SignResponse and the installer moves on to the preparing page. A refusal or an error
        /// is shown in the form and leaves the entry buttons usable.
        /// </summary>
        public void StartSignIn()
        {
            App.MainAppWindow.SetEnabledNextButton(false);
            try
            {
                string login = "";
                string password = "";
                // Invoke blocks this pool thread until the UI thread has copied both values, so
                // they are set before the request is built.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    login = this.loginBox.Text;
                    password = this.passwordBox.Password;
                }));

                string answer = CustomWebClient.PostToServerApi(new
                {
                    action = "signIn",
                    login,
                    password,
                    duid = PublicConstants.Duid
                });
                // A reply of JSON null deserializes to a null response, which the check below
                // handles like a refusal.
                SignResponse response = JsonConvert.DeserializeObject<SignResponse>(answer);

                if (response == null || !response.success)
                {
                    Logger.Log("Sign-in refused for " + login, Logger.LogMessageLevel.Warning);
                    App.MainAppWindow.ShowErrorInForm("MsgSignInFailed");
                    App.MainAppWindow.SetEnabledNextButton(true);
                    return;
                }

                App.SignResponse = response;
                App.MainAppWindow.HideAllButtons();
                App.MainAppWindow.NavigateToPage(MainWindow.PreparingPage);
            }
            catch (Exception ex)
            {
                App.ExceptErrorDebug(ex);
                App.MainAppWindow.ShowErrorInForm(ex.Message);
                App.MainAppWindow.SetEnabledNextButton(true);
            }
        }
    }
}
