/*
 * Base class for request models that collect every validation problem before failing. Each
 * subclass supplies DoValidate, which records errors in errorList, usually through
 * ValidateNotNullAndAddErrors. Validate then throws one ValidationException holding all of them,
 * or returns if there are none.
 */
using System.Collections.Generic;
using System.Linq;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;
using ApiControllers.Requests;

namespace CoreStructure.ApiContracts.ApiRequests
{
    public abstract class IbardValidatableModelBase
    {
        /// <summary>
        /// This list lives for the whole instance, and nothing here empties it between calls.
        /// </summary>
        protected readonly List<ValidationInfo> errorList = new List<ValidationInfo>();

        protected abstract void DoValidate();

        protected void ValidateNotNullAndAddErrors(IIBardValidate objToValidate, string objectName)
        {
            try
            {
                // A null object becomes a NOT_PROVIDED error named after objectName. Only
                // ValidationException is caught, so any other exception from Validate propagates.
                if (objToValidate == null)
                {
                    throw new ValidationException("", objectName,
                        JsonErrorCodes.NOT_PROVIDED);
                }
                objToValidate.Validate(objectName);
            }
            catch (ValidationException e)
            {
                errorList.AddRange(e._validationErrors);
            }
        }

        public void Validate()
        {
            DoValidate();

            if (errorList.Any())
            {
                throw new ValidationException(string.Empty, errorList);
            }
        }
    }
}
