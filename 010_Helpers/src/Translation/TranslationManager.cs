/*
 * Holds the current UI language for one shared instance and fetches translated strings from a
 * RESX-based provider. Setting the language pushes it to the provider and raises LanguageChanged.
 * Lookups return the provider's value, or the key wrapped in exclamation marks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Helpers.Translation
{
    public class TranslationManager
    {
        private CultureInfo _currentLanguage;
        /// <summary>
        /// Initialised before the constructor body runs, so the CurrentLanguage setter called there
        /// can already reach the provider.
        /// </summary>
        private readonly ITranslationProvider _translationProvider = new ResxTranslationProvider();  
        
        public event EventHandler LanguageChanged; 
        

        private TranslationManager()
        {
            // Uses only the two-letter code: a thread UI culture of en-US starts the manager in
            // the neutral culture en.
            CurrentLanguage = new CultureInfo(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
        }

        public CultureInfo CurrentLanguage
        {
            get { return _currentLanguage; }
            set
            {
                // Raises no event when the same culture is set again. A null value throws on the
                // Equals call.
                if (!value.Equals(_currentLanguage))
                {
                    _currentLanguage = value;
                    TranslationProvider.CurrentLanguage = value;

                    OnLanguageChanged();
                }

            }
        }

        public IEnumerable<CultureInfo> Languages
        {
            get
            {
                return TranslationProvider.Languages;
            }
        }

        #region singleton
        private static TranslationManager _translationManager;
        public static TranslationManager Instance
        {
            get
            {
                // Created on first access.
                if (_translationManager == null)
                    _translationManager = new TranslationManager();
                return _translationManager;
            }
        }
        #endregion singleton

        public ITranslationProvider TranslationProvider
        {
            get
            {
                return _translationProvider;
            }
        }     

        private void OnLanguageChanged()
        {
            if (LanguageChanged != null)
            {
                LanguageChanged(this, EventArgs.Empty);
            }
        }        

        public static string GetString(string key)
        {
            return Instance.
                Translate(key).ToString();
        }

        public object Translate(string key)
        {
            if (TranslationProvider != null)
            {
                object val = TranslationProvider.Translate(key);
                if (val != null)
                    return val;
            }
            // Keeps missing keys visible: the key Title with no entry yields !Title!.
            return string.Format("!{0}!", key);
        }

    }

}
