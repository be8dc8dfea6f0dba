/*
 * Describes which files a backup covers: either a list of paths, or a network address reached
 * through a protocol. Validate applies the rule for the chosen ScopeType and throws a
 * ValidationException at the first failure. AddNetworkLocationApiRequest adds its own address
 * check on top of it.
 */
using System.Collections.Generic;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;
using ApiControllers.Requests;
using Helpers.Enums;
using System.Linq;
using CoreStructure.ApiContracts.ApiRequests;

namespace CoreStructure.ApiContracts.ApiResponses
{
    public class FilesScopeApiModel : IIBardValidate
    {
        public List<string> Paths { get; set; }

        public string NetworkAddress { get; set; }

        public ProtocolType? Protocol { get; set; }

        public ScopeType ScopeType { get; set; } 

        /// <summary>
        /// Leaves ScopeType at its enum default and Paths null.
        /// </summary>
        public FilesScopeApiModel(){}

        /// <summary>
        /// Copies the list, so later changes to the caller's list do not show here; a null list
        /// throws.
        /// </summary>
        public FilesScopeApiModel(List<string> paths)
        {
            Paths = new List<string>(paths);
            ScopeType = ScopeType.Paths;
        }

        /// <summary>
        /// Keeps the caller's list itself, not a copy.
        /// </summary>
        public FilesScopeApiModel(List<string> paths, ScopeType scopeType, string networkAddress, ProtocolType? protocol)
        {
            Paths = paths;
            NetworkAddress = networkAddress;
            ScopeType = scopeType;
            Protocol = protocol;
        }


        public void Validate(string componentName)
        { 
            // A Paths scope needs non-null, non-blank paths; every other scope type needs a protocol
            // and an address.
            if (ScopeType == ScopeType.Paths)
            {
                // A null list fails, but an empty list passes both checks below.
                if (Paths == null) throw new ValidationException(componentName, nameof(Paths), JsonErrorCodes.NOT_PROVIDED);
                // Inside the Paths branch the EntireLocation test is always false, so this line never
                // throws.
                if (Paths.Count != 1 && ScopeType == ScopeType.EntireLocation) throw new ValidationException(componentName, nameof(Paths), JsonErrorCodes.NOT_PROVIDED);
                // For example, ["C:\a", " "] fails here because the second entry is blank.
                if (Paths.Any(string.IsNullOrWhiteSpace)) throw new ValidationException(componentName, nameof(Paths), JsonErrorCodes.NOT_PROVIDED);
            }
            else
            {
                if (Protocol == null) throw new ValidationException(componentName, nameof(Protocol), JsonErrorCodes.NOT_PROVIDED);
                if (string.IsNullOrWhiteSpace(NetworkAddress)) throw new ValidationException(componentName, nameof(NetworkAddress), JsonErrorCodes.NOT_PROVIDED);
            }
        }
    }
}
