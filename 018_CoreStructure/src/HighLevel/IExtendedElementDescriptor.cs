/*
 * Adds to an element descriptor a flag telling whether the element can be restored.
 */
using CoreStructure.FunctionalSubsystems.CachedFileSystem;

namespace CoreStructure.HighLevel
{
    public interface IExtendedElementDescriptor : IElementDescriptor
    {
        bool IsRestorable { get; }
    }
}
