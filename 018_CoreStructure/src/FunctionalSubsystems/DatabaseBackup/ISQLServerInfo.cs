/*
 * One method, LoadSMO, that returns a bool.
 */
namespace CoreStructure.FunctionalSubsystems.DatabaseBackup
{
    public interface ISQLServerInfo
    {
        bool LoadSMO();
    }
}
