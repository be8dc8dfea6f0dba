/*
 * Validates a local backup path and normalizes it, in this order: a blank path gives NOT_PROVIDED,
 * invalid path characters give INVALID_VALUE, and a path without a drive or UNC prefix gives
 * NOT_ABSOLUTE_PATH.
 */
using System.IO;
using System.Text.RegularExpressions;
using CoreStructure.ApiContracts.ApiResponses;
using ApiControllers.Requests;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;

namespace CoreStructure.ApiContracts.ApiRequests.MultiDbTask
{
    public class LocalBackupPathRequest : IIBardValidate
    {
        /// <summary>
        /// Matches a drive letter, a colon and a slash or backslash, or two leading slashes.
        /// "C:\data" and "\\host\share" pass; "C:data" and "/var/data" fail.
        /// </summary>
        private static readonly Regex AbsolutePathShape = new Regex(@"^([A-Za-z]:[\\/]|[\\/]{2})", RegexOptions.CultureInvariant);

        public string LocalBackupPath { get; set; }

        public void Validate()
        {
            Validate(string.Empty);
        }

        public void Validate(string componentName)
        {
            if (string.IsNullOrWhiteSpace(LocalBackupPath))
            {
                throw new ValidationException(componentName, nameof(LocalBackupPath), JsonErrorCodes.NOT_PROVIDED);
            }

            // Writes the trimmed value back, so calling Validate also changes the property.
            LocalBackupPath = LocalBackupPath.Trim();
            if (LocalBackupPath.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                throw new ValidationException(componentName, nameof(LocalBackupPath), JsonErrorCodes.INVALID_VALUE);
            }

            if (!AbsolutePathShape.IsMatch(LocalBackupPath))
            {
                throw new ValidationException(componentName, nameof(LocalBackupPath), JsonErrorCodes.NOT_ABSOLUTE_PATH);
            }
        }
    }
}
