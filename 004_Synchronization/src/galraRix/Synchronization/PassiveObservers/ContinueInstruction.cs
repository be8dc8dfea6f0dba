using System;

namespace galraRix.Synchronization.PassiveObservers;

/// <summary>
/// Flagi kontroli zachowania przeglądania drzewa.
/// </summary>
[Flags]
public enum ContinueInstruction
{
    /// <summary>
    /// Zero value: no flag set stops the walk entirely.
    /// </summary>
    Abort = 0b0000, // Zaniechaj przeglądania 
    ContinueSiblings = 0b0001, // Iteruj dalej obiekty tego samego poziomu
    ContinueChildren = 0b0010, // kontynuuj z podrzędnymi obiektami
    ContinueAncestor = 0b0100 // kontynuuj z nadrzędnym obiektem (jeżeli już tego nie zrobiono)
}
