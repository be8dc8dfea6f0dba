/*
 * Finds per-user client logs. It walks every SID subkey under HKEY_USERS, reads that hive's Local
 * AppData shell folder, appends the relative log path, and keeps only files that exist. Only hives
 * currently loaded appear under HKEY_USERS.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace Helpers
{
    public class ClientLogProvider : IClientLogProvider
    {
        private const string ShellFoldersKeyName = @"HKEY_USERS\$SID$\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";
        private const string LocalAppDataValueName = @"Local AppData";
        private const string ClientLogsPath = @"Dalnerix IBARD\logs\client.log";

        public IList<string> GetClientLogs()
        {
            var userSids = Registry.Users.GetSubKeyNames();

            var appDataDirs = new List<string>();

            foreach (var sid in userSids)
            {
                // $SID$ is replaced by the subkey name. The "as string" cast yields null when the
                // value is missing or is not a string.
                var localAppDatVal = Registry.GetValue(ShellFoldersKeyName.Replace("$SID$", sid),
                                                       LocalAppDataValueName,
                                                       null) as string;
                // Hives without a Shell Folders Local AppData value, or where it is empty, are skipped
                // rather than yielding a bogus path.
                if (!string.IsNullOrWhiteSpace(localAppDatVal))
                    appDataDirs.Add(localAppDatVal);
            }


            var logsPaths = appDataDirs.Select(path => Path.Combine(path, ClientLogsPath));

            // File.Exists drops users who have no log file.
            return logsPaths.Where(File.Exists).ToList();
        }
    }
}
