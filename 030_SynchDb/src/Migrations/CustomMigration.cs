/*
 * Base for migration steps that change rows through the shared entity context rather than by a raw
 * SQL script.
 */
namespace SynchDb.Migrations
{
    internal abstract class CustomMigration : AbstractMigration
    {
        protected CustomMigration(int migrationNumber, SynchEntitiesDbContext synchEntitiesDbContext) : base(migrationNumber)
        {
            this.synchEntitiesDbContext = synchEntitiesDbContext;
        }

        protected readonly SynchEntitiesDbContext synchEntitiesDbContext;
    }
}
