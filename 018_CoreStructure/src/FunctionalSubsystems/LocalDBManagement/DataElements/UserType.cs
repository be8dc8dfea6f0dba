/*
 * Lists three user kinds numbered from one, so zero names none.
 */
namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
    public enum UserType
    {
        Private = 1,
        Corporate = 2,
        Partner = 3

    }
}
