/*
 * Stores version state as XML through XmlSerializer. GetConfig loads version.config from an
 * installation folder, Create builds a config and writes it at once, and Save serializes the whole
 * object.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml.Serialization;

namespace Versions
{
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    public class VersionConfig
    {
        public string ApplicationVersion { get; set; }
        public NewVersionInfo NewVersionInfo { get; set; }

        public static VersionConfig GetConfig(string installationFolder)
        {
            // The file name is fixed; only the folder varies.
            string configPath = Path.Combine(installationFolder, "version.config");

            return Load(configPath);
        }

        public static VersionConfig Load(string configPath)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(VersionConfig));
            using (var file = File.OpenRead(configPath))
            {
                // Throws if the file is missing or its XML does not match VersionConfig.
                return (VersionConfig) serializer.Deserialize(file);
            }
        }

        public static VersionConfig Create(string agentPath, string configPath)
        {
            // Only ApplicationVersion is set, so NewVersionInfo stays null and no element is
            // written for it.
            VersionConfig config = new VersionConfig
            {
                ApplicationVersion = agentPath
            };
            config.Save(configPath);
            return config;
        }

        public void Save(string configPath)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(VersionConfig));
            // File.Create truncates any existing file, so each save replaces the old contents.
            using (var file = File.Create(configPath))
            {
                serializer.Serialize(file, this);
            }
        }
    }
}
