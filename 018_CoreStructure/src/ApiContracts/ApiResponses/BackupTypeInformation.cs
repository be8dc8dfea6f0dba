/*
 * Pairs a backup type with a subtype; this constructor always sets the subtype to Unknown.
 */
namespace CoreStructure.ApiContracts.ApiResponses
{
    public partial class BackupTypeInformation
    {
        public readonly BackupTypeEnum Type;
        public readonly BackupSubtypeEnum Subtype;

        public BackupTypeInformation(BackupTypeEnum type)
        {
            Type = type;
            Subtype = BackupSubtypeEnum.Unknown;
        }
    }
}
