namespace Helpers.Translation
{
    /// <summary>
    /// The languages that translations are registered under; each name is the two-letter ISO
    /// language code of its culture.
    /// </summary>
    public enum TranslationProviderLanguage
    {
        Pl,
        En,
        Fr,
        De,
        Es
    }
}
