/*
 * Refuses every root, so roots only pass on to Next, and reports that it should not be started.
 */
using Synchronization.ObserversCommon.Models;
using Helpers;

namespace Synchronization.ObserversCommon.Observers
{
    internal class EmptyFSObserver : FSObserver
    {
        public override bool ShouldBeStarted => false;

        protected override bool CanObserve(ObservedRoot localPath) { return false; }

        public EmptyFSObserver(ILoggedUserContext userContext)
            : base(userContext)
        {
        }
    }
}
