/*
 * Exception with only a parameterless constructor, so it carries the default message.
 */
using System;

namespace HighLevel.Managers.FilesBackupsServices.Exceptions
{
    public class ConnectToPathException:Exception
    {
        public ConnectToPathException() : base()
        {
        }
    }
}
