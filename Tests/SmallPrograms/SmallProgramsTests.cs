using System.IO;
using Newtonsoft.Json.Linq;
using Versions;
using Xunit;

namespace Tests.SmallPrograms
{
    public class SmallProgramsTests
    {
        [Fact]
        public void SystemInformation_PrintsTheOperatingSystemAsOneLineOfCamelCaseJson()
        {
            var (exitCode, output) = ProgramRunner.Run("SystemInformation.exe", "");

            Assert.Equal(0, exitCode);
            var line = output.Trim();
            Assert.DoesNotContain("\n", line);
            var json = JObject.Parse(line);
            Assert.Equal("Linux", (string)json["systemName"]);
            Assert.Equal(System.Environment.MachineName, (string)json["deviceName"]);
            Assert.False(string.IsNullOrEmpty((string)json["deviceId"]));
            Assert.False(string.IsNullOrEmpty((string)json["system"]));
        }

        [Fact]
        public void SystemInformation_ReportsTheWholeIOPlatformUUIDAsTheMacDeviceId()
        {
            // A stand-in for macOS's ioreg makes the program take its macOS branch.
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var ioreg = Path.Combine(folder, "ioreg");
            File.WriteAllText(ioreg, "#!/bin/sh\necho '    \"IOPlatformUUID\" = \"564D8B6A-1234-5678-9ABC-DEF012345678\"'\n");
            System.Diagnostics.Process.Start("chmod", $"+x \"{ioreg}\"").WaitForExit();

            var (exitCode, output) = ProgramRunner.Run("SystemInformation.exe", "", pathPrefix: folder);
            Directory.Delete(folder, true);

            Assert.Equal(0, exitCode);
            var json = JObject.Parse(output.Trim());
            Assert.Equal("macOS", (string)json["system"]);
            Assert.Equal("564D8B6A-1234-5678-9ABC-DEF012345678", (string)json["deviceId"]);
        }

        [Fact]
        public void Launcher_ReadsTheInstalledVersionFromTheInstallationFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            VersionConfig.Create("2.7.1", Path.Combine(folder, "version.config"));

            Assert.Equal("2.7.1", VersionConfig.GetConfig(folder).ApplicationVersion);
            Assert.Null(VersionConfig.GetConfig(folder).NewVersionInfo);
        }

        [Theory]
        [InlineData("")]
        [InlineData("-client a b")]
        [InlineData("-agent a")]
        public void Launcher_StartsWithEachArgumentSetAndSwallowsAMissingInstallation(string arguments)
        {
            var (exitCode, _) = ProgramRunner.Run("Launcher.exe", arguments);

            Assert.Equal(0, exitCode);
        }

        [Fact]
        public void AgentStarter_FailsWhenTheServiceCannotBeStarted()
        {
            // The service control manager is a Windows host: starting the service fails here.
            var (exitCode, _) = ProgramRunner.Run("AgentStarter.exe", "-a");

            Assert.NotEqual(0, exitCode);
        }

        [Fact]
        public void RunService_WithoutArgumentsLeavesTheServiceAlone()
        {
            var (exitCode, _) = ProgramRunner.Run("RunService.exe", "");

            Assert.Equal(0, exitCode);
        }

        [Fact]
        public void Restarter_CloseClientEndsWhenNoClientRuns()
        {
            var (exitCode, _) = ProgramRunner.Run("Restarter.exe", "-close -client");

            Assert.Equal(0, exitCode);
        }
    }
}
