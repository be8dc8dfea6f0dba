/*
 * A parameterless exception that carries only the default exception message and no inner cause.
 */
using System;

namespace MSSqlServerBackup.Exceptions;

public class SMONotFoundException : Exception
{
        
    public SMONotFoundException()
    {
        
    }
}
