using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Torrarex.Win10.Core.Localization
{
    /// <summary>
    /// Localized strings of the .resw files that ship in the library, one Strings folder a culture.
    /// </summary>
    public class CoreLocalizationManager : LocalizationManagerBase
    {
        private readonly Dictionary<string, Dictionary<string, string>> _strings;

        /// <summary>
        /// Groups the embedded .resw files by the third-last dot part of the name, with '_' turned
        /// into '-'. For example, "X.Strings.en_US.Resources.resw" is filed under "en-US".
        /// </summary>
        private CoreLocalizationManager()
        {
            var assembly = typeof(CoreLocalizationManager).Assembly;
            // Culture keys ignore case. A data name repeated across one culture's files makes
            // ToDictionary throw.
            _strings = assembly.GetManifestResourceNames()
                .Where(name => name.EndsWith(".resw"))
                .GroupBy(name => name.Split('.').Reverse().ElementAt(2).Replace('_', '-'), StringComparer.OrdinalIgnoreCase)
                .ToDictionary(folder => folder.Key, folder => folder
                    .SelectMany(name => XDocument.Load(assembly.GetManifestResourceStream(name)).Root.Elements("data"))
                    .ToDictionary(data => (string)data.Attribute("name"), data => (string)data.Element("value")), StringComparer.OrdinalIgnoreCase);
        }

        public static CoreLocalizationManager Instance { get; } = new CoreLocalizationManager();

        /// <summary>
        /// The string of the key ("Name/Property" stands for the .resw's "Name.Property") in the current culture, its
        /// language or en-US, or "[No Text]".
        /// </summary>
        public override string GetLocalizedString(string key)
        {
            // Tries the specific culture, then its parent (fr-CA, then fr), then en-US. The first
            // culture holding the key wins.
            foreach (var culture in new[] { CurrentCulture.Name, CurrentCulture.Parent.Name, "en-US" })
            {
                if (_strings.TryGetValue(culture, out var strings) && strings.TryGetValue(key.Replace('/', '.'), out var text))
                    return text;
            }
            // Callers compare against this exact text to tell that a key is missing.
            return "[No Text]";
        }
    }
}
