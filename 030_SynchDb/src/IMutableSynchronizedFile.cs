/*
 * A settable synchronized file; DatabaseId is redeclared with new, hiding inherited members of
 * that name.
 */
using BaseStructures;

namespace SynchDb
{
    public interface IMutableSynchronizedFile : IMutableSynchronizedElement, ISynchronizedFile
    {
        new long? DatabaseId { get; set; }
    }
}
