/*
 * Lower-cases only the first character, using the invariant culture, so "BeginTime" becomes
 * "beginTime"; an empty string throws on the index.
 */
namespace Schedules.Converters.ConversionHelpers
{
    public static class StringExtension
    {
        public static string ToCamelCase(this string text)
        {
            return char.ToLowerInvariant(text[0]) + text.Substring(1);
        }
    }
}
