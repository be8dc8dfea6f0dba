/*
 * Checks that resource texts follow the translation manager's current language, and that a missing
 * text comes back as its key between exclamation marks.
 */
using System.Globalization;
using System.Threading;
using Helpers.Translation;
using Languages;
using Xunit;

namespace Tests.Languages
{
    public class TranslationTests
    {
        [Fact]
        public void Resource_LooksUpTheTextOfTheCurrentLanguageAndMarksAMissingOne()
        {
            // The manager starts in the thread's UI language; Mono gives the invariant one when LANG is unset.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
            var manager = TranslationManager.Instance;
            try
            {
                manager.CurrentLanguage = new CultureInfo("pl");
                // Polish has this text, so the translated word is returned.
                Assert.Equal("Poniedziałek", Resource.AOF_Monday);

                manager.CurrentLanguage = new CultureInfo("fr");
                // French lacks the text, so the marked key comes back instead.
                Assert.Equal("!AOF_Monday!", Resource.AOF_Monday);

                manager.CurrentLanguage = new CultureInfo("en");
                // English lacks it as well, so the marker appears here too; Spanish is still
                // expected among the offered languages.
                Assert.Equal("!AOF_Monday!", Resource.AOF_Monday);
                Assert.Contains(new CultureInfo("es"), manager.Languages);
            }
            finally
            {
                // The manager is a shared instance, so its language is reset for later tests.
                manager.CurrentLanguage = CultureInfo.InvariantCulture;
            }
        }
    }
}
