/*
 * Checks ProfileConfiguration against a real file in a fresh folder under the system temp path.
 * Each test opens the file, changes properties, then opens it again to see what was written, and
 * deletes the folder afterwards. One test shows that setters write at once and that a
 * TemporaryPath that does not exist reads back as the system temp folder. Another opens the file
 * while it is exclusively locked. The last test checks the EF model that the client tokens
 * migration targets.
 */
using System;
using System.IO;
using System.Linq;
using CoreStructure.Configuration;
using Microsoft.EntityFrameworkCore;
using NLog;
using Profiles.Migrations;
using Xunit;

namespace Tests.Core
{
    public class ProfileSettingsTests
    {
        [Fact]
        public void ChangedSettings_AreSavedAtOnce_AndAMissingTemporaryFolderFallsBackToTheSystemOne()
        {
            // A GUID-named folder keeps runs from sharing a file.
            var folder = Path.Combine(Path.GetTempPath(), "core-settings-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, "profile.config");
            try
            {
                var settings = ProfileConfiguration.Open(file, LogManager.CreateNullLogger());
                // A new file starts with TwoWaySync off.
                Assert.False(settings.TwoWaySync);

                settings.UploadLimit = 512;
                settings.TwoWaySync = true;
                settings.TemporaryPath = Path.Combine(folder, "missing");

                // No save call is made, so reopening shows that each setter wrote to the file
                // itself.
                var reopened = ProfileConfiguration.Open(file, LogManager.CreateNullLogger());
                Assert.Equal(512, reopened.UploadLimit);
                Assert.True(reopened.TwoWaySync);
                // The missing folder is not kept: the value reads back as the full system temp
                // path.
                Assert.Equal(Path.GetFullPath(Path.GetTempPath()), reopened.TemporaryPath);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AProfileFileLockedWhileItIsOpened_KeepsItsSettingsWhenOneIsChangedLater()
        {
            var folder = Path.Combine(Path.GetTempPath(), "core-settings-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, "profile.config");
            try
            {
                ProfileConfiguration.Open(file, LogManager.CreateNullLogger()).UploadLimit = 512;

                ProfileConfiguration settings;
                // Open runs while the file is locked against all sharing. The change made after
                // the lock is released must not reset UploadLimit from 512.
                using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    settings = ProfileConfiguration.Open(file, LogManager.CreateNullLogger());
                settings.TwoWaySync = true;

                Assert.Equal(512, ProfileConfiguration.Open(file, LogManager.CreateNullLogger()).UploadLimit);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // The profile database's model after the client tokens migration, as EF builds it from that migration.
        [Fact]
        public void TheModelAfterTheClientTokensMigration_MapsEachTableToOneEntityType()
        {
            var tables = new UserIdAndUserHashAndAccountIdColumnCientTokensTable().TargetModel.GetEntityTypes().Select(e => e.GetTableName()).ToList();
            // Comparing the list with its Distinct shows that no table name appears twice.
            Assert.Equal(tables.Distinct(), tables);
        }
    }
}
