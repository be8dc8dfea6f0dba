/*
 * Looks up a Windows service's process through two WMI queries and returns what it finds as a
 * ProcessInfo. The first query maps the service name to a process id. Only when an id comes back
 * does the second query map that id to an executable path; otherwise the path stays null.
 */
using System;
using System.Management;
using Restarter.Models;

namespace Restarter
{
    public static class ProcessInfoProvider
    {
        private const string GetProcessIdQuery = "SELECT ProcessId FROM Win32_Service WHERE Name = '{0}'";
        private const string GetProcessPathQuery = "SELECT ExecutablePath FROM Win32_Process WHERE ProcessId = {0}";

        public static ProcessInfo GetProcessInfo(string serviceName)
        {
            var id = GetProcessId(serviceName);
            var path = id.HasValue
                ? GetExecutablePath(id.Value)
                : null;

            return new ProcessInfo(id, path);
        }

        private static int? GetProcessId(string serviceName)
        {
            // Backslashes and single quotes are escaped so the name stays inside the quoted WQL
            // literal, e.g. a'b becomes a\'b.
            var escapedServiceName = serviceName?.Replace("\\", "\\\\").Replace("'", "\\'");
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(string.Format(GetProcessIdQuery, escapedServiceName)))
            {
                // Only the first result is used, and no match falls through to null. A zero id is
                // returned as read and counts as a value.
                foreach (ManagementObject service in searcher.Get())
                {
                    return Convert.ToInt32(service["ProcessId"]);
                }
            }

            return null;
        }

        private static string GetExecutablePath(int processId)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(string.Format(GetProcessPathQuery, processId)))
            {
                foreach (ManagementObject process in searcher.Get())
                {
                    // A missing path property passes through ?. as a null path rather than
                    // throwing.
                    return process["ExecutablePath"]?.ToString();
                }
            }

            return null;
        }
    }
}
