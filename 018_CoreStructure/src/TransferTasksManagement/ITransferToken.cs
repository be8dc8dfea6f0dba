/*
 * Disposable token with an IsValid flag; ITransferTask exposes one as Token.
 */
using System;

namespace CoreStructure.TransferTasksManagement
{
    public interface ITransferToken : IDisposable
    {
        bool IsValid { get; }
    }
}
