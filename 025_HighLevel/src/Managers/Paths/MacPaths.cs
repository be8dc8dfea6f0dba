/*
 * Builds macOS folder paths under a fixed shared root: the product folder with its Profiles and
 * Sync subfolders, plus a Sync folder under a second folder name used by both 5x methods.
 */
using CoreStructure.HighLevelLogic;
using System.IO;

namespace HighLevel.Managers.Paths
{
	public class MacPaths : IPaths
	{
		private string appfolderPath = "/usr/local/share";

		public string GetIbardFolderPath()
		{
			return Path.Combine(appfolderPath, "Dalnerix IBARD");
		}

		public string GetProfilePath()
		{
			return Path.Combine(appfolderPath, "Dalnerix IBARD", "Profiles");
		}

		public string GetSynchPath()
		{
			return Path.Combine(appfolderPath, "Dalnerix IBARD", "Sync");
		}

		public string Get5xSyncPath()
		{
			return Path.Combine(appfolderPath, "IBARD", "Sync");
		}

		public string GetSyncShortcutPath(string userSid)
		{
			// Callers always get PlatformNotSupportedException here, and no path is built for the
			// given SID.
			throw new System.PlatformNotSupportedException();
		}

		public string GetOld5xSyncPath()
		{
			return Path.Combine(appfolderPath, "IBARD", "Sync");
		}
	}
}
