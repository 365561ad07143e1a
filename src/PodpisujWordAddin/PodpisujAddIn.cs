/*
 * Provides the add-in's entry points inside Word: at startup it builds the log4net setup in code
 * and logs the assembly version, at shutdown it logs one line, and it hands Word the ribbon to
 * show. InternalStartup attaches both handlers, and the startup handler runs ConfigureLog4Net
 * before it logs its own message, so that message reaches the rolling file. The log level comes
 * from UserConfig.Default.LogLevel, and version and build details are read from the assembly's own
 * metadata.
 */
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace PodpisujWordAddin
{
    public partial class PodpisujAddIn
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PodpisujAddIn));

        public static Version Version => typeof(PodpisujAddIn).Assembly.GetName().Version;

        public static string BuildGitCommit => GetAssemblyMetadata("BuildGitCommit");

        public static string BuildTime => GetAssemblyMetadata("BuildTime");

        /// <summary>
        /// Returns the Value of the first AssemblyMetadata attribute whose Key matches exactly,
        /// with case counting. When no attribute matches, or its Value is null, the result is the
        /// empty string, so BuildGitCommit and BuildTime never return null.
        /// </summary>
        private static string GetAssemblyMetadata(string key)
        {
            return typeof(PodpisujAddIn).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .FirstOrDefault(attribute => attribute.Key == key)?.Value ?? "";
        }

        /// <summary>
        /// Configures log4net with a rolling log file under ~/.telrera/podpisuj-word-addin/logs, using the log level
        /// from the user settings. Replaces any previous configuration, so it is called again after the settings change.
        /// </summary>
        public static void ConfigureLog4Net()
        {
            // The cast works because log4net's default repository type is Hierarchy.
            // ResetConfiguration removes the appenders added by an earlier call, so calling this
            // again after a settings change does not write each line twice.
            var hierarchy = (Hierarchy)LogManager.GetRepository(typeof(PodpisujAddIn).Assembly);
            hierarchy.ResetConfiguration();

            var layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline%exception");
            // Layouts and appenders built in code take effect only after ActivateOptions; without
            // it the pattern would not be applied.
            layout.ActivateOptions();

            // Rolls by size: when the file passes 10 MB it is renamed with a numeric suffix and at
            // most 5 old files are kept, about 60 MB in all. StaticLogFileName keeps the active
            // file under the same name, and MinimalLock opens the file only while writing a line.
            var appender = new RollingFileAppender
            {
                File = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".telrera", "podpisuj-word-addin", "logs", "podpisuj-word-addin.log"),
                AppendToFile = true,
                RollingStyle = RollingFileAppender.RollingMode.Size,
                MaximumFileSize = "10MB",
                MaxSizeRollBackups = 5,
                StaticLogFileName = true,
                LockingModel = new FileAppender.MinimalLock(),
                Layout = layout
            };
            // Opens the target file with the settings above; the properties are not applied
            // without this call.
            appender.ActivateOptions();

            hierarchy.Root.AddAppender(appender);
            // The configured name is upper-cased and looked up in the level map. For example
            // "debug" becomes "DEBUG" and selects Level.Debug, while a null, empty or unknown name
            // finds nothing and falls back to Info.
            hierarchy.Root.Level = hierarchy.LevelMap[UserConfig.Default.LogLevel?.ToUpperInvariant() ?? ""] ?? Level.Info;
            hierarchy.Configured = true;
        }

        /// <summary>
        /// Logging is configured first, so the start message goes to the new appender.
        /// </summary>
        private void PodpisujAddIn_Startup(object sender, EventArgs e)
        {
            ConfigureLog4Net();
            Logger.Info($"Podpisuj Word add-in {Version} is starting.");
        }

        private void PodpisujAddIn_Shutdown(object sender, EventArgs e)
        {
            Logger.Info("Podpisuj Word add-in is shutting down.");
        }

        /// <summary>
        /// Word asks for the ribbon extensions through this override; here the only one is
        /// PodpisujRibbon.
        /// </summary>
        protected override Microsoft.Office.Tools.Ribbon.IRibbonExtension[] CreateRibbonObjects()
        {
            return new Microsoft.Office.Tools.Ribbon.IRibbonExtension[] { new PodpisujRibbon() };
        }

        #region VSTO generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(PodpisujAddIn_Startup);
            this.Shutdown += new System.EventHandler(PodpisujAddIn_Shutdown);
        }

        #endregion
    }
}
