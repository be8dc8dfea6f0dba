/*
 * Wraps retention settings sent through the API: the retention type, an overall backup count,
 * optional per-kind counts and an optional trigger flag.
 */
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using System;
using System.ComponentModel.DataAnnotations;

using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using GarraNia.Paths;
using ApiControllers.Requests;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;
using Newtonsoft.Json;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure;
using System.Collections.Immutable;
using CoreStructure.MultiTaskTransferInformation.Model;
using CoreStructure.TransferTasksManagement;

namespace ApiControllers
{
    public class RetentionRequest
    {
        public RetentionApiModel Retention { get; set; }

    }

    public class RetentionApiModel : IIBardValidate
    {
        public RetentionType Type { get; set; }
        /// <summary>
        /// Unsigned, so it cannot hold a negative count, unlike the signed, nullable per-kind
        /// counts below.
        /// </summary>
        public uint NumberOfBackups { get; set; }

        public int? NumberOfFullBackups { get; set; }
        public int? NumberOfDifferentialBackups { get; set; }
        public int? NumberOfBackupsWithTransactionLogBackups { get; set; }

        public bool? TriggerRetention { get; set; }

        /// <summary>
        /// Makes no checks, so any combination of values passes validation whatever componentName
        /// is given.
        /// </summary>
        public void Validate(string componentName)
        {
        }
    }
}
