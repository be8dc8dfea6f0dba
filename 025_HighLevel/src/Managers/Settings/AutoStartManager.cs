/*
 * Registers, unregisters and checks the app's launch-at-logon entry in one user's Run key under
 * HKEY_USERS, addressed by that user's SID. The three registry methods build the same key path and
 * use the same fixed value name, so a rename has to be made in all of them together. ManageStartup
 * is the entry point for a settings toggle and acts on the SID taken from the logged user context.
 */
using System;
using System.Linq;

using CoreStructure.HighLevelLogic.Settings;

using Helpers;

using Microsoft.Win32;

using NLog;

namespace HighLevel.Managers.Settings
{
    public class AutoStartManager : IAutoStartManager
    {
        private readonly ILoggedUserContext _userContext;
        private readonly ILogger _logger;

        public AutoStartManager(ILogger logger, ILoggedUserContext userContext)
        {
            _logger = logger;
            _userContext = userContext;
        }

        /// <summary>
        /// CreateSubKey opens the Run key, or creates it if the profile has none, so adding works
        /// on a fresh profile. An existing value with the same name is overwritten, so repeated
        /// calls still leave a single entry.
        /// </summary>
        public void AddToStartup(string userSid)
        {
            var key = $"{userSid}\\Software\\Microsoft\\Windows\\CurrentVersion\\Run";
            using (var registerKey = Registry.Users.CreateSubKey(key, true))
            {
                registerKey.SetValue("Dalnerix IBARD", $"\"{BrandingValues.Branding.GetLauncherAbsolutePath()}\" -client -args run-minimized");
                _logger.Info("{message}, {RegisterKeyName}", "Set app in startup registry", registerKey.Name);
            }
        }

        public void RemoveFromStartup(string userSid)
        {
            var key = $"{userSid}\\Software\\Microsoft\\Windows\\CurrentVersion\\Run";
            using (var registerKey = Registry.Users.OpenSubKey(key, true))
            {
                if (registerKey != null)
                {
                    // Passing false turns a missing value into a no-op instead of an exception, so
                    // removing twice is harmless.
                    registerKey.DeleteValue("Dalnerix IBARD", false);
                    _logger.Info("{message}, {RegisterKeyName}", "Remove app from startup registry", registerKey.Name);
                }
                else
                {
                    _logger.Warn("{message}, {userSid}", "Cannot remove app from startup registry", userSid);
                }
            }
        }

        public bool IsStartup(string userSid)
        {
            var key = $"{userSid}\\Software\\Microsoft\\Windows\\CurrentVersion\\Run";
            using (var registerKey = Registry.Users.OpenSubKey(key, true))
            {
                if (registerKey == null) return false;
                var keys = registerKey.GetValueNames();
                foreach (var k in keys)
                {
                    // string.Equals is an ordinal, case-sensitive match against the value name
                    // that AddToStartup writes.
                    if (k.Equals("Dalnerix IBARD")) return true;
                }
                return false;
            }
        }

        public void ManageStartup(bool runAsStartup)
        {
            if (runAsStartup) AddToStartup(_userContext.UserSid);
            else RemoveFromStartup(_userContext.UserSid);
        }
    }
}
