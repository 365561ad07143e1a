/*
 * Holds per-user settings and persists them as indented XML in a file under the user's profile
 * folder. The shared instance, Default, is read once when the type is first used; a missing or
 * unreadable file yields an instance with the defaults shown on the properties. Save writes the
 * current values back, creating the folder if needed, and a static lock keeps Load and Save from
 * overlapping within the process.
 */
using log4net;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using static System.Environment;

namespace PodpisujWordAddin
{
    public class UserConfig
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(UserConfig));
        private static readonly object SyncLock = new object();
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(UserConfig));

        public static readonly string ConfigFilePath =
            Path.Combine(GetFolderPath(SpecialFolder.UserProfile), ".telrera\\podpisuj-word-addin\\user.config");

        /// <summary>
        /// Static initializers run in declaration order, so Load relies on the logger, lock,
        /// serializer and path declared above; moving this line higher would leave them null.
        /// </summary>
        public static UserConfig Default { get; } = Load();

        public string PodpisujApiKey { get; set; } = string.Empty;
        public string DefaultOutputFolder { get; set; } = GetFolderPath(SpecialFolder.Personal);
        public string OrganizationId { get; set; } = string.Empty;
        public string PartnerId { get; set; } = string.Empty;
        public string Username { get; set; } = string.Empty;
        public string LogLevel { get; set; } = "INFO";
        public string Language { get; set; } = "sk";

        private static UserConfig Load()
        {
            lock (SyncLock)
            {
                try
                {
                    if (File.Exists(ConfigFilePath))
                    {
                        using (FileStream stream = File.OpenRead(ConfigFilePath))
                        {
                            // XmlSerializer creates the object through the parameterless
                            // constructor, so any setting absent from the file keeps its default
                            // value.
                            return Serializer.Deserialize(stream) as UserConfig ?? new UserConfig();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Warn($"Failed to load user config from '{ConfigFilePath}', using defaults: {ex.Message}");
                }

                return new UserConfig();
            }
        }

        public void Save()
        {
            lock (SyncLock)
            {
                try
                {
                    string directory = Path.GetDirectoryName(ConfigFilePath);
                    if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }

                    var xmlSettings = new XmlWriterSettings
                    {
                        Indent = true,
                        IndentChars = "  ",
                        Encoding = new System.Text.UTF8Encoding(false)
                    };

                    var ns = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace keeps the xsi and xsd
                    // declarations off the root element.
                    ns.Add(string.Empty, string.Empty);

                    using (XmlWriter writer = XmlWriter.Create(ConfigFilePath, xmlSettings))
                    {
                        Serializer.Serialize(writer, this, ns);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error($"Failed to save user config to '{ConfigFilePath}'", ex);
                    // Unlike Load, failures are rethrown after logging so the caller learns the
                    // settings were not written.
                    throw;
                }
            }
        }
    }
}
