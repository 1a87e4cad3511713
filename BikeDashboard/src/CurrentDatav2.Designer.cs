namespace BikeDashboard
{
	partial class CurrentDatav2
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurrentDatav2));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pbCompass = new System.Windows.Forms.PictureBox();
			this.pbGps = new System.Windows.Forms.PictureBox();
			this.pbReset = new System.Windows.Forms.PictureBox();
			this.pbComparison = new System.Windows.Forms.PictureBox();
			this.lHr = new System.Windows.Forms.Label();
			this.pbHeart = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(220, 225);
			// 
			// pbCompass
			// 
			this.pbCompass.Location = new System.Drawing.Point(171, 174);
			this.pbCompass.Name = "pbCompass";
			this.pbCompass.Size = new System.Drawing.Size(49, 49);
			this.pbCompass.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			// 
			// pbGps
			// 
			this.pbGps.Location = new System.Drawing.Point(222, 2);
			this.pbGps.Name = "pbGps";
			this.pbGps.Size = new System.Drawing.Size(20, 20);
			this.pbGps.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			// 
			// pbReset
			// 
			this.pbReset.Image = ((System.Drawing.Image)(resources.GetObject("pbReset.Image")));
			this.pbReset.Location = new System.Drawing.Point(222, 199);
			this.pbReset.Name = "pbReset";
			this.pbReset.Size = new System.Drawing.Size(20, 20);
			this.pbReset.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pbReset.Click += new System.EventHandler(this.pbReset_Click);
			// 
			// pbComparison
			// 
			this.pbComparison.Location = new System.Drawing.Point(222, 28);
			this.pbComparison.Name = "pbComparison";
			this.pbComparison.Size = new System.Drawing.Size(20, 20);
			this.pbComparison.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			// 
			// lHr
			// 
			this.lHr.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.lHr.ForeColor = System.Drawing.Color.White;
			this.lHr.Location = new System.Drawing.Point(29, 222);
			this.lHr.Name = "lHr";
			this.lHr.Size = new System.Drawing.Size(100, 20);
			this.lHr.Text = "000 BPM";
			this.lHr.Visible = false;
			// 
			// pbHeart
			// 
			this.pbHeart.Image = ((System.Drawing.Image)(resources.GetObject("pbHeart.Image")));
			this.pbHeart.Location = new System.Drawing.Point(8, 227);
			this.pbHeart.Name = "pbHeart";
			this.pbHeart.Size = new System.Drawing.Size(15, 15);
			this.pbHeart.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pbHeart.Visible = false;
			// 
			// CurrentDatav2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Black;
			this.Controls.Add(this.pbHeart);
			this.Controls.Add(this.lHr);
			this.Controls.Add(this.pbComparison);
			this.Controls.Add(this.pbReset);
			this.Controls.Add(this.pbGps);
			this.Controls.Add(this.pbCompass);
			this.Controls.Add(this.pictureBox1);
			this.Name = "CurrentDatav2";
			this.Size = new System.Drawing.Size(245, 255);
			this.ResumeLayout(false);
		}

		#endregion

		protected System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pbCompass;
		private System.Windows.Forms.PictureBox pbGps;
		private System.Windows.Forms.PictureBox pbReset;
		private System.Windows.Forms.PictureBox pbComparison;
		private System.Windows.Forms.Label lHr;
		private System.Windows.Forms.PictureBox pbHeart;
	}

}
