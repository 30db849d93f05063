/*
 * Supplies WPF bindings with the distribution name. Convert ignores the bound value and passes its
 * ConverterParameter text, together with PublicConstants.DistribName and the pattern list, to
 * ReservedNameConverter; a null parameter or any exception gives "", and ConvertBack always
 * returns "".
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SharedSources
{
    public class DistNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
        object parameter, CultureInfo culture)
        {
            if (parameter == null)
                return "";

            try
            {
                return ConvertReservedName(parameter.ToString());
            }
            catch (Exception) { }

            return "";
        }

        public object ConvertBack(object value, Type targetType,object parameter, CultureInfo culture)
        {
            return "";
        }

        public static string ConvertReservedName(string s)
        {
            return ReservedNameConverter.ConvertReservedName(s, PublicConstants.DistribName, ReservedNameConverter.DistNamePatters);
        }
    }
}
