using System;
using System.Globalization;
using System.Windows.Data;

namespace EvreRix.Helpers.View
{
    /// <summary>
    /// Shows a module under its caption from Localizer, or under its own name when there is none.
    /// </summary>
    public class ModulesLocalizationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return GetModuleCaption(value == null ? "" : value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public static string GetModuleCaption(string moduleName)
        {
            return Localizer.Localizer.GetLocalizedString(moduleName);
        }
    }
}
