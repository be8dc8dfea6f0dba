/*
 * Acts as a link in the observer chain that observes nothing. CanObserve refuses every root, so
 * the base AddSynchronizationRoot hands each root straight to Next. ShouldBeStarted reports false.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using Helpers;
using GarraNia.Paths;

namespace Synchronization.ObserversCommon
{
    class EmptyFSObserver : FSObserver
    {
        protected override bool CanObserve(ObservedRoot localPath)
        {
            return false;
        }

        /// <summary>
        /// This constructor sets only the user context. The database, error handler and helper stay
        /// null, which works here because this link never stores a root.
        /// </summary>
        public EmptyFSObserver(ILoggedUserContext userContext)
            : base(userContext)
        {

        }
        public EmptyFSObserver(ISynchronizationDatabase synchronizationDatabase, JalraNia.HighLevelLogic.ErrorHandling.IErrorHandler errorHandler,
            ObserverHelper observerHelper, ILoggedUserContext userContext) :
            base(synchronizationDatabase, errorHandler, observerHelper, userContext)
        {
            
        }

        public override bool ShouldBeStarted
        {
            get
            {
                return false;
            }
        }    
    }
}
