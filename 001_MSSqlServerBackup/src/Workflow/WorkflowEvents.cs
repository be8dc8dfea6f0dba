/*
 * One shared event-name constant; publishers and waiters must use its exact text.
 */
using System;

namespace MSSqlServerBackup.Workflow
{
	class WorkflowEvents
    {
		public static readonly String RESUME = "Resume_WorkflowEvent_EAFCB367-21CD-4936-9947-3AEEAD24DB55";
    }
}
