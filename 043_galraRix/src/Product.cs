/*
 * Lists product identifiers with explicit integer values from zero to three.
 */
namespace galraRix
{
    public enum Product
    {
        IBARD = 0,
        MelleVan = 1,
        LantaTor = 2,
        DaltaRa = 3
    }
}
