/*
 * Starts the repository's sso_standin.py with python3, passing the given account names as
 * arguments, and keeps the first line the script prints as Address; Dispose kills and releases the
 * process.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Tests.Auth
{
    /// <summary>The cloud's stand-in (stubs/auth/sso_standin.py) on loopback, for one test class.</summary>
    internal sealed class CloudStandIn : IDisposable
    {
        private readonly Process _process;

        public CloudStandIn(params string[] accounts)
        {
            var script = Path.Combine(ProgramRunner.RepositoryRoot, "stubs", "auth", "sso_standin.py");
            _process = Process.Start(new ProcessStartInfo("python3", $"\"{script}\" {string.Join(" ", accounts)}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // ReadLine blocks until the script writes its first line, so the constructor returns
            // only once the address is known, or null if output ends first.
            Address = _process.StandardOutput.ReadLine();
        }

        public string Address { get; }

        public void Dispose()
        {
            _process.Kill();
            _process.Dispose();
        }
    }
}
