using System.Globalization;

namespace Torrarex.Win10.Core.Localization
{
    /// <summary>
    /// Base of the localization managers: the current culture and the localized strings.
    /// </summary>
    public abstract class LocalizationManagerBase
    {
        /// <summary>
        /// Static, so every manager shares one culture, and setting it through any instance changes
        /// it for all of them.
        /// </summary>
        private static CultureInfo _currentCulture = Specific(CultureInfo.CurrentUICulture);

        /// <summary>
        /// The news page reads this once, when it is made, to pick its flow direction.
        /// </summary>
        public static bool IsRightToLeft => _currentCulture.TextInfo.IsRightToLeft;

        /// <summary>
        /// A specific culture, such as en-US: a neutral one is made specific (or kept, where it has no region), the invariant one gives en-US.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get { return _currentCulture; }
            set { _currentCulture = Specific(value); }
        }

        public abstract string GetLocalizedString(string key);

        /// <summary>
        /// For example, "fr" gives "fr-FR", "en-GB" stays as it is, and the invariant culture gives
        /// en-US.
        /// </summary>
        private static CultureInfo Specific(CultureInfo culture)
        {
            if (culture.Name == "")
                return new CultureInfo("en-US");
            var specific = CultureInfo.CreateSpecificCulture(culture.Name);
            return specific.Name == "" ? culture : specific;
        }
    }
}
