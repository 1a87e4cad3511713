namespace BikeDashboard.FatFingaz
{
    partial class MapMenu
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.bOpenMap = new FatFingazUserInterface.RoundedButton();
            this.bBlankMap = new FatFingazUserInterface.RoundedButton();
            this.bBack = new FatFingazUserInterface.RoundedButton();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // bOpenMap
            // 
            this.bOpenMap.Color = System.Drawing.Color.Transparent;
            this.bOpenMap.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.bOpenMap.ForeColor = System.Drawing.SystemColors.Window;
            this.bOpenMap.Item = null;
            this.bOpenMap.Location = new System.Drawing.Point(14, 56);
            this.bOpenMap.Name = "bOpenMap";
            this.bOpenMap.Size = new System.Drawing.Size(213, 39);
            this.bOpenMap.TabIndex = 18;
            this.bOpenMap.Text = "OPEN MAP";
            // 
            // bBlankMap
            // 
            this.bBlankMap.Color = System.Drawing.Color.Transparent;
            this.bBlankMap.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.bBlankMap.ForeColor = System.Drawing.SystemColors.Window;
            this.bBlankMap.Item = null;
            this.bBlankMap.Location = new System.Drawing.Point(14, 100);
            this.bBlankMap.Name = "bBlankMap";
            this.bBlankMap.Size = new System.Drawing.Size(213, 39);
            this.bBlankMap.TabIndex = 19;
            this.bBlankMap.Text = "CREATE BLANK MAP";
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
            this.label1.Size = new System.Drawing.Size(80, 36);
            this.label1.Text = "Maps";
            // 
            // MapMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bBack);
            this.Controls.Add(this.bBlankMap);
            this.Controls.Add(this.bOpenMap);
            this.Name = "MapMenu";
            this.ResumeLayout(false);

        }

        #endregion

        private FatFingazUserInterface.RoundedButton bOpenMap;
        private FatFingazUserInterface.RoundedButton bBlankMap;
        private FatFingazUserInterface.RoundedButton bBack;
        private System.Windows.Forms.Label label1;
    }
}
