/*
 * A generic asynchronous acquire and release pair. Acquire takes an optional timeout that defaults
 * to null.
 */
using System;
using System.Threading.Tasks;

namespace MSSqlServerBackup.Workflow.Services.Interfaces;

public interface ISynchronizationProvider<T>
{
    Task Acquire(TimeSpan? timeout = null);

    Task Release();
}
