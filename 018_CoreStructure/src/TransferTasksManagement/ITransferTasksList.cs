/*
 * Disposable, enumerable list of transfer tasks that can delete a given task.
 */
using System;
using System.Collections.Generic;

namespace CoreStructure.TransferTasksManagement
{
    public interface ITransferTasksList : IEnumerable<ITransferTask>, IDisposable
    {
        void Delete(ITransferTask task);
    }
}
