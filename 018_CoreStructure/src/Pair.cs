/*
 * Mutable key-value struct; copies are independent, so setting Key on a copy leaves the original
 * unchanged.
 */
namespace CoreStructure
{
    public struct Pair<TKey, TValue>
    {
        public Pair(TKey valT, TValue valV)
        {
            Key = valT;
            Value = valV;
        }
        public TKey Key{ get; set; }
        public TValue Value{ get; set; }
    }
}
