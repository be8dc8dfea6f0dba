/*
 * Returns path strings for the Ibard folder, the profile, several sync folder variants, and a sync
 * shortcut for a given user SID.
 */
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using Helpers;
using GarraNia.Paths;

namespace CoreStructure.HighLevelLogic
{
    public interface IPaths
	{
		string GetIbardFolderPath();
		string GetProfilePath();
		string GetSynchPath();
		string Get5xSyncPath();
        string GetSyncShortcutPath(string userSid);
        string GetOld5xSyncPath();
	}
}
