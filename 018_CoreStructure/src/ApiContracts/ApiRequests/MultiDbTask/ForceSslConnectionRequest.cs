/*
 * Wraps a nullable flag and rejects only a missing value: false is accepted, and null raises
 * NOT_PROVIDED.
 */
using CoreStructure.ApiContracts.ApiResponses;
using ApiControllers.Requests;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;

namespace CoreStructure.ApiContracts.ApiRequests.MultiDbTask
{
    public class ForceSslConnectionRequest : IIBardValidate
    {
        public bool? ForceSslConnection { get; set; }

        /// <summary>
        /// Validates with an empty component name.
        /// </summary>
        public void Validate()
        {
            Validate(string.Empty);
        }

        public void Validate(string componentName)
        {
            if (!ForceSslConnection.HasValue)
                throw new ValidationException(componentName, nameof(ForceSslConnection), JsonErrorCodes.NOT_PROVIDED);
        }
    }
}
