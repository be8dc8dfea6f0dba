/*
 * Lists product kinds, whose members take the implicit values 0 to 3.
 */
namespace galraRix
{
    public enum Product
    {
        IBARD,
        ProDysk,
        MyDysk,
        DaltaRa
    }
}
