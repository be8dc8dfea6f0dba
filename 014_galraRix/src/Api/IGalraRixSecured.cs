/*
 * Extends the full V4 API with three authentication steps, declared in the order start, process,
 * finalize.
 */
using System;
using System.Runtime.InteropServices;

namespace galraRix.Api
{
    [ComVisible(true)]
    [Guid("81266F96-51AB-4918-982B-72CBF6EFCC08")]
    public interface IGalraRixSecured : IGalraRixV4
    {
        void StartAuthentication(int processId);
        void ProcessAuthentication(int handleId);
        void FinalizeAuthentication();
    }
}
