/*
 * Shows a fixed dialog with two check boxes whose states the caller reads after it closes. OK and
 * Cancel set DialogResult through their own DialogResult properties, and Enter and Esc trigger
 * them as the accept and cancel buttons.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace PodpisujWordAddin
{
    /// <summary>
    /// Asks for the signature options before signing: ASiC-E container and timestamp.
    /// </summary>
    public class SignOptionsForm : Form
    {
        public SignOptionsForm()
        {
            InitializeComponent();

            // Outside the designer, captions come from keys named "SignOptionsForm_" plus the
            // control's Name.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                LanguageManager.ApplyLanguageToForm(this);
            }
        }

        /// <summary>
        /// Sign into an ASiC-E container instead of the PDF itself.
        /// </summary>
        public bool ForceASiC => CheckBoxForceASiC.Checked;

        /// <summary>
        /// True when the timestamp box is checked.
        /// </summary>
        public bool AddTimestamp => CheckBoxAddTimestamp.Checked;

        #region Windows Form Designer generated code

        private CheckBox CheckBoxForceASiC = null!;
        private CheckBox CheckBoxAddTimestamp = null!;
        private Button ButtonOK = null!;
        private Button ButtonCancel = null!;

        private void InitializeComponent()
        {
            this.CheckBoxForceASiC = new CheckBox();
            this.CheckBoxAddTimestamp = new CheckBox();
            this.ButtonOK = new Button();
            this.ButtonCancel = new Button();
            this.SuspendLayout();

            // CheckBoxForceASiC
            this.CheckBoxForceASiC.AutoSize = true;
            this.CheckBoxForceASiC.Location = new System.Drawing.Point(20, 20);
            this.CheckBoxForceASiC.Name = "CheckBoxForceASiC";
            this.CheckBoxForceASiC.TabIndex = 0;
            this.CheckBoxForceASiC.Text = "Podpísať do kontajnera ASiC-E";
            this.CheckBoxForceASiC.UseVisualStyleBackColor = true;

            // CheckBoxAddTimestamp
            this.CheckBoxAddTimestamp.AutoSize = true;
            this.CheckBoxAddTimestamp.Location = new System.Drawing.Point(20, 50);
            this.CheckBoxAddTimestamp.Name = "CheckBoxAddTimestamp";
            this.CheckBoxAddTimestamp.TabIndex = 1;
            this.CheckBoxAddTimestamp.Text = "Pridať časovú pečiatku";
            this.CheckBoxAddTimestamp.UseVisualStyleBackColor = true;

            // ButtonOK
            this.ButtonOK.DialogResult = DialogResult.OK;
            this.ButtonOK.Location = new System.Drawing.Point(200, 90);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new System.Drawing.Size(100, 30);
            this.ButtonOK.TabIndex = 2;
            this.ButtonOK.Text = "Podpísať";
            this.ButtonOK.UseVisualStyleBackColor = true;

            // ButtonCancel
            this.ButtonCancel.DialogResult = DialogResult.Cancel;
            this.ButtonCancel.Location = new System.Drawing.Point(310, 90);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(100, 30);
            this.ButtonCancel.TabIndex = 3;
            this.ButtonCancel.Text = "Zrušiť";
            this.ButtonCancel.UseVisualStyleBackColor = true;

            // SignOptionsForm
            this.AcceptButton = this.ButtonOK;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(430, 135);
            this.Controls.Add(this.CheckBoxForceASiC);
            this.Controls.Add(this.CheckBoxAddTimestamp);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.ButtonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SignOptionsForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Možnosti podpisu";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
