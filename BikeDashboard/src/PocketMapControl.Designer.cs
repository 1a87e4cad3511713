namespace BikeDashboard
{
    partial class PocketMapControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing); 
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PocketMapControl));
            this.mapPicture = new System.Windows.Forms.PictureBox();
            this.bZoom = new System.Windows.Forms.PictureBox();
            this.bUnzoom = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // mapPicture
            // 
            this.mapPicture.BackColor = System.Drawing.Color.Gray;
            this.mapPicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mapPicture.Location = new System.Drawing.Point(0, 0);
            this.mapPicture.Name = "mapPicture";
            this.mapPicture.Size = new System.Drawing.Size(226, 286);
            this.mapPicture.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mapPicture_MouseDown);
            this.mapPicture.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mapPicture_MouseUp);
            // 
            // bZoom
            // 
            this.bZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bZoom.Image = ((System.Drawing.Image)(resources.GetObject("bZoom.Image")));
            this.bZoom.Location = new System.Drawing.Point(166, 0);
            this.bZoom.Name = "bZoom";
            this.bZoom.Size = new System.Drawing.Size(60, 60);
            this.bZoom.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.bZoom.Click += new System.EventHandler(this.btnZoom_Click);
            // 
            // bUnzoom
            // 
            this.bUnzoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bUnzoom.Image = ((System.Drawing.Image)(resources.GetObject("bUnzoom.Image")));
            this.bUnzoom.Location = new System.Drawing.Point(166, 66);
            this.bUnzoom.Name = "bUnzoom";
            this.bUnzoom.Size = new System.Drawing.Size(60, 60);
            this.bUnzoom.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.bUnzoom.Click += new System.EventHandler(this.btnUnzoom_Click);
            // 
            // PocketMapControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.bUnzoom);
            this.Controls.Add(this.bZoom);
            this.Controls.Add(this.mapPicture);
            this.Name = "PocketMapControl";
            this.Size = new System.Drawing.Size(226, 286);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PocketMapControl_MouseDown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PocketMapControl_KeyDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PocketMapControl_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox mapPicture;
        private System.Windows.Forms.PictureBox bZoom;
        private System.Windows.Forms.PictureBox bUnzoom;
    }

}
