/*
 * Reads the application version from version.config in the folder two levels above the base
 * directory and splits it into four numbers. The constructor finds the folder and loads the
 * version at once, so the properties are set as soon as an instance exists. Any exception while
 * reading or parsing is logged with the folder that was searched, and every value then falls back
 * to 6.0.0.0.
 */
using Helpers.Logging;
using NLog;
using System;
using System.IO;
using Versions;

namespace Helpers
{
	public class AppVersion
	{
		private readonly string _installationFolder;

		public string Version { get; private set; }
		
		public int MajorNumber { get; private set; }

		public int MinorNumber { get; private set; }

		public int BuildNumber { get; private set; }

		public int RevisionNumber { get; private set; }

		private readonly ILogger _logger = IbardLogManager.ApplicationWideLogger;

		public AppVersion()
		{
			// BaseDirectory ends in a separator, so for example C:\App\bin\x64\ plus ..\..\
			// resolves to C:\App\.
			_installationFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\..\"));
			LoadVersion();
		}

		private void LoadVersion()
		{
			try
			{
				if (string.IsNullOrEmpty(VersionConfig.GetConfig(_installationFolder).ApplicationVersion))
					throw new InvalidOperationException("Application version is not set in version.config.");
				Version = VersionConfig.GetConfig(_installationFolder).ApplicationVersion;
				string[] versionNumbers = Version.Split('.');
				// A version without exactly four dot-separated parts keeps Version but leaves the
				// numbers at 0. A part that is not numeric throws and goes to the fallback.
				if (versionNumbers.Length == 4)
				{
					MajorNumber = Convert.ToInt32(versionNumbers[0]);
					MinorNumber = Convert.ToInt32(versionNumbers[1]);
					BuildNumber = Convert.ToInt32(versionNumbers[2]);
					RevisionNumber = Convert.ToInt32(versionNumbers[3]);
				}
			}
			catch (Exception e)
			{
				_logger.Error(e, "{message} {installationFolder}", "Cannot find version.config, app version set to 6.0.0.0", _installationFolder);

				Version = "6.0.0.0";
				MajorNumber = Convert.ToInt32(6);
				MinorNumber = Convert.ToInt32(0);
				BuildNumber = Convert.ToInt32(0);
				RevisionNumber = Convert.ToInt32(0);
			}
		}
	}
}
