/*
 * Base for numbered migration steps; each holds its number and does its work in async Execute.
 */
using System.Threading.Tasks;

namespace SynchDb.Migrations
{
    internal abstract class AbstractMigration
    {
        protected AbstractMigration(int migrationNumber)
        {
            this.MigrationNumber = migrationNumber;
        }

        public int MigrationNumber { get; }

        public abstract Task Execute();
    }
}
