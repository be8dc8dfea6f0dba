/*
 * Turns an activity into a string and back, for a given activity type.
 */
using Activities;

namespace CoreStructure.Activities
{
    public interface IActivitySerializer<T> where T : IActivity
    {
        string Serialize(T toSerialize);

        T Deserialize(string serializedValue);
    }
}
