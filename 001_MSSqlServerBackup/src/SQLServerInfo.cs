/*
 * Reports whether SMO could be loaded by asking the injected wrapper, and returns false when no
 * wrapper was supplied.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MSSqlServerBackup.DbFacadeInterfaces;
using Microsoft.Extensions.Logging;
using NLog;


namespace MSSqlServerBackup
{
    public class SQLServerInfo : ISQLServerInfo
    {
        private readonly ISmoWrapper _smoWrapper;

        public SQLServerInfo(ISmoWrapper smoWrapper)
        {
            _smoWrapper = smoWrapper;
        }

        public bool LoadSMO()
        {
            return _smoWrapper != null && _smoWrapper.LoadSmo();
        } 
    }
}
