/*
 * Shows a fixed dialog that downloads one URL to a file with WebClient and feeds its progress
 * events into a bar and a label. The download starts only once the form is shown. The completion
 * handler then removes any partial file on cancel or error, records the outcome in DialogResult
 * and ErrorMessage, and closes the form. The Cancel button only asks WebClient to stop, which
 * later ends in that same completion handler.
 */
using log4net;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace PodpisujWordAddin
{
    /// <summary>
    /// Downloads a file with a progress bar. DialogResult is OK when the file is downloaded, Abort with
    /// <see cref="ErrorMessage"/> when the download fails and Cancel when the user cancels it.
    /// </summary>
    public class DownloadProgressForm : Form
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DownloadProgressForm));

        private readonly string _url;
        private readonly string _savePath;
        /// <summary>
        /// One WebClient per form: it is created with the form, started once from Shown and
        /// disposed together with the form.
        /// </summary>
        private readonly WebClient _webClient = new WebClient();

        public DownloadProgressForm(string url, string savePath)
        {
            _url = url;
            _savePath = savePath;
            InitializeComponent();

            // In the designer the Slovak texts from InitializeComponent stay; at run time they are
            // replaced through keys such as "DownloadProgressForm_LabelMessage".
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                LanguageManager.ApplyLanguageToForm(this);
            }

            _webClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
            _webClient.DownloadFileCompleted += WebClient_DownloadFileCompleted;
            // Starting in Shown means no progress event arrives before the controls are visible.
            // The async WebClient events are raised through the synchronization context captured
            // when the download starts, here the UI thread's, so the handlers can update controls
            // directly.
            Shown += (s, e) => _webClient.DownloadFileAsync(new Uri(_url), _savePath);
        }

        public string? ErrorMessage { get; private set; }

        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // The bar's range is 0 to 100, and its Value setter throws outside the range, so the
            // percentage is clamped first.
            ProgressBarDownload.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
            // TotalBytesToReceive is -1 when the length is unknown, so it is floored to 0. For
            // example, 2,560,000 of 10,240,000 bytes shows "2,500 / 10,000 kB": integer division
            // by 1024, with group separators from the current culture.
            LabelProgress.Text = $"{e.BytesReceived / 1024:N0} / {Math.Max(e.TotalBytesToReceive, 0) / 1024:N0} kB";
        }

        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Cancelled is tested before Error further down, so a cancelled download reports
            // Cancel even if an error comes with it; the partial file is removed in both cases.
            if (e.Cancelled || e.Error is not null)
            {
                TryDeletePartialFile();
            }

            if (e.Cancelled)
            {
                Logger.Info($"Download of {_url} cancelled by user.");
                DialogResult = DialogResult.Cancel;
            }
            else if (e.Error is not null)
            {
                Logger.Error($"Download of {_url} failed", e.Error);
                // Only the message is kept for the caller; the full exception goes to the log.
                ErrorMessage = e.Error.Message;
                DialogResult = DialogResult.Abort;
            }
            else
            {
                Logger.Info($"Downloaded {_url} to {_savePath}.");
                DialogResult = DialogResult.OK;
            }
            // Setting DialogResult ends a dialog shown with ShowDialog; Close also ends a form
            // shown modeless.
            Close();
        }

        /// <summary>
        /// A failed delete is logged and not rethrown, so the download's own result is still set.
        /// </summary>
        private void TryDeletePartialFile()
        {
            try
            {
                if (File.Exists(_savePath))
                    File.Delete(_savePath);
            }
            catch (Exception ex)
            {
                Logger.Warn($"Failed to remove partially downloaded file {_savePath}: {ex.Message}");
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // CancelAsync does not stop at once: DownloadFileCompleted still fires, with Cancelled
            // set, and that handler closes the form.
            _webClient.CancelAsync();
        }

        /// <summary>
        /// The WebClient is disposed only on an explicit Dispose, not during finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _webClient.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private Label LabelMessage = null!;
        private ProgressBar ProgressBarDownload = null!;
        private Label LabelProgress = null!;
        private Button ButtonCancel = null!;

        private void InitializeComponent()
        {
            this.LabelMessage = new Label();
            this.ProgressBarDownload = new ProgressBar();
            this.LabelProgress = new Label();
            this.ButtonCancel = new Button();
            this.SuspendLayout();

            // LabelMessage
            this.LabelMessage.Location = new System.Drawing.Point(20, 18);
            this.LabelMessage.Name = "LabelMessage";
            this.LabelMessage.Size = new System.Drawing.Size(400, 20);
            this.LabelMessage.Text = "Sťahovanie aktualizácie ...";

            // ProgressBarDownload
            this.ProgressBarDownload.Location = new System.Drawing.Point(20, 45);
            this.ProgressBarDownload.Name = "ProgressBarDownload";
            this.ProgressBarDownload.Size = new System.Drawing.Size(400, 22);

            // LabelProgress
            this.LabelProgress.Location = new System.Drawing.Point(20, 75);
            this.LabelProgress.Name = "LabelProgress";
            this.LabelProgress.Size = new System.Drawing.Size(280, 20);

            // ButtonCancel
            this.ButtonCancel.Location = new System.Drawing.Point(320, 75);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(100, 30);
            this.ButtonCancel.TabIndex = 0;
            this.ButtonCancel.Text = "Zrušiť";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            this.ButtonCancel.Click += new EventHandler(ButtonCancel_Click);

            // DownloadProgressForm
            this.ClientSize = new System.Drawing.Size(440, 120);
            this.ControlBox = false;
            this.Controls.Add(this.LabelMessage);
            this.Controls.Add(this.ProgressBarDownload);
            this.Controls.Add(this.LabelProgress);
            this.Controls.Add(this.ButtonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadProgressForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Aktualizácia";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
