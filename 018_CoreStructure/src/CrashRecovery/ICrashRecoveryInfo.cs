/*
 * A unit of recovery work that can be disposed and returns what should happen to its stored
 * record.
 */
using System;

namespace CoreStructure.CrashRecovery
{
    public interface ICrashRecoveryInfo : IDisposable
    {
        BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle crashRecoveryHandle);
    }
}
