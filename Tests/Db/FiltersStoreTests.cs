/*
 * Drives FiltersManager over a real local database: the test migrates LocalDatabase's synch.dat,
 * builds the performer from the container's user context, and runs one filter through its whole
 * lifecycle, reading stored values back after each step.
 */
using System;
using System.Linq;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using HighLevel.Managers;
using HighLevel.Managers.Exceptions;
using Helpers;
using SynchDb;
using Unity;
using Xunit;

namespace Tests.Db
{
    // Filters (add, list, get, edit, delete) kept in the local database by the entity actions performer,
    // which the user context builds through EAPFactory and hands to the filters manager.
    public class FiltersStoreTests : IDisposable
    {
        private readonly LocalDatabase _db = new LocalDatabase();

        public void Dispose() => _db.Dispose();

        [Fact]
        public void AFilterIsAddedListedEditedAndDeleted_AndASecondWithTheSameNameIsRefused()
        {
            // The filter calls below need the database file created at the newest version first.
            _db.Migrate(new LocalDatabase.CountingScheduleMigrator()).GetAwaiter().GetResult();
            var performer = new RefreshableEap(new EAPFactory(_db.Container().Resolve<ILoggedUserContext>()).GetEAP);
            var filters = new FiltersManager(performer);

            filters.AddFilter(new FilterData(-1, "Documents", false) { FilterType = FilterType.Permit, ExtensionFilter = "*.docx;*.pdf" });
            // The id passed at creation isn't relied on; the stored id is looked up by the
            // filter's name.
            var id = (int)filters.GetFilters().Single(f => f.Name == "Documents").Id;
            Assert.Equal("*.docx;*.pdf", filters.GetFilter(id).ExtensionFilter);
            // A second filter with an existing name throws ConflictException, whatever its other
            // fields.
            Assert.Throws<ConflictException>(() => filters.AddFilter(new FilterData(-1, "Documents", false)));

            var edited = filters.GetFilter(id);
            edited.FilterType = FilterType.Deny;
            filters.EditFilter(edited);
            Assert.Equal(FilterType.Deny, filters.GetFilter(id).FilterType);

            filters.DeleteFilter(id);
            // After deletion GetFilter throws NotFoundException rather than returning null.
            Assert.Throws<NotFoundException>(() => filters.GetFilter(id));
        }
    }
}
