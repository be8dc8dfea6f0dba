/*
 * Prepares the profile database at startup. It stores the database path in CoreSettings, applies
 * any pending EF Core migrations, and then adds a UserPins row for each user that lacks one. Any
 * failure is logged as fatal and rethrown, so startup does not go on with a half-prepared
 * database.
 */
using Profiles.Models;
using CoreStructure.HighLevelLogic;
using Helpers.Logging;
using Helpers;
using Profiles.DTOs;
using System;
using System.IO;
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace Profiles.Helpers
{
    public static class ProfilesDbInitializer
    {
        public static void Initialize(IPaths pathService)
        {
            try
            {
                // The path is stored before the context is created.
                CoreSettings.ProfDbPath = Path.Combine(pathService.GetIbardFolderPath(), StringResources.StringTable.GetString61());

                AppLoggerWrapper.Info(StringResources.StringTable.GetString62() + CoreSettings.ProfDbPath);

                using (ProfContext db = new ProfContext())
                {
                    db.Database.Migrate(); // pending ef migrations (anything that modifies the database structure) will be applied

                    // This finds users with no UserPins row for their RemoteUserId. Running this
                    // again adds nothing, because users who already have a row are skipped.
                    var usersWithoutPins = db.Users.Where(x => !db.UserPins.Any(m => m.RemoteUserId == x.RemoteUserId)).ToList();

                    foreach (var user in usersWithoutPins)
                    {
                        // The pin value is a machine-bound salt from SecurityDataHelper plus a
                        // fixed suffix, encrypted as a char array.
                        db.UserPins.Add(new UserPins
                        {
                            IsPinSet = IB24Profiles.Encrypt((SecurityDataHelper.GenerateSalt(user.RemoteUserId.ToString(), user.UserHash) + StringResources.StringTable.GetString65()).ToCharArray()),
                            RemoteUserId = user.RemoteUserId
                        });
                    }

                    // One save writes all the added pin rows together.
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                IbardLogManager.ApplicationWideLogger.Fatal(ex);
                throw;
            }
        }
    }
}
