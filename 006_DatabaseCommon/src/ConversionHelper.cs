/*
 * Converts a bool to 1 or 0 and back, where only exactly 1 reads as true.
 */
namespace DatabaseCommon
{
  public static class ConversionHelper
  {
    public static long BoolToLong(bool value)
    {
      return value ? 1 : 0;
    }

    public static bool LongToBool(long value)
    {
      return value == 1;
    }
  }
}
