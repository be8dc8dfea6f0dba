using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace Helpers.Translation
{
	public interface ITranslationProvider
	{
		/// <param name="lang">Language</param>
		/// <param name="manager">Resource manager containing translations</param>
		void AddManager(TranslationProviderLanguage lang, ResourceManager manager);

		/// <summary>Changes the provider language</summary>
		CultureInfo CurrentLanguage { set; }

		/// <summary>
		/// Looks up the key for the current language; result is untyped.
		/// </summary>
		object Translate(string key);
		/// <summary>
		/// Cultures for which managers were added.
		/// </summary>
		IEnumerable<CultureInfo> Languages { get; }

		/// <summary>
		/// Pairs of text substitutions that go with the translations.
		/// </summary>
		IList<KeyValuePair<string, string>> ReplacementTable { get; set; }
	}
}
