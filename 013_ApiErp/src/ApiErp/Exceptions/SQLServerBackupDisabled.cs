/*
 * Exception with no message or data; its type alone signals the condition.
 */
using System;

namespace ApiErp.Exceptions
{
    public class SQLServerBackupDisabled : Exception
    {
        public SQLServerBackupDisabled() : base()
        {
        }
    }
}
