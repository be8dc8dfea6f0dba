using System.Text.RegularExpressions;

namespace Helpers
{
    /// <summary>
    /// Masks the values of sensitive fields (passwords, tokens, PINs, keys, secrets) in request
    /// bodies and log properties, as JSON ("password": "...") or form fields (password=...).
    /// </summary>
    public static class SensitiveDataCensor
    {
        private const string Mask = "***";
        private const string SensitiveName = @"\w*(?:password|token|pin|secret|key)";

        private static readonly Regex JsonField = new Regex(
            "(\"" + SensitiveName + "\"\\s*:\\s*)\"(?:[^\"\\\\]|\\\\.)*\"",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static readonly Regex FormField = new Regex(
            @"((?:^|[?&])" + SensitiveName + @"=)[^&\s]*",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public static string CensorData(string data)
        {
            if (string.IsNullOrEmpty(data))
                return data;

            var censored = JsonField.Replace(data, "$1\"" + Mask + "\"");
            return FormField.Replace(censored, "$1" + Mask);
        }
    }
}
