namespace CoreStructure.FunctionalSubsystems.CachedFileSystem
{
    /// <summary>
    /// Reprezentuje rewizję pliku, zapisującą informację o numerze rewizji na serwerze (tylko numer) i identyfikatorze pliku (obiekt)
    /// </summary>
    public interface IFileRevision
    {
        /// <summary>
        /// Both values are null when the file has no revision on the server.
        /// </summary>
        long? FileId { get; }
        long? Revision { get; }
    }
}
