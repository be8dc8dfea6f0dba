/*
 * Maps enum values to their Description text and back, falling back to the member name when no
 * description is set.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Helpers.Reflection
{
    public class EnumUtils
    {
        public static string StringValueOf(Enum value)
        {
            var fi = value.GetType().GetField(value.ToString());
            // An undefined value or a combined flags value has no field of that name, so fi is
            // null and this line throws.
            var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            else
            {
                return value.ToString();
            }
        }

        public static Enum EnumValueOf(string value, Type enumType)
        {
            // The comparison is exact and case-sensitive, and it uses the description wherever one
            // exists. A member Foo described as "foo bar" matches "foo bar" but not "Foo".
            var names = Enum.GetNames(enumType).Where(name => StringValueOf((Enum)Enum.Parse(enumType, name)).Equals(value));
            if (names.Any())
            {
                return (Enum)Enum.Parse(enumType, names.First());
            }
            else
            {
                throw new ArgumentException(string.Format("Given string value {0} is not valid for enum type {1}", value, enumType));
            }
        }
    }
}
