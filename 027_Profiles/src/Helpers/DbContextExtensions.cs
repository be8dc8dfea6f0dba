/*
 * Adds a SaveChanges wrapper that logs the failure when a DbUpdateException occurs and then
 * rethrows it. The log holds the exception message, the inner exception's message, and the type,
 * state and property values of every tracked entity.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Helpers.Logging;
using Profiles.DTOs;
using Profiles;

namespace Profiles.Helpers
{
    public static class DbContextExtensions
    {
        public static void SaveChangesWithLogging(this DbContext context)
        {
            try
            {
                context.SaveChanges();
            }
            catch (DbUpdateException ex)
            {
                AppLoggerWrapper.Error(StringResources.StringTable.GetString57() + ex.Message);

                if (ex.InnerException != null)
                    AppLoggerWrapper.Error(StringResources.StringTable.GetString58() + ex.InnerException.Message);

                // Only Added and Modified entries are listed, because the failed save was applying
                // them; Deleted and Unchanged entries are skipped.
                var addedUpdated = context.ChangeTracker
                                          .Entries()
                                          .Where(e => e.State == EntityState.Added || e.State == EntityState.Modified);

                foreach (var entry in addedUpdated)
                {
                    AppLoggerWrapper.Error(string.Format(StringResources.StringTable.GetString59(), entry.Entity.GetType().Name, entry.State));

                    foreach (var property in entry.Properties)
                    {
                        AppLoggerWrapper.Error(string.Format(StringResources.StringTable.GetString60(), property.Metadata.Name, property.CurrentValue));
                    }
                }

                // A bare throw rethrows with the original stack trace. Exceptions other than
                // DbUpdateException are not caught here, so they pass through without this
                // logging.
                throw;
            }
        }
    }
}
