/*
 * Builds the name, launcher path and command-line arguments for a scheduled launch, keyed by the
 * logged user's profile hash and a trigger id.
 */
using System;
using System.IO;
using Helpers;
using CoreStructure.HighLevelLogic.Schedules;

namespace HighLevel.Managers.ScheduleServices
{
    public class ScheduleNamingService : IScheduleNamingService
    {
        private readonly ILoggedUserContext _userContext;

        public ScheduleNamingService(ILoggedUserContext userContext)
        {
            this._userContext = userContext;
        }

        public string GetScheduleName(long triggerId)
        {
            return $"{"Dalnerix IBARD"}_{_userContext.ProfileHash}_{triggerId}";
        }

        public string GetLauncherPath()
        {
            // With BaseDirectory C:\App\bin\Debug\ this resolves to C:\App\, which gives
            // C:\App\Launcher\Launcher.exe.
            string path = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\..\"));
            var launcherDir = Path.Combine(path, "Launcher");
            var launcherPath = Path.Combine(launcherDir, "Launcher.exe");
            return launcherPath;
        }

        public string GetScheduleParameters(long triggerId)
        {
            // The -tId token is the one GetTriggerIdFromParams finds by matching the -tid prefix
            // without regard to case.
            return $"{"-agent"} -tId={triggerId} -u={_userContext.ProfileHash}";
        }
    }
}
