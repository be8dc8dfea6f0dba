/*
 * Class attribute that records in which crash-recovery cycles a type takes part. GetAttributeValue
 * finds it on a type, and IsSetOnType tests the cycle flags.
 */
using System;

namespace CoreStructure.CrashRecovery
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CrashRecoveryCycleAttribute : System.Attribute
    {
        public CrashRecoveryCycleType RecoveryCycleTypes { get; set; }

        /// <summary>
        /// Returns true only when every bit of type is set. With RecoveryCycleTypes =
        /// INITIALIZATION|PERIODIC (5), PERIODIC (4) gives 5&amp;4=4, so true, while RECONNECT (2)
        /// gives 0, so false. A zero argument always returns true.
        /// </summary>
        public bool IsSetOnType(CrashRecoveryCycleType type)
        {
            return (this.RecoveryCycleTypes & type) == type;
        }

        public static CrashRecoveryCycleAttribute GetAttributeValue(Type type)
        {
            // Inherited attributes are included, but the exact type comparison below skips
            // subclasses of this attribute. The first match wins, and null is returned when there
            // is none.
            Object[] attributes = type.GetCustomAttributes(true);
            foreach (var at in attributes)
            {
                if (at.GetType() == typeof(CrashRecoveryCycleAttribute))
                {
                    return at as CrashRecoveryCycleAttribute;
                }
            }
            return null;
        }
    }
}
