/*
 * Converts a bool to its negation for a WPF binding, and converts a nullable bool back the same
 * way. With Invert set, either direction passes the value through unchanged, and null reads as
 * false.
 */
using System;

using System.Windows.Data;

namespace EvreRix
{
    public class CheckBoxFalseConverter : IValueConverter
    {
        public bool Invert { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(bool))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }

            // The value must be a non-null boxed bool. With Invert false, true gives false and
            // false gives true.
            bool b = (Boolean)value;
            bool result = !b;
            if (Invert)
            {
                result = !result;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(bool?))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }

            bool? b = (Boolean?)value;
            // Null counts as unchecked, so null and false both give true and only true gives
            // false, before Invert is applied.
            bool result = (b == null || false==b);
            if (Invert)
            {
                result = !result;
            }
            return result;
        }
    }
}
