/*
 * COM identities consumed by the Guid attributes on ComVisible types such as IAvatar, IProfile,
 * IAuthResult, ISSOSessionParameters, ICSMClient and ISSOClient. Constants come in pairs, the
 * I-prefixed one for an interface and the other for its class, and the two values of a pair differ
 * only in the last group.
 */
namespace Dalnerix.SSO.Client
{
    /// <summary>
    /// COM clients locate types by these strings, so changing a value changes the registered
    /// identity and callers bound to the old one stop finding it; every value must stay unique. The
    /// comment above each constant repeats its value in brace form.
    /// </summary>
    internal static class GUIDConstants
    {
        // {E2F6EB72-0739-45A6-AC17-A50DA4AC0E13}
        public const string ISSOClientGuidStr = "E2F6EB72-0739-45A6-AC17-A50DA4AC0E13";

        // {E2F6EB72-0739-45A6-AC17-A50DA4AC0E14}
        public const string SSOClientGuidStr = "E2F6EB72-0739-45A6-AC17-A50DA4AC0E14";

        //{E2F6EB72-0739-45A6-AC17-A50DA4AC0E17}
        public const string AuthResponseGuidStr = "E2F6EB72-0739-45A6-AC17-A50DA4AC0E17";

        //{E2F6EB72-0739-45A6-AC17-A50DA4AC0E18}
        public const string IAuthResponseGuidStr = "E2F6EB72-0739-45A6-AC17-A50DA4AC0E18";

        //{E2F6EB72-0739-45A6-AC17-A50DA4AC0E19}
        public const string SSOSessionParametersGuidStr = "E2F6EB72-0739-45A6-AC17-A50DA4AC0E19";

        //{E2F6EB72-0739-45A6-AC17-A50DA4AC0E20}
        public const string ISSOSessionParametersGuidStr = "E2F6EB72-0739-45A6-AC17-A50DA4AC0E20";

        //{E2F6EB72-0739-45A6-AC17-A50DA4AC0E21}
        public const string ICSMClientGuidStr = "E2F6EB72-0739-45A6-AC17-A50DA4AC0E21";

        //{E2F6EB72-0739-45A6-AC17-A50DA4AC0E22}
        public const string CSMClientGuidStr = "E2F6EB72-0739-45A6-AC17-A50DA4AC0E22";

        //{E2F6EB72-0739-45A6-AC17-A50DA4AC0E23}
        public const string IAvatarGuidStr = "E2F6EB72-0739-45A6-AC17-A50DA4AC0E23";

        //{E2F6EB72-0739-45A6-AC17-A50DA4AC0E24}
        public const string AvatarGuidStr = "E2F6EB72-0739-45A6-AC17-A50DA4AC0E24";

        //{E2F6EB72-0739-45A6-AC17-A50DA4AC0E25}
        public const string IProfileGuidStr = "E2F6EB72-0739-45A6-AC17-A50DA4AC0E25";

        //{E2F6EB72-0739-45A6-AC17-A50DA4AC0E26}
        public const string ProfileGuidStr = "E2F6EB72-0739-45A6-AC17-A50DA4AC0E26";
    }
}
