using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Torrarex.Win10.Core.Localization
{
    /// <summary>
    /// Localized strings of the .resw files that ship in the library.
    /// </summary>
    public class CoreLocalizationManager : LocalizationManagerBase
    {
        private readonly Dictionary<string, string> _strings;

        private CoreLocalizationManager()
        {
            var assembly = typeof(CoreLocalizationManager).Assembly;
            _strings = assembly.GetManifestResourceNames()
                .Where(name => name.EndsWith(".resw"))
                .SelectMany(name => XDocument.Load(assembly.GetManifestResourceStream(name)).Root.Elements("data"))
                .ToDictionary(data => (string)data.Attribute("name"), data => (string)data.Element("value"));
        }

        public static CoreLocalizationManager Instance { get; } = new CoreLocalizationManager();

        /// <summary>
        /// The string of the key ("Name/Property" stands for the .resw's "Name.Property"), or "[No Text]".
        /// </summary>
        public override string GetLocalizedString(string key)
        {
            return _strings.TryGetValue(key.Replace('/', '.'), out var text) ? text : "[No Text]";
        }
    }
}
