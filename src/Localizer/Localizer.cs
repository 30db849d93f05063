using System.Globalization;
using Localizer.Properties;

namespace Localizer
{
    /// <summary>
    /// Reads the programs' texts from Properties\Strings.resx in the culture set at startup.
    /// </summary>
    public class Localizer
    {
        public static void SetLocalizationCulture(CultureInfo culture)
        {
            Strings.Culture = culture;
        }

        /// <summary>
        /// A text that is no key comes back as it is, so messages already in words pass through.
        /// </summary>
        public static string GetLocalizedString(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }

            return Strings.ResourceManager.GetString(key, Strings.Culture) ?? key;
        }
    }

    public class Localizator
    {
        public static object Translate(string key)
        {
            return Localizer.GetLocalizedString(key);
        }
    }
}
