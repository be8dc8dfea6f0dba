/*
 * Static settings shared process-wide; ProfilesDbInitializer assigns the profile database path.
 */
namespace Profiles.DTOs
{
    public static class CoreSettings
    {
        public static string ProfDbPath { get; set; }
        public static string SharedDataDirectory { get; set; }
    }
}
