/*
 * Builds a Yes/No dialog entirely in code and blocks the caller until it is dismissed.
 */
using System.Windows;
using System.Windows.Controls;
using SharedSources;

namespace EvreRix.Helpers.View
{
    public static class CustomMessageBox
    {
        /// <summary>
        /// A modal Yes/No question owned by the main window: true for Yes, false for No, null when
        /// the box is closed without an answer.
        /// </summary>
        public static bool? ShowModal(string text)
        {
            Window box = new Window
            {
                Owner = App.MainAppWindow,
                Title = DistNameConverter.ConvertReservedName(Localizer.Properties.Strings.LabelCAMInstaller),
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStyle = WindowStyle.ToolWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // IsDefault makes Enter press Yes and IsCancel makes Esc press No, so the keyboard
            // gives the same answers as the buttons.
            Button btnYes = new Button { Content = "Yes", Width = 100, Margin = new Thickness(5), IsDefault = true };
            Button btnNo = new Button { Content = "No", Width = 100, Margin = new Thickness(5), IsCancel = true };
            // Setting DialogResult on a window shown with ShowDialog also closes it, so each
            // handler ends the dialog with its answer.
            btnYes.Click += (sender, e) => box.DialogResult = true;
            btnNo.Click += (sender, e) => box.DialogResult = false;

            // MaxWidth with wrapping on the question keeps long text from widening the box, which
            // SizeToContent would otherwise stretch to the text's full length.
            box.Content = new StackPanel
            {
                Margin = new Thickness(20),
                Children =
                {
                    new TextBlock { Text = text, MaxWidth = 360, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 15) },
                    new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, Children = { btnYes, btnNo } }
                }
            };

            return box.ShowDialog();
        }
    }
}
