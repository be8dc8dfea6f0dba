/*
 * Points the SQLitePCL native loader at the x64 folder beside the entry assembly, then builds and
 * runs AppRunner until its web host stops.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace Sandbox2
{
    class Program
    {
        public static async Task Main(string[] args)
        {
            ConfigureSQLiteLibrary();

            var appRunner = new AppRunner();
            await appRunner.Run();
        }

        private static void ConfigureSQLiteLibrary()
        {
            string executablePath = Path.GetDirectoryName(Assembly.GetEntryAssembly()
                ?.Location)
                ?? throw new InvalidOperationException("Unable to determine executable path");

            string baseDirectory = Path.Combine(executablePath, "x64");

            SQLitePCL.Settings.BaseDirectoryForDynamicLoadNativeLibrary = baseDirectory;
        }
    }
}
