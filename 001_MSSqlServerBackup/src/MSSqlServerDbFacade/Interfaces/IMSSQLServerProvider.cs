/*
 * Declares a lookup of SQL Server instance names, with an optional flag that forces a fresh fetch.
 */
using CoreStructure.MultiDatabaseBackup;
using System.Collections.Generic;

namespace MSSqlServerBackup.MSSqlServerDbFacade.Interfaces
{
    public interface IMSSQLServerProvider
    {
        ICollection<string> GetMSSQLServers(bool forceFetch = false);
    }
}
