/*
 * Two enums: kinds of special directory, and element types (directory, file or drive).
 */
namespace CoreStructure.SystemManagers
{
    public enum SpecialDirectoryEnum
    {
        MyComputer,
        Desktop,
        Documents,
        Pictures,
        Drive
    }
    public enum ElementType
    {
        Directory,
        File,
        Drive
    }
}
