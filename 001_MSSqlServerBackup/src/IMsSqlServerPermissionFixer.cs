/*
 * Declares a single operation that adjusts permissions on a connected SMO server.
 */
using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup.Workflow.Services.Impl;

namespace MSSqlServerBackup
{
    public interface IMsSqlServerPermissionFixer
    {
        void FixPermissions(Server server);
    }
}
