/*
 * Input for deleting a change journal by id and flags, with default sequential layout.
 */
namespace Synchronization.PassiveObservers.UsnReader;

internal struct DELETE_USN_JOURNAL_DATA
{
    public ulong UsnJournalID;
    public uint DeleteFlags;
}
