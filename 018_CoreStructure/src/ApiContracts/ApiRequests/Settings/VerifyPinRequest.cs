/*
 * Carries a PIN string to be checked.
 */
namespace CoreStructure.ApiContracts.ApiRequests.Settings
{
    public class VerifyPinRequest
    {
        public string Pin { get; set; }
    }
}
