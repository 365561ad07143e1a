/*
 * Drives the add-in's settings, language, log-level, log-packing and About dialogs through the
 * shared WordHostFixture. The fixture clicks a ribbon button and answers each modal dialog that
 * opens, in turn, with the actions passed to Click. Press fills fields and then presses a dialog
 * button asynchronously, so any dialog that button opens (a validation message or a file picker)
 * gets the next queued answer. Results are read from the captions and messages Click returns, from
 * a UserConfig reloaded through reflection, and from ribbon controls read on the UI thread. The
 * host lives for the whole collection, so tests that change the language or log level set them
 * back in finally blocks.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static PodpisujWordAddin.Tests.WordHostFixture;

namespace PodpisujWordAddin.Tests
{
    /// <summary>
    /// Shares the single WordHostFixture with the other WordHost test classes; with parallelization
    /// disabled, the tests run one after another against the same host.
    /// </summary>
    [Collection("WordHost")]
    public class SettingsTests
    {
        /// <summary>
        /// Folder under the user profile that holds the add-in's logs; the pack-logs test checks
        /// that it exists.
        /// </summary>
        private static readonly string AppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".telrera", "podpisuj-word-addin");
        private readonly WordHostFixture _word;

        public SettingsTests(WordHostFixture word) => _word = word;

        /// <summary>
        /// Returns a form action rather than setting the text at once, so it can be passed as
        /// Press's before action or called directly with (form).
        /// </summary>
        private static Action<Form> Set(string textBox, string text) => form => Control<TextBox>(form, textBox).Text = text;

        [Fact]
        public void Settings_ShowSavedValues_SaveToUserConfig_AndTheRibbonFollows()
        {
            // Starts from an empty API key and an empty organization, so the values checked after
            // Save can only have come from this dialog.
            _word.SetCredentials(apiKey: "");
            UserConfig.Default.OrganizationId = "";
            _word.StartApp();
            _word.WaitForState("Neprihlásený");
            string? shownPartnerId = null, shownUsername = null;

            // The one answer reads the values the dialog loaded, fills in the organization and the
            // key, then presses Save; Click returns only after the ribbon handler and its dialogs
            // have finished.
            var dialogs = _word.Click("ButtonSettings", Press("ButtonSave", form =>
            {
                (shownPartnerId, shownUsername) = (Control<TextBox>(form, "TextBoxPartnerId").Text, Control<TextBox>(form, "TextBoxUsername").Text);
                Set("TextBoxOrgId", "42")(form);
                Set("TextBoxApiKey", _word.PrivateKeyPem)(form);
            }));

            Assert.Equal(new[] { "Nastavenia" }, dialogs);
            Assert.Equal((PartnerId, Username), (shownPartnerId, shownUsername));
            // Calls the non-public static Load through reflection to get a new UserConfig
            // instance, separate from the Default instance the dialog edited.
            var saved = (UserConfig)typeof(UserConfig).GetMethod("Load", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            // The saved key is compared with the trimmed PEM, so whitespace around the key text is
            // not kept.
            Assert.Equal(("42", _word.PrivateKeyPem.Trim()), (saved.OrganizationId, saved.PodpisujApiKey));
            Assert.True(_word.Ui(() => _word.Button("ButtonLogin").Enabled));
            // Reading the supertip right after Save checks that the ribbon picked up the new
            // settings without a restart.
            Assert.Equal("Kliknutím sa prihlásite s údajmi z nastavení.", _word.Ui(() => _word.RibbonButton("ButtonSessionState").SuperTip));
        }

        [Fact]
        public void Settings_RejectInvalidValues_KeepTheDialogOpen_AndHighlightEmptyRequiredFields()
        {
            // Captured by the first answer, so the later answers, which receive the message boxes,
            // can still reach the settings form.
            Form settings = null!;
            Color usernameColor = default;
            // Each validation message is closed with OK. The field that caused it is then
            // corrected or cleared, and Save is pressed again with one new bad value, so each
            // round produces exactly one new message. Trace: PartnerId "abc", then a valid
            // PartnerId with OrgId "org", then an empty OrgId with Username "jana@", then an empty
            // Username with ApiKey "kľúč".
            Action<Form> retry(string textBox, string text, string next, string nextText) => message =>
            {
                // The settings form must still be open when each validation message appears, which
                // shows that a failed Save does not close it.
                Assert.True(settings.Visible);
                message.DialogResult = DialogResult.OK;
                Set(textBox, text)(settings);
                Press("ButtonSave", Set(next, nextText))(settings);
            };

            var dialogs = _word.Click("ButtonSettings",
                Press("ButtonSave", form => { settings = form; Set("TextBoxPartnerId", "abc")(form); }),
                retry("TextBoxPartnerId", PartnerId, "TextBoxOrgId", "org"),
                retry("TextBoxOrgId", "", "TextBoxUsername", "jana@"),
                retry("TextBoxUsername", "", "TextBoxApiKey", "kľúč"),
                message =>
                {
                    // The organization was cleared one round earlier and raised no message of its
                    // own, so an empty organization is accepted; the username was just emptied and
                    // is the field expected to be highlighted.
                    usernameColor = Control<TextBox>(settings, "TextBoxUsername").BackColor;
                    message.DialogResult = DialogResult.OK;
                    settings.DialogResult = DialogResult.Cancel;
                });

            Assert.Equal(new[]
            {
                "Nastavenia",
                "Neplatné nastavenia: Identifikátor partnera musí byť číslo.",
                "Neplatné nastavenia: Identifikátor organizácie musí byť číslo.",
                "Neplatné nastavenia: Používateľské meno musí byť e-mailová adresa.",
            }, dialogs.Take(4));
            // Only the start of the key message is fixed, because more text follows it.
            Assert.StartsWith("Neplatné nastavenia: API kľúč musí byť súkromný kľúč RSA vo formáte PEM.", dialogs[4]);
            Assert.Equal(Color.MistyRose, usernameColor);
        }

        [Fact]
        public void Settings_LoadApiKeyFromPemFile()
        {
            // A GUID in the name keeps runs from colliding in the shared temp folder.
            string pemFile = Path.Combine(Path.GetTempPath(), $"partner-{Guid.NewGuid():N}.pem");
            string key = WordHostFixture.NewKeyPair().PrivateKey;
            File.WriteAllText(pemFile, key);
            string? loaded = null;

            // The browse click is posted, so the file dialog opens after this answer returns and
            // is answered by ChooseFile.
            _word.Click("ButtonSettings", settings =>
            {
                Press("ButtonBrowseKey")(settings);
                TextBox apiKey = Control<TextBox>(settings, "TextBoxApiKey");
                // The text box is filled some time after the file dialog closes, so When waits on
                // the UI thread until it matches the key. It then cancels the settings so nothing
                // is saved.
                _word.When(() => apiKey.Text == key, () => { loaded = apiKey.Text; settings.DialogResult = DialogResult.Cancel; });
            }, ChooseFile(pemFile));

            Assert.Equal(key, loaded);
        }

        [Fact]
        public void Language_RelabelsRibbonAtOnce_AndDialogsWhenOpened()
        {
            // Index 1 gives the English labels and index 0 the Slovak ones, as the assertions
            // below show.
            static Action<Form> Choose(int language) => Press("ButtonSave", form => Control<ComboBox>(form, "ComboBoxLanguage").SelectedIndex = language);
            try
            {
                _word.Click("ButtonSettings", Choose(1));
                Assert.Equal("Sign", _word.Ui(() => _word.Button("ButtonSign").Text));
                // A dialog opened after the switch already uses the new language, while the ribbon
                // was relabelled at Save time.
                Assert.Equal(new[] { "Settings" }, _word.Click("ButtonSettings", Answer(DialogResult.Cancel)));

                _word.Click("ButtonSettings", Choose(0));
                Assert.Equal("Podpísať", _word.Ui(() => _word.Button("ButtonSign").Text));
                Assert.Equal(new[] { "O doplnku" }, _word.Click("ButtonAbout"));
            }
            finally
            {
                // Runs even if an assertion fails, because the other tests compare Slovak captions
                // and messages.
                _word.Ui(() => LanguageManager.CurrentLanguage = "sk");
            }
        }

        [Fact]
        public void LanguageManager_FallsBackToSlovak_ThenToTheKey()
        {
            _word.Ui(() => LanguageManager.CurrentLanguage = "en");
            try
            {
                // The argument is formatted into the English text.
                Assert.Equal("Login failed: boom", LanguageManager.GetString("Msg_LoginFailed", "boom"));
                // Looked up while English is current; the About test expects the same text among
                // the Slovak lines.
                Assert.Equal("Apache log4net (Apache License 2.0)", LanguageManager.GetString("AboutForm_ComponentLog4Net"));
                // An unknown key comes back unchanged instead of throwing.
                Assert.Equal("No_Such_Key", LanguageManager.GetString("No_Such_Key"));
            }
            finally
            {
                _word.Ui(() => LanguageManager.CurrentLanguage = "sk");
            }
        }

        [Fact]
        public void LogLevel_AppliesAtOnce()
        {
            string logFile = Path.Combine(AppDataFolder, "logs", "podpisuj-word-addin.log");
            // Counts lines containing " DEBUG " with its spaces, so the word elsewhere in a
            // message is less likely to be counted.
            int DebugLines() => File.ReadAllLines(logFile).Count(line => line.Contains(" DEBUG "));
            Action<Form> Choose(string level) => Press("ButtonSave", form => Control<ComboBox>(form, "ComboBoxLogLevel").SelectedItem = level);

            _word.Click("ButtonSettings", Choose("INFO"));
            int before = DebugLines();
            // The two-second pause shows that no debug lines arrive while the level is INFO.
            Thread.Sleep(2000);
            Assert.Equal(before, DebugLines());

            _word.Click("ButtonSettings", Choose("DEBUG"));
            try
            {
                // After switching to DEBUG, new debug lines must appear within five seconds,
                // without restarting the add-in.
                Assert.True(SpinWait.SpinUntil(() => DebugLines() > before, 5000));
            }
            finally
            {
                // Set back to INFO so later tests do not fill the log with debug lines.
                _word.Click("ButtonSettings", Choose("INFO"));
            }
        }

        [Fact]
        public void PackLogs_ZipsTheLogFiles_AndAppDataFolderIsHandedToTheShell()
        {
            Form settings = null!;
            // Both buttons are posted from the first answer. The second answer closes the one
            // message box and then cancels the settings.
            var dialogs = _word.Click("ButtonSettings",
                form => { settings = form; Press("ButtonPackLogs")(form); Press("ButtonOpenAppDataDir")(form); },
                message => { message.DialogResult = DialogResult.OK; settings.DialogResult = DialogResult.Cancel; });

            // Explorer shows the zip; only the shell's opening of the folder fails here
            Assert.Equal(2, dialogs.Count);
            Assert.StartsWith("Chyba: ", dialogs[1]);
            // Takes the newest PodpisujLogs_* folder in temp by creation time; it must contain
            // exactly one podpisuj-logs.zip.
            string zipPath = new DirectoryInfo(Path.GetTempPath()).GetDirectories("PodpisujLogs_*").OrderBy(dir => dir.CreationTimeUtc).Last().GetFiles("podpisuj-logs.zip").Single().FullName;
            using (var zip = ZipFile.OpenRead(zipPath))
            {
                Assert.Contains("podpisuj-word-addin.log", zip.Entries.Select(entry => entry.Name));
            }
            Assert.True(Directory.Exists(AppDataFolder));
        }

        [Fact]
        public void About_ShowsVersionBuildOsDotNetAndComponents()
        {
            string? info = null;
            _word.Click("ButtonAbout", form => { info = Control<TextBox>(form, "TextBoxInfo").Text; form.DialogResult = DialogResult.OK; });

            // The info text is split on Environment.NewLine, so every part is one displayed line.
            string[] lines = info!.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.Equal(new[] { "Doplnok:", $"v{PodpisujAddIn.Version}", "#" + PodpisujAddIn.BuildGitCommit, "@" + PodpisujAddIn.BuildTime }, lines.Take(4));
            // The commit must be at least seven lowercase hex characters, as a short git hash is.
            Assert.Matches("^[0-9a-f]{7,}$", PodpisujAddIn.BuildGitCommit);
            Assert.Contains("Operačný systém:", lines);
            Assert.Contains("Microsoft .NET Framework " + Environment.Version, lines);
            Assert.Contains("Apache log4net (Apache License 2.0)", lines);
        }
    }
}
