/*
 * Asks the user what to do after signing, using three buttons whose DialogResult values the caller
 * reads: OK for save, Yes for e-mail and Cancel for cancel. The constructor builds the layout,
 * then draws a 16×16 icon in code for each button and assigns it, and applies the language only
 * outside the designer. Each icon method draws with anti-aliasing on a new bitmap and returns it
 * for the button to show before its text.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PodpisujWordAddin
{
    public partial class AfterSignActionForm : Form
    {
        public AfterSignActionForm()
        {
            InitializeComponent();

            // Set button icons programmatically
            ButtonSave.Image = CreateDiskIcon();
            ButtonSendEmail.Image = CreateEmailIcon();
            ButtonCancel.Image = CreateCancelIcon();

            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                LanguageManager.ApplyLanguageToForm(this);
            }
        }

        private Bitmap CreateDiskIcon()
        {
            Bitmap icon = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(icon))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                using (Pen pen = new Pen(Color.FromArgb(40, 40, 40), 1.5f))
                using (Brush brush = new SolidBrush(Color.FromArgb(70, 130, 180)))
                {
                    // Disk body
                    g.FillRectangle(brush, 2, 2, 12, 12);
                    // The outline is drawn after the fill so it sits on top; the white slots below
                    // then paint over part of the blue body, so this order decides what stays
                    // visible.
                    g.DrawRectangle(pen, 2, 2, 12, 12);

                    // Top slot
                    g.FillRectangle(Brushes.White, 4, 2, 8, 5);
                    // Middle slot
                    g.FillRectangle(Brushes.White, 4, 9, 8, 5);

                    // Small metal tab
                    g.FillRectangle(Brushes.SteelBlue, 9, 3, 2, 3);
                }
            }
            return icon;
        }

        private Bitmap CreateEmailIcon()
        {
            Bitmap icon = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(icon))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                using (Pen pen = new Pen(Color.FromArgb(50, 50, 50), 1.2f))
                using (Brush brush = new SolidBrush(Color.FromArgb(240, 240, 240)))
                {
                    // Envelope rectangle
                    g.FillRectangle(brush, 2, 4, 12, 9);
                    g.DrawRectangle(pen, 2, 4, 12, 9);
                    // Envelope flap
                    g.DrawLine(pen, 2, 4, 8, 9);
                    g.DrawLine(pen, 14, 4, 8, 9);
                }
            }
            return icon;
        }

        private Bitmap CreateCancelIcon()
        {
            Bitmap icon = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(icon))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                using (Pen pen = new Pen(Color.Firebrick, 2))
                {
                    // Two 2-pixel diagonals, (4,4)-(12,12) and (12,4)-(4,12), cross at (8,8) to
                    // form an X.
                    g.DrawLine(pen, 4, 4, 12, 12);
                    g.DrawLine(pen, 12, 4, 4, 12);
                }
            }
            return icon;
        }
    }
}
