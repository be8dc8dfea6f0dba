/*
 * Input for deleting an NTFS change journal: the journal's ID plus deletion flags.
 */
using System;

namespace JalvoMex.PassiveObservers.UsnReader
{
    internal struct DELETE_USN_JOURNAL_DATA
    {
        public UInt64 UsnJournalID;
        public UInt32 DeleteFlags;
    }
}
