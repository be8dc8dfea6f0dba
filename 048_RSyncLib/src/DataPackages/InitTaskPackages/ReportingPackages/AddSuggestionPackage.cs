/*
 * Suggestion text sent as a message-only package of type AddSuggestionPackage;
 * BaseSendMessagePackage reads and writes the single string.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.ReportingPackages
{
    public class AddSuggestionPackage : BaseSendMessagePackage
    {
        public AddSuggestionPackage(RawPackage package)
            : base(package, PackageTypes.AddSuggestionPackage)
        {
        }

        public AddSuggestionPackage(string suggestion)
            : base(suggestion, PackageTypes.AddSuggestionPackage)
        {
        }
    }
}
