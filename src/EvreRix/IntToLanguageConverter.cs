/*
 * Maps configuration type codes 0, 1 and 2 to localized labels for WPF bindings. It maps a label
 * back to its code by matching it against the same translations.
 */
using System;

using System.Windows.Data;
using Localizer;

namespace EvreRix
{
    public class IntToLanguageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int, and any code outside 0 to 2 gives an empty string.
            int val = (int)value;
            string result = "";
            switch (val)
            {
                case 0: result = (string)Localizator.Translate("ConfigurationTypeCommon");
                    break;
                case 1: result = (string)Localizator.Translate("ConfigurationTypeMillRoom");
                    break;
                case 2: result = (string)Localizator.Translate("ConfigurationTypeMillTurn");
                    break;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(int?))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }
            int result = -1;
            string val = (string)value;
            // The inverse of Convert, so the translated texts are compared.
            for (int i = 0; i <= 2; i++)
            {
                // With no match the result stays -1. If two codes translate to the same text, the
                // later code wins, for example 2 over 1.
                if (val == (string)Convert(i, typeof(string), parameter, culture))
                    result = i;
            }

            return result;
        }
    }
}
