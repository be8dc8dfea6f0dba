/*
 * Verifies a backup file by reading its header through an SMO Restore that points at the file. If
 * the header reports checksums, it runs RESTORE VERIFYONLY ... WITH CHECKSUM over a new
 * SqlConnection built from the SMO server's connection string. Otherwise it calls SMO SqlVerify
 * and turns a failure message into a typed exception. A normal return means the file passed; every
 * failure surfaces as an exception.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup.Exceptions;
using NLog;
using RsyncCommunication;
using BackupDeviceType = Microsoft.SqlServer.Management.Smo.DeviceType;


namespace MSSqlServerBackup
{
    public class BackupVerifier : IBackupVerifier
    {
        private readonly ILogger _logger;

        public BackupVerifier(ILogger logger)
        {
            _logger = logger;
        }

        public async Task Verify(string dumpFilePath, Server server, string processId, CancellationToken cancellationToken)
        {
            // The same Restore, holding this one file device, reads the header and also runs the
            // verify in the no-checksum branch.
            var rs = new Restore();
            var bdi = new BackupDeviceItem(dumpFilePath, BackupDeviceType.File);
            rs.Devices.Add(bdi);

            var hasChecksums = HasChecksums(rs, server);
            if (hasChecksums)
            {
                _logger.Debug("{message} {dumpFilePath} {processId}", "Veryfying dump file with checksums", dumpFilePath, processId);
                
                if (!File.Exists(dumpFilePath))
                {
                    throw new Exception();
                }
                
                using var sqlConnection = new SqlConnection(server.ConnectionContext.ConnectionString);
                await sqlConnection.OpenAsync();
                // The path goes in as a parameter, not spliced into the SQL text, so quotes in a
                // file name cannot break the statement.
                using var sqlCommand = new SqlCommand("RESTORE VERIFYONLY FROM DISK = @dumpFilePath WITH CHECKSUM ", sqlConnection);
                sqlCommand.Parameters.AddWithValue("@dumpFilePath", dumpFilePath);
                // 1200 seconds allows the verify up to 20 minutes; the cancellation token is
                // passed to the execute call below.
                sqlCommand.CommandTimeout = 1200; // seconds
                await sqlCommand.ExecuteNonQueryAsync(cancellationToken);
            }
            else
            {
                _logger.Info("{message} {dumpFilePath} {processId}", "Veryfying dump file without checksums", dumpFilePath, processId);
                
                // 3600 seconds is one hour; it is set on the shared ConnectionContext, so it stays
                // in effect for later statements on this Server object.
                server.ConnectionContext.StatementTimeout = 3600; 
                // SqlVerify takes no token, so this is the last point in this branch where
                // cancellation is honoured.
                if (cancellationToken.IsCancellationRequested)
                    throw new UploadCancelledByUserException();
            
                if (!rs.SqlVerify(server, out var message))
                {
                    if (message == null)
                        throw new BackupFileVerificationFailedException(string.Empty);
            
                    // ToLower makes the match case-insensitive, so "Permission Denied" also maps
                    // to LackOfPermissionsException.
                    if (message.ToLower().Contains("permission denied"))
                    {
                        throw new LackOfPermissionsException(message);
                    }
            
                    throw new BackupFileVerificationFailedException(message);
                }
            }
            
            _logger.Debug("{message} {dumpFilePath} {processId}", "Verification succeeded", dumpFilePath, processId);
        }

        public bool HasChecksums(Restore restore, Server server)
        {
            // Only the first header row, the first backup set in the file, is read; a header table
            // with no rows throws on Rows[0].
            var backupHeaders = restore.ReadBackupHeader(server);
            var checkSumValue = backupHeaders.Rows[0]["HasBackupChecksums"];
            var hasChecksums = (bool)checkSumValue;
            return hasChecksums;
        }
    }
}
