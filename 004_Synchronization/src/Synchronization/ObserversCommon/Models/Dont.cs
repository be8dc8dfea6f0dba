/*
 * Named IterationInstruction masks that read as sentences, most of them the complement of what the
 * name forbids. VisitMe is children plus outside (0b0110), VisitMyChildren is me plus outside
 * (0b0101), VisitMyFamily is only outside (0b0100), and VisitAnybodyElse is Abort (0).
 * ChangeYourPlans and MissAnybody both set all three flags (0b0111).
 */
namespace Synchronization.ObserversCommon.Models;

public static class Dont
{
    public const Enums.IterationInstruction ChangeYourPlans = Enums.IterationInstruction.VisitMe | Enums.IterationInstruction.VisitMyChildren | Enums.IterationInstruction.VisitOutsideMyFamily;
    public const Enums.IterationInstruction VisitMyChildren = Enums.IterationInstruction.VisitMe | Enums.IterationInstruction.VisitOutsideMyFamily;
    public const Enums.IterationInstruction VisitMyFamily = Enums.IterationInstruction.VisitOutsideMyFamily;
    public const Enums.IterationInstruction VisitAnybodyElse = Enums.IterationInstruction.Abort;
    public const Enums.IterationInstruction MissAnybody = Enums.IterationInstruction.VisitMe | Enums.IterationInstruction.VisitMyChildren | Enums.IterationInstruction.VisitOutsideMyFamily;

    public const Enums.IterationInstruction VisitMe = Enums.IterationInstruction.VisitMyChildren | Enums.IterationInstruction.VisitOutsideMyFamily;
}
