/*
 * Internal class with only an empty constructor and no other members.
 */
namespace CoreStructure.HighLevelLogic.TimeSettings
{
  class BeginTimeOption
  {
    public BeginTimeOption()
    {
    }
  }
}
