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
