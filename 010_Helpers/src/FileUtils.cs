/*
 * File-system helpers: they give the logged-on user full control of a file, create directories
 * when needed, write a shortcut through a hidden PowerShell process, and compute an MD5 hex digest
 * of a stream. Only shortcut creation catches exceptions: it logs them and returns false. The
 * other methods let exceptions pass to the caller.
 */
using Helpers.Logging;
using NLog;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Helpers
{
	public static class FileUtils
	{
		public static void AddPrivilegesForMSSQL(string filepath)
		{
			var serviceSid = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);
			var serviceSid2 = new SecurityIdentifier("S-1-5-80-0");
		}

		///<summary>
		/// Adds priviliges for current user and full control 
		/// </summary>
		public static void AddPrivilegesForFile(string filePath)
		{
			FileInfo fInfo = new FileInfo(filePath);
			FileSecurity fSecurity = fInfo.GetAccessControl();
			// The new rule is added to the ACL read just above and written back, so existing
			// entries are kept.
			fSecurity.AddAccessRule(new FileSystemAccessRule(GetCurrentUserName(), FileSystemRights.FullControl, AccessControlType.Allow));
			fInfo.SetAccessControl(fSecurity);
		}

		private static string GetCurrentUserName()
		{
			var query = new ManagementObjectSearcher("SELECT UserName FROM Win32_ComputerSystem");
			var collection = query.Get();
			var username = (string)collection.Cast<ManagementBaseObject>().First()["UserName"];
			return username;

		}

		/// <summary>
		/// Returns true only when this call created the directory; a directory that already exists
		/// gives false.
		/// </summary>
		public static bool CreateDirectoryIfNotExists(string path)
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
				return true;
			}

			return false;
		}

		public static bool CreateOrUpdateSyncShortcut(string shortcutPath, string syncPath)
		{
			try
			{
				// The old shortcut is deleted first, and the script then saves a new one at the
				// same path with the current target.
				if (File.Exists(shortcutPath))
				{
					File.Delete(shortcutPath);
				}

				string executionPathDirectoryPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

				if (executionPathDirectoryPath != null)
				{
					var icoFilePathWithNameAppIcon = Path.Combine(executionPathDirectoryPath, "AppIcon.ico");

					// Each path goes inside a single-quoted PowerShell literal, where a quote is
					// doubled, so it's becomes it''s. The icon location adds index 0.
					var psCommand = "-NoProfile -Command $TargetPath = '" + EscapePowerShellLiteral(syncPath) + "'; $ShortcutPath = '" + EscapePowerShellLiteral(shortcutPath) + "'; $wShell = New-Object -ComObject WScript.Shell; $Shortcut = $wShell.CreateShortcut($ShortcutPath); $Shortcut.TargetPath = $TargetPath; $Shortcut.IconLocation='" + EscapePowerShellLiteral(icoFilePathWithNameAppIcon) + ", 0'; $Shortcut.Save();";
					using (Process proc = new Process())
					{
						proc.StartInfo.UseShellExecute = true;
						proc.StartInfo.FileName = "powershell";
						proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
						proc.StartInfo.Arguments = psCommand;
						proc.Start();
						// The call blocks until PowerShell exits. The return value depends only on
						// whether an exception was thrown, not on the exit code.
						proc.WaitForExit();
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				IbardLogManager.ApplicationWideLogger.Error(ex, "{message}", "Create or update sync shortcut failed");
				return false;
			}
		}

		private static string EscapePowerShellLiteral(string value)
		{
			return value?.Replace("'", "''");
		}

		public static string CalculateHashSum(Stream stream)
		{
			// Reads from the stream's current position in 10 KB blocks until Read returns 0. The
			// stream is not rewound or disposed.
			const int buffLength = 10240;
			byte[] buff = new byte[buffLength];
			byte[] tmpBuff = new byte[buff.Length];
			using (var md5 = System.Security.Cryptography.MD5.Create())
			{
				md5.Initialize();
				while (true)
				{
					int bytesRead = stream.Read(buff, 0, buff.Length);
					if (bytesRead == 0)
					{
						// Finishing with zero bytes completes the digest, and md5.Hash can only be
						// read after this.
						md5.TransformFinalBlock(buff, 0, bytesRead);
						break;
					}
					else
					{
						// The output buffer only receives a copy of the input and is not read.
						md5.TransformBlock(buff, 0, bytesRead, tmpBuff, 0);
					}
				}
				// An MD5 digest of 16 bytes becomes 32 lowercase hex characters.
				return MathUtils.ConvertHashTable(md5.Hash);
			}
		}
	}
}
