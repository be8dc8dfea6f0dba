/*
 * Lists the files in the user's profile directory whose names match agent.log, its numbered zipped
 * archives, or synch.dat with its -shm and -wal companions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Helpers
{
    /// <summary>
    /// Returns proper User Log files
    /// </summary>
    public class UserLogProvider : IUserLogProvider
    {
        private readonly ILoggedUserContext _userContext;

        private readonly LogFilenameChecker _nameChecker = new LogFilenameChecker(
            "agent.log",
            "agent.{#}",
            BrandingValues.FileNames.UserLogFilesNumer,
            "synch.dat"
        );

        public UserLogProvider(ILoggedUserContext userContext)
        {
            _userContext = userContext;
        }

        public IList<string> GetUserLogs()
        {
            // ProfileDirPath must be non-null; in LoggedUserContext it is set by
            // CreateProfileDirectories. A null path makes Directory.GetFiles throw
            // ArgumentNullException.
            return Directory.GetFiles(_userContext.ProfileDirPath)
                          .Where(path => _nameChecker.IsProperLogFilename(new FileInfo(path).Name))
                          .ToList();
        }
    }
}
