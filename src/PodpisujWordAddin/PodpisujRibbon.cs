/*
 * Builds and drives a Word ribbon tab that works with a separate desktop signing application
 * through SignatureApiClient. The tab lets the user log in, choose a certificate, sign the active
 * document and install add-in updates. Load starts two System.Timers timers: one polls once a
 * second whether the application is installed, running and reporting status, and the other fires
 * once to read a download page for a newer add-in version. Both timer callbacks run off the UI
 * thread and post their results to the captured UI context, where the property setters raise
 * change events that redraw the ribbon. Button handlers poll again right after each action, so the
 * ribbon follows the state that action produced. Signing exports the document to a temporary PDF,
 * sends its bytes to the signing API, and then saves or mails the returned file.
 */
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools.Ribbon;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace PodpisujWordAddin
{
    public partial class PodpisujRibbon : RibbonBase
    {
        /// <summary>
        /// Shared logger for all ribbon instances; it records each user click and each failed
        /// background check.
        /// </summary>
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(PodpisujRibbon));
        /// <summary>
        /// Colours of the status dot drawn by CreateCircleBitmap: red means the application is not
        /// running or gives no status, orange means it answers but cannot sign yet, and green means
        /// signing is possible.
        /// </summary>
        private static readonly Color StatusRed = Color.Crimson;
        private static readonly Color StatusYellow = Color.DarkOrange;
        private static readonly Color StatusGreen = Color.ForestGreen;

        /// <summary>
        /// Expected install location under the user's local application data folder; IsAppInstalled
        /// only checks that this file exists, and the session-state button launches the same path.
        /// </summary>
        public static readonly string DefaultPodpisujExePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Programs", "Podpisuj", "Podpisuj.exe");
        /// <summary>
        /// Set in the Load handler, so it stays null until the ribbon has loaded.
        /// </summary>
        public static PodpisujRibbon? Instance { get; private set; }

        /// <summary>
        /// Latest snapshot of the application's state; each poll builds a new object and assigns it
        /// through the property.
        /// </summary>
        private PodpisujAppInfo _podpisujAppInfo = null!;
        /// <summary>
        /// RefreshRibbonUI reads LatestVersionInfo.Version without a null check, so this must hold
        /// an object before the first refresh, which Load provides.
        /// </summary>
        private PublishedVersionInfo _latestVersionInfo = null!;
        /// <summary>
        /// UI-thread context captured in Load; the two Set...OnMainThread methods post to it, so
        /// the property setters and their change handlers run on the UI thread. While it is null,
        /// setters run directly on the calling thread.
        /// </summary>
        private SynchronizationContext? _syncContext;
        /// <summary>
        /// Repeating one-second poll of the application state.
        /// </summary>
        private System.Timers.Timer? PodpisujAppInfoTimer;
        /// <summary>
        /// One-shot timer for the update check.
        /// </summary>
        private System.Timers.Timer? CheckLatestVersionTimer;
        /// <summary>
        /// Reentrancy flags used with Interlocked: 1 while a tick's work is running, 0 otherwise. A
        /// tick that finds 1 returns at once, so a slow call never overlaps with the next tick.
        /// </summary>
        private int _isUpdatingPodpisujAppInfo;
        private int _isCheckingLatestVersion;

        /// <summary>
        /// The base ribbon comes from the VSTO factory, and InitializeComponent builds the controls
        /// and hooks Load; no runtime state is set up until Load runs.
        /// </summary>
        public PodpisujRibbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        /// <summary>
        /// Designer disposal pattern: the component container is released only on explicit disposal
        /// (disposing true), never from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Current application state for the ribbon; the setter compares with object.Equals and
        /// raises PodpisujAppInfoChanged only when the value differs. A poll that returns equal
        /// data therefore triggers no refresh, and what counts as equal depends on
        /// PodpisujAppInfo's own Equals.
        /// </summary>
        public PodpisujAppInfo PodpisujAppInfo
        {
            get
            {
                return _podpisujAppInfo;
            }
            private set
            {
                if (!object.Equals(_podpisujAppInfo, value))
                {
                    _podpisujAppInfo = value;
                    OnPodpisujAppInfoChanged();
                }
            }
        }
        /// <summary>
        /// Raised on whatever thread performed the assignment; SetPodpisujAppInfoOnMainThread makes
        /// that the UI thread once the context is captured.
        /// </summary>
        public event EventHandler? PodpisujAppInfoChanged;
        private void OnPodpisujAppInfoChanged()
        {
            PodpisujAppInfoChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Same change-only rule for the published version: LatestVersionInfoChanged fires only
        /// when the new value is not Equals to the old one.
        /// </summary>
        public PublishedVersionInfo LatestVersionInfo
        {
            get
            {
                return _latestVersionInfo;
            }
            private set
            {
                if (!object.Equals(_latestVersionInfo, value))
                {
                    _latestVersionInfo = value;
                    OnLatestVersionInfoChanged();
                }
            }
        }
        public event EventHandler? LatestVersionInfoChanged;
        private void OnLatestVersionInfoChanged()
        {
            LatestVersionInfoChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Load handler, hooked in InitializeComponent. The order matters. The snapshot and version
        /// info are assigned first, while no handlers are attached, and the ribbon is drawn once.
        /// The UI context is then captured, and only after that are the handlers and timers
        /// attached, so even the first timer tick can post to the context.
        /// </summary>
        private void PodpisujRibbon_Load(object sender, RibbonUIEventArgs e)
        {
            Instance = this;

            Logger.Info("Ribbon is loading ...");

            try
            {
                // The initial snapshot has no status and no certificate, so the first refresh
                // shows the not-running or not-available state until the first poll, one second
                // later, fills in the rest.
                PodpisujAppInfo = new PodpisujAppInfo
                {
                    AppInstalled = IsAppInstalled(),
                    AppRunning = IsAppRunning(),
                    AppStatus = null,
                    UserCertificate = null
                };
                // A null Version keeps the update button hidden, because RefreshRibbonUI shows it
                // only for a non-null Version newer than the add-in's.
                LatestVersionInfo = new PublishedVersionInfo
                {
                    Version = null,
                    DownloadUrl = null
                };
                RefreshRibbonUI();

                // Load runs on the UI thread, so Current is normally the UI context; a new Windows
                // Forms context is created only when none is installed.
                _syncContext = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();

                // Register the handler for PodpisujAppInfoChanged event
                PodpisujAppInfoChanged += (s, args) =>
                {
                    RefreshRibbonUI();
                };
                // System.Timers.Timer raises Elapsed on a thread-pool thread, so the poll does not
                // block Word's UI; the result returns to the UI thread through _syncContext.
                PodpisujAppInfoTimer = new System.Timers.Timer();
                PodpisujAppInfoTimer.Interval = 1000; // 1 second
                PodpisujAppInfoTimer.AutoReset = true;
                PodpisujAppInfoTimer.Elapsed += OnPodpisujAppInfoTimerElapsed;
                PodpisujAppInfoTimer.Start();

                // Register the handler for LatestVersionChanged event
                LatestVersionInfoChanged += (s, args) =>
                {
                    RefreshRibbonUI();
                };
                CheckLatestVersionTimer = new System.Timers.Timer();
                CheckLatestVersionTimer.Interval = 5000; // 5 seconds - first update check
                // AutoReset false makes this a single check five seconds after Start.
                CheckLatestVersionTimer.AutoReset = false;
                CheckLatestVersionTimer.Elapsed += OnCheckLatestVersionTimerElapsed;
                CheckLatestVersionTimer.Start();

                LanguageManager.LanguageChanged += () => { RefreshRibbonUI(); };
            }
            catch (Exception ex)
            {
                // A failure in Load is only logged; the ribbon then keeps whatever state was
                // reached, for example without timers if the timer setup threw.
                Logger.Error("Error during initial ribbon load", ex);
            }
        }

        /// <summary>
        /// CompareExchange sets the flag to 1 only if it was 0, and returns the old value; a result
        /// of 1 means the previous tick is still running, so this tick is dropped. Example: a
        /// status call that takes three seconds makes the next two ticks return immediately.
        /// </summary>
        private void OnPodpisujAppInfoTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (Interlocked.CompareExchange(ref _isUpdatingPodpisujAppInfo, 1, 0) == 0)
            {
                try
                {
                    UpdatePodpisujAppInfo();
                }
                catch (Exception ex)
                {
                    // UpdatePodpisujAppInfo already catches exceptions in both of its steps, so
                    // this is a last guard and logs only the message.
                    Logger.Warn($"Error in status check timer: {ex.Message}");
                }
                finally
                {
                    // The reset sits in finally so that a thrown exception cannot leave the flag
                    // at 1 and stop polling for good.
                    Interlocked.Exchange(ref _isUpdatingPodpisujAppInfo, 0);
                }
            }
        }

        /// <summary>
        /// Acts on the first unmet step in this order: if the application is not installed, a
        /// message is shown; if it is not running, it is launched and awaited; if login is
        /// possible, login runs; if no credentials are saved, settings open. When every step is
        /// met, the click does nothing.
        /// </summary>
        private void ButtonSessionState_Click(object sender, RibbonControlEventArgs e)
        {
            Logger.Info("User clicked session state button (ButtonSessionState).");

            if (!IsAppInstalled())
            {
                Logger.Warn($"Podpisuj application is not installed at '{DefaultPodpisujExePath}'.");
                MessageBox.Show(LanguageManager.GetString("Msg_AppNotFound", DefaultPodpisujExePath), LanguageManager.GetString("Msg_AppNotFoundTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (!IsAppRunning())
            {
                // Application is not running - try to start it
                TryStartPodpisujAppWithSplash(DefaultPodpisujExePath);
                // Refresh the status
                UpdatePodpisujAppInfo();
                return;
            }

            // Application is running, but no session - try to login
            if (ButtonLogin.Enabled)
            {
                // Reuses ButtonLogin.Enabled as computed by the last RefreshRibbonUI (status
                // present, not in API mode, credentials saved, no API-logged user) instead of
                // asking the application again.
                ButtonLogin_Click(sender, e);
                return;
            }

            // GetSignatureApiClient builds a new client from the saved settings, so HasCredentials
            // reflects the current configuration.
            if (!GetSignatureApiClient().HasCredentials)
            {
                // No profile is present, prompt to set it up
                ButtonSettings_Click(sender, e);
            }
        }

        /// <summary>
        /// Opens the viewer only when the snapshot holds a certificate with non-blank encoded data;
        /// otherwise the click is ignored without a message.
        /// </summary>
        private void ButtonSessionUserCertificate_Click(object sender, RibbonControlEventArgs e)
        {
            Logger.Info("User clicked session user certificate button (ButtonSessionUserCertificate).");

            var userCertificate = this.PodpisujAppInfo?.UserCertificate;
            if (userCertificate is not null && !string.IsNullOrWhiteSpace(userCertificate.EncodedForm))
            {
                OpenCertificateInWindowsViewer(userCertificate);
            }
        }

        /// <summary>
        /// Launches the application and holds the UI thread for up to 20 seconds while a splash
        /// window counts up. Each second it pumps messages with DoEvents, which lets snapshot
        /// updates posted by the poll timer apply, and then checks whether AppStatus has become
        /// non-null. Success returns without a message, a timeout shows a warning, and a launch
        /// failure shows the error.
        /// </summary>
        private void TryStartPodpisujAppWithSplash(string podpisujExePath)
        {
            Logger.Info("Attempting to launch Podpisuj application.");

            using (var splash = new SplashProgressForm(
                LanguageManager.GetString("SplashProgressForm_Title"),
                LanguageManager.GetString("SplashProgressForm_LabelMessage")))
            {
                splash.Show();
                // Pumps pending messages so the splash paints before the launch call and the wait
                // loop take over the thread.
                System.Windows.Forms.Application.DoEvents();

                try
                {
                    Logger.Info($"Launching application directly from: {podpisujExePath}.");

                    // UseShellExecute true starts the program through the shell, with the user's
                    // default output folder from settings as its working directory.
                    var startInfo = new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = podpisujExePath,
                        WorkingDirectory = UserConfig.Default.DefaultOutputFolder,
                        UseShellExecute = true
                    };
                    System.Diagnostics.Process.Start(startInfo);

                    // The counter t runs from 1 to 20 and is passed with the total to the
                    // localized message, so the text advances before each one-second sleep.
                    int seconds = 20;
                    for (int t = 1; t <= seconds; t++)
                    {
                        splash.UpdateMessage(LanguageManager.GetString("SplashProgressForm_WaitingForService", t, seconds));
                        System.Windows.Forms.Application.DoEvents();
                        Thread.Sleep(1000);

                        // AppStatus changes only when a posted snapshot update runs, and the
                        // DoEvents call above gives it the chance; with Thread.Sleep alone the UI
                        // thread would never apply it.
                        if (this.PodpisujAppInfo.AppStatus is not null)
                        {
                            Logger.Info("Podpisuj service successfully started and responding.");
                            return;
                        }
                    }

                    Logger.Warn("Timeout expired - Podpisuj service did not respond within time limit.");
                    MessageBox.Show(LanguageManager.GetString("Msg_ServiceTimeout"), LanguageManager.GetString("Msg_ServiceTimeoutTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return;
                }
                catch (Exception ex)
                {
                    Logger.Error("Failed to launch Podpisuj application", ex);
                    MessageBox.Show(LanguageManager.GetString("Msg_StartAppError", ex.Message), LanguageManager.GetString("Msg_StartAppErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    // finally runs after every return in the try and the catch, so the splash is
                    // closed on each path.
                    splash.Close();
                }
            }
        }

        /// <summary>
        /// A login error is shown, but the status is polled afterwards in every case, so the ribbon
        /// matches whatever state the application ended in.
        /// </summary>
        private void ButtonLogin_Click(object sender, RibbonControlEventArgs e)
        {
            Logger.Info("User clicked log in button (ButtonLogin).");

            try
            {
                SignatureApiClient apiClient = GetSignatureApiClient();
                apiClient.Login();
                // The logged user name comes from the saved settings, not from the login response.
                Logger.Info($"Login successful for user: {UserConfig.Default.Username}.");
            }
            catch (Exception ex)
            {
                Logger.Error("Login failed with exception", ex);
                MessageBox.Show(LanguageManager.GetString("Msg_LoginFailed", ex.Message), LanguageManager.GetString("Msg_LoginFailedTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            UpdatePodpisujAppInfo();
        }

        /// <summary>
        /// Same pattern as login: show any failure, then poll at once instead of waiting for the
        /// next tick.
        /// </summary>
        private void ButtonLogout_Click(object sender, RibbonControlEventArgs e)
        {
            Logger.Info("User clicked log out button (ButtonLogout).");

            try
            {
                SignatureApiClient apiClient = GetSignatureApiClient();
                apiClient.Logout();
                Logger.Info("User successfully logged out.");
            }
            catch (Exception ex)
            {
                Logger.Error("Logout failed with exception", ex);
                MessageBox.Show(LanguageManager.GetString("Msg_LogoutFailed", ex.Message), LanguageManager.GetString("Msg_LogoutFailedTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            UpdatePodpisujAppInfo();
        }

        /// <summary>
        /// Reports exceptions only, then polls so that the session group shows the certificate now
        /// in effect.
        /// </summary>
        private void ButtonSelectCertificate_Click(object sender, RibbonControlEventArgs e)
        {
            Logger.Info("User clicked select certificate button (ButtonSelectCertificate).");

            try
            {
                SignatureApiClient apiClient = GetSignatureApiClient();
                apiClient.SetUserCertificate();
            }
            catch (Exception ex)
            {
                Logger.Error("Error selecting user certificate", ex);
                // The button's own localized label serves as the dialog title.
                MessageBox.Show(ex.Message, LanguageManager.GetString("Ribbon_ButtonSelectCertificate"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            UpdatePodpisujAppInfo();
        }

        /// <summary>
        /// Writes the certificate to a .cer file in the temp folder and opens it with the shell's
        /// default handler for that extension.
        /// </summary>
        private void OpenCertificateInWindowsViewer(UserCertificateDto? cert)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(cert?.EncodedForm))
                {
                    Logger.Warn("Certificate EncodedForm is empty or null, cannot open certificate in Windows viewer.");
                    MessageBox.Show(LanguageManager.GetString("Msg_NoCertAvailable"), LanguageManager.GetString("Msg_CertDetailTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Save the certificate to the file system if it has EncodedForm property
                byte[] binaryData;
                try
                {
                    // Decoded as Base64 first; text that is not valid Base64 is written as its
                    // UTF-8 bytes instead, the same rule IsCertificateValid uses.
                    binaryData = Convert.FromBase64String(cert.EncodedForm.Trim());
                }
                catch (FormatException)
                {
                    binaryData = Encoding.UTF8.GetBytes(cert.EncodedForm);
                }

                // Example: serial "01AB" gives cert_01AB.cer, so reopening the same certificate
                // overwrites the same file; without a serial, the "N" GUID format gives a new
                // 32-hex-digit name each time.
                string fileName = !string.IsNullOrWhiteSpace(cert.SerialNumber) ? $"cert_{cert.SerialNumber}.cer" : $"cert_{Guid.NewGuid():N}.cer";
                string tempFilePath = Path.Combine(Path.GetTempPath(), fileName);
                File.WriteAllBytes(tempFilePath, binaryData);

                Logger.Info($"Opening certificate file in Windows default viewer: {tempFilePath}.");
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo
                {
                    FileName = tempFilePath,
                    UseShellExecute = true
                };
                System.Diagnostics.Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to open certificate in Windows default viewer", ex);
                // Any error, including a failed write or no handler for .cer files, is shown with
                // the raw exception message.
                MessageBox.Show(ex.Message, LanguageManager.GetString("Msg_CertDetailTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Signing runs in this order: check the API login, check for an open document, ask for
        /// options, export to PDF, send to the signing API, then let the user mail or save the
        /// first returned file.
        /// </summary>
        private void ButtonSign_Click(object sender, RibbonControlEventArgs e)
        {
            Logger.Info("User clicked sign button (ButtonSign).");

            // Comparing with != true also rejects a null anywhere in the chain, so a missing
            // status, account or user counts as not logged in.
            if (this.PodpisujAppInfo.AppStatus?.AccountInfo?.User?.IsApiUser != true)
            {
                Logger.Warn("Attempted signing without a logged-in user.");
                MessageBox.Show(LanguageManager.GetString("Msg_LoginRequiredToSign"), LanguageManager.GetString("Msg_WarningTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Microsoft.Office.Interop.Word.Application word = Globals.PodpisujAddIn.Application;
            // Documents.Count is checked before ActiveDocument is touched.
            if (word.Documents.Count == 0)
            {
                Logger.Warn("No document open in MS Word.");
                MessageBox.Show(LanguageManager.GetString("Msg_NoDocumentOpen"), LanguageManager.GetString("Msg_ErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Logger.Info($"Active document in MS Word is: word.ActiveDocument.Name={word.ActiveDocument.Name}, word.ActiveWindow.Caption={word.ActiveWindow.Caption}.");

            using (var signOptionsForm = new SignOptionsForm())
            {
                if (signOptionsForm.ShowDialog() != DialogResult.OK)
                {
                    Logger.Info("User cancelled signing options dialog.");
                    return;
                }

                Logger.Info($"Selected signature parameters: forceASiC={signOptionsForm.ForceASiC}, addTimestamp={signOptionsForm.AddTimestamp}.");

                // An empty Name falls back to the window caption. The extension is then stripped
                // and .pdf added, so "Report.docx" becomes Report.pdf in the temp folder,
                // replacing any earlier file of that name.
                string fileName = string.IsNullOrEmpty(word.ActiveDocument.Name) ? word.ActiveWindow.Caption : word.ActiveDocument.Name;
                string tempPath = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(fileName) + ".pdf");
                try
                {
                    // Export active document to temporary PDF
                    Logger.Info($"Exporting active document to temporary PDF {tempPath}.");
                    // Exports the whole document as PDF/A-1 (UseISO19005_1) with Word bookmarks
                    // and structure tags; From and To apply only to page-range exports, so with
                    // wdExportAllDocument every page is written.
                    word.ActiveDocument.ExportAsFixedFormat(
                        OutputFileName: tempPath,
                        ExportFormat: WdExportFormat.wdExportFormatPDF,
                        OpenAfterExport: false,
                        OptimizeFor: WdExportOptimizeFor.wdExportOptimizeForPrint,
                        Range: WdExportRange.wdExportAllDocument,
                        From: 1,
                        To: 1,
                        Item: WdExportItem.wdExportDocumentContent,
                        IncludeDocProps: true,
                        KeepIRM: true,
                        CreateBookmarks: WdExportCreateBookmarks.wdExportCreateWordBookmarks,
                        DocStructureTags: true,
                        BitmapMissingFonts: true,
                        UseISO19005_1: true,
                        FixedFormatExtClassPtr: Missing.Value
                    );

                    Logger.Info("PDF export successful. Sending request to /sign ...");
                }
                catch (Exception ex)
                {
                    Logger.Error("Error during document export execution", ex);
                    MessageBox.Show(LanguageManager.GetString("Msg_ExportError", ex.Message), LanguageManager.GetString("Msg_ExportErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // An export failure returns before the signing step, so no request is sent.
                    return;
                }

                try
                {
                    SignatureApiClient apiClient = GetSignatureApiClient();
                    // The request carries the bare file name and the PDF bytes read back from
                    // disk; ASiC and timestamp come straight from the options dialog.
                    List<SignedFileDto> resultFiles = apiClient.SignDocument(
                        filePath: Path.GetFileName(tempPath),
                        fileData: File.ReadAllBytes(tempPath),
                        asice: signOptionsForm.ForceASiC,
                        signTogether: SignTogetherOption.False,
                        addTimestamp: signOptionsForm.AddTimestamp,
                        digestOnly: false
                    );
                    // Only the first returned file is offered. An empty list ends the flow without
                    // a message, and the finally below still removes the temporary PDF.
                    SignedFileDto? resultFile = resultFiles.Count > 0 ? resultFiles[0] : null;

                    // Show options how to proceed with signed document
                    if (resultFile is not null)
                    {
                        using (var afterSignForm = new AfterSignActionForm())
                        {
                            var resultPostAction = afterSignForm.ShowDialog();
                            // The dialog result picks the action: Yes sends by e-mail, OK saves to
                            // disk, and anything else is only logged.
                            if (resultPostAction == DialogResult.Yes)
                            {
                                SendFileByEmail(resultFile.Name, resultFile.BinaryData);
                            }
                            else if (resultPostAction == DialogResult.OK)
                            {
                                SaveFileToDisk(resultFile.Name, resultFile.BinaryData);
                            }
                            else
                                Logger.Info("User cancelled action after signing document (neither saved nor sent).");
                        }
                    }

                    // A return inside try still runs finally, so the temporary PDF is deleted
                    // after success, after an error and after an empty result.
                    return;
                }
                catch (Exception ex)
                {
                    Logger.Error("Error during document signing execution", ex);
                    MessageBox.Show(LanguageManager.GetString("Msg_SignError", ex.Message), LanguageManager.GetString("Msg_SignErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    // Remove temporary generated PDF file
                    if (File.Exists(tempPath))
                    {
                        // A failed delete, for example while the file is still in use, is only
                        // logged.
                        try { File.Delete(tempPath); }
                        catch (Exception ex) { Logger.Warn($"Failed to remove temporary file {tempPath}: {ex.Message}"); }
                    }
                }
            }
        }

        /// <summary>
        /// A refresh after OK picks up changed credentials, which feed the button states and
        /// tooltips through GetSignatureApiClient().HasCredentials; Cancel leaves the ribbon
        /// unchanged.
        /// </summary>
        private void ButtonSettings_Click(object sender, RibbonControlEventArgs e)
        {
            Logger.Info("User clicked settings button (ButtonSettings).");

            using (var settingsForm = new SettingsForm())
            {
                if (settingsForm.ShowDialog() == DialogResult.OK)
                {
                    Logger.Info("Settings were changed and saved. Refreshing UI state.");
                    RefreshRibbonUI();
                }
            }
        }

        private void ButtonAbout_Click(object sender, RibbonControlEventArgs e)
        {
            Logger.Info("User clicked about button (ButtonAbout).");

            using (var aboutForm = new AboutForm())
            {
                aboutForm.ShowDialog();
            }
        }

        /// <summary>
        /// Runs once on a pool thread. It downloads the download page with a 10-second timeout,
        /// blocking on the result because it is already off the UI thread, picks the highest
        /// version link and posts it to the UI thread. Network, timeout and parse failures are
        /// logged and leave LatestVersionInfo unchanged, so the update button stays hidden.
        /// </summary>
        private void OnCheckLatestVersionTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (Interlocked.CompareExchange(ref _isCheckingLatestVersion, 1, 0) == 0)
            {
                try
                {
                    string lastVersionUrl = "https://updates.example/staticweb/downloads/msoffice-addin";
                    using (var httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                    {
                        // An empty or whitespace-only page is ignored.
                        string html = httpClient.GetStringAsync(lastVersionUrl).GetAwaiter().GetResult();
                        if (!string.IsNullOrWhiteSpace(html))
                        {
                            var (latestVersion, latestDownloadUrl) = ParseLatestVersionFromHtml(html);
                            // Both parts are required; ParseLatestVersionFromHtml returns both or
                            // neither.
                            if (latestVersion is not null && latestDownloadUrl is not null)
                            {
                                Logger.Info($"Latest version parsed: {latestVersion} ({latestDownloadUrl})");
                                SetLatestVersionInfoOnMainThread(new PublishedVersionInfo { Version = latestVersion, DownloadUrl = latestDownloadUrl });
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Warn($"Failed to check for update: {ex.Message}");
                }
                finally
                {
                    Interlocked.Exchange(ref _isCheckingLatestVersion, 0);
                }
            }
        }

        /// <summary>
        /// Scans every quoted href ending in PodpisujWordAddin-&lt;version&gt;.exe, ignoring case,
        /// with three or four numeric version parts, and keeps the highest by Version comparison.
        /// Example: links to -1.2.9.exe and -1.2.10.exe give 1.2.10, because Version compares
        /// numerically where a string sort would pick 1.2.9.
        /// </summary>
        private (Version? latestVersion, string? downloadUrl) ParseLatestVersionFromHtml(string html)
        {
            try
            {
                Version? latestVersion = null;
                string? latestDownloadUrl = null;

                // Relative hrefs are resolved against this folder URI; the trailing slash makes
                // "file.exe" resolve inside the folder instead of replacing its last segment.
                Uri baseUri = new Uri("https://updates.example/staticweb/downloads/msoffice-addin/");
                foreach (Match match in Regex.Matches(html, @"href\s*=\s*[""']([^""']*PodpisujWordAddin-(\d+\.\d+\.\d+(?:\.\d+)?)\.exe)[""']", RegexOptions.IgnoreCase))
                {
                    // Group 1 is the whole quoted href; group 2 is only the version digits.
                    string href = match.Groups[1].Value;
                    string versionText = match.Groups[2].Value;

                    if (!string.IsNullOrWhiteSpace(href) && System.Version.TryParse(versionText, out Version? version))
                    {
                        // On a tie the first link is kept; only a strictly higher version replaces
                        // it.
                        if (latestVersion is null || version > latestVersion)
                        {
                            latestVersion = version;
                            latestDownloadUrl = new Uri(baseUri, href).AbsoluteUri;
                        }
                    }
                }

                return (latestVersion, latestDownloadUrl);
            }
            catch (Exception ex)
            {
                // A regex or Uri failure returns (null, null) instead of a partial result.
                Logger.Warn($"Error parsing version from HTML: {ex.Message}");
            }

            return (null, null);
        }

        /// <summary>
        /// Post queues the assignment asynchronously, so the setter and the refresh it triggers run
        /// on the UI thread later. When the caller is already on that thread, or before Load has
        /// captured a context, the value is set directly.
        /// </summary>
        private void SetLatestVersionInfoOnMainThread(PublishedVersionInfo value)
        {
            if (_syncContext is not null && SynchronizationContext.Current != _syncContext)
            {
                // Called by non-UI thread => ensure UI marshalling
                _syncContext.Post(_ => LatestVersionInfo = value, null);
            }
            else
            {
                // UI thread
                LatestVersionInfo = value;
            }
        }

        /// <summary>
        /// Downloads the installer to the temp folder through DownloadProgressForm, then asks
        /// before launching it. It returns at once when no version is known.
        /// </summary>
        private void ButtonUpdate_Click(object sender, RibbonControlEventArgs e)
        {
            Logger.Info("User clicked update button.");

            if (LatestVersionInfo is null || LatestVersionInfo.Version is null)
                return;

            // The update check sets DownloadUrl together with Version, so a non-null Version comes
            // with a URL.
            string url = LatestVersionInfo.DownloadUrl!;
            string tempPath = Path.GetTempPath();
            // Example: a URL ending in /PodpisujWordAddin-1.2.10.exe saves under that name; a last
            // segment that is empty or not an .exe is replaced by PodpisujWordAddin.exe.
            string fileName = Path.GetFileName(url);
            if (string.IsNullOrWhiteSpace(fileName) || !fileName.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
            {
                fileName = "PodpisujWordAddin.exe";
            }
            string savePath = Path.Combine(tempPath, fileName);

            using (var form = new DownloadProgressForm(url, savePath))
            {
                var downloadResult = form.ShowDialog();
                if (downloadResult == DialogResult.OK)
                {
                    // Only Yes launches the installer; No and Cancel leave the downloaded file in
                    // the temp folder.
                    if (MessageBox.Show(LanguageManager.GetString("Update_InstallPromptMessage", LatestVersionInfo.Version.ToString()), LanguageManager.GetString("Update_InstallPromptTitle"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        try
                        {
                            var startInfo = new System.Diagnostics.ProcessStartInfo
                            {
                                FileName = savePath,
                                UseShellExecute = true
                            };
                            System.Diagnostics.Process.Start(startInfo);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("Failed to start installer", ex);
                            MessageBox.Show(LanguageManager.GetString("Update_ErrorMessage", ex.Message), LanguageManager.GetString("Update_ErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                else if (downloadResult == DialogResult.Abort)
                {
                    // Abort marks a failed download, and the form's ErrorMessage, or an empty
                    // string, fills the localized text; other results, such as Cancel, show
                    // nothing.
                    MessageBox.Show(LanguageManager.GetString("Update_ErrorMessage", (form.ErrorMessage ?? string.Empty)), LanguageManager.GetString("Update_ErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// The save dialog starts in the configured output folder, or in Documents when none is
        /// set; a folder that no longer exists is not applied, and the dialog picks its own start.
        /// </summary>
        private void SaveFileToDisk(string filename, byte[] filebytes)
        {
            // Show SaveFileDialog
            string initialFolder = UserConfig.Default.DefaultOutputFolder;
            if (string.IsNullOrWhiteSpace(initialFolder))
            {
                initialFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                if (!string.IsNullOrWhiteSpace(initialFolder) && Directory.Exists(initialFolder))
                {
                    saveFileDialog.InitialDirectory = initialFolder;
                }

                // Names ending in .asice get the ASiC filter; every other name gets the PDF
                // filter.
                bool isAsice = filename is not null && filename.EndsWith(".asice", StringComparison.OrdinalIgnoreCase);
                saveFileDialog.Filter = isAsice ? LanguageManager.GetString("SaveDialog_FilterASiC") : LanguageManager.GetString("SaveDialog_FilterPDF");
                // The extension of the returned name, such as .asice, is added when the user types
                // a name without one.
                saveFileDialog.DefaultExt = Path.GetExtension(filename)!;
                saveFileDialog.FileName = filename ?? "";
                saveFileDialog.Title = LanguageManager.GetString("SaveDialog_Title");

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Write errors are not caught here; they reach the catch in ButtonSign_Click
                    // and are shown as a signing error.
                    File.WriteAllBytes(saveFileDialog.FileName, filebytes);
                    Logger.Info($"Signed document successfully saved to: {saveFileDialog.FileName}.");
                    MessageBox.Show(LanguageManager.GetString("Msg_DocumentSaveSuccess", saveFileDialog.FileName), LanguageManager.GetString("Msg_SignCompletedTitle"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Writes the signed file under its own name to a new temp subfolder and builds a localized
        /// subject and body, adding the user's name and tenant when they are known. It then tries
        /// Outlook, then Simple MAPI, and last opens Explorer with the file selected so it can be
        /// attached by hand.
        /// </summary>
        private void SendFileByEmail(string filename, byte[] filebytes)
        {
            // Save signed PDF to the temporary folder with original document name
            // (in a folder of its own: the temporary PDF export of the same name is removed after signing)
            string tempFilePath = Path.Combine(Path.GetTempPath(), "PodpisujSigned_" + Guid.NewGuid().ToString("N"), filename);
            try
            {
                Logger.Info($"Preparing email attachment in temporary file: {tempFilePath}.");
                // The GUID-named folder is new, so it is created before the file is written.
                Directory.CreateDirectory(Path.GetDirectoryName(tempFilePath)!);
                File.WriteAllBytes(tempFilePath, filebytes);

                // Prepare email subject and contents - localized
                string subject = LanguageManager.GetString("Email_Subject", filename);
                string body = LanguageManager.GetString("Email_Body", filename);

                // Get user details and tenant details for email contents - if user was logged in
                UserDetailDto? userDetail = this.PodpisujAppInfo.AppStatus?.AccountInfo?.User;
                // First and last name are joined by a space; when both are empty the result is a
                // single space, which IsNullOrWhiteSpace rejects below, so nothing is appended.
                string? userFullName = userDetail is not null ? $"{userDetail.FirstName} {userDetail.LastName}" : null;
                string? tenantName = this.PodpisujAppInfo.AppStatus?.AccountInfo?.Tenant?.Name;

                // Each extra part is added as AppendLine and then the text, so body B with name N
                // and tenant T becomes three lines: B, N, T.
                var bodyContent = new StringBuilder(body);
                if (!string.IsNullOrWhiteSpace(userFullName))
                    bodyContent.AppendLine().Append(userFullName);
                if (!string.IsNullOrWhiteSpace(tenantName))
                    bodyContent.AppendLine().Append(tenantName);
                body = bodyContent.ToString();

                if (!SendFileByOutlook(tempFilePath, subject, body))
                {
                    // Fallback to Simple MAPI
                    Logger.Info("Outlook COM Interop unavailable, trying Simple MAPI ...");
                    // A false result from SendEmailWithAttachment leads to the last fallback,
                    // which opens Explorer with /select on the file and shows its path in a
                    // warning.
                    if (!MapiEmailHelper.SendEmailWithAttachment(tempFilePath, filename, subject, body))
                    {
                        // Fallback - show in Windows Explorer and let user to attach document manually to an email message
                        System.Diagnostics.Process.Start("explorer.exe", $"/select,\"{tempFilePath}\"");
                        MessageBox.Show(LanguageManager.GetString("Msg_EmailAttachmentError", tempFilePath), LanguageManager.GetString("Msg_EmailSendTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error creating email message", ex);
                MessageBox.Show(LanguageManager.GetString("Msg_EmailPrepareError", ex.Message), LanguageManager.GetString("Msg_EmailErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Late-bound Outlook automation. It returns false when Outlook's ProgID is not registered
        /// or any COM call throws, which lets the caller fall back to MAPI, and true once the new
        /// message window is shown.
        /// </summary>
        private bool SendFileByOutlook(string filepath, string subject, string body)
        {
            try
            {
                // Create Microsoft Outlook COM Interop instance
                Type? type = Type.GetTypeFromProgID("Outlook.Application");
                if (type is null)
                {
                    return false;
                }
                dynamic outlookApp = Activator.CreateInstance(type)!;

                // Create new email ...
                dynamic mailItem = outlookApp.CreateItem(0); // 0 = MailItem
                mailItem.Subject = subject;
                mailItem.Body = body;
                // The arguments after the path are Outlook's attachment type (1, by value),
                // position 1 and a display name taken from the file name.
                mailItem.Attachments.Add(filepath, 1, 1, Path.GetFileName(filepath));
                // Display(false) shows the message non-modally, so the user edits and sends it in
                // Outlook while Word stays usable.
                mailItem.Display(false);

                Logger.Info("New email message successfully created in MS Outlook.");
                return true;
            }
            catch (Exception ex)
            {
                Logger.Warn($"Outlook COM activation failed: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// A new client is built on each call from the current saved settings, so changed settings
        /// take effect at once, and a blank organization id is passed as null. The log line records
        /// only whether an API key is present, never its value. The endpoint is a fixed local
        /// loopback address.
        /// </summary>
        private SignatureApiClient GetSignatureApiClient()
        {
            string apiKey = UserConfig.Default.PodpisujApiKey;
            string partnerId = UserConfig.Default.PartnerId;
            string? organizationId = string.IsNullOrWhiteSpace(UserConfig.Default.OrganizationId) ? null : UserConfig.Default.OrganizationId;
            string? username = UserConfig.Default.Username;
            Logger.Debug($"Creating SignatureApiClient: username='{username}', partnerId='{partnerId}', orgId='{organizationId}', apiKey='{!string.IsNullOrWhiteSpace(apiKey)}'.");
            return new SignatureApiClient(username, partnerId, organizationId, apiKey, "http://127.0.0.1:14741");
        }

        /// <summary>
        /// Same marshalling as SetLatestVersionInfoOnMainThread: calls from the poll timer post to
        /// the UI context, while button handlers on the UI thread assign directly, so the ribbon
        /// refreshes before the handler returns.
        /// </summary>
        private void SetPodpisujAppInfoOnMainThread(PodpisujAppInfo value)
        {
            if (_syncContext is not null && SynchronizationContext.Current != _syncContext)
            {
                // Called by non-UI thread => ensure UI marshalling
                _syncContext.Post(_ => PodpisujAppInfo = value, null);
            }
            else
            {
                // UI thread
                PodpisujAppInfo = value;
            }
        }

        /// <summary>
        /// Only a file-existence check on the default install path.
        /// </summary>
        public static bool IsAppInstalled()
        {
            return File.Exists(DefaultPodpisujExePath);
        }

        /// <summary>
        /// Matches any process named Podpisuj, whatever its path; the Process objects are disposed
        /// in finally after counting.
        /// </summary>
        public static bool IsAppRunning()
        {
            var processes = System.Diagnostics.Process.GetProcessesByName(@"Podpisuj");
            try
            {
                return processes.Length > 0;
            }
            finally
            {
                foreach (var process in processes)
                    process.Dispose();
            }
        }

        /// <summary>
        /// Builds a new snapshot. It first reads the installed and running flags. The status is
        /// fetched only when the process runs, and the certificate only when credentials exist and
        /// the status shows a user with an e-mail who is logged in through the API. An exception
        /// keeps the values gathered before it, for example running true with no status when
        /// GetAppStatus throws, and that partial snapshot is still published.
        /// </summary>
        private void UpdatePodpisujAppInfo()
        {
            // Default values
            bool appInstalled = false;
            bool appRunning = false;
            AppStatusDto? appStatus = null;
            UserCertificateDto? userCertificate = null;

            try
            {
                // Check if app is installed
                appInstalled = IsAppInstalled();

                // Check if app is running
                appRunning = IsAppRunning();
                if (appRunning)
                {
                    // Try to connect to the running application
                    SignatureApiClient apiClient = GetSignatureApiClient();
                    appStatus = apiClient.GetAppStatus();
                    bool appStatusAvailable = appStatus is not null;
                    string? userEmail = appStatus?.AccountInfo?.User?.Email;
                    bool userAvailable = appStatusAvailable && !string.IsNullOrEmpty(userEmail);
                    bool userLoggedInApi = appStatusAvailable && (appStatus?.AccountInfo?.User?.IsApiUser ?? false);

                    if (apiClient.HasCredentials && userAvailable && userLoggedInApi)
                    {
                        userCertificate = apiClient.GetUserCertificate();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Warn($"Exception caught while getting app info: {ex.Message}");
            }

            try
            {
                // Publishing is kept apart from gathering, so a failure while gathering still
                // replaces the old snapshot.
                SetPodpisujAppInfoOnMainThread(new PodpisujAppInfo
                {
                    AppInstalled = appInstalled,
                    AppRunning = appRunning,
                    AppStatus = appStatus,
                    UserCertificate = userCertificate
                });
            }
            catch (Exception ex)
            {
                Logger.Error($"Exception caught while setting app info on main thread: {ex.Message}");
            }
        }

        /// <summary>
        /// Derives every label, enabled flag and visibility from the current snapshot, the saved
        /// settings and the version info, then invalidates the ribbon so Office redraws it. Called
        /// from Load, both change events, language changes and after settings are saved.
        /// </summary>
        private void RefreshRibbonUI()
        {
            bool appRunning = this.PodpisujAppInfo?.AppRunning ?? false;
            var appStatus = this.PodpisujAppInfo?.AppStatus;
            var userCertificate = this.PodpisujAppInfo?.UserCertificate;
            bool appStatusAvailable = appStatus is not null;
            bool apiMode = appStatus?.AppInfo?.IsInApiMode ?? false;
            string? userEmail = appStatus?.AccountInfo?.User?.Email;
            bool userAvailable = appStatusAvailable && !string.IsNullOrEmpty(userEmail);
            bool userLoggedInApi = appStatus?.AccountInfo?.User?.IsApiUser ?? false;
            // Saved settings are read on every refresh, so edited credentials show up without
            // waiting for a new poll.
            bool isApiCredentialsPresent = GetSignatureApiClient().HasCredentials;

            // Update top level section contents
            this.TabPodpisuj.Label = LanguageManager.GetString("Ribbon_TabPodpisuj");

            // Update "Actions" group elements
            this.GroupActions.Label = LanguageManager.GetString("Ribbon_GroupActions");
            this.ButtonLogin.Label = LanguageManager.GetString("Ribbon_ButtonLogin");
            // Example: status present, a user with an e-mail but IsApiUser false, not in API mode,
            // credentials saved: login and logout are enabled, certificate selection and signing
            // are disabled.
            this.ButtonLogin.Enabled = appStatusAvailable && (!userAvailable || !userLoggedInApi) && !apiMode && isApiCredentialsPresent;
            this.ButtonLogout.Label = LanguageManager.GetString("Ribbon_ButtonLogout");
            // Logout needs only a user with an e-mail, not an API login or saved credentials.
            this.ButtonLogout.Enabled = appStatusAvailable && userAvailable && !apiMode;
            this.ButtonSelectCertificate.Label = LanguageManager.GetString("Ribbon_ButtonSelectCertificate");
            this.ButtonSelectCertificate.Enabled = appStatusAvailable && userAvailable && userLoggedInApi && !apiMode && isApiCredentialsPresent;
            this.ButtonSign.Label = LanguageManager.GetString("Ribbon_ButtonSign");
            // Signing and certificate selection share the same rule; ButtonSign_Click repeats the
            // IsApiUser test itself.
            this.ButtonSign.Enabled = appStatusAvailable && userAvailable && userLoggedInApi && !apiMode && isApiCredentialsPresent;

            // Update "Miscellaneous" group elements
            this.GroupMisc.Label = LanguageManager.GetString("Ribbon_GroupMisc");
            this.ButtonSettings.Label = LanguageManager.GetString("Ribbon_ButtonSettings");
            this.ButtonSettings.Enabled = true;
            this.ButtonAbout.Label = LanguageManager.GetString("Ribbon_ButtonAbout");
            this.ButtonAbout.Enabled = true;
            this.ButtonUpdate.Label = LanguageManager.GetString("Ribbon_ButtonUpdate");
            this.ButtonUpdate.ScreenTip = LanguageManager.GetString("Ribbon_UpdateScreenTip");
            this.ButtonUpdate.SuperTip = LanguageManager.GetString("Ribbon_UpdateSuperTip", PodpisujAddIn.Version, LatestVersionInfo.Version?.ToString());
            // The button appears only when a parsed version is strictly newer than the running
            // add-in, for example 1.2.10 against 1.2.9; the tooltip text is filled even while the
            // button is hidden.
            this.ButtonUpdate.Visible = LatestVersionInfo.Version != null && LatestVersionInfo.Version > PodpisujAddIn.Version;

            // Update "Session" group elements
            this.GroupSession.Label = LanguageManager.GetString("Ribbon_GroupSession");
            Color statusColor;
            string labelKey, tooltipHeadingKey, tooltipDescriptionKey;
            // The checks run in priority order, and the first failing one sets the state: not
            // running, no status, API mode, no user e-mail, not logged in through the API,
            // otherwise ready. Example: running, status present and API mode on gives the orange
            // API-mode label even when a user is logged in.
            if (!appRunning)
            {
                statusColor = StatusRed;
                labelKey = "Ribbon_AppStatusNotRunning";
                tooltipHeadingKey = "Ribbon_StatusNotRunningScreenTip";
                tooltipDescriptionKey = "Ribbon_StatusNotRunningSuperTip";
            }
            else if (!appStatusAvailable)
            {
                statusColor = StatusRed;
                labelKey = "Ribbon_AppStatusNotAvailable";
                tooltipHeadingKey = "Ribbon_StatusNotAvailableScreenTip";
                tooltipDescriptionKey = "Ribbon_StatusNotAvailableSuperTip";
            }
            else if (apiMode)
            {
                statusColor = StatusYellow;
                labelKey = "Ribbon_AppStatusInApiMode";
                tooltipHeadingKey = "Ribbon_AppStatusInApiModeScreenTip";
                tooltipDescriptionKey = "Ribbon_AppStatusInApiModeSuperTip";
            }
            else if (!userAvailable)
            {
                statusColor = StatusYellow;
                labelKey = "Ribbon_UserNotLoggedIn";
                tooltipHeadingKey = "Ribbon_ButtonUserScreenTip";
                // The tooltip text depends on whether credentials are saved;
                // ButtonSessionState_Click likewise opens settings when none exist.
                tooltipDescriptionKey = isApiCredentialsPresent ? "Ribbon_UserNotLoggedInSuperTip" : "Ribbon_UserNotLoggedInNoCredentialsSuperTip";
            }
            else if (!userLoggedInApi)
            {
                statusColor = StatusYellow;
                labelKey = "Ribbon_UserManualMode";
                tooltipHeadingKey = "Ribbon_UserManualModeScreenTip";
                tooltipDescriptionKey = "Ribbon_UserManualModeSuperTip";
            }
            else
            {
                statusColor = StatusGreen;
                labelKey = "Ribbon_SessionStateReady";
                tooltipHeadingKey = "Ribbon_UserLoggedInApiScreenTip";
                tooltipDescriptionKey = "Ribbon_UserLoggedInApiSuperTip";
            }
            this.ButtonSessionState.ShowImage = true;
            // A new 32-pixel dot is drawn on every refresh.
            this.ButtonSessionState.Image = CreateCircleBitmap(statusColor, 32);
            this.ButtonSessionState.Label = LanguageManager.GetString(labelKey);
            this.ButtonSessionState.ScreenTip = LanguageManager.GetString(tooltipHeadingKey);
            this.ButtonSessionState.SuperTip = LanguageManager.GetString(tooltipDescriptionKey);

            // A non-null userEmail means the status, account and user objects exist, which is what
            // makes the null-forgiving operators below hold.
            this.ButtonSessionUser.Visible = userEmail != null;
            if (this.ButtonSessionUser.Visible)
            {
                this.ButtonSessionUser.Label = $"{appStatus!.AccountInfo!.User!.FirstName} {appStatus.AccountInfo.User.LastName} ({userEmail})";
            }
            this.ButtonSessionUser.ScreenTip = LanguageManager.GetString("Ribbon_ButtonSessionUserScreenTip");
            this.ButtonSessionUser.SuperTip = LanguageManager.GetString("Ribbon_ButtonSessionUserSuperTip");

            this.ButtonSessionTenant.Visible = userEmail != null;
            if (this.ButtonSessionTenant.Visible)
            {
                string? tenantName = appStatus!.AccountInfo!.Tenant?.Name;
                // A missing or blank tenant name shows the localized no-tenant text.
                this.ButtonSessionTenant.Label = !string.IsNullOrWhiteSpace(tenantName) ? tenantName : LanguageManager.GetString("Ribbon_NoTenant");
            }
            this.ButtonSessionTenant.ScreenTip = LanguageManager.GetString("Ribbon_ButtonSessionTenantScreenTip");
            this.ButtonSessionTenant.SuperTip = LanguageManager.GetString("Ribbon_ButtonSessionTenantSuperTip");

            this.ButtonSessionUserCertificate.Visible = userEmail != null;
            if (this.ButtonSessionUserCertificate.Visible)
            {
                // A certificate counts as available only with a non-blank subject common name; its
                // dates are then checked for validity.
                bool certificateAvailable = userAvailable && userCertificate is not null && !string.IsNullOrWhiteSpace(userCertificate.SubjectDN?.CommonName);
                if (certificateAvailable)
                {
                    bool certificateValid = IsCertificateValid(userCertificate);
                    this.ButtonSessionUserCertificate.Label = $"{userCertificate!.SubjectDN!.CommonName} ({(certificateValid ? LanguageManager.GetString("Ribbon_CertValid") : LanguageManager.GetString("Ribbon_CertExpired"))})";
                    this.ButtonSessionUserCertificate.ScreenTip = LanguageManager.GetString("Ribbon_ButtonSessionUserCertificateScreenTip");
                    this.ButtonSessionUserCertificate.SuperTip = LanguageManager.GetString("Ribbon_ButtonSessionUserCertificateSuperTip");
                }
                else
                {
                    this.ButtonSessionUserCertificate.Label = LanguageManager.GetString("Ribbon_CertNotSelected");
                    // Clearing the tooltips keeps earlier certificate text from showing when no
                    // certificate is selected.
                    this.ButtonSessionUserCertificate.ScreenTip = "";
                    this.ButtonSessionUserCertificate.SuperTip = "";
                }
            }

            try
            {
                // Invalidate makes Office query every control again, and ScreenRefresh repaints
                // Word; errors here are only logged.
                this.RibbonUI?.Invalidate();
                Globals.PodpisujAddIn?.Application?.ScreenRefresh();
            }
            catch (Exception ex)
            {
                Logger.Error("Exception caught while trying to refresh ribbon UI", ex);
            }
        }

        /// <summary>
        /// Valid means the current local time lies between NotBefore and NotAfter, both bounds
        /// included; no chain or revocation check is made. Blank data or an unreadable certificate
        /// counts as invalid.
        /// </summary>
        private bool IsCertificateValid(UserCertificateDto? cert)
        {
            if (cert is null || string.IsNullOrWhiteSpace(cert.EncodedForm))
            {
                return false;
            }

            try
            {
                byte[] binaryData;
                try
                {
                    binaryData = Convert.FromBase64String(cert.EncodedForm.Trim());
                }
                catch (FormatException)
                {
                    // In case when the certificate is not encoded as Base64 string, use plain text bytes
                    binaryData = Encoding.UTF8.GetBytes(cert.EncodedForm);
                }

                using var x509 = new X509Certificate2(binaryData);
                // X509Certificate2 reports NotBefore and NotAfter in local time, so DateTime.Now
                // is the matching clock.
                DateTime now = DateTime.Now;
                return now >= x509.NotBefore && now <= x509.NotAfter;
            }
            catch (Exception ex)
            {
                Logger.Warn($"Failed to validate certificate via X509Certificate2: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Draws a status dot: a translucent outer disc as a halo and a smaller, vertically shaded
        /// inner disc. Example for size 32: the outer margin of 4 gives a 24-pixel disc at (4,4);
        /// the stroke is max(1.5, 2.72) = 2.72, so the inner disc starts at 6.72 and is 18.56
        /// pixels wide. The caller owns the returned bitmap.
        /// </summary>
        private Bitmap CreateCircleBitmap(Color color, int size)
        {
            var bitmap = new Bitmap(size, size);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                // The transparent background lets the ribbon colour show around the circle.
                g.Clear(Color.Transparent);

                float outerMargin = size * 0.125f;
                // The stroke has a 1.5-pixel floor so that small icons keep a visible halo ring;
                // for size 16, 0.085 × 16 = 1.36 would fall below it.
                float stroke = Math.Max(1.5f, size * 0.085f);
                float innerMargin = outerMargin + stroke;

                var outerRect = new RectangleF(outerMargin, outerMargin, size - outerMargin * 2, size - outerMargin * 2);
                var innerRect = new RectangleF(innerMargin, innerMargin, size - innerMargin * 2, size - innerMargin * 2);

                // halo – translucent
                using (var haloBrush = new SolidBrush(Color.FromArgb(55, color)))
                    g.FillEllipse(haloBrush, outerRect);

                // inner – main color
                var dark = Color.FromArgb(230,
                    Math.Max(0, color.R - 30),
                    Math.Max(0, color.G - 30),
                    Math.Max(0, color.B - 30));
                // The top shade is darker and more opaque (each channel minus 30, floored at 0,
                // alpha 230), and the bottom shade is lighter and more see-through (plus 25,
                // capped at 255, alpha 195); a channel of 20 gives 0 and 45. Vertical mode places
                // the first colour at the top.
                var light = Color.FromArgb(195,
                    Math.Min(255, color.R + 25),
                    Math.Min(255, color.G + 25),
                    Math.Min(255, color.B + 25));

                using (var brush = new LinearGradientBrush(innerRect, dark, light, LinearGradientMode.Vertical))
                {
                    // TileFlipXY mirrors the gradient outside its rectangle instead of restarting
                    // it, so anti-aliased pixels just past the bounds take edge colours.
                    brush.WrapMode = WrapMode.TileFlipXY;
                    g.FillEllipse(brush, innerRect);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Designer-generated layout: creates the tab, its three groups and their buttons, applies
        /// resource values, and wires the Click handlers and Load. RefreshRibbonUI overwrites the
        /// labels at runtime. ButtonSessionUser and ButtonSessionTenant get no Click handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PodpisujRibbon));
            this.TabPodpisuj = this.Factory.CreateRibbonTab();
            this.GroupActions = this.Factory.CreateRibbonGroup();
            this.ButtonLogin = this.Factory.CreateRibbonButton();
            this.ButtonLogout = this.Factory.CreateRibbonButton();
            this.ButtonSelectCertificate = this.Factory.CreateRibbonButton();
            this.ButtonSign = this.Factory.CreateRibbonButton();
            this.GroupMisc = this.Factory.CreateRibbonGroup();
            this.ButtonSettings = this.Factory.CreateRibbonButton();
            this.ButtonAbout = this.Factory.CreateRibbonButton();
            this.ButtonUpdate = this.Factory.CreateRibbonButton();
            this.GroupSession = this.Factory.CreateRibbonGroup();
            this.ButtonSessionState = this.Factory.CreateRibbonButton();
            this.ButtonSessionUser = this.Factory.CreateRibbonButton();
            this.ButtonSessionTenant = this.Factory.CreateRibbonButton();
            this.ButtonSessionUserCertificate = this.Factory.CreateRibbonButton();
            this.TabPodpisuj.SuspendLayout();
            this.GroupActions.SuspendLayout();
            this.GroupMisc.SuspendLayout();
            this.GroupSession.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabPodpisuj
            // 
            this.TabPodpisuj.ControlId.ControlIdType = RibbonControlIdType.Office;
            this.TabPodpisuj.Groups.Add(this.GroupActions);
            this.TabPodpisuj.Groups.Add(this.GroupMisc);
            this.TabPodpisuj.Groups.Add(this.GroupSession);
            resources.ApplyResources(this.TabPodpisuj, "TabPodpisuj");
            this.TabPodpisuj.Name = "TabPodpisuj";
            // 
            // GroupActions
            // 
            this.GroupActions.Items.Add(this.ButtonLogin);
            this.GroupActions.Items.Add(this.ButtonLogout);
            this.GroupActions.Items.Add(this.ButtonSelectCertificate);
            this.GroupActions.Items.Add(this.ButtonSign);
            resources.ApplyResources(this.GroupActions, "GroupActions");
            this.GroupActions.Name = "GroupActions";
            // 
            // ButtonLogin
            // 
            this.ButtonLogin.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.ButtonLogin.Image = Properties.Resources.ic_fluent_person_32_regular;
            resources.ApplyResources(this.ButtonLogin, "ButtonLogin");
            this.ButtonLogin.Name = "ButtonLogin";
            this.ButtonLogin.ShowImage = true;
            this.ButtonLogin.Click += new RibbonControlEventHandler(this.ButtonLogin_Click);
            // 
            // ButtonLogout
            // 
            this.ButtonLogout.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.ButtonLogout.Image = Properties.Resources.ic_fluent_sign_out_32_regular;
            resources.ApplyResources(this.ButtonLogout, "ButtonLogout");
            this.ButtonLogout.Name = "ButtonLogout";
            this.ButtonLogout.ShowImage = true;
            this.ButtonLogout.Click += new RibbonControlEventHandler(this.ButtonLogout_Click);
            // 
            // ButtonSelectCertificate
            // 
            this.ButtonSelectCertificate.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.ButtonSelectCertificate.Image = Properties.Resources.ic_fluent_certificate_32_regular;
            resources.ApplyResources(this.ButtonSelectCertificate, "ButtonSelectCertificate");
            this.ButtonSelectCertificate.Name = "ButtonSelectCertificate";
            this.ButtonSelectCertificate.ShowImage = true;
            this.ButtonSelectCertificate.Click += new RibbonControlEventHandler(this.ButtonSelectCertificate_Click);
            // 
            // ButtonSign
            // 
            this.ButtonSign.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.ButtonSign.Image = Properties.Resources.ic_fluent_document_signature_32_regular;
            resources.ApplyResources(this.ButtonSign, "ButtonSign");
            this.ButtonSign.Name = "ButtonSign";
            this.ButtonSign.ShowImage = true;
            this.ButtonSign.Click += new RibbonControlEventHandler(this.ButtonSign_Click);
            // 
            // GroupMisc
            // 
            this.GroupMisc.Items.Add(this.ButtonSettings);
            this.GroupMisc.Items.Add(this.ButtonAbout);
            this.GroupMisc.Items.Add(this.ButtonUpdate);
            resources.ApplyResources(this.GroupMisc, "GroupMisc");
            this.GroupMisc.Name = "GroupMisc";
            // 
            // ButtonSettings
            // 
            this.ButtonSettings.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.ButtonSettings.Image = Properties.Resources.ic_fluent_settings_32_regular;
            resources.ApplyResources(this.ButtonSettings, "ButtonSettings");
            this.ButtonSettings.Name = "ButtonSettings";
            this.ButtonSettings.ShowImage = true;
            this.ButtonSettings.Click += new RibbonControlEventHandler(this.ButtonSettings_Click);
            // 
            // ButtonAbout
            // 
            this.ButtonAbout.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.ButtonAbout.Image = Properties.Resources.ic_fluent_info_32_regular;
            resources.ApplyResources(this.ButtonAbout, "ButtonAbout");
            this.ButtonAbout.Name = "ButtonAbout";
            this.ButtonAbout.ShowImage = true;
            this.ButtonAbout.Click += new RibbonControlEventHandler(this.ButtonAbout_Click);
            // 
            // ButtonUpdate
            // 
            this.ButtonUpdate.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.ButtonUpdate.Image = Properties.Resources.ic_fluent_cloud_arrow_down_32_regular;
            resources.ApplyResources(this.ButtonUpdate, "ButtonUpdate");
            this.ButtonUpdate.Name = "ButtonUpdate";
            this.ButtonUpdate.ShowImage = true;
            this.ButtonUpdate.Click += new RibbonControlEventHandler(this.ButtonUpdate_Click);
            // 
            // GroupSession
            // 
            this.GroupSession.Items.Add(this.ButtonSessionState);
            this.GroupSession.Items.Add(this.ButtonSessionUser);
            this.GroupSession.Items.Add(this.ButtonSessionTenant);
            this.GroupSession.Items.Add(this.ButtonSessionUserCertificate);
            resources.ApplyResources(this.GroupSession, "GroupSession");
            this.GroupSession.Name = "GroupSession";
            // 
            // ButtonSessionState
            // 
            this.ButtonSessionState.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(this.ButtonSessionState, "ButtonSessionState");
            this.ButtonSessionState.Name = "ButtonSessionState";
            this.ButtonSessionState.ShowImage = true;
            this.ButtonSessionState.Click += new RibbonControlEventHandler(this.ButtonSessionState_Click);
            // 
            // ButtonSessionUser
            // 
            this.ButtonSessionUser.Image = Properties.Resources.ic_fluent_person_32_regular;
            resources.ApplyResources(this.ButtonSessionUser, "ButtonSessionUser");
            this.ButtonSessionUser.Name = "ButtonSessionUser";
            this.ButtonSessionUser.ShowImage = true;
            // 
            // ButtonSessionTenant
            // 
            this.ButtonSessionTenant.Image = Properties.Resources.ic_fluent_organization_32_regular;
            resources.ApplyResources(this.ButtonSessionTenant, "ButtonSessionTenant");
            this.ButtonSessionTenant.Name = "ButtonSessionTenant";
            this.ButtonSessionTenant.ShowImage = true;
            // 
            // ButtonSessionUserCertificate
            // 
            this.ButtonSessionUserCertificate.Image = Properties.Resources.ic_fluent_certificate_32_regular;
            resources.ApplyResources(this.ButtonSessionUserCertificate, "ButtonSessionUserCertificate");
            this.ButtonSessionUserCertificate.Name = "ButtonSessionUserCertificate";
            this.ButtonSessionUserCertificate.ShowImage = true;
            this.ButtonSessionUserCertificate.Click += new RibbonControlEventHandler(this.ButtonSessionUserCertificate_Click);
            // 
            // PodpisujRibbon
            // 
            this.Name = "PodpisujRibbon";
            this.RibbonType = "Microsoft.Word.Document";
            this.Tabs.Add(this.TabPodpisuj);
            this.Load += new RibbonUIEventHandler(this.PodpisujRibbon_Load);
            this.TabPodpisuj.ResumeLayout(false);
            this.TabPodpisuj.PerformLayout();
            this.GroupActions.ResumeLayout(false);
            this.GroupActions.PerformLayout();
            this.GroupMisc.ResumeLayout(false);
            this.GroupMisc.PerformLayout();
            this.GroupSession.ResumeLayout(false);
            this.GroupSession.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
