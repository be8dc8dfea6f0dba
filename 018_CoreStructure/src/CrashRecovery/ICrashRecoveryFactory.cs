/*
 * Contract a recovery manager uses to pick a factory for a recovery info type and to prepare
 * loaded info.
 */
using System;

namespace CoreStructure.CrashRecovery
{
    public interface ICrashRecoveryFactory
    {
        bool CanHandleType(Type t);
        void Initialize(ICrashRecoveryInfo crashRecoveryInfo);
    }
}
