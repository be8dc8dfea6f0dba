/*
 * Two small contravariant contracts: one receives state changes and the other applies a new state.
 * Because T is marked in, an IStateChanged<object> can be used where an IStateChanged<string> is
 * expected.
 */
namespace CoreStructure
{
    public interface IStateChanged<in T>
    {
        void StateChanged(T item);
    }

    public interface IUpdatableProcessedItemState<in T>
    {
        void Update(T newState);
    }
}
