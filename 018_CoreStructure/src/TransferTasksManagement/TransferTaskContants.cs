/*
 * Holds one shared readonly DateTime, NullCompletionDate; instances of the class carry no state.
 */
using System;

namespace CoreStructure.TransferTasksManagement
{
    public class TransferTaskContants
    {
        public TransferTaskContants() { }

        public static readonly DateTime NullCompletionDate = new DateTime(1900, 1, 1, 1, 1, 1);
    }
}
