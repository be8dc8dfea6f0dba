/*
 * Carries the GUID that identifies a restore.
 */
using System;

namespace CoreStructure.ApiContracts.ApiResponses
{
    public class RestoreResponse
    {
        public Guid RestoreId { get; set; }
    }
}
