/*
 * Converts activity GUIDs to and from strings: ToActivityId writes the hyphenated "D" form
 * (8-4-4-4-12 hex digits), and FromString parses it back with Guid.Parse.
 */
using System;

namespace Activities
{
    public static class GuidActivityExtensions
    {
        public static string ToActivityId(this Guid guid)
        {
            return guid.ToString("D");
        }

        public static Guid FromString(string activityId)
        {
            // Guid.Parse also accepts other GUID layouts, and it throws on text that is null or
            // malformed.
            return Guid.Parse(activityId);
        }
    }
}
