using System;
using System.IO;
using CoreStructure.Configuration;
using HighLevel.Managers.Settings;
using NLog;
using Xunit;

namespace Tests.Managers
{
    /// <summary>
    /// The temp folder, transfer limit and VSS settings, each stored in one profile file in its own
    /// temp folder.
    /// </summary>
    public class SettingsManagersTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "managers-settings-" + Guid.NewGuid().ToString("N"));
        private readonly ProfileConfiguration _profile;

        public SettingsManagersTests()
        {
            Directory.CreateDirectory(_folder);
            _profile = ProfileConfiguration.Open(Path.Combine(_folder, "profile.config"), LogManager.CreateNullLogger());
        }

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public void TheTempFolderTakesOnlyAnExistingFolder_AndKeepsTheOldOneOtherwise()
        {
            var setting = new TempDirPathSetting(_profile);

            setting.ChangeTempDirPath(_folder);
            // The path is kept in its full form.
            Assert.Equal(Path.GetFullPath(_folder), setting.GetTempDirPath());

            // A missing folder throws and leaves the previous path in place.
            Assert.Throws<FolderNotExistException>(() => setting.ChangeTempDirPath(Path.Combine(_folder, "missing")));
            Assert.Equal(Path.GetFullPath(_folder), setting.GetTempDirPath());
        }

        [Fact]
        public void ATransferLimitOfZeroOrLessIsUnlimited_AndEachChangeIsAnnounced()
        {
            var limits = new TransferLimitSettings(_profile);
            var changes = 0;
            limits.TransferLimitChanged += (s, e) => changes++;

            // 250 sets a download limit; -1 counts as no upload limit.
            limits.SetDownloadLimit(250);
            limits.SetUploadLimit(-1);

            Assert.True(limits.IsDownloadLimitSet());
            Assert.False(limits.IsUploadLimitSet());
            Assert.Equal(250, limits.GetAllLimitInfo().DownloadLimit);
            // One TransferLimitChanged per Set call, so two changes give 2.
            Assert.Equal(2, changes);
        }

        [Fact]
        public void TurningVssOffClearsItsForcing_AndForcingIsRefusedWhileVssIsOff()
        {
            var vss = new VssSetting(_profile);
            vss.SetVssUsage(true);
            vss.SetForceVSS(true);
            Assert.True(vss.GetVssUsage() && vss.GetForceVSS());

            // Turning VSS off also clears its forcing, and forcing it again then throws.
            vss.SetVssUsage(false);

            Assert.False(vss.GetVssUsage());
            Assert.False(vss.GetForceVSS());
            Assert.Throws<VssIsDisabledException>(() => vss.SetForceVSS(true));
        }
    }
}
