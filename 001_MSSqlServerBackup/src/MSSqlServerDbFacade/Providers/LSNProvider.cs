/*
 * Reads LSN values of a backup file by running SMO's backup-header read on the given server and
 * taking columns from the first row. Each public method reads the header again, so fetching all
 * three values costs three reads.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.Management.Smo;

namespace MSSqlServerBackup.MSSqlServerDbFacade.Providers
{
    public class LSNProvider : ILSNProvider
    {
        /// <summary>
        /// Column positions in the header row's ItemArray; changing a number reads a different
        /// column.
        /// </summary>
        private enum BackupSetDetailsIndex
        {
            LastLsn = 14,
            CheckpointLsn = 15,
            DatabaseBackupLsn = 16
        }

        public decimal GetDatabaseBackupLsn(string filePath, Server server)
        {
            IEnumerable<object> deviceHeaders = GetDeviceHeaderInfo(filePath, server);
            // The unboxing cast needs a decimal in that column; a DBNull throws
            // InvalidCastException.
            return (decimal)deviceHeaders.ElementAt((int)BackupSetDetailsIndex.DatabaseBackupLsn);
        }

        public decimal GetCheckpointLsn(string filePath, Server server)
        {
            IEnumerable<object> deviceHeaders = GetDeviceHeaderInfo(filePath, server);
            return (decimal)deviceHeaders.ElementAt((int)BackupSetDetailsIndex.CheckpointLsn);
        }

        public decimal GetLastLsn(string filePath, Server server)
        {
            IEnumerable<object> deviceHeaders = GetDeviceHeaderInfo(filePath, server);
            return (decimal)deviceHeaders.ElementAt((int)BackupSetDetailsIndex.LastLsn);
        }

        private static IEnumerable<object> GetDeviceHeaderInfo(string filePath, Server server)
        {
            var restore = new Microsoft.SqlServer.Management.Smo.Restore();
            restore.Devices.AddDevice(filePath, DeviceType.File);
            // Only the first backup set on the device is read, and an empty result throws on
            // Rows[0].
            return restore.ReadBackupHeader(server).Rows[0].ItemArray;
        }
    }
}
