/*
 * Pairs an acquire action with a release action. Acquisition runs in the constructor, and release
 * runs on the first Dispose only, even when Dispose is repeated or called from several threads.
 */
using System;

namespace HighLevel.SynchronizationDatabaseWrapper
{
    public class ResourceKeeper : IDisposable
    {
        private readonly ResourceOperation _resourceReleaser;
        private readonly ThreadSafeDisposeController _disposeController = new ThreadSafeDisposeController();
                
        public delegate void  ResourceOperation();

        public ResourceKeeper(ResourceOperation resourceAcquisitor, ResourceOperation resourceReleaser)
        {
            _resourceReleaser = resourceReleaser;
            // If this throws, no instance exists, so the releaser can never run.
            resourceAcquisitor();
        }

        public void Dispose()
        {
            if (_disposeController.CheckFirstTime())
            {
                _resourceReleaser();
            }
        }
    }
}
