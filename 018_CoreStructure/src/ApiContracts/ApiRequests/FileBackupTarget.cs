/*
 * Validates where a file backup is placed. FileBackupTarget requires a Parent and hands it to
 * ParentFolderIdHolder, which rejects a negative FileId; each throws a ValidationException at the
 * first failure.
 */
using CoreStructure.ApiContracts.ApiResponses;
using ApiControllers.Requests;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;

namespace CoreStructure.ApiContracts.ApiRequests
{
	public class ParentFolderIdHolder : IIBardValidate
	{
		/// <summary>
		/// Defaults to 0, which passes validation.
		/// </summary>
		public long FileId { get; set; } = 0;

        public void Validate(string componentName)
        {
            if(FileId < 0)
            {
                throw new ValidationException(componentName, "FileId", "Must be greater or or equal to 0");
            }
        }
    }

    public class FileBackupTarget : IIBardValidate
	{
		public enum TargetType
		{
			Cloud,
		}

		public TargetType Type { get; set; }
		public ParentFolderIdHolder Parent { get; set; }

        public void Validate(string componentName)
        {
            if (Parent == null)
            {
                throw new ValidationException(componentName, "Parent", JsonErrorCodes.NOT_PROVIDED);
            }
            
            // Passes the fixed name "Parent" as the component, not the caller's componentName.
            Parent.Validate("Parent");
        }
    }
}
