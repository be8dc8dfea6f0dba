/*
 * Reads the optional "synchronization" configuration section. When that section is absent,
 * GetConfig returns a fresh instance whose TwoWayAutoBackup reports its declared default of true.
 */
using System.Configuration;

namespace Synchronization.Configuration
{
    public class SynchronizationConfig : ConfigurationSection
    {
        public static SynchronizationConfig GetConfig()
        {
            return (SynchronizationConfig)ConfigurationManager.GetSection("synchronization") ?? new SynchronizationConfig();
        }

        [ConfigurationProperty("twoWayAutoBackup", DefaultValue = true)]
        public bool TwoWayAutoBackup
        {
            get
            {
                return (bool)this["twoWayAutoBackup"];
            }
        }
    }
}
