/*
 * A request body holding task API id strings; the list is null until assigned.
 */
using System.Collections.Generic;

namespace CoreStructure.ProtocolndependentControllers.Models
{
    public class AllTaskIds
    {
        public List<string> TaskIds { get; set; }
    }
}
