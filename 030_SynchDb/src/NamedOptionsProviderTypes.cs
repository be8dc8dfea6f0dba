/*
 * String keys for named options providers; each constant's value equals its own name.
 */
namespace SynchDb
{
    public static class NamedOptionsProviderTypes
    {
        public const string NewEachTimeNoTransaction = "NewEachTimeNoTransaction";
        public const string OneContextOneTransaction = "OneContextOneTransaction";
        public const string OneContextNoTransaction = "OneContextNoTransaction";
        public const string SingletonNoTransaction = "SingletonNoTransaction";
    }
}
