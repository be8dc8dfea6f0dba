using System.Linq;
using System.Threading.Tasks;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using HighLevel.Managers;
using HighLevel.Managers.Exceptions;
using SynchDb;
using Tests.Db;
using Xunit;

namespace Tests.Managers
{
    /// <summary>Job 10: file filters are kept in the user's local database under unique names.</summary>
    public class FiltersManagerTests
    {
        [Fact]
        public async Task AFilterIsAddedUnderAUniqueName_ReadBack_AndGoneOnceDeleted()
        {
            using (var database = new LocalDatabase())
            {
                await database.Migrate(new LocalDatabase.CountingScheduleMigrator());
                var filters = new FiltersManager(new EAPFactory(new UserContextDouble { SynchronizationDatabaseFilePath = database.DbPath }).GetEAP());

                filters.AddFilter(new FilterData(-1, "no videos", false) { ExtensionFilter = "*.mp4" });
                Assert.Throws<ConflictException>(() => filters.AddFilter(new FilterData(-1, "no videos", false)));

                var added = (int)filters.GetFilters().Single(filter => filter.Name == "no videos").Id;
                Assert.Equal("*.mp4", filters.GetFilter(added).ExtensionFilter);

                filters.DeleteFilter(added);
                Assert.Throws<NotFoundException>(() => filters.GetFilter(added));
            }
        }
    }
}
