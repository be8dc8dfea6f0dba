/*
 * Exception for a root file id that doesn't belong to the given restore point, with an optional
 * message.
 */
using System;

namespace HighLevel.Managers.Exceptions
{
    public class RootFileIdDontBelongToGivenRestorePointException : Exception
    {
        public RootFileIdDontBelongToGivenRestorePointException() : base() { }
        public RootFileIdDontBelongToGivenRestorePointException(string message) : base(message) { }
    }
}
