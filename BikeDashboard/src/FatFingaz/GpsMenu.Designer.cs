namespace BikeDashboard.FatFingaz
{
    partial class GpsMenu
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.bConnect = new FatFingazUserInterface.RoundedButton();
            this.bDisconnect = new FatFingazUserInterface.RoundedButton();
            this.bReplayGpx = new FatFingazUserInterface.RoundedButton();
            this.bBack = new FatFingazUserInterface.RoundedButton();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // bConnect
            // 
            this.bConnect.Color = System.Drawing.Color.Transparent;
            this.bConnect.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.bConnect.ForeColor = System.Drawing.SystemColors.Window;
            this.bConnect.Item = null;
            this.bConnect.Location = new System.Drawing.Point(14, 56);
            this.bConnect.Name = "bConnect";
            this.bConnect.Size = new System.Drawing.Size(213, 39);
            this.bConnect.TabIndex = 18;
            this.bConnect.Text = "CONNECT";
            // 
            // bDisconnect
            // 
            this.bDisconnect.Color = System.Drawing.Color.Transparent;
            this.bDisconnect.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.bDisconnect.ForeColor = System.Drawing.SystemColors.Window;
            this.bDisconnect.Item = null;
            this.bDisconnect.Location = new System.Drawing.Point(14, 100);
            this.bDisconnect.Name = "bDisconnect";
            this.bDisconnect.Size = new System.Drawing.Size(213, 39);
            this.bDisconnect.TabIndex = 19;
            this.bDisconnect.Text = "DISCONNECT";
            // 
            // bReplayGpx
            // 
            this.bReplayGpx.Color = System.Drawing.Color.Transparent;
            this.bReplayGpx.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.bReplayGpx.ForeColor = System.Drawing.SystemColors.Window;
            this.bReplayGpx.Item = null;
            this.bReplayGpx.Location = new System.Drawing.Point(14, 144);
            this.bReplayGpx.Name = "bReplayGpx";
            this.bReplayGpx.Size = new System.Drawing.Size(213, 39);
            this.bReplayGpx.TabIndex = 20;
            this.bReplayGpx.Text = "REPLAY GPX FILE";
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
            this.bBack.TabIndex = 21;
            this.bBack.Text = "BACK";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Gray;
            this.label1.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(14, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 36);
            this.label1.Text = "GPS";
            // 
            // GpsMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bBack);
            this.Controls.Add(this.bReplayGpx);
            this.Controls.Add(this.bDisconnect);
            this.Controls.Add(this.bConnect);
            this.Name = "GpsMenu";
            this.ResumeLayout(false);

        }

        #endregion

        private FatFingazUserInterface.RoundedButton bConnect;
        private FatFingazUserInterface.RoundedButton bDisconnect;
        private FatFingazUserInterface.RoundedButton bReplayGpx;
        private FatFingazUserInterface.RoundedButton bBack;
        private System.Windows.Forms.Label label1;
    }
}
