/*
 * Reads and changes the temporary directory path kept in the profile configuration, and accepts
 * only a path to an existing directory.
 */
using CoreStructure.Configuration;
using CoreStructure.HighLevelLogic.Settings;

namespace HighLevel.Managers.Settings
{
    public class TempDirPathSetting : ITempDirPathSetting
    {
        private readonly ProfileConfiguration _profileConfiguration;

        public TempDirPathSetting(ProfileConfiguration profileConfiguration) =>
            _profileConfiguration = profileConfiguration;

        public string GetTempDirPath() => _profileConfiguration.TemporaryPath;

        public void ChangeTempDirPath(string path)
        {
            // Directory.Exists returns false for null, empty, invalid or inaccessible paths and
            // for paths to files, so every one of those throws.
            if (!System.IO.Directory.Exists(path))
            {
                throw new FolderNotExistException();
            }

            _profileConfiguration.TemporaryPath = path;
        }
    }
}
