/*
 * Shows a top-most window, left off the taskbar, with the caller's title and message above an
 * endless marquee bar; the caller swaps the message while it waits.
 */
using System.Windows.Forms;

namespace PodpisujWordAddin
{
    /// <summary>
    /// Small window with a message and a marquee progress bar, shown while the Podpisuj application starts.
    /// </summary>
    public class SplashProgressForm : Form
    {
        public SplashProgressForm(string title, string message)
        {
            InitializeComponent();
            Text = title;
            LabelMessage.Text = message;
        }

        public void UpdateMessage(string text)
        {
            LabelMessage.Text = text;
            // Refresh repaints the label at once, so the new text appears even while the UI thread
            // is busy and not processing messages.
            LabelMessage.Refresh();
        }

        #region Windows Form Designer generated code

        private Label LabelMessage = null!;
        private ProgressBar ProgressBarWait = null!;

        private void InitializeComponent()
        {
            this.LabelMessage = new Label();
            this.ProgressBarWait = new ProgressBar();
            this.SuspendLayout();

            // LabelMessage
            this.LabelMessage.Location = new System.Drawing.Point(20, 18);
            this.LabelMessage.Name = "LabelMessage";
            this.LabelMessage.Size = new System.Drawing.Size(380, 40);

            // ProgressBarWait
            this.ProgressBarWait.Location = new System.Drawing.Point(20, 65);
            this.ProgressBarWait.MarqueeAnimationSpeed = 30;
            this.ProgressBarWait.Name = "ProgressBarWait";
            this.ProgressBarWait.Size = new System.Drawing.Size(380, 20);
            this.ProgressBarWait.Style = ProgressBarStyle.Marquee;

            // SplashProgressForm
            this.ClientSize = new System.Drawing.Size(420, 105);
            this.ControlBox = false;
            this.Controls.Add(this.LabelMessage);
            this.Controls.Add(this.ProgressBarWait);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "SplashProgressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
