/*
 * Measures the pixel width of a button caption or a text block's text with FormattedText, using
 * the control's own typeface and size and the DPI of the display it is on.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvreRix.Helpers.View
{
    /// <summary>
    /// Measures the width a control's text takes in its own font, so that localized captions fit.
    /// </summary>
    public static class ElementSize
    {
        public static double GetButtonRealWidth(Button button)
        {
            // Non-string content is measured by its ToString text; null content counts as empty,
            // giving width 0.
            return MeasureTextWidth(button, button.Content == null ? "" : button.Content.ToString(), new Typeface(button.FontFamily, button.FontStyle, button.FontWeight, button.FontStretch), button.FontSize);
        }

        public static double GetTextBlockRealWidth(TextBlock textBlock)
        {
            return MeasureTextWidth(textBlock, textBlock.Text, new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch), textBlock.FontSize);
        }

        private static double MeasureTextWidth(Visual visual, string text, Typeface typeface, double fontSize)
        {
            FormattedText formattedText = new FormattedText(text ?? "", CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, typeface, fontSize, Brushes.Black, VisualTreeHelper.GetDpi(visual).PixelsPerDip);
            // Trailing spaces count, so a caption such as "OK " measures wider than "OK".
            return formattedText.WidthIncludingTrailingWhitespace;
        }
    }
}
