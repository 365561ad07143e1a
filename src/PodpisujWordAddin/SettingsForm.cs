/*
 * Implements the settings dialog: the constructor fills the controls from UserConfig.Default and
 * LanguageManager, the user edits them, and ButtonSave_Click validates the values, writes them
 * back, saves, and reconfigures log4net before closing with DialogResult.OK. InitializeComponent
 * must run before LoadSettings, because LoadSettings writes into the controls it creates.
 * Credential boxes get a warning background whenever they are blank. Side buttons load a key file,
 * pick an output folder, open the add-in's data directory under the user profile, or zip the log
 * directory into a temp folder and show it in Explorer.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using log4net;
using log4net.Appender;

namespace PodpisujWordAddin
{
    /// <summary>
    /// Settings dialog allowing the user to configure API credentials and output folder.
    /// </summary>
    public class SettingsForm : Form
    {
        /// <summary>
        /// Besides logging, ButtonPackLogs_Click uses this logger's repository to find the file
        /// appender and so the log directory.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SettingsForm));

        public SettingsForm()
        {
            InitializeComponent();

            // In the designer, config and language lookups are skipped, so the form shows its
            // designer texts without touching user settings.
            if (System.ComponentModel.LicenseManager.UsageMode != System.ComponentModel.LicenseUsageMode.Designtime)
            {
                LoadSettings();
                LanguageManager.ApplyLanguageToForm(this);
            }
        }

        /// <summary>
        /// Copies stored settings into the controls. A config failure only aborts the credential
        /// and folder part, because the language, log level and data directory setup sits outside
        /// the try and always runs.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                TextBoxPartnerId.Text = UserConfig.Default.PartnerId ?? "";
                TextBoxOrgId.Text = UserConfig.Default.OrganizationId ?? "";
                TextBoxUsername.Text = UserConfig.Default.Username ?? "";
                TextBoxApiKey.Text = UserConfig.Default.PodpisujApiKey ?? "";

                string defaultOutputFolder = UserConfig.Default.DefaultOutputFolder;
                // A blank stored folder falls back to the user's Documents folder, so the box is
                // never empty on first run.
                if (string.IsNullOrWhiteSpace(defaultOutputFolder))
                {
                    defaultOutputFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                TextBoxFolderPath.Text = defaultOutputFolder;
            }
            catch (ConfigurationErrorsException ex)
            {
                Logger.Warn("Configuration error loading settings in SettingsForm", ex);
                LanguageManager.TryBackupCorruptConfigFile(ex);
            }
            catch (Exception ex)
            {
                Logger.Warn("Error loading settings in SettingsForm", ex);
            }

            // Item order is a contract with ButtonSave_Click: index 1 means "en" and index 0 means
            // "sk". Any language other than "en" shows as Slovak.
            ComboBoxLanguage.Items.Clear();
            ComboBoxLanguage.Items.Add("Slovenčina (sk)");
            ComboBoxLanguage.Items.Add("English (en)");

            string currentLang = LanguageManager.CurrentLanguage;
            ComboBoxLanguage.SelectedIndex = currentLang == "en" ? 1 : 0;

            // Read in its own try so a failure keeps the "WARN" default instead of skipping the
            // rest of the setup.
            string logLevel = "WARN";
            try { logLevel = UserConfig.Default.LogLevel; } catch (Exception ex) { Logger.Warn("Error reading LogLevel setting", ex); }

            // Uppercasing matches the designer items DEBUG/INFO/WARN/ERROR, e.g. a stored "debug"
            // selects "DEBUG".
            ComboBoxLogLevel.SelectedItem = string.IsNullOrWhiteSpace(logLevel) ? "WARN" : logLevel.ToUpper();

            // This path must stay identical to the one built in ButtonOpenAppDataDir_Click. The
            // trailing separator gives, for example, "C:\Users\x\.telrera\podpisuj-word-addin\".
            string homeDir = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            string appDataDir = Path.Combine(homeDir, ".telrera", "podpisuj-word-addin") + Path.DirectorySeparatorChar;
            TextBoxAppDataDir.Text = appDataDir;

            // TextChanged only fires when the text actually changes, so fields that stay empty
            // after loading would not be highlighted without this explicit pass.
            UpdateCredentialsHighlighting();
        }

        /// <summary>
        /// Wired only to the partner ID, username and API key boxes, the same three that
        /// UpdateCredentialsHighlighting covers; the organization ID is never highlighted.
        /// </summary>
        private void TextBoxCredentials_TextChanged(object sender, EventArgs e)
        {
            if (sender is TextBox textBox)
            {
                UpdateTextBoxHighlighting(textBox);
            }
        }

        private void UpdateCredentialsHighlighting()
        {
            UpdateTextBoxHighlighting(TextBoxPartnerId);
            UpdateTextBoxHighlighting(TextBoxUsername);
            UpdateTextBoxHighlighting(TextBoxApiKey);
        }

        private void UpdateTextBoxHighlighting(TextBox textBox)
        {
            // Whitespace-only counts as empty, matching the IsNullOrWhiteSpace checks used in
            // validation.
            if (string.IsNullOrWhiteSpace(textBox.Text))
            {
                textBox.BackColor = System.Drawing.Color.MistyRose; // Highlight empty
            }
            else
            {
                textBox.BackColor = System.Drawing.SystemColors.Window;
            }
        }

        /// <summary>
        /// The whole file text replaces the key box, e.g. a multi-line PEM block fills the
        /// multiline box. It is not checked until Save.
        /// </summary>
        private void ButtonBrowseKey_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                fileDialog.Filter = "PEM / Key files (*.pem;*.key)|*.pem;*.key|All files (*.*)|*.*";
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    TextBoxApiKey.Text = File.ReadAllText(fileDialog.FileName);
                }
            }
        }

        private void ButtonBrowseFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
            {
                // The dialog is seeded with the current path only when that directory exists;
                // otherwise it opens at its own default.
                if (!string.IsNullOrWhiteSpace(TextBoxFolderPath.Text) && Directory.Exists(TextBoxFolderPath.Text))
                {
                    folderDialog.SelectedPath = TextBoxFolderPath.Text;
                }

                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    TextBoxFolderPath.Text = folderDialog.SelectedPath;
                }
            }
        }

        private void ButtonOpenAppDataDir_Click(object sender, EventArgs e)
        {
            try
            {
                string homeDir = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                string appDataDir = Path.Combine(homeDir, ".telrera", "podpisuj-word-addin") + Path.DirectorySeparatorChar;

                // The directory is created on demand so the shell always has something to open.
                if (!Directory.Exists(appDataDir))
                {
                    Directory.CreateDirectory(appDataDir);
                }

                // UseShellExecute = true is required to open a directory path through the shell
                // rather than trying to run it as an executable.
                var psi = new ProcessStartInfo(appDataDir)
                {
                    UseShellExecute = true
                };
                Process.Start(psi);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to open AppData directory", ex);
                MessageBox.Show(ex.Message, LanguageManager.GetString("Msg_ErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ButtonPackLogs_Click(object sender, EventArgs e)
        {
            try
            {
                // Find the log directory from log4net file appender
                string? logFilePath = null;
                // Only the first FileAppender in the repository is used; its file's directory is
                // treated as the log directory.
                var appenders = Logger.Logger.Repository.GetAppenders();
                foreach (var appender in appenders)
                {
                    if (appender is FileAppender fileAppender)
                    {
                        logFilePath = fileAppender.File;
                        break;
                    }
                }

                if (string.IsNullOrWhiteSpace(logFilePath))
                {
                    MessageBox.Show(LanguageManager.GetString("SettingsForm_ErrLogDirNotFound"), LanguageManager.GetString("Msg_ErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                string? logDir = Path.GetDirectoryName(logFilePath);
                // A path without a directory part, or a directory that no longer exists, gets the
                // same message as a missing appender.
                if (string.IsNullOrWhiteSpace(logDir) || !Directory.Exists(logDir))
                {
                    MessageBox.Show(LanguageManager.GetString("SettingsForm_ErrLogDirNotFound"), LanguageManager.GetString("Msg_ErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Create temp directory and zip file
                string tempDir = Path.Combine(Path.GetTempPath(), "PodpisujLogs_" + Guid.NewGuid().ToString("N"));
                // A fresh GUID-named folder per click lets the zip keep a fixed name without
                // clashing with earlier packs.
                Directory.CreateDirectory(tempDir);

                string zipPath = Path.Combine(tempDir, "podpisuj-logs.zip");

                if (File.Exists(zipPath))
                {
                    File.Delete(zipPath);
                }

                using (FileStream zipToOpen = new FileStream(zipPath, FileMode.Create))
                {
                    using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create))
                    {
                        // Only top-level files are taken, with no subdirectories, and every file
                        // in that directory is included, not just log files.
                        string[] files = Directory.GetFiles(logDir);
                        foreach (string file in files)
                        {
                            string entryName = Path.GetFileName(file);
                            // The log file might be locked by log4net FileAppender, so we must open it with FileShare.ReadWrite
                            var entry = archive.CreateEntry(entryName, CompressionLevel.Optimal);
                            using (FileStream originalContent = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            using (Stream entryStream = entry.Open())
                            {
                                originalContent.CopyTo(entryStream);
                            }
                        }
                    }
                }

                Logger.Info($"Packed logs from {logDir} to {zipPath}.");

                // "/select," opens Explorer on the temp folder with the zip highlighted, ready to
                // attach.
                Process.Start("explorer.exe", $"/select,\"{zipPath}\"");
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to pack log files", ex);
                MessageBox.Show(ex.Message, LanguageManager.GetString("Msg_ErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Fields are validated top to bottom. The first failure shows a warning, focuses that
        /// field and returns without storing anything. Empty fields always pass.
        /// </summary>
        private void ButtonSave_Click(object sender, EventArgs e)
        {
            // Validate fields
            string valTitle = LanguageManager.GetString("SettingsForm_ErrValidationTitle");

            string partnerId = TextBoxPartnerId.Text.Trim();
            // Digits only after trimming: "12345" passes, "12a" or "-5" fails.
            if (!string.IsNullOrWhiteSpace(partnerId) && !System.Text.RegularExpressions.Regex.IsMatch(partnerId, @"^\d+$"))
            {
                MessageBox.Show(LanguageManager.GetString("SettingsForm_ErrPartnerId"), valTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TextBoxPartnerId.Focus();
                return;
            }

            string orgId = TextBoxOrgId.Text.Trim();
            if (!string.IsNullOrWhiteSpace(orgId) && !System.Text.RegularExpressions.Regex.IsMatch(orgId, @"^\d+$"))
            {
                MessageBox.Show(LanguageManager.GetString("SettingsForm_ErrOrgId"), valTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TextBoxOrgId.Focus();
                return;
            }

            string username = TextBoxUsername.Text.Trim();
            if (!string.IsNullOrWhiteSpace(username) && !System.Text.RegularExpressions.Regex.IsMatch(username, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
            {
                MessageBox.Show(LanguageManager.GetString("SettingsForm_ErrUsername"), valTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TextBoxUsername.Focus();
                return;
            }

            string apiKey = TextBoxApiKey.Text.Trim();
            if (!string.IsNullOrWhiteSpace(apiKey))
            {
                try
                {
                    // The key is validated by actually generating an authorization code with it;
                    // the code is discarded and any exception rejects the key, its message shown
                    // in parentheses.
                    _ = SignatureApiClient.GenerateAuthorizationCode(apiKey);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(LanguageManager.GetString("SettingsForm_ErrApiKey") + "\n\n(" + ex.Message + ")", valTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    TextBoxApiKey.Focus();
                    return;
                }
            }

            // Trimmed values are stored, so leading or trailing spaces never reach the config.
            UserConfig.Default.PartnerId = partnerId;
            UserConfig.Default.OrganizationId = orgId;
            UserConfig.Default.Username = username;
            UserConfig.Default.PodpisujApiKey = apiKey;
            UserConfig.Default.DefaultOutputFolder = TextBoxFolderPath.Text.Trim();
            LanguageManager.CurrentLanguage = ComboBoxLanguage.SelectedIndex == 1 ? "en" : "sk";
            // If no level is selected, "INFO" is stored.
            UserConfig.Default.LogLevel = ComboBoxLogLevel.SelectedItem?.ToString() ?? "INFO";
            // Settings are persisted before log4net is reconfigured below.
            UserConfig.Default.Save();

            // Re-apply dynamic log level to log4net
            PodpisujAddIn.ConfigureLog4Net();

            // Setting DialogResult tells the caller the settings changed. The Cancel button closes
            // with DialogResult.Cancel through the designer wiring and saves nothing.
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so this check normally skips
            // it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer? components = null;
        private GroupBox GroupBoxCredentials;
        private Label LabelPartnerId;
        private TextBox TextBoxPartnerId;
        private Label LabelOrgId;
        private TextBox TextBoxOrgId;
        private Label LabelUsername;
        private TextBox TextBoxUsername;
        private Label LabelApiKey;
        private TextBox TextBoxApiKey;
        private Button ButtonBrowseKey;

        private GroupBox GroupBoxSigning;
        private Label LabelFolderPath;
        private TextBox TextBoxFolderPath;
        private Button ButtonBrowseFolder;

        private GroupBox GroupBoxOther;
        private Label LabelLanguage;
        private ComboBox ComboBoxLanguage;
        private Label LabelLogLevel;
        private ComboBox ComboBoxLogLevel;
        private Button ButtonPackLogs;
        private Label LabelAppDataDir;
        private TextBox TextBoxAppDataDir;
        private Button ButtonOpenAppDataDir;

        private Button ButtonSave;
        private Button ButtonCancel;

        /// <summary>
        /// Enter triggers Save through AcceptButton and Esc triggers Cancel through CancelButton.
        /// The log level items are the exact strings LoadSettings matches against, and the
        /// TextChanged handlers are attached here, before LoadSettings sets any text.
        /// </summary>
        private void InitializeComponent()
        {
            this.GroupBoxCredentials = new GroupBox();
            this.LabelPartnerId = new Label();
            this.TextBoxPartnerId = new TextBox();
            this.LabelOrgId = new Label();
            this.TextBoxOrgId = new TextBox();
            this.LabelUsername = new Label();
            this.TextBoxUsername = new TextBox();
            this.LabelApiKey = new Label();
            this.TextBoxApiKey = new TextBox();
            this.ButtonBrowseKey = new Button();

            this.GroupBoxSigning = new GroupBox();
            this.LabelFolderPath = new Label();
            this.TextBoxFolderPath = new TextBox();
            this.ButtonBrowseFolder = new Button();

            this.GroupBoxOther = new GroupBox();
            this.LabelLanguage = new Label();
            this.ComboBoxLanguage = new ComboBox();
            this.LabelLogLevel = new Label();
            this.ComboBoxLogLevel = new ComboBox();
            this.ButtonPackLogs = new Button();
            this.LabelAppDataDir = new Label();
            this.TextBoxAppDataDir = new TextBox();
            this.ButtonOpenAppDataDir = new Button();

            this.ButtonSave = new Button();
            this.ButtonCancel = new Button();

            this.GroupBoxCredentials.SuspendLayout();
            this.GroupBoxSigning.SuspendLayout();
            this.GroupBoxOther.SuspendLayout();
            this.SuspendLayout();

            // GroupBoxCredentials
            this.GroupBoxCredentials.Controls.Add(this.LabelPartnerId);
            this.GroupBoxCredentials.Controls.Add(this.TextBoxPartnerId);
            this.GroupBoxCredentials.Controls.Add(this.LabelOrgId);
            this.GroupBoxCredentials.Controls.Add(this.TextBoxOrgId);
            this.GroupBoxCredentials.Controls.Add(this.LabelUsername);
            this.GroupBoxCredentials.Controls.Add(this.TextBoxUsername);
            this.GroupBoxCredentials.Controls.Add(this.LabelApiKey);
            this.GroupBoxCredentials.Controls.Add(this.TextBoxApiKey);
            this.GroupBoxCredentials.Controls.Add(this.ButtonBrowseKey);

            this.GroupBoxCredentials.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(254)));
            this.GroupBoxCredentials.Location = new System.Drawing.Point(22, 18);
            this.GroupBoxCredentials.Margin = new Padding(4, 5, 4, 5);
            this.GroupBoxCredentials.Name = "GroupBoxCredentials";
            this.GroupBoxCredentials.Padding = new Padding(4, 5, 4, 5);
            this.GroupBoxCredentials.Size = new System.Drawing.Size(1148, 351);
            this.GroupBoxCredentials.TabIndex = 0;
            this.GroupBoxCredentials.TabStop = false;
            this.GroupBoxCredentials.Text = "Prihlasovacie údaje";

            // LabelPartnerId
            this.LabelPartnerId.AutoSize = true;
            this.LabelPartnerId.Location = new System.Drawing.Point(22, 38);
            this.LabelPartnerId.Margin = new Padding(4, 0, 4, 0);
            this.LabelPartnerId.Name = "LabelPartnerId";
            this.LabelPartnerId.Size = new System.Drawing.Size(161, 20);
            this.LabelPartnerId.TabIndex = 0;
            this.LabelPartnerId.Text = "Identifikátor partnera:";

            // TextBoxPartnerId
            this.TextBoxPartnerId.Location = new System.Drawing.Point(330, 34);
            this.TextBoxPartnerId.Margin = new Padding(4, 5, 4, 5);
            this.TextBoxPartnerId.Name = "TextBoxPartnerId";
            this.TextBoxPartnerId.Size = new System.Drawing.Size(786, 26);
            this.TextBoxPartnerId.TabIndex = 1;
            this.TextBoxPartnerId.TextChanged += new EventHandler(TextBoxCredentials_TextChanged);

            // LabelOrgId
            this.LabelOrgId.AutoSize = true;
            this.LabelOrgId.Location = new System.Drawing.Point(22, 85);
            this.LabelOrgId.Margin = new Padding(4, 0, 4, 0);
            this.LabelOrgId.Name = "LabelOrgId";
            this.LabelOrgId.Size = new System.Drawing.Size(182, 20);
            this.LabelOrgId.TabIndex = 2;
            this.LabelOrgId.Text = "Identifikátor organizácie:";

            // TextBoxOrgId
            this.TextBoxOrgId.Location = new System.Drawing.Point(330, 80);
            this.TextBoxOrgId.Margin = new Padding(4, 5, 4, 5);
            this.TextBoxOrgId.Name = "TextBoxOrgId";
            this.TextBoxOrgId.Size = new System.Drawing.Size(786, 26);
            this.TextBoxOrgId.TabIndex = 3;

            // LabelUsername
            this.LabelUsername.AutoSize = true;
            this.LabelUsername.Location = new System.Drawing.Point(22, 131);
            this.LabelUsername.Margin = new Padding(4, 0, 4, 0);
            this.LabelUsername.Name = "LabelUsername";
            this.LabelUsername.Size = new System.Drawing.Size(156, 20);
            this.LabelUsername.TabIndex = 4;
            this.LabelUsername.Text = "Používateľské meno:";

            // TextBoxUsername
            this.TextBoxUsername.Location = new System.Drawing.Point(330, 126);
            this.TextBoxUsername.Margin = new Padding(4, 5, 4, 5);
            this.TextBoxUsername.Name = "TextBoxUsername";
            this.TextBoxUsername.Size = new System.Drawing.Size(786, 26);
            this.TextBoxUsername.TabIndex = 5;
            this.TextBoxUsername.TextChanged += new EventHandler(TextBoxCredentials_TextChanged);

            // LabelApiKey
            this.LabelApiKey.AutoSize = true;
            this.LabelApiKey.Location = new System.Drawing.Point(22, 177);
            this.LabelApiKey.Margin = new Padding(4, 0, 4, 0);
            this.LabelApiKey.Name = "LabelApiKey";
            this.LabelApiKey.Size = new System.Drawing.Size(73, 20);
            this.LabelApiKey.TabIndex = 6;
            this.LabelApiKey.Text = "API kľúč:";

            // TextBoxApiKey
            this.TextBoxApiKey.Location = new System.Drawing.Point(330, 172);
            this.TextBoxApiKey.Margin = new Padding(4, 5, 4, 5);
            this.TextBoxApiKey.Multiline = true;
            this.TextBoxApiKey.Name = "TextBoxApiKey";
            this.TextBoxApiKey.ScrollBars = ScrollBars.Vertical;
            this.TextBoxApiKey.Size = new System.Drawing.Size(786, 113);
            this.TextBoxApiKey.TabIndex = 7;
            this.TextBoxApiKey.TextChanged += new EventHandler(TextBoxCredentials_TextChanged);

            // ButtonBrowseKey
            this.ButtonBrowseKey.Location = new System.Drawing.Point(892, 295);
            this.ButtonBrowseKey.Margin = new Padding(4, 5, 4, 5);
            this.ButtonBrowseKey.Name = "ButtonBrowseKey";
            this.ButtonBrowseKey.Size = new System.Drawing.Size(225, 40);
            this.ButtonBrowseKey.TabIndex = 8;
            this.ButtonBrowseKey.Text = "Načítať zo súboru ...";
            this.ButtonBrowseKey.UseVisualStyleBackColor = true;
            this.ButtonBrowseKey.Click += new EventHandler(ButtonBrowseKey_Click);

            // GroupBoxSigning
            this.GroupBoxSigning.Controls.Add(this.LabelFolderPath);
            this.GroupBoxSigning.Controls.Add(this.TextBoxFolderPath);
            this.GroupBoxSigning.Controls.Add(this.ButtonBrowseFolder);

            this.GroupBoxSigning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(254)));
            this.GroupBoxSigning.Location = new System.Drawing.Point(22, 382);
            this.GroupBoxSigning.Margin = new Padding(4, 5, 4, 5);
            this.GroupBoxSigning.Name = "GroupBoxSigning";
            this.GroupBoxSigning.Padding = new Padding(4, 5, 4, 5);
            this.GroupBoxSigning.Size = new System.Drawing.Size(1148, 92);
            this.GroupBoxSigning.TabIndex = 1;
            this.GroupBoxSigning.TabStop = false;
            this.GroupBoxSigning.Text = "Podpisovanie";

            // LabelFolderPath
            this.LabelFolderPath.AutoSize = true;
            this.LabelFolderPath.Location = new System.Drawing.Point(22, 38);
            this.LabelFolderPath.Margin = new Padding(4, 0, 4, 0);
            this.LabelFolderPath.Name = "LabelFolderPath";
            this.LabelFolderPath.Size = new System.Drawing.Size(256, 20);
            this.LabelFolderPath.TabIndex = 0;
            this.LabelFolderPath.Text = "Adresár pre podpísané dokumenty:";

            // TextBoxFolderPath
            this.TextBoxFolderPath.Location = new System.Drawing.Point(330, 34);
            this.TextBoxFolderPath.Margin = new Padding(4, 5, 4, 5);
            this.TextBoxFolderPath.Name = "TextBoxFolderPath";
            this.TextBoxFolderPath.Size = new System.Drawing.Size(710, 26);
            this.TextBoxFolderPath.TabIndex = 1;

            // ButtonBrowseFolder
            this.ButtonBrowseFolder.Location = new System.Drawing.Point(1058, 31);
            this.ButtonBrowseFolder.Margin = new Padding(4, 5, 4, 5);
            this.ButtonBrowseFolder.Name = "ButtonBrowseFolder";
            this.ButtonBrowseFolder.Size = new System.Drawing.Size(60, 37);
            this.ButtonBrowseFolder.TabIndex = 2;
            this.ButtonBrowseFolder.Text = "...";
            this.ButtonBrowseFolder.UseVisualStyleBackColor = true;
            this.ButtonBrowseFolder.Click += new EventHandler(ButtonBrowseFolder_Click);

            // GroupBoxOther
            this.GroupBoxOther.Controls.Add(this.LabelLanguage);
            this.GroupBoxOther.Controls.Add(this.ComboBoxLanguage);
            this.GroupBoxOther.Controls.Add(this.LabelLogLevel);
            this.GroupBoxOther.Controls.Add(this.ComboBoxLogLevel);
            this.GroupBoxOther.Controls.Add(this.ButtonPackLogs);
            this.GroupBoxOther.Controls.Add(this.LabelAppDataDir);
            this.GroupBoxOther.Controls.Add(this.TextBoxAppDataDir);
            this.GroupBoxOther.Controls.Add(this.ButtonOpenAppDataDir);

            this.GroupBoxOther.Location = new System.Drawing.Point(22, 486);
            this.GroupBoxOther.Margin = new Padding(4, 5, 4, 5);
            this.GroupBoxOther.Name = "GroupBoxOther";
            this.GroupBoxOther.Padding = new Padding(4, 5, 4, 5);
            this.GroupBoxOther.Size = new System.Drawing.Size(1148, 230);
            this.GroupBoxOther.TabIndex = 2;
            this.GroupBoxOther.TabStop = false;
            this.GroupBoxOther.Text = "Ostatné";

            // LabelLanguage
            this.LabelLanguage.AutoSize = true;
            this.LabelLanguage.Location = new System.Drawing.Point(22, 38);
            this.LabelLanguage.Margin = new Padding(4, 0, 4, 0);
            this.LabelLanguage.Name = "LabelLanguage";
            this.LabelLanguage.Size = new System.Drawing.Size(53, 20);
            this.LabelLanguage.TabIndex = 0;
            this.LabelLanguage.Text = "Jazyk:";

            // ComboBoxLanguage
            this.ComboBoxLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ComboBoxLanguage.FormattingEnabled = true;
            this.ComboBoxLanguage.Location = new System.Drawing.Point(330, 34);
            this.ComboBoxLanguage.Margin = new Padding(4, 5, 4, 5);
            this.ComboBoxLanguage.Name = "ComboBoxLanguage";
            this.ComboBoxLanguage.Size = new System.Drawing.Size(786, 28);
            this.ComboBoxLanguage.TabIndex = 1;

            // LabelLogLevel
            this.LabelLogLevel.AutoSize = true;
            this.LabelLogLevel.Location = new System.Drawing.Point(22, 85);
            this.LabelLogLevel.Margin = new Padding(4, 0, 4, 0);
            this.LabelLogLevel.Name = "LabelLogLevel";
            this.LabelLogLevel.Size = new System.Drawing.Size(135, 20);
            this.LabelLogLevel.TabIndex = 2;
            this.LabelLogLevel.Text = "Úroveň logovania:";

            // ComboBoxLogLevel
            this.ComboBoxLogLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ComboBoxLogLevel.FormattingEnabled = true;
            this.ComboBoxLogLevel.Items.AddRange(new object[] {
                "DEBUG",
                "INFO",
                "WARN",
                "ERROR"});
            this.ComboBoxLogLevel.Location = new System.Drawing.Point(330, 80);
            this.ComboBoxLogLevel.Margin = new Padding(4, 5, 4, 5);
            this.ComboBoxLogLevel.Name = "ComboBoxLogLevel";
            this.ComboBoxLogLevel.Size = new System.Drawing.Size(786, 28);
            this.ComboBoxLogLevel.TabIndex = 3;

            // ButtonPackLogs
            this.ButtonPackLogs.Location = new System.Drawing.Point(966, 123);
            this.ButtonPackLogs.Margin = new Padding(4, 5, 4, 5);
            this.ButtonPackLogs.Name = "ButtonPackLogs";
            this.ButtonPackLogs.Size = new System.Drawing.Size(150, 37);
            this.ButtonPackLogs.TabIndex = 4;
            this.ButtonPackLogs.Text = "Zabalit logy";
            this.ButtonPackLogs.UseVisualStyleBackColor = true;
            this.ButtonPackLogs.Click += new EventHandler(ButtonPackLogs_Click);

            // LabelAppDataDir
            this.LabelAppDataDir.AutoSize = true;
            this.LabelAppDataDir.Location = new System.Drawing.Point(22, 176);
            this.LabelAppDataDir.Margin = new Padding(4, 0, 4, 0);
            this.LabelAppDataDir.Name = "LabelAppDataDir";
            this.LabelAppDataDir.Size = new System.Drawing.Size(216, 20);
            this.LabelAppDataDir.TabIndex = 5;
            this.LabelAppDataDir.Text = "Adresár s aplikačnými údajmi:";

            // TextBoxAppDataDir
            this.TextBoxAppDataDir.Location = new System.Drawing.Point(330, 171);
            this.TextBoxAppDataDir.Margin = new Padding(4, 5, 4, 5);
            this.TextBoxAppDataDir.Name = "TextBoxAppDataDir";
            this.TextBoxAppDataDir.ReadOnly = true;
            this.TextBoxAppDataDir.Size = new System.Drawing.Size(710, 26);
            this.TextBoxAppDataDir.TabIndex = 6;

            // ButtonOpenAppDataDir
            this.ButtonOpenAppDataDir.Location = new System.Drawing.Point(1058, 168);
            this.ButtonOpenAppDataDir.Margin = new Padding(4, 5, 4, 5);
            this.ButtonOpenAppDataDir.Name = "ButtonOpenAppDataDir";
            this.ButtonOpenAppDataDir.Size = new System.Drawing.Size(60, 37);
            this.ButtonOpenAppDataDir.TabIndex = 7;
            this.ButtonOpenAppDataDir.Text = "...";
            this.ButtonOpenAppDataDir.UseVisualStyleBackColor = true;
            this.ButtonOpenAppDataDir.Click += new EventHandler(ButtonOpenAppDataDir_Click);

            // ButtonSave
            this.ButtonSave.Location = new System.Drawing.Point(855, 734);
            this.ButtonSave.Margin = new Padding(4, 5, 4, 5);
            this.ButtonSave.Name = "ButtonSave";
            this.ButtonSave.Size = new System.Drawing.Size(150, 46);
            this.ButtonSave.TabIndex = 3;
            this.ButtonSave.Text = "Uložiť";
            this.ButtonSave.UseVisualStyleBackColor = true;
            this.ButtonSave.Click += new EventHandler(ButtonSave_Click);

            // ButtonCancel
            this.ButtonCancel.DialogResult = DialogResult.Cancel;
            this.ButtonCancel.Location = new System.Drawing.Point(1020, 734);
            this.ButtonCancel.Margin = new Padding(4, 5, 4, 5);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(150, 46);
            this.ButtonCancel.TabIndex = 4;
            this.ButtonCancel.Text = "Zrušiť";
            this.ButtonCancel.UseVisualStyleBackColor = true;

            // SettingsForm
            this.AcceptButton = this.ButtonSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(1192, 799);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonSave);
            this.Controls.Add(this.GroupBoxOther);
            this.Controls.Add(this.GroupBoxSigning);
            this.Controls.Add(this.GroupBoxCredentials);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Nastavenia";

            this.GroupBoxCredentials.ResumeLayout(false);
            this.GroupBoxCredentials.PerformLayout();
            this.GroupBoxSigning.ResumeLayout(false);
            this.GroupBoxSigning.PerformLayout();
            this.GroupBoxOther.ResumeLayout(false);
            this.GroupBoxOther.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
