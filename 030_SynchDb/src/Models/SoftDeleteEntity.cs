/*
 * Adds a deletion flag and optional deletion time to derived entities.
 */
using System;

#nullable disable

namespace SynchDb.Models
{
    public class SoftDeleteEntity
    {
        public bool IsDeleted { get; set; } = false;

        public DateTime? DeletionDate { get; set; } = null;
    }
}
