/*
 * Event data for ConfigurationChanged. It holds the configuration object, which is assigned in the
 * constructor and read-only outside the class.
 */
using System;

namespace CoreStructure.Configuration
{
    public class ConfigurationChangedEventArgs : EventArgs
    {
        public ProfileConfiguration Configuration { get; private set; }

        public ConfigurationChangedEventArgs(ProfileConfiguration configuration)
        {
            Configuration = configuration;
        }
    }
}
