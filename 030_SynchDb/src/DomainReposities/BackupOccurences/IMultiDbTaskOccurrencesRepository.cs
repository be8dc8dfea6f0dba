using System;
using System.Threading.Tasks;
using ApiControllers;
using CoreStructure;
using SynchDb.Models;

namespace SynchDb.DomainReposities.BackupOccurences
{
    /// <summary>
    /// Stores the runs of multi-database tasks, each identified by an occurrence Guid.
    /// </summary>
    public interface IMultiDbTaskOccurrencesRepository
    {
        /// <summary>
        /// Adds new multi database task occurrence.
        /// </summary>
        /// <param name="multiDbTask">Multi database task.</param>
        /// <param name="occurrenceId">Occurrence id.</param>
        /// <returns>Returns added multi database task occurrence.</returns>
        Task<MultiDbTaskOccurrenceIdentity> AddMultiDbTaskOcurrence(MultiDbTask multiDbTask, Guid occurrenceId, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Sets the status of the occurrence with this id.
        /// </summary>
        Task UpdateMultiDbTaskOccurrence(Status status, long occurrenceId, IDbAccessOptions dbOptions = null);

        Task<MultiDbTaskOccurrenceIdentity> GetMultiDbTaskOccurrence(MultiDbTask multiDbTask, Guid occurrenceId, IDbAccessOptions dbOptions = null);
    }
}
