/*
 * Four probe modes with fixed values 0 to 3. ActAndFulfillment is 0, which makes it the enum's
 * default value.
 */
namespace MSSqlServerBackup.Workflow.Services.Impl
{
    public enum SsnProbeMode
    {
        ActAndFulfillment = 0,
        FulfillmentOnly = 1,
        Off = 2,
        Unrecognized = 3,
    }
}
