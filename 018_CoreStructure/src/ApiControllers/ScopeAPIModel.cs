/*
 * Describes which databases a backup scope covers and checks that request before use. Validate
 * inspects only SelectedDatabases scopes; other scope types pass unchanged. For a selected scope
 * it may replace a null DatabaseNames with an empty list, so validation can change the object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ApiControllers.Requests;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.TransferTasksManagement;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using Newtonsoft.Json;
using CoreStructure;

namespace ApiControllers
{
    public class ScopeAPIModel : IIBardValidate
    {
        public ScopeType Type { get; set; }

        public bool? AutomaticallyAddNewDatabases { get; set; }

        public List<string> DatabaseNames { get; set; }

        /// <summary>
        /// The excluded and system lists default to empty. DatabaseNames has no default; for
        /// SelectedDatabases an omitted list counts as empty, so system database names alone suffice.
        /// </summary>
        public List<string> ExcludedFromBackupDatabaseNames { get; set; } = new List<string>();

        public List<string> SystemDatabaseNames { get; set; } = new List<string>();

        public void Validate(string componentName)
        {
            if (Type == ScopeType.SelectedDatabases)
            {
                DatabaseNames = DatabaseNames ?? new List<string>();
                // At least one name is needed across both lists: DatabaseNames empty with one name
                // in SystemDatabaseNames passes, while both empty fails with NOT_PROVIDED.
                if (DatabaseNames.Count == 0 && SystemDatabaseNames.Count == 0) 
                    throw new ValidationException(componentName, nameof(DatabaseNames), JsonErrorCodes.NOT_PROVIDED);

                if (DatabaseNames.Any(string.IsNullOrWhiteSpace))
                {
                    throw new ValidationException(componentName, nameof(DatabaseNames), "atLastOneValueIsEmpty");
                }
                
                // Blank system names are reported under the DatabaseNames field, with the same
                // error code as blank regular names.
                if (SystemDatabaseNames.Any(string.IsNullOrWhiteSpace))
                {
                    throw new ValidationException(componentName, nameof(DatabaseNames), "atLastOneValueIsEmpty");
                }
                
                // Checked last, so an empty or blank name list is reported before a missing
                // auto-add flag.
                if (AutomaticallyAddNewDatabases == null) throw new ValidationException(componentName, nameof(AutomaticallyAddNewDatabases), JsonErrorCodes.NOT_PROVIDED);
            }
        }
    }
}
