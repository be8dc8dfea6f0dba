using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace Helpers.Translation
{
    /// <summary>
    /// Translates keys through the resource manager registered for the current language; a key
    /// that the current language lacks gives null. Each pair of the replacement table is applied
    /// to the translated text.
    /// </summary>
    public class ResxTranslationProvider : ITranslationProvider
    {
        private readonly Dictionary<CultureInfo, ResourceManager> _managers = new Dictionary<CultureInfo, ResourceManager>();
        private CultureInfo _currentLanguage = CultureInfo.InvariantCulture;

        public void AddManager(TranslationProviderLanguage lang, ResourceManager manager)
        {
            lock (_managers)
                _managers[new CultureInfo(lang.ToString().ToLowerInvariant())] = manager;
        }

        public CultureInfo CurrentLanguage
        {
            set { _currentLanguage = value; }
        }

        public object Translate(string key)
        {
            ResourceManager manager;
            lock (_managers)
                _managers.TryGetValue(_currentLanguage, out manager);

            var text = manager?.GetString(key, _currentLanguage);
            if (text == null)
                return null;

            foreach (var replacement in ReplacementTable)
                text = text.Replace(replacement.Key, replacement.Value);
            return text;
        }

        public IEnumerable<CultureInfo> Languages
        {
            get
            {
                lock (_managers)
                    return new List<CultureInfo>(_managers.Keys);
            }
        }

        public IList<KeyValuePair<string, string>> ReplacementTable { get; set; } = new List<KeyValuePair<string, string>>();
    }
}
