/*
 * Bit flags for path relationships; Unrelated and None both equal zero.
 */
using System;

namespace GarraNia.Paths
{
    [Flags]
    public enum Ancestry
    {
        None = 0,
        Ancestor = 1 << 0,
        Equal = 1 << 1,
        Descendant = 1 << 2,
        Unrelated = 0
    }
}
