/*
 * Serves every user-visible text of the add-in from two in-memory tables, Slovak and English,
 * whose keys look like "Ribbon_ButtonSign" or "<FormName>_<ControlName>". The language choice
 * lives in UserConfig.Default.Language, and CurrentLanguage reads and normalizes it on every
 * lookup. Setting a new language stores it and raises LanguageChanged so that listeners can redraw
 * their texts. GetString formats message templates, and ApplyLanguageToForm walks a form's control
 * tree and overwrites each text that has a key; both go through TryGetString, which falls back
 * from the current table to the Slovak one. A separate helper moves an unreadable configuration
 * file aside.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Windows.Forms;

namespace PodpisujWordAddin
{
    /// <summary>
    /// Texts of the add-in in Slovak (the default) and English. The chosen language is kept in the user settings.
    /// </summary>
    public static class LanguageManager
    {
        /// <summary>
        /// Used only to report the outcome of backing up a configuration file.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LanguageManager));

        /// <summary>
        /// Raised with no arguments after a real change of language; handlers read CurrentLanguage
        /// themselves. The event is static, so a handler stays attached until it is removed with
        /// -=.
        /// </summary>
        public static event Action? LanguageChanged;

        /// <summary>
        /// "sk" or "en".
        /// </summary>
        public static string CurrentLanguage
        {
            get
            {
                // Any stored value other than exactly "en", including null, empty, "EN" or an
                // unknown code, reads as "sk". The result is therefore always one of the two keys
                // of Strings, and the indexing in TryGetString cannot miss.
                return UserConfig.Default.Language == "en" ? "en" : "sk";
            }
            set
            {
                // Normalized like the getter, so for example "de" is treated as "sk".
                string language = value == "en" ? "en" : "sk";
                // Compares against the normalized current value, so setting "fr" while the
                // language is Slovak stores nothing and raises no event.
                if (language != CurrentLanguage)
                {
                    // The setting is written before the event fires, so handlers that read
                    // CurrentLanguage already see the new language.
                    UserConfig.Default.Language = language;
                    // The null-conditional call skips raising the event when no handler is
                    // attached.
                    LanguageChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// The text for the key in the current language, formatted with the arguments; the Slovak text when the
        /// current language lacks the key, and the key itself when no language has it.
        /// </summary>
        public static string GetString(string key, params object?[] args)
        {
            // A key found in neither table comes back as the key itself, so a misspelled key shows
            // up as raw key text in the UI instead of throwing.
            string text = TryGetString(key) ?? key;
            // Format runs only when arguments are given, so a text with braces comes back
            // unchanged without arguments. With arguments, GetString("Msg_LoginFailed", "timeout")
            // in English gives "Login failed: timeout". Arguments beyond the placeholders are
            // ignored, while a placeholder index with no matching argument makes string.Format
            // throw FormatException.
            return args.Length > 0 ? string.Format(text, args) : text;
        }

        /// <summary>
        /// Sets the form's caption from "&lt;FormName&gt;_Title" and the text of each control, nested ones too,
        /// from "&lt;FormName&gt;_&lt;ControlName&gt;" where that key exists.
        /// </summary>
        public static void ApplyLanguageToForm(Form form)
        {
            // The key is built from Form.Name, not from the caption. SignOptionsForm sets its Name
            // to "SignOptionsForm" in InitializeComponent, so its caption comes from
            // "SignOptionsForm_Title".
            string? title = TryGetString(form.Name + "_Title");
            // Without a key, the caption from InitializeComponent stays as it is.
            if (title is not null)
            {
                form.Text = title;
            }
            // Controls are keyed by the form's name, not by their parent's, so two nested controls
            // with the same Name in one form get the same text.
            ApplyLanguageToControls(form.Name, form.Controls);
        }

        private static void ApplyLanguageToControls(string formName, Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                // For example, the ButtonCancel of DownloadProgressForm looks up
                // "DownloadProgressForm_ButtonCancel", which is "Cancel" in English.
                string? text = TryGetString(formName + "_" + control.Name);
                // Controls without a key, such as the progress label of DownloadProgressForm, keep
                // their current text, so text set at run time is not wiped when the language is
                // applied.
                if (text is not null)
                {
                    control.Text = text;
                }
                // Recursion reaches controls inside containers such as group boxes; a control with
                // no children ends the branch at once.
                ApplyLanguageToControls(formName, control.Controls);
            }
        }

        /// <summary>
        /// Moves a config file that cannot be read aside as a backup, so that the defaults load.
        /// </summary>
        public static bool TryBackupCorruptConfigFile(ConfigurationErrorsException ex)
        {
            // When the outer exception names no file, the name is taken from an inner
            // ConfigurationErrorsException one level down; deeper nesting is not searched.
            string? fileName = ex.Filename ?? (ex.InnerException as ConfigurationErrorsException)?.Filename;
            try
            {
                // Returns false without touching the disk state when no file name is known or the
                // file no longer exists.
                if (string.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName))
                {
                    return false;
                }
                // Appends the local time in the form yyyyMMddHHmmss and then .bak. If a backup
                // with that exact name already exists, File.Move throws and the catch below
                // returns false.
                string backupFileName = $"{fileName}.{DateTime.Now:yyyyMMddHHmmss}.bak";
                // Moving takes the file off its original path; a copy would leave the unreadable
                // file in place.
                File.Move(fileName, backupFileName);
                Logger.Warn($"Corrupt config file '{fileName}' was moved to '{backupFileName}'.");
                return true;
            }
            catch (Exception backupEx)
            {
                // Any I/O or permission failure is logged with its exception and is not rethrown,
                // so the caller's own error handling keeps control.
                Logger.Error($"Failed to back up corrupt config file '{fileName}'", backupEx);
                return false;
            }
        }

        /// <summary>
        /// Returns null, not the key, so callers can tell a missing text from a found one and leave
        /// existing texts alone.
        /// </summary>
        private static string? TryGetString(string key)
        {
            // Tries the current language first, then Slovak; when the current language is Slovak
            // the second lookup simply repeats the first. For example,
            // "AboutForm_ComponentLog4Net" exists only in the Slovak table, so an English lookup
            // still finds a text there.
            if (Strings[CurrentLanguage].TryGetValue(key, out string text) || Strings["sk"].TryGetValue(key, out text))
            {
                // The text comes from whichever table held the key first.
                return text;
            }
            return null;
        }

        /// <summary>
        /// Two nested tables, keyed first by language code and then by text key, with the default
        /// comparer, so keys must match exactly, case included. The Slovak table is the fallback
        /// for every key, so a new text needs at least a Slovak entry and an English one is
        /// optional. Values with {0} or {1} are composite format templates filled in by GetString,
        /// and \n in them is a line break. SaveDialog filter values use the FileDialog.Filter
        /// format of alternating description and pattern parts separated by pipes. The table is
        /// built once, when the class initializes, and only read afterwards.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> Strings = new Dictionary<string, Dictionary<string, string>>
        {
            ["sk"] = new Dictionary<string, string>
            {
                // Ribbon
                ["Ribbon_TabPodpisuj"] = "Podpisuj",
                ["Ribbon_GroupActions"] = "Akcie",
                ["Ribbon_GroupMisc"] = "Rôzne",
                ["Ribbon_GroupSession"] = "Relácia",
                ["Ribbon_ButtonLogin"] = "Prihlásiť",
                ["Ribbon_ButtonLogout"] = "Odhlásiť",
                ["Ribbon_ButtonSelectCertificate"] = "Vybrať certifikát",
                ["Ribbon_ButtonSign"] = "Podpísať",
                ["Ribbon_ButtonSettings"] = "Nastavenia",
                ["Ribbon_ButtonAbout"] = "O doplnku",
                ["Ribbon_ButtonUpdate"] = "Aktualizovať",
                ["Ribbon_UpdateScreenTip"] = "Je dostupná nová verzia",
                ["Ribbon_UpdateSuperTip"] = "Nainštalovaná verzia: {0}\nDostupná verzia: {1}",
                ["Ribbon_AppStatusNotRunning"] = "Aplikácia nebeží",
                ["Ribbon_StatusNotRunningScreenTip"] = "Aplikácia Podpisuj nebeží",
                ["Ribbon_StatusNotRunningSuperTip"] = "Kliknutím spustíte aplikáciu Podpisuj.",
                ["Ribbon_AppStatusNotAvailable"] = "Aplikácia neodpovedá",
                ["Ribbon_StatusNotAvailableScreenTip"] = "Aplikácia Podpisuj neodpovedá",
                ["Ribbon_StatusNotAvailableSuperTip"] = "Aplikácia Podpisuj beží, ale jej rozhranie neodpovedá. Skúste ju reštartovať.",
                ["Ribbon_AppStatusInApiMode"] = "Aplikácia v režime API",
                ["Ribbon_AppStatusInApiModeScreenTip"] = "Aplikácia Podpisuj je v režime API",
                ["Ribbon_AppStatusInApiModeSuperTip"] = "Aplikácia Podpisuj bola spustená v režime API a doplnok ju nemôže používať.",
                ["Ribbon_UserNotLoggedIn"] = "Neprihlásený",
                ["Ribbon_ButtonUserScreenTip"] = "Používateľ nie je prihlásený",
                ["Ribbon_UserNotLoggedInSuperTip"] = "Kliknutím sa prihlásite s údajmi z nastavení.",
                ["Ribbon_UserNotLoggedInNoCredentialsSuperTip"] = "Prihlasovacie údaje chýbajú. Kliknutím otvoríte nastavenia.",
                ["Ribbon_UserManualMode"] = "Prihlásený manuálne",
                ["Ribbon_UserManualModeScreenTip"] = "Používateľ je prihlásený manuálne",
                ["Ribbon_UserManualModeSuperTip"] = "Používateľ je prihlásený priamo v aplikácii Podpisuj. Pre podpisovanie z doplnku sa odhláste a prihláste cez doplnok.",
                ["Ribbon_SessionStateReady"] = "Pripravený",
                ["Ribbon_UserLoggedInApiScreenTip"] = "Pripravený na podpisovanie",
                ["Ribbon_UserLoggedInApiSuperTip"] = "Používateľ je prihlásený cez doplnok a môže podpisovať.",
                ["Ribbon_ButtonSessionUserScreenTip"] = "Prihlásený používateľ",
                ["Ribbon_ButtonSessionUserSuperTip"] = "Meno a e-mail prihláseného používateľa.",
                ["Ribbon_ButtonSessionTenantScreenTip"] = "Organizácia",
                ["Ribbon_ButtonSessionTenantSuperTip"] = "Organizácia prihláseného používateľa.",
                ["Ribbon_NoTenant"] = "Bez organizácie",
                ["Ribbon_ButtonSessionUserCertificateScreenTip"] = "Podpisový certifikát",
                ["Ribbon_ButtonSessionUserCertificateSuperTip"] = "Kliknutím zobrazíte vybraný podpisový certifikát.",
                ["Ribbon_CertValid"] = "platný",
                ["Ribbon_CertExpired"] = "neplatný",
                ["Ribbon_CertNotSelected"] = "Certifikát nie je vybraný",

                // Messages
                ["Msg_ErrorTitle"] = "Chyba",
                ["Msg_WarningTitle"] = "Upozornenie",
                ["Msg_AppNotFound"] = "Aplikácia Podpisuj nie je nainštalovaná ({0}).",
                ["Msg_AppNotFoundTitle"] = "Aplikácia nenájdená",
                ["Msg_ServiceTimeout"] = "Aplikácia Podpisuj neodpovedala v časovom limite.",
                ["Msg_ServiceTimeoutTitle"] = "Časový limit vypršal",
                ["Msg_StartAppError"] = "Aplikáciu Podpisuj sa nepodarilo spustiť: {0}",
                ["Msg_StartAppErrorTitle"] = "Chyba spustenia",
                ["Msg_LoginFailed"] = "Prihlásenie zlyhalo: {0}",
                ["Msg_LoginFailedTitle"] = "Chyba prihlásenia",
                ["Msg_LogoutFailed"] = "Odhlásenie zlyhalo: {0}",
                ["Msg_LogoutFailedTitle"] = "Chyba odhlásenia",
                ["Msg_NoCertAvailable"] = "Certifikát nie je k dispozícii.",
                ["Msg_CertDetailTitle"] = "Detail certifikátu",
                ["Msg_LoginRequiredToSign"] = "Pre podpisovanie sa najprv prihláste.",
                ["Msg_NoDocumentOpen"] = "Nie je otvorený žiadny dokument.",
                ["Msg_ExportError"] = "Dokument sa nepodarilo exportovať do PDF: {0}",
                ["Msg_ExportErrorTitle"] = "Chyba exportu",
                ["Msg_SignError"] = "Dokument sa nepodarilo podpísať: {0}",
                ["Msg_SignErrorTitle"] = "Chyba podpisovania",
                ["Msg_SignCompletedTitle"] = "Podpisovanie dokončené",
                ["Msg_DocumentSaveSuccess"] = "Podpísaný dokument bol uložený do súboru {0}.",
                ["Msg_EmailSendTitle"] = "Odoslanie e-mailom",
                ["Msg_EmailAttachmentError"] = "E-mailového klienta sa nepodarilo otvoriť. Priložte súbor {0} k správe ručne.",
                ["Msg_EmailPrepareError"] = "E-mailovú správu sa nepodarilo pripraviť: {0}",
                ["Msg_EmailErrorTitle"] = "Chyba e-mailu",
                ["Email_Subject"] = "Podpísaný dokument {0}",
                ["Email_Body"] = "Dobrý deň,\n\nv prílohe zasielam podpísaný dokument {0}.\n\nS pozdravom",
                ["SaveDialog_Title"] = "Uložiť podpísaný dokument",
                ["SaveDialog_FilterPDF"] = "Dokument PDF (*.pdf)|*.pdf|Všetky súbory (*.*)|*.*",
                ["SaveDialog_FilterASiC"] = "Kontajner ASiC-E (*.asice)|*.asice|Všetky súbory (*.*)|*.*",
                ["Update_InstallPromptTitle"] = "Aktualizácia",
                ["Update_InstallPromptMessage"] = "Verzia {0} je stiahnutá. Zatvorte Word a spustite inštaláciu. Spustiť inštaláciu teraz?",
                ["Update_ErrorTitle"] = "Chyba aktualizácie",
                ["Update_ErrorMessage"] = "Aktualizácia zlyhala: {0}",

                // Forms
                ["AboutForm_Title"] = "O doplnku",
                ["AboutForm_SectionAddin"] = "Doplnok:",
                ["AboutForm_SectionOS"] = "Operačný systém:",
                ["AboutForm_SectionDotNet"] = ".NET:",
                ["AboutForm_SectionComponents"] = "Komponenty:",
                ["AboutForm_ComponentLog4Net"] = "Apache log4net (Apache License 2.0)",
                ["AboutForm_ComponentFluentIcons"] = "Fluent UI System Icons (MIT License)",
                ["AfterSignActionForm_Title"] = "Akcia po podpísaní",
                ["AfterSignActionForm_LabelQuestion"] = "Dokument bol úspešne podpísaný. Akú akciu si prajete vykonať?",
                ["AfterSignActionForm_ButtonSave"] = "Uložiť dokument",
                ["AfterSignActionForm_ButtonSendEmail"] = "Zaslať e-mailom",
                ["AfterSignActionForm_ButtonCancel"] = "Zrušiť",
                ["SignOptionsForm_Title"] = "Možnosti podpisu",
                ["SignOptionsForm_CheckBoxForceASiC"] = "Podpísať do kontajnera ASiC-E",
                ["SignOptionsForm_CheckBoxAddTimestamp"] = "Pridať časovú pečiatku",
                ["SignOptionsForm_ButtonOK"] = "Podpísať",
                ["SignOptionsForm_ButtonCancel"] = "Zrušiť",
                ["SplashProgressForm_Title"] = "Podpisuj",
                ["SplashProgressForm_LabelMessage"] = "Spúšťam aplikáciu Podpisuj ...",
                ["SplashProgressForm_WaitingForService"] = "Čakám na aplikáciu Podpisuj ... ({0}/{1} s)",
                ["DownloadProgressForm_Title"] = "Aktualizácia",
                ["DownloadProgressForm_LabelMessage"] = "Sťahovanie aktualizácie ...",
                ["DownloadProgressForm_ButtonCancel"] = "Zrušiť",
                ["SettingsForm_Title"] = "Nastavenia",
                ["SettingsForm_GroupBoxCredentials"] = "Prihlasovacie údaje",
                ["SettingsForm_LabelPartnerId"] = "Identifikátor partnera:",
                ["SettingsForm_LabelOrgId"] = "Identifikátor organizácie:",
                ["SettingsForm_LabelUsername"] = "Používateľské meno:",
                ["SettingsForm_LabelApiKey"] = "API kľúč:",
                ["SettingsForm_ButtonBrowseKey"] = "Načítať zo súboru ...",
                ["SettingsForm_GroupBoxSigning"] = "Podpisovanie",
                ["SettingsForm_LabelFolderPath"] = "Adresár pre podpísané dokumenty:",
                ["SettingsForm_GroupBoxOther"] = "Ostatné",
                ["SettingsForm_LabelLanguage"] = "Jazyk:",
                ["SettingsForm_LabelLogLevel"] = "Úroveň logovania:",
                ["SettingsForm_ButtonPackLogs"] = "Zabaliť logy",
                ["SettingsForm_LabelAppDataDir"] = "Adresár s aplikačnými údajmi:",
                ["SettingsForm_ButtonSave"] = "Uložiť",
                ["SettingsForm_ButtonCancel"] = "Zrušiť",
                ["SettingsForm_ErrValidationTitle"] = "Neplatné nastavenia",
                ["SettingsForm_ErrPartnerId"] = "Identifikátor partnera musí byť číslo.",
                ["SettingsForm_ErrOrgId"] = "Identifikátor organizácie musí byť číslo.",
                ["SettingsForm_ErrUsername"] = "Používateľské meno musí byť e-mailová adresa.",
                ["SettingsForm_ErrApiKey"] = "API kľúč musí byť súkromný kľúč RSA vo formáte PEM.",
                ["SettingsForm_ErrLogDirNotFound"] = "Adresár s logmi sa nenašiel.",
            },
            ["en"] = new Dictionary<string, string>
            {
                // Ribbon
                ["Ribbon_TabPodpisuj"] = "Podpisuj",
                ["Ribbon_GroupActions"] = "Actions",
                ["Ribbon_GroupMisc"] = "Miscellaneous",
                ["Ribbon_GroupSession"] = "Session",
                ["Ribbon_ButtonLogin"] = "Log in",
                ["Ribbon_ButtonLogout"] = "Log out",
                ["Ribbon_ButtonSelectCertificate"] = "Select certificate",
                ["Ribbon_ButtonSign"] = "Sign",
                ["Ribbon_ButtonSettings"] = "Settings",
                ["Ribbon_ButtonAbout"] = "About",
                ["Ribbon_ButtonUpdate"] = "Update",
                ["Ribbon_UpdateScreenTip"] = "A new version is available",
                ["Ribbon_UpdateSuperTip"] = "Installed version: {0}\nAvailable version: {1}",
                ["Ribbon_AppStatusNotRunning"] = "App not running",
                ["Ribbon_StatusNotRunningScreenTip"] = "The Podpisuj application is not running",
                ["Ribbon_StatusNotRunningSuperTip"] = "Click to start the Podpisuj application.",
                ["Ribbon_AppStatusNotAvailable"] = "App not answering",
                ["Ribbon_StatusNotAvailableScreenTip"] = "The Podpisuj application does not answer",
                ["Ribbon_StatusNotAvailableSuperTip"] = "The Podpisuj application is running, but its interface does not answer. Try restarting it.",
                ["Ribbon_AppStatusInApiMode"] = "App in API mode",
                ["Ribbon_AppStatusInApiModeScreenTip"] = "The Podpisuj application is in API mode",
                ["Ribbon_AppStatusInApiModeSuperTip"] = "The Podpisuj application was started in API mode and the add-in cannot use it.",
                ["Ribbon_UserNotLoggedIn"] = "Not logged in",
                ["Ribbon_ButtonUserScreenTip"] = "No user is logged in",
                ["Ribbon_UserNotLoggedInSuperTip"] = "Click to log in with the credentials from Settings.",
                ["Ribbon_UserNotLoggedInNoCredentialsSuperTip"] = "The credentials are missing. Click to open Settings.",
                ["Ribbon_UserManualMode"] = "Logged in manually",
                ["Ribbon_UserManualModeScreenTip"] = "The user is logged in manually",
                ["Ribbon_UserManualModeSuperTip"] = "The user is logged in directly in the Podpisuj application. To sign from the add-in, log out and log in through the add-in.",
                ["Ribbon_SessionStateReady"] = "Ready",
                ["Ribbon_UserLoggedInApiScreenTip"] = "Ready to sign",
                ["Ribbon_UserLoggedInApiSuperTip"] = "The user is logged in through the add-in and can sign.",
                ["Ribbon_ButtonSessionUserScreenTip"] = "Logged-in user",
                ["Ribbon_ButtonSessionUserSuperTip"] = "Name and e-mail of the logged-in user.",
                ["Ribbon_ButtonSessionTenantScreenTip"] = "Organization",
                ["Ribbon_ButtonSessionTenantSuperTip"] = "Organization of the logged-in user.",
                ["Ribbon_NoTenant"] = "No organization",
                ["Ribbon_ButtonSessionUserCertificateScreenTip"] = "Signing certificate",
                ["Ribbon_ButtonSessionUserCertificateSuperTip"] = "Click to view the chosen signing certificate.",
                ["Ribbon_CertValid"] = "valid",
                ["Ribbon_CertExpired"] = "expired",
                ["Ribbon_CertNotSelected"] = "No certificate selected",

                // Messages
                ["Msg_ErrorTitle"] = "Error",
                ["Msg_WarningTitle"] = "Warning",
                ["Msg_AppNotFound"] = "The Podpisuj application is not installed ({0}).",
                ["Msg_AppNotFoundTitle"] = "Application not found",
                ["Msg_ServiceTimeout"] = "The Podpisuj application did not answer in time.",
                ["Msg_ServiceTimeoutTitle"] = "Timeout",
                ["Msg_StartAppError"] = "The Podpisuj application could not be started: {0}",
                ["Msg_StartAppErrorTitle"] = "Start error",
                ["Msg_LoginFailed"] = "Login failed: {0}",
                ["Msg_LoginFailedTitle"] = "Login error",
                ["Msg_LogoutFailed"] = "Logout failed: {0}",
                ["Msg_LogoutFailedTitle"] = "Logout error",
                ["Msg_NoCertAvailable"] = "No certificate is available.",
                ["Msg_CertDetailTitle"] = "Certificate detail",
                ["Msg_LoginRequiredToSign"] = "Please log in before signing.",
                ["Msg_NoDocumentOpen"] = "No document is open.",
                ["Msg_ExportError"] = "The document could not be exported to PDF: {0}",
                ["Msg_ExportErrorTitle"] = "Export error",
                ["Msg_SignError"] = "The document could not be signed: {0}",
                ["Msg_SignErrorTitle"] = "Signing error",
                ["Msg_SignCompletedTitle"] = "Signing completed",
                ["Msg_DocumentSaveSuccess"] = "The signed document was saved to {0}.",
                ["Msg_EmailSendTitle"] = "Send by e-mail",
                ["Msg_EmailAttachmentError"] = "The e-mail client could not be opened. Attach the file {0} to a message manually.",
                ["Msg_EmailPrepareError"] = "The e-mail message could not be prepared: {0}",
                ["Msg_EmailErrorTitle"] = "E-mail error",
                ["Email_Subject"] = "Signed document {0}",
                ["Email_Body"] = "Hello,\n\nplease find attached the signed document {0}.\n\nKind regards",
                ["SaveDialog_Title"] = "Save signed document",
                ["SaveDialog_FilterPDF"] = "PDF document (*.pdf)|*.pdf|All files (*.*)|*.*",
                ["SaveDialog_FilterASiC"] = "ASiC-E container (*.asice)|*.asice|All files (*.*)|*.*",
                ["Update_InstallPromptTitle"] = "Update",
                ["Update_InstallPromptMessage"] = "Version {0} has been downloaded. Close Word and run the installer. Run the installer now?",
                ["Update_ErrorTitle"] = "Update error",
                ["Update_ErrorMessage"] = "The update failed: {0}",

                // Forms
                ["AboutForm_Title"] = "About",
                ["AboutForm_SectionAddin"] = "Add-in:",
                ["AboutForm_SectionOS"] = "Operating system:",
                ["AboutForm_SectionDotNet"] = ".NET:",
                ["AboutForm_SectionComponents"] = "Components:",
                ["AfterSignActionForm_Title"] = "After signing",
                ["AfterSignActionForm_LabelQuestion"] = "The document was signed. What would you like to do?",
                ["AfterSignActionForm_ButtonSave"] = "Save document",
                ["AfterSignActionForm_ButtonSendEmail"] = "Send by e-mail",
                ["AfterSignActionForm_ButtonCancel"] = "Cancel",
                ["SignOptionsForm_Title"] = "Signature options",
                ["SignOptionsForm_CheckBoxForceASiC"] = "Sign into an ASiC-E container",
                ["SignOptionsForm_CheckBoxAddTimestamp"] = "Add a timestamp",
                ["SignOptionsForm_ButtonOK"] = "Sign",
                ["SignOptionsForm_ButtonCancel"] = "Cancel",
                ["SplashProgressForm_Title"] = "Podpisuj",
                ["SplashProgressForm_LabelMessage"] = "Starting the Podpisuj application ...",
                ["SplashProgressForm_WaitingForService"] = "Waiting for the Podpisuj application ... ({0}/{1} s)",
                ["DownloadProgressForm_Title"] = "Update",
                ["DownloadProgressForm_LabelMessage"] = "Downloading the update ...",
                ["DownloadProgressForm_ButtonCancel"] = "Cancel",
                ["SettingsForm_Title"] = "Settings",
                ["SettingsForm_GroupBoxCredentials"] = "Credentials",
                ["SettingsForm_LabelPartnerId"] = "Partner ID:",
                ["SettingsForm_LabelOrgId"] = "Organization ID:",
                ["SettingsForm_LabelUsername"] = "Username:",
                ["SettingsForm_LabelApiKey"] = "API key:",
                ["SettingsForm_ButtonBrowseKey"] = "Load from file ...",
                ["SettingsForm_GroupBoxSigning"] = "Signing",
                ["SettingsForm_LabelFolderPath"] = "Folder for signed documents:",
                ["SettingsForm_GroupBoxOther"] = "Other",
                ["SettingsForm_LabelLanguage"] = "Language:",
                ["SettingsForm_LabelLogLevel"] = "Log level:",
                ["SettingsForm_ButtonPackLogs"] = "Pack logs",
                ["SettingsForm_LabelAppDataDir"] = "Application data folder:",
                ["SettingsForm_ButtonSave"] = "Save",
                ["SettingsForm_ButtonCancel"] = "Cancel",
                ["SettingsForm_ErrValidationTitle"] = "Invalid settings",
                ["SettingsForm_ErrPartnerId"] = "The partner ID must be a number.",
                ["SettingsForm_ErrOrgId"] = "The organization ID must be a number.",
                ["SettingsForm_ErrUsername"] = "The username must be an e-mail address.",
                ["SettingsForm_ErrApiKey"] = "The API key must be an RSA private key in PEM format.",
                ["SettingsForm_ErrLogDirNotFound"] = "The log folder was not found.",
            },
        };
    }
}
