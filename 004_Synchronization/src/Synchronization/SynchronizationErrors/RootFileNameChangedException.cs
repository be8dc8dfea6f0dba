/*
 * Exception carrying no data, mapped by SynchronizationErrorHandler to RootFileNameChanged.
 */
using System;

namespace Synchronization.SynchronizationErrors
{
    public class RootFileNameChangedException : Exception
    {
        public RootFileNameChangedException()
        {
        }
    }
}
