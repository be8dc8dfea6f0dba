/*
 * Exception for a transfer group lookup that fails. It keeps the group Guid and adds it to the
 * text that ToString returns.
 */
using System;
using System.Text;

namespace CoreStructure.TransferTasksManagement
{
	public class TransferGroupNotFoundException : Exception
	{
	    private readonly Guid _transferGroupGuid;

	    public TransferGroupNotFoundException(Guid transferGroupGuid)
	    {
	        _transferGroupGuid = transferGroupGuid;
	    }

	    public TransferGroupNotFoundException()
	    {
	    }

        public override string ToString()
	    {
	        // The base text holds the message and stack trace; the Guid line is appended after it.
	        var s = base.ToString();

	        var sb = new StringBuilder(s);

	        sb.AppendLine(string.Format("TransferGroupId: {0}", _transferGroupGuid));

            return sb.ToString();
	    }
	}
}
