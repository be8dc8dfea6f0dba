namespace CoreStructure.RestoreServices.RestoreState.Enums
{
    /// <summary>
    /// Unit in which a progress value is measured.
    /// </summary>
    public enum UnitEnum
    {
        Byte,
        Item,
        Percentage,
    }
}
