namespace BaseStructures
{
    /// <summary>
    /// A synchronized folder as the local database keeps it; the folder counterpart of
    /// ISynchronizedFile.
    /// </summary>
    public interface ISynchronizedFolder : ISynchronizedElement, IRemoteElement
    {
    }
}
