/*
 * Update form of the add model: the same fields plus the id of the task.
 */
using System;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;

namespace ApiControllers
{
    public class UpdateMultiDbTaskAPIModel : AddMultiDbTaskAPIModel
    {
        public Guid MultiDbTaskId { get; set; }
    }
}
