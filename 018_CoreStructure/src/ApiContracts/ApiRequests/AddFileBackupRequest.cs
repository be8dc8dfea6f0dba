/*
 * Builds the flat file-backup request from an AddFileBackupApiModel and a numeric id. It copies
 * the scope paths, filter, retention and encryption flag, and always turns compression on.
 */
using System.Collections.Generic;
using ApiControllers;

namespace CoreStructure.ApiContracts.ApiRequests
{
    public class AddFileBackupRequest
    {
        public List<string> Paths { get; set; }

        public bool Compression { get; set; }

        public bool Encryption { get; set; }

        public int ScheduleId { get; set; }

        public RetentionApiModel Retention { get; set; }

        public long? FilterId { get; set; }
        public long? ParentId { get; set; }
        public FileFilterApiModel Filter { get; set; }

        public AddFileBackupRequest() { }

        public AddFileBackupRequest(AddFileBackupApiModel model, long id)
        {
            Compression = true;
            Encryption = model.Encrypted;
            // In the default unchecked context this cast keeps only the low 32 bits, so an id
            // above int.MaxValue arrives as a different number.
            ScheduleId = (int)id;
            // Shares the caller's list instead of copying it, and model.Scope must not be null.
            Paths = model.Scope.Paths;
            Filter = model.Filter;
            // A null Target or a null Parent gives a null ParentId.
            ParentId = model.Target?.Parent?.FileId;
            Retention = model.Retention;
        } 
    }
}
