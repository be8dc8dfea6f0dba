/*
 * Contract for filter CRUD: headers for the list view, one filter's full data by integer id, and
 * add, edit and delete.
 */
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using System.Collections.Generic;


namespace CoreStructure.HighLevelLogic
{
    public interface IFiltersManager
    {
        List<FIlterHeaderResponse> GetFilters();

        FilterData GetFilter(int id);

        void AddFilter(FilterData filterData);

        void EditFilter(FilterData filterData);

        void DeleteFilter(int filterId);
    }
}
