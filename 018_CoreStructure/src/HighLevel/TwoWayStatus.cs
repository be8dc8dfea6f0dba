/*
 * Tells whether a node is outside two-way synchronization, is a two-way root, or lies below one.
 */
namespace CoreStructure.HighLevel
{
    public enum TwoWayStatus
    {
        NotTwoWay = 0,
        TwoWayRoot = 1,
        TwoWayDescendant = 2
    }
}
