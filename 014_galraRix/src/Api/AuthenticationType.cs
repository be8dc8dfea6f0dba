/*
 * Declares a serializable, COM-visible enum naming two authentication modes: integrated, or user
 * name with password.
 */
using System;
using System.Runtime.InteropServices;

namespace galraRix.Api
{
    /// <summary>
    /// The authentication type
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    [Guid("6C452CBF-7930-4B4B-85EB-15393ABB7A22")]
    public enum AuthenticationType
    {
        Integrated,
        UserPassword
    }
}
