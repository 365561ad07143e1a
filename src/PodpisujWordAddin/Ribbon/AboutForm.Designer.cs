namespace PodpisujWordAddin
{
    partial class AboutForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.LabelTitle = new System.Windows.Forms.Label();
            this.TextBoxInfo = new System.Windows.Forms.TextBox();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.PictureBoxAppIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxAppIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // LabelTitle
            // 
            this.LabelTitle.AutoSize = true;
            this.LabelTitle.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelTitle.Location = new System.Drawing.Point(90, 29);
            this.LabelTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LabelTitle.Name = "LabelTitle";
            this.LabelTitle.Size = new System.Drawing.Size(259, 32);
            this.LabelTitle.TabIndex = 1;
            this.LabelTitle.Text = "Podpisuj Word Addin";
            // 
            // TextBoxInfo
            // 
            this.TextBoxInfo.BackColor = System.Drawing.SystemColors.Window;
            this.TextBoxInfo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TextBoxInfo.Location = new System.Drawing.Point(22, 96);
            this.TextBoxInfo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.TextBoxInfo.Multiline = true;
            this.TextBoxInfo.Name = "TextBoxInfo";
            this.TextBoxInfo.ReadOnly = true;
            this.TextBoxInfo.Size = new System.Drawing.Size(869, 561);
            this.TextBoxInfo.TabIndex = 3;
            // 
            // ButtonOK
            // 
            this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOK.Location = new System.Drawing.Point(758, 677);
            this.ButtonOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new System.Drawing.Size(135, 43);
            this.ButtonOK.TabIndex = 2;
            this.ButtonOK.Text = "OK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // PictureBoxAppIcon
            // 
            this.PictureBoxAppIcon.Image = global::PodpisujWordAddin.Properties.Resources.podpisuj_logo_64;
            this.PictureBoxAppIcon.Location = new System.Drawing.Point(22, 19);
            this.PictureBoxAppIcon.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PictureBoxAppIcon.Name = "PictureBoxAppIcon";
            this.PictureBoxAppIcon.Size = new System.Drawing.Size(48, 51);
            this.PictureBoxAppIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PictureBoxAppIcon.TabIndex = 0;
            this.PictureBoxAppIcon.TabStop = false;
            // 
            // AboutForm
            // 
            this.AcceptButton = this.ButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonOK;
            this.ClientSize = new System.Drawing.Size(916, 738);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.TextBoxInfo);
            this.Controls.Add(this.LabelTitle);
            this.Controls.Add(this.PictureBoxAppIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "O doplnku";
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxAppIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox PictureBoxAppIcon;
        private System.Windows.Forms.Label LabelTitle;
        private System.Windows.Forms.TextBox TextBoxInfo;
        private System.Windows.Forms.Button ButtonOK;
    }
}
