namespace PodpisujWordAddin
{
    partial class AfterSignActionForm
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
            this.LabelQuestion = new System.Windows.Forms.Label();
            this.ButtonSave = new System.Windows.Forms.Button();
            this.ButtonSendEmail = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // LabelQuestion
            // 
            this.LabelQuestion.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelQuestion.Location = new System.Drawing.Point(20, 18);
            this.LabelQuestion.Name = "LabelQuestion";
            this.LabelQuestion.Size = new System.Drawing.Size(400, 40);
            this.LabelQuestion.TabIndex = 0;
            this.LabelQuestion.Text = "Dokument bol úspešne podpísaný. Akú akciu si prajete vykonať?";
            // 
            // ButtonSave
            // 
            this.ButtonSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonSave.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ButtonSave.Location = new System.Drawing.Point(20, 72);
            this.ButtonSave.Name = "ButtonSave";
            this.ButtonSave.Size = new System.Drawing.Size(125, 34);
            this.ButtonSave.TabIndex = 1;
            this.ButtonSave.Text = "Uložiť dokument";
            this.ButtonSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ButtonSave.UseVisualStyleBackColor = true;
            // 
            // ButtonSendEmail
            // 
            this.ButtonSendEmail.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.ButtonSendEmail.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ButtonSendEmail.Location = new System.Drawing.Point(155, 72);
            this.ButtonSendEmail.Name = "ButtonSendEmail";
            this.ButtonSendEmail.Size = new System.Drawing.Size(140, 34);
            this.ButtonSendEmail.TabIndex = 2;
            this.ButtonSendEmail.Text = "Zaslať e-mailom";
            this.ButtonSendEmail.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ButtonSendEmail.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ButtonCancel.Location = new System.Drawing.Point(305, 72);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(100, 34);
            this.ButtonCancel.TabIndex = 3;
            this.ButtonCancel.Text = "Zrušiť";
            this.ButtonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // AfterSignActionForm
            // 
            this.AcceptButton = this.ButtonSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(434, 126);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonSendEmail);
            this.Controls.Add(this.ButtonSave);
            this.Controls.Add(this.LabelQuestion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AfterSignActionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Akcia po podpísaní";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label LabelQuestion;
        private System.Windows.Forms.Button ButtonSave;
        private System.Windows.Forms.Button ButtonSendEmail;
        private System.Windows.Forms.Button ButtonCancel;
    }
}
