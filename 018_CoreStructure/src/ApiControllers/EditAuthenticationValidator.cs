/*
 * Checks authentication settings sent through the API when they are edited. It fails with a
 * ValidationException only when SQL Server authentication has no login.
 */
using ApiControllers.Requests;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;

namespace ApiControllers
{
    public class EditAuthenticationValidator : IAuthenticationValidator
    {
        /// <summary>
        /// The explicit interface member forwards to the public method, so both call paths run the
        /// same check.
        /// </summary>
        void IAuthenticationValidator.ValidateOrFail(in AuthAPIModel model) => ValidateOrFail(in model);

        public void ValidateOrFail(in AuthAPIModel model)
        {
            // A null model passes without error, and authentication types other than SqlServer get
            // no checks at all.
            if (model == null)
            {
                return;
            }
            else if (model.Type == AuthenticationType.SqlServer)
            {
                // Only the login is required here; a null password is accepted.
                if (model.Login == null)
                {
                    throw new ValidationException(nameof(Authentication),
                                                  nameof(model.Login),
                                                  JsonErrorCodes.NOT_PROVIDED);
                }
            }
        }
    
    }
}
