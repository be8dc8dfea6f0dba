/*
 * Manages stored filters on top of the entity actions performer. It turns a missing filter into
 * NotFoundException and a duplicate name into ConflictException. Listing reduces each stored
 * filter to an id and name header, while edit and delete pass straight through to the store.
 */
using System.Collections.Generic;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevelLogic;
using HighLevel.Managers.Exceptions;
using SynchDb;

namespace HighLevel.Managers
{
    public class FiltersManager : IFiltersManager
    {
        private readonly IEntityActionsPerformer _entityActionsPerformer;

        public FiltersManager(IEntityActionsPerformer entityActionsPerformer)
        {
            _entityActionsPerformer = entityActionsPerformer;
        }

        /// <summary>
        /// Projects every stored filter into a header whose Id comes from ProfileId. An empty store
        /// yields an empty list, not null.
        /// </summary>
        public List<FIlterHeaderResponse> GetFilters() 
        {
            var filters = _entityActionsPerformer.GetAllFilters();
            List<FIlterHeaderResponse> filterIdNames = new List<FIlterHeaderResponse>();
            foreach (FilterData filter in filters)
            {
                filterIdNames.Add(new FIlterHeaderResponse()
                {
                    Id = filter.ProfileId,
                    Name = filter.Name
                });
            }

            return filterIdNames;
        }

        public FilterData GetFilter(int id)
        {
            // The store returns null for an unknown id. The check below turns that into
            // NotFoundException, so callers never receive null.
            var filter = _entityActionsPerformer.GetFilter(id);
            if (filter == null)
            {
                throw new NotFoundException(string.Format("Filter with id = {0} doesn't exist", id));
            }

            return filter;
        }

        public void AddFilter(FilterData filterData)
        {
            // Names must be unique. The lookup by name runs first, so adding a second filter named
            // "Docs" throws ConflictException and stores nothing.
            if (_entityActionsPerformer.GetFilter(filterData.Name) is null)
            {
                _entityActionsPerformer.AddFilter(filterData);
            }
            else
            {
                throw new ConflictException("Filter with name = " + filterData.Name + " already exist");
            }
        }

        /// <summary>
        /// Update and delete do no existence or name check of their own. Any such check is left to
        /// the entity actions performer.
        /// </summary>
        public void EditFilter(FilterData filterData)
        {
            _entityActionsPerformer.UpdateFilter(filterData);
        }
        public void DeleteFilter(int filterId)
        {
            _entityActionsPerformer.DeleteSingleFilter(filterId);
        }
    }
}
