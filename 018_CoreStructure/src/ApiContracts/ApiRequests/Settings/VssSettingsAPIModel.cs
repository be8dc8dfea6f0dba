/*
 * VSS usage flags; ForceVss starts as false unless it is set.
 */
namespace CoreStructure.ApiContracts.ApiRequests.Settings
{
    public class VssSettingsAPIModel
    {
        public bool UseVss { get; set; }
        public bool ForceVss { get; set; } = false;
    }
}
