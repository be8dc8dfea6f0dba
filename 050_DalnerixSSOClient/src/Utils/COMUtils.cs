/*
 * Builds COM HRESULT values under the interface facility; for example, MakeHR(1, 5) gives
 * 0x80040005.
 */
namespace Dalnerix.SSO.Client.Utils
{
    static class COMUtils
    {
        public static uint SeverityOK = 0;
        public static uint SeverityError = 1;
        public static uint FacilityItf = 4;

        static public uint MakeHR(uint sev, uint code)
        {
            return (sev << 31) | (FacilityItf << 16) | code;
        }
    }
}
