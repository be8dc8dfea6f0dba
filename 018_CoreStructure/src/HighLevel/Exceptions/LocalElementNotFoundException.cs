/*
 * Reports a missing local element and appends the searched path directly to the message.
 */
using System;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class LocalElementNotFoundException : Exception
  {
    public LocalElementNotFoundException(string path) : base("Could not find the element in the location " + path)
    {
    }
  }
}
