/*
 * Maps a profile hash and an account hash to a relative profile directory path, stored as
 * UserDirMappings rows in the shared ProfContext. GetProfileDirName first looks up an existing row
 * and adds one only if none is found; each step runs under the profile service's
 * ProfilesEntitiesLock. A row found by the full account hash has its folders on disk moved to the
 * layout built from the truncated hashes, and the row is rewritten to match before its path is
 * returned. A new row gets the 8-character profile-hash prefix as its directory name, lengthened
 * one character at a time while another hash already uses it.
 */
using System;
using System.IO;
using System.Linq;
using Profiles.Interfaces;
using CoreStructure.HighLevelLogic;
using Profiles.Models;
using Profiles.DTOs;


namespace Profiles {
    public class ProfilesMappingManager : IProfilesMappingManager {
        private readonly string _profDirPath;
        /// <summary>
        /// Root from GetSynchPath; subfolders pulled out of a group folder during migration land
        /// here as DirName/GroupDirName.
        /// </summary>
        private readonly string _groupProfDirPath;
        private readonly ProfContext _profilesEntities;
        private readonly IIB24Profiles _profilesService;
        /// <summary>
        /// Source root for a row with no GroupDirName, whose folder sits directly in the shared
        /// data directory.
        /// </summary>
        private readonly string _sharedProfilesDirPath = CoreSettings.SharedDataDirectory;

        public ProfilesMappingManager(IIB24Profiles profileManager, IPaths pathService) {
            _profilesService = profileManager;
            _profilesEntities = profileManager.ProfilesEntities;
            _groupProfDirPath = pathService.GetSynchPath();
            _profDirPath = pathService.GetProfilePath();
        }

        /// <summary>
        /// If legacyDir has subdirectories, only the first one GetDirectories returns is moved to
        /// _groupProfDirPath/DirName/GroupDirName, using the names already in correctNames, and the
        /// DirName parent is created first; the other subdirectories stay. Directory.Move throws if
        /// the target exists, and the caller catches it.
        /// </summary>
        private void _makeConsistentGroupDir(string legacyDir, UserDirMappings correctNames) {
            if (!Directory.Exists(legacyDir))
                return;
            var dirs = Directory.GetDirectories(legacyDir, "*");
            if (dirs.Any()) {           // Profile with untouched dir names and no Group Profiles
                var toDir = Path.Combine(_groupProfDirPath, correctNames.DirName, correctNames.GroupDirName);
                Directory.CreateDirectory(Path.Combine(_groupProfDirPath, correctNames.DirName));
                Directory.Move(dirs.First(), Path.Combine(toDir));
            }
        }
        /// <summary>
        /// Returns a relative path such as "a1b2c3d4/9f8e" (profile-hash prefix, then account-hash
        /// prefix). Hashes shorter than 8 or 4 characters make ProfileMap throw.
        /// </summary>
        public  string GetProfileDirName(string profileHash, string accountHash) {
            var profileMap =  new ProfileMap(profileHash, accountHash);

            // Null from the lookup means no matching row exists, so one is created and saved.
            var profileDirName = _getProfileName(profileMap) ?? _createMapping(profileMap);
            return profileDirName;
        }


        private string _getProfileName(ProfileMap profileMap) {            
            lock (_profilesService.ProfilesEntitiesLock) {
                // A row whose Name is the full account hash is migrated to profile-hash naming
                // before its path is returned.
                var profileDir = _profilesEntities.UserDirMappings.FirstOrDefault(p => p.Name == profileMap.AccountHash);
                if (profileDir != null) {
                    _makeConsistentGroupDir(profileMap, profileDir);
                    // The row now holds the new names only if the migration's moves succeeded;
                    // otherwise it still holds its earlier names.
                    return Path.Combine(profileDir.DirName, profileDir.GroupDirName);
                } else {
                    // Otherwise the match needs the full profile hash and the 4-character account
                    // prefix, so one profile can have one row per account prefix.
                    var userDirMapping = _profilesEntities.UserDirMappings.FirstOrDefault(p => p.Name == profileMap.ProfileHash && p.GroupDirName == profileMap.GroupDirName);
                    return userDirMapping == null ? null : Path.Combine(userDirMapping.DirName, userDirMapping.GroupDirName);
                }
            }
        }

