/*
 * Declares parameterless exception types with no message, which callers can tell apart only by
 * type. TempDirPathSetting throws FolderNotExistException for a missing folder, and VssSetting
 * throws VssIsDisabledException when VSS is forced while it is off.
 */
using System;

namespace HighLevel.Managers.Settings
{
    public class CryptoFileException : Exception
    {
        public CryptoFileException()
        {
        }
    }

    public class EncryptionKeyNotFoundException : Exception
    {
        public EncryptionKeyNotFoundException()
        {
        }
    }
    
    public class FolderNotExistException : Exception
    {
        public FolderNotExistException()
        {
        }
    }

    public class KeyNotSetException : Exception
    {
        public KeyNotSetException()
        {
        }
    }
    
    public class VssIsDisabledException : Exception
    {
        public VssIsDisabledException()
        {
        }
    }
}
