/*
 * Entry point: sets the SQLite native library folder, then runs AppRunner until its web host
 * stops.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace SandBoxMac
{
    class Program
    {
        static async Task Main(string[] args)
        {
            // Points SQLitePCL's native library loading at the x64 folder beside the entry
            // assembly, before any database is opened.
            SQLitePCL.Settings.BaseDirectoryForDynamicLoadNativeLibrary = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "x64");
            var appRunner = new AppRunner();
            await appRunner.Run();

        }
    }
}
