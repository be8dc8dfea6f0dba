/*
 * An InvalidOperationException subtype with no extra data, so a catch for
 * InvalidOperationException also catches it.
 */
using System;

namespace CoreStructure.TransferTasksManagement
{
	public class NotAllowedInCurrentTaskStateException : InvalidOperationException
	{
        public NotAllowedInCurrentTaskStateException()
        {
        }
	}
}
