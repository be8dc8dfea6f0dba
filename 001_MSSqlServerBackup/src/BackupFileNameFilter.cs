/*
 * Builds file names for one server and database pair and recognizes its own temporary files. The
 * constructor sanitizes both names once, and every builder and the regex use those sanitized
 * values. Because of that, names from CreateTemporaryFileName and CreateTemporaryCompressedFile
 * match IsBackupFile for the same pair.
 */
using System;
using System.Text.RegularExpressions;

namespace MSSqlServerBackup
{
	/// <summary>
	/// Uses patterns in generating files as well as filtering.
	/// </summary>
	public class BackupFileNameFilter
	{
		private string _pattern;

		public string ServerName
		{
			get;
			private set;
		}

		public string DatabaseName
		{
			get;
			private set;
		}

		public BackupFileNameFilter(string serverName, string databaseName)
		{
			// Sanitizing before building the pattern keeps generated names and matching in the
			// same form, so "HOST\SQLEXPRESS" becomes "HOST_SQLEXPRESS" in both.
			ServerName = ReplaceAllInvalidChars(serverName);
			DatabaseName = ReplaceAllInvalidChars(databaseName);

			// The sanitized names hold only letters, digits, '-' and '_', so they add no regex
			// metacharacters; the optional group accepts both the plain and the ".zip" temporary
			// form.
			const string TempFilePattern = @"^~{0}.{1}.[0-9]+.iBard.tmp(.zip)?$";
			_pattern = String.Format(TempFilePattern, ServerName, DatabaseName);
		}

		public Boolean IsBackupFile(String fileName)
		{
			return Regex.IsMatch(fileName, _pattern, RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// Replace all chars that are not in [-_0-9a-zA-Z]
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static string ReplaceAllInvalidChars(string name)
		{
			// A null name makes Regex.Replace throw ArgumentNullException; "my db.1" becomes
			// "my_db_1".
			return Regex.Replace(name, @"[^\-_0-9a-zA-Z]", "_");
		}

		public String CreateTemporaryFileName(DateTime dateTime)
		{
			return String.Format(@"~{0}.{1}.{2}.iBard.tmp", ServerName, DatabaseName, dateTime.Ticks);
		}

		public String CreateTemporaryCompressedFile(DateTime dateTime)
		{
			return String.Format(@"~{0}.{1}.{2}.iBard.tmp.zip", ServerName, DatabaseName, dateTime.Ticks);
		}

		public String CreateServerFileName(DateTime time)
		{
			return string.Format(@"{0}.{1}.{2}.bak", DatabaseName, ServerName, time.ToString("yyyy-MM-dd_HH-mm-ss"));
		}

		public String CreateServerFileName(BackupInformationData backupData)
		{
			var backupType = "full";
			// Every type other than Full, not only differential, is labelled "diff".
			if (backupData.Type != CoreStructure.FunctionalSubsystems.DatabaseBackup.DBBackupType.Full )
			{
				backupType = "diff";
			}

			var ext = "bak";
			if (backupData.Compressed)
			{
				ext = "zip";
			}

			return string.Format(@"{0}.{1}.{2}.{3}.{4}",
				DatabaseName, 
				ServerName, 
				backupData.BackupStartDate.ToString("yyyy-MM-dd_HH-mm-ss"),
				backupType,
				ext
			);
		}
	}
}