        private void _makeConsistentGroupDir(ProfileMap profileMap, UserDirMappings correctNames) {
            string sourcePath;
            string newProfileGroupDir;
            string oldGroupDir;
            string newGroupDir;
            string oldProfileDir;
            // With no GroupDirName, all four paths point at the same shared folder, so cleanup
            // below only ever tries to delete that one folder.
            if (String.IsNullOrEmpty(correctNames.GroupDirName)) {
                var path = Path.Combine(_sharedProfilesDirPath, correctNames.DirName);
                sourcePath = path;
                newProfileGroupDir = path;
                oldGroupDir = path;
                oldProfileDir = path;
            } else {
                sourcePath = Path.Combine(_profDirPath, correctNames.DirName, correctNames.GroupDirName);
                newProfileGroupDir = Path.Combine(_groupProfDirPath, correctNames.DirName, correctNames.GroupDirName);
                oldGroupDir = Path.Combine(_profDirPath, correctNames.DirName);
                oldProfileDir = Path.Combine(_groupProfDirPath, correctNames.DirName);
            }
            // The row is also left unchanged here, so a later lookup by account hash will attempt
            // the migration again.
            if (!Directory.Exists(sourcePath))
                return; // This directory does not exist yet, so no need to mess with it
            // The caller already holds this lock; C# lock is reentrant on the same thread, so this
            // does not block.
            lock (_profilesService.ProfilesEntitiesLock) {
                var oldName = correctNames.Name;
                var oldDirName = correctNames.DirName;
                var oldGroupDirName = correctNames.GroupDirName;
                // The new names go in first because the helper call and the moves below build
                // their target paths from correctNames.
                correctNames.Name = profileMap.ProfileHash;
                correctNames.DirName = profileMap.ProfileDirName;
                correctNames.GroupDirName = profileMap.GroupDirName;
                // The row is saved only after the folders have moved; if a move throws, the old
                // names are restored and the row is not saved.
                try {
                    // Moves the first subfolder of the sync-root group folder to the sync root
                    // under the new DirName/GroupDirName.
                    _makeConsistentGroupDir(newProfileGroupDir, correctNames);
                    Directory.CreateDirectory(Path.Combine(_profDirPath, correctNames.DirName));
                    // The source folder ends up under the profile root as
                    // newDirName/newGroupDirName; an existing target makes this throw.
                    Directory.Move(sourcePath, Path.Combine(_profDirPath, correctNames.DirName, correctNames.GroupDirName));
                } catch (Exception) {
                    correctNames.Name = oldName;
                    correctNames.DirName = oldDirName;
                    correctNames.GroupDirName = oldGroupDirName;
                    return;
                }
                // Reached only when every move succeeded, so the database never records names
                // whose folders were not moved.
                _profilesService.DbLockedResistantSaveAction();
                // Folders left behind by the moves are removed only if empty.
                _deleteEmptyDir(oldGroupDir);
                _deleteEmptyDir(newProfileGroupDir);
                _deleteEmptyDir(oldProfileDir);
            }
        }

        private void _deleteEmptyDir(string path) {
            try {
                // Only files are checked; a folder that holds only subfolders passes, but the
                // non-recursive Directory.Delete then throws, the exception is swallowed, and the
                // folder stays.
                var shouldDelete = Directory.Exists(path) && !Directory.EnumerateFiles(path).Any();
                if (shouldDelete) {
                    Directory.Delete(path);
                }
            } catch (Exception) {
              
           }
        }

        private string _createMapping(ProfileMap profileMap) {            
            lock (_profilesService.ProfilesEntitiesLock) {
                // True when a different hash already owns the same 8-character DirName.
                var legacyProfileDirPath = _profilesEntities.UserDirMappings.Any(p => p.DirName == profileMap.ProfileDirName && p.Name != profileMap.ProfileHash);
                string profileDirName = string.Empty;
                if (legacyProfileDirPath) {
                    // For example, if "a1b2c3d4" belongs to another hash, this returns "a1b2c3d45"
                    // if that prefix is free.
                    profileDirName = _findNextFreeProfileDirId(profileMap);
                }

                var newRecord = new UserDirMappings() {
                    Name = profileMap.ProfileHash,
                    DirName = legacyProfileDirPath ? profileDirName : profileMap.ProfileDirName,
                    GroupDirName = profileMap.GroupDirName
                };
                _profilesEntities.UserDirMappings.Add(newRecord);
                // Saved while the lock is still held, so a concurrent caller that takes the lock
                // next finds this row.
                _profilesService.DbLockedResistantSaveAction();
                return Path.Combine(newRecord.DirName, newRecord.GroupDirName);
            }
        }

        /// <summary>
        /// Example: for hash "abcdef0123456789" with "abcdef012" owned by another row, width 9
        /// collides and width 10 returns "abcdef0123". The 8-character prefix is not checked,
        /// because the caller has already found it taken.
        /// </summary>
        private string _findNextFreeProfileDirId(ProfileMap profileMap ) {
            int width = 8;
            string dirName = profileMap.ProfileHash.Substring(0, width);
            bool found = true;
            
            while (found) {
                // Once the whole hash is reached it is returned even if taken; an 8-character hash
                // returns its own colliding prefix.
                if (width == profileMap.ProfileHash.Length)
                    return dirName;
                width++;
                dirName = profileMap.ProfileHash.Substring(0, width);            
                found =  _profilesEntities.UserDirMappings.Any(p => p.DirName == dirName && p.Name != profileMap.ProfileHash);                
            }
            return dirName;            
        }


        private class ProfileMap {
            private const int _profileHashTruncLength = 8;
            private const int _groupTruncLength = 4;
            private readonly string _profileHash;
            private readonly string _accountHash;
            private readonly string _profileDirName;
            private readonly string _groupDirName;
            
            public string ProfileHash {
                get => _profileHash;
            }
            public string AccountHash {
                get => _accountHash;
            }
            public string ProfileDirName {
                get => _profileDirName;
            }
            public string GroupDirName {
                get => _groupDirName;
            }
            /// <summary>
            /// Substring throws ArgumentOutOfRangeException when profileHash has fewer than 8
            /// characters or accountHash fewer than 4.
            /// </summary>
            public ProfileMap(string profileHash, string accountHash) {
                _profileHash = profileHash;
                _accountHash = accountHash;
                _profileDirName = profileHash.Substring(0, _profileHashTruncLength);
                _groupDirName = accountHash.Substring(0, _groupTruncLength);

            }

        }
    }

}
