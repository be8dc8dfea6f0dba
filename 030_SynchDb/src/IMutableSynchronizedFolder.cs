/*
 * A settable synchronized folder with read-only children; DatabaseId is redeclared with new,
 * hiding inherited members.
 */
using System.Collections.Generic;
using BaseStructures;

namespace SynchDb
{
    public interface IMutableSynchronizedFolder : IMutableSynchronizedElement, ISynchronizedFolder
    {
        new long? DatabaseId { get; set; }
        IEnumerable<IMutableSynchronizedElement> Children { get; }
    }
}
