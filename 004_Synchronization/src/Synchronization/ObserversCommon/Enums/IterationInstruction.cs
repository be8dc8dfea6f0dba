/*
 * Combinable tree-walk flags; Abort is zero, meaning no flag is set, so HasFlag(Abort) is always
 * true.
 */
using System;

namespace Synchronization.ObserversCommon.Enums;

[Flags]
public enum IterationInstruction
{
    Abort = 0b0000,
    VisitMe = 0b0001,
    VisitMyChildren = 0b0010,
    VisitOutsideMyFamily = 0b0100
}
