/*
 * Resolves the types of stored crash recovery records during deserialization, mapping a few fixed
 * stored type names onto other types and binding every other name as "typeName, assemblyName".
 */
using System;
using System.Runtime.Serialization;

namespace CrashRecoveryLib
{
    internal class CrashRecoverySerializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == "JalvoMex.SynchronizationAttemptForRecovery")
                return Type.GetType("JalvoMex.ObserversCommon."
                    + "SynchronizationAttemptForRecovery, CymeVelBGSynchrManagement");

            if (typeName == "CymeVelCommon.Paths.CymeVelLocalPath")
                return Type.GetType("CymeVelCommon.Paths.LocalPaths.MountedLocalPath, CymeVelCommon");

            if (typeName == "JalvoMex.PassiveObservers.QuickFSTree")
                return Type.GetType("UsnJorunalReader.Exceptions.QuickFSTree, CymeVelBGSynchrManagement");
            // Names that merely contain this type name, such as generic type names built around
            // it, get the same substitution inside the full name, which is then resolved without
            // the stored assembly name.
            if (typeName.Contains("JalvoMex.PassiveObservers.QuickFSTree"))
                return Type.GetType(typeName.Replace("JalvoMex.PassiveObservers.QuickFSTree", "UsnJorunalReader.Exceptions.QuickFSTree"));

            // Type.GetType returns null when the combined name cannot be resolved.
            return Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
        }
    }
}
