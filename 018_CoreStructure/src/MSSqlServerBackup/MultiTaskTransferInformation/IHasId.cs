namespace MSSqlServerBackup.MultiTaskTransferInformation
{
    /// <summary>
    /// Covariant in IdType, so an IHasId of a derived id type can be used where a base id type is
    /// expected.
    /// </summary>
    public interface IHasId<out IdType>
    {
        /// <summary>
        /// MultitDatabaseTask id
        /// </summary>
        IdType Id { get; }
    }
}
