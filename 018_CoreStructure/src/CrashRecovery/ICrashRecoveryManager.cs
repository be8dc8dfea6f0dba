/*
 * Contract for the crash-recovery manager. Factories and recovery info are registered with it,
 * Load reads stored info, and DoRecovery runs the steps for a cycle, optionally only those of one
 * info type. Failures while loading or recovering, the end of a run, and initialization are
 * reported through events.
 */
using System;
using System.Collections.Generic;

namespace CoreStructure.CrashRecovery
{
    public interface ICrashRecoveryManager : IDisposable
    {
        void RegisterFactory(ICrashRecoveryFactory factory);
        ICrashRecoveryInfoHandle Register(ICrashRecoveryInfo crashRecoveryInfo);
        /// <summary>
        /// The overload without keepInMemory leaves that choice to the implementation.
        /// </summary>
        ICrashRecoveryInfoHandle Register(ICrashRecoveryInfo crashRecoveryInfo, bool keepInMemory);
        void DoRecovery(CrashRecoveryCycleType cycleType);
        void DoRecovery(CrashRecoveryCycleType cycleType, Type CRType);
        void Load();

        event EventHandler<CrashRecoveryErrorEventArgs> CrashRecoveryInfoLoadingFailed;
        event EventHandler<CrashRecoveryErrorEventArgs> CrashRecoveryFailed;
        event EventHandler<CrashRecoveryFinishedEventArgs> CrashRecoveryFinished;
        event EventHandler<EventArgs> CrashRecoveryInitialized;
        /// <summary>
        /// Each info is returned paired with a long value.
        /// </summary>
        ICollection<Pair<ICrashRecoveryInfo, long>> GetInfoCollection();
    }
}
