using System;

namespace Dalnerix.SSO.Client
{
    class SSOAddresses
    {
        public Uri Base { get; private set; }
        public Uri SecuredBase { get; private set; }
        public Uri PublicBase { get; private set; }
        public Uri PublicAuthBase { get; private set; }

        public SSOAddresses(bool isProductionEnvironment, string SSOAddres, string SSOAppsAddres)
        {
            // Only an exact empty string selects the default address; null is not replaced and
            // reaches the Uri constructor. The settings SSO_ADDRESS and SSO_APPS_ADDRESS (environment)
            // take the place of the fixed defaults, e.g. to point at a stand-in.
            if (SSOAddres == string.Empty)
            {
                SSOAddres = Environment.GetEnvironmentVariable("SSO_ADDRESS") ?? (isProductionEnvironment ? "https://sso.vendor.example" : "https://tst.sso.vendor.example");
            }
            if (SSOAppsAddres == string.Empty)
            {
                SSOAppsAddres = Environment.GetEnvironmentVariable("SSO_APPS_ADDRESS") ?? (isProductionEnvironment ? "https://sso-apps.vendor.example/sso-secured/" :  "https://app.tst.sso.vendor.example/sso-secured/");
            }

            Base = new Uri(SSOAddres);
            SecuredBase = new Uri(SSOAppsAddres);
            // Both public bases are built by string concatenation, so an address ending in a slash
            // yields a double slash.
            PublicBase = new Uri(SSOAddres + "/sso-public-api/");
            PublicAuthBase = new Uri(SSOAddres + "/sso-public-api/authenticate/");
        
        }
        
    }
}
