/*
 * Builds a small feedback form in code and posts its text, with the installer log, to the server
 * API off the UI thread. The send handler reads the text box on the UI thread and runs the upload
 * in a task. It then marshals the outcome back through the dispatcher, so controls are only
 * touched on their own thread. IsShowing follows visibility so that callers on other threads can
 * ask whether the form is up.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using EvreRix.Helpers;
using SharedSources;

namespace EvreRix
{
    /// <summary>
    /// Sends the user's message, with the installer log, to the vendor's server API. Closing only
    /// hides the window, so the footer link can show it again.
    /// </summary>
    public class FeedbackWindow : Window
    {
        private readonly TextBox message = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, Height = 150, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        private readonly TextBlock state = new TextBlock { Margin = new Thickness(0, 5, 0, 5) };
        private readonly Button btnSend = new Button { Content = "Send", Width = 100, HorizontalAlignment = HorizontalAlignment.Right };

        /// <summary>
        /// Kept in a field so that the install thread can read it.
        /// </summary>
        public bool IsShowing { get; private set; }

        public FeedbackWindow()
        {
            Title = "Send feedback";
            Width = 420;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Content = new StackPanel { Margin = new Thickness(15), Children = { new TextBlock { Text = "Your message:" }, message, state, btnSend } };

            // IsVisible changes on both Show and Hide, so IsShowing stays in step with what the
            // user sees without being set anywhere else.
            IsVisibleChanged += (sender, e) => IsShowing = IsVisible;
            Closing += (sender, e) =>
            {
                // Cancelling the close keeps this instance alive, because a Window that has really
                // closed cannot be shown again.
                e.Cancel = true;
                Hide();
            };
            btnSend.Click += BtnSend_Click;
        }

        private void BtnSend_Click(object sender, RoutedEventArgs e)
        {
            // Read here, on the UI thread, because the task below must not touch the TextBox.
            string text = message.Text;
            btnSend.IsEnabled = false;
            state.Text = "Sending...";

            Task.Factory.StartNew(() =>
            {
                string result = "Thank you, your message has been sent.";
                try
                {
                    // A missing log file sends an empty log instead of failing the whole send.
                    string log = File.Exists(PublicConstants.LogFn) ? File.ReadAllText(PublicConstants.LogFn) : "";
                    CustomWebClient.PostToServerApi(new
                    {
                        action = "feedback",
                        name = App.SignResponse == null ? "" : App.SignResponse.name,
                        product = PublicConstants.DistribName,
                        message = text,
                        log
                    });
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    result = "The message was not sent: " + ex.Message;
                }

                // The task runs on a pool thread, so the result and the re-enabled button go back
                // through the dispatcher; on either outcome the user can send again.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    state.Text = result;
                    btnSend.IsEnabled = true;
                }));
            });
        }
    }
}
