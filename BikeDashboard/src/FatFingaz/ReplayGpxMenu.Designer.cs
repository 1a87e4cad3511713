namespace BikeDashboard.FatFingaz
{
    partial class ReplayGpxMenu
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.bPreviousWorkout = new FatFingazUserInterface.RoundedButton();
            this.bExternalFile = new FatFingazUserInterface.RoundedButton();
            this.bBack = new FatFingazUserInterface.RoundedButton();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // bPreviousWorkout
            // 
            this.bPreviousWorkout.Color = System.Drawing.Color.Transparent;
            this.bPreviousWorkout.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.bPreviousWorkout.ForeColor = System.Drawing.SystemColors.Window;
            this.bPreviousWorkout.Item = null;
            this.bPreviousWorkout.Location = new System.Drawing.Point(14, 56);
            this.bPreviousWorkout.Name = "bPreviousWorkout";
            this.bPreviousWorkout.Size = new System.Drawing.Size(213, 39);
            this.bPreviousWorkout.TabIndex = 18;
            this.bPreviousWorkout.Text = "My Routes";
            // 
            // bExternalFile
            // 
            this.bExternalFile.Color = System.Drawing.Color.Transparent;
            this.bExternalFile.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.bExternalFile.ForeColor = System.Drawing.SystemColors.Window;
            this.bExternalFile.Item = null;
            this.bExternalFile.Location = new System.Drawing.Point(14, 100);
            this.bExternalFile.Name = "bExternalFile";
            this.bExternalFile.Size = new System.Drawing.Size(213, 39);
            this.bExternalFile.TabIndex = 19;
            this.bExternalFile.Text = "External traces file";
            // 
            // bBack
            // 
            this.bBack.Color = System.Drawing.Color.Transparent;
            this.bBack.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.bBack.ForeColor = System.Drawing.Color.LightGreen;
            this.bBack.Item = null;
            this.bBack.Location = new System.Drawing.Point(14, 243);
            this.bBack.Name = "bBack";
            this.bBack.Size = new System.Drawing.Size(213, 39);
            this.bBack.TabIndex = 20;
            this.bBack.Text = "BACK";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Gray;
            this.label1.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(14, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(213, 36);
            this.label1.Text = "Replay GPX File";
            // 
            // ReplayGpxMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bBack);
            this.Controls.Add(this.bExternalFile);
            this.Controls.Add(this.bPreviousWorkout);
            this.Name = "ReplayGpxMenu";
            this.ResumeLayout(false);

        }

        #endregion

        private FatFingazUserInterface.RoundedButton bPreviousWorkout;
        private FatFingazUserInterface.RoundedButton bExternalFile;
        private FatFingazUserInterface.RoundedButton bBack;
        private System.Windows.Forms.Label label1;
    }
}
