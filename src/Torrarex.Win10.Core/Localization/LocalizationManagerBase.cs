using System.Globalization;

namespace Torrarex.Win10.Core.Localization
{
    /// <summary>
    /// Base of the localization managers: the current culture and the localized strings.
    /// </summary>
    public abstract class LocalizationManagerBase
    {
        private static CultureInfo _currentCulture = Specific(CultureInfo.CurrentUICulture);

        public static bool IsRightToLeft => _currentCulture.TextInfo.IsRightToLeft;

        /// <summary>
        /// Always a specific culture, such as en-US: a neutral one is made specific, the invariant one gives en-US.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get { return _currentCulture; }
            set { _currentCulture = Specific(value); }
        }

        public abstract string GetLocalizedString(string key);

        private static CultureInfo Specific(CultureInfo culture)
        {
            return culture.Name == "" ? new CultureInfo("en-US") : CultureInfo.CreateSpecificCulture(culture.Name);
        }
    }
}
