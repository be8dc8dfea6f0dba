/*
 * Builds an entity actions performer whose file and database schedule repositories share one new
 * database context, opened from the logged-user context's file path.
 */
using Helpers;
using SynchDb.NewSchedulesRepositories;

namespace SynchDb
{
    public class EAPFactory
    {
        private readonly ILoggedUserContext Context;

        public EAPFactory(ILoggedUserContext context)
        {
            Context = context;
        }

        public IEntityActionsPerformer GetEAP()
        {
            // Each call opens a new context, so performers returned by separate calls share no
            // tracked state.
            var db = new SynchEntitiesDbContext(Context.SynchronizationDatabaseFilePath);
            var fileScheduleRepository = new FileScheduleRepository(db, Context.GetLogger());
            var dbScheduleRepository = new DbScheduleRepository(db, Context.GetLogger());
            var EAP = new EntityActionsPerformer(db, Context.GetLogger(), Context, fileScheduleRepository, dbScheduleRepository);

            return EAP;
        }
    }
}
