/*
 * Failure-level error for a database lookup that found nothing, keeping the lookup exception and
 * naming its table (via ToString) and query details in the message.
 */
using JalraNia.HighLevelLogic.ErrorHandling;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;

namespace JalvoMex.ErrorHandling.SynchronizationErrors
{
    class ExpectedElementNotFoundInDBError:BackgroundExceptionError
    {
        public ExpectedElementNotFoundInDBError(ElementNotFoundException elementNotFoundException)
            :base(ErrorLevelFilter.Failure,
                 elementNotFoundException,
                 $"Element not found in database. Table: {elementNotFoundException.Table.ToString()}. Query details: {elementNotFoundException.Details}.")
        {
        }
    }
}
