/*
 * Marks classes with an attribute and lets callers look it up on a given type.
 */
using System;

namespace CrashRecoveryLib
{
  [AttributeUsage(AttributeTargets.Class)]
  public class ExclusiveCrashRecoveryAttribute : System.Attribute
  {
    /// <summary>
    /// Returns the attribute declared on the type itself, or null; inherit is false, so a base
    /// class's attribute is not found.
    /// </summary>
    public static ExclusiveCrashRecoveryAttribute GetAttributeValue(Type type)
    {
      var attribs = type.GetCustomAttributes(typeof(ExclusiveCrashRecoveryAttribute), false);
      if (attribs.Length > 0)
        return (ExclusiveCrashRecoveryAttribute)attribs[0];
      return null;
    }
  }
}
