using BikeDashboard.FatFingaz;
namespace BikeDashboard.FatFingaz
{
    public class MainMenu : FatFingazUserInterface.MultipleChoiceMessageBox
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private FatFingazUserInterface.RoundedButton bMaps;
        private FatFingazUserInterface.RoundedButton bOpenRoute;
        private FatFingazUserInterface.RoundedButton bOpenTraining;
        private FatFingazUserInterface.RoundedButton bGps;
        private FatFingazUserInterface.RoundedButton bExitApplication;
        private FatFingazUserInterface.RoundedButton bBack;
        private FatFingazUserInterface.RoundedButton bAbout;
        private FatFingazUserInterface.RoundedButton roundedButton1;

        public MainMenu()
            : base("Main Menu", FatFingazUserInterface.FatFingazMessageBox.DefaultFont, System.Drawing.Color.Black, new FatFingazUserInterface.ButtonsList())
        {
            InitializeComponent();
        }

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.bMaps = new FatFingazUserInterface.RoundedButton();
            this.bOpenRoute = new FatFingazUserInterface.RoundedButton();
            this.bOpenTraining = new FatFingazUserInterface.RoundedButton();
            this.bGps = new FatFingazUserInterface.RoundedButton();
            this.bExitApplication = new FatFingazUserInterface.RoundedButton();
            this.bBack = new FatFingazUserInterface.RoundedButton();
            this.bAbout = new FatFingazUserInterface.RoundedButton();
            this.roundedButton1 = new FatFingazUserInterface.RoundedButton();
            this.SuspendLayout();
            // 
            // bMaps
            // 
            this.bMaps.Color = System.Drawing.Color.Transparent;
            this.bMaps.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.bMaps.ForeColor = System.Drawing.SystemColors.Window;
            this.bMaps.Item = null;
            this.bMaps.Location = new System.Drawing.Point(14, 13);
            this.bMaps.Name = "bMaps";
            this.bMaps.Size = new System.Drawing.Size(213, 39);
            this.bMaps.TabIndex = 2;
            this.bMaps.Text = "MAPS MENU";
            // 
            // bOpenRoute
            // 
            this.bOpenRoute.Color = System.Drawing.Color.Transparent;
            this.bOpenRoute.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.bOpenRoute.ForeColor = System.Drawing.SystemColors.Window;
            this.bOpenRoute.Item = null;
            this.bOpenRoute.Location = new System.Drawing.Point(14, 58);
            this.bOpenRoute.Name = "bOpenRoute";
            this.bOpenRoute.Size = new System.Drawing.Size(213, 39);
            this.bOpenRoute.TabIndex = 3;
            this.bOpenRoute.Text = "ROUTE MENU";
            // 
            // bOpenTraining
            // 
            this.bOpenTraining.Color = System.Drawing.Color.Transparent;
            this.bOpenTraining.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.bOpenTraining.ForeColor = System.Drawing.SystemColors.Window;
            this.bOpenTraining.Item = null;
            this.bOpenTraining.Location = new System.Drawing.Point(14, 102);
            this.bOpenTraining.Name = "bOpenTraining";
            this.bOpenTraining.Size = new System.Drawing.Size(213, 39);
            this.bOpenTraining.TabIndex = 4;
            this.bOpenTraining.Text = "OPEN TRAINING";
            // 
            // bGps
            // 
            this.bGps.Color = System.Drawing.Color.Transparent;
            this.bGps.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.bGps.ForeColor = System.Drawing.SystemColors.Window;
            this.bGps.Item = null;
            this.bGps.Location = new System.Drawing.Point(14, 145);
            this.bGps.Name = "bGps";
            this.bGps.Size = new System.Drawing.Size(213, 39);
            this.bGps.TabIndex = 5;
            this.bGps.Text = "GPS";
            // 
            // bExitApplication
            // 
            this.bExitApplication.Color = System.Drawing.Color.Transparent;
            this.bExitApplication.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.bExitApplication.ForeColor = System.Drawing.Color.Yellow;
            this.bExitApplication.Item = null;
            this.bExitApplication.Location = new System.Drawing.Point(14, 229);
            this.bExitApplication.Name = "bExitApplication";
            this.bExitApplication.Size = new System.Drawing.Size(213, 39);
            this.bExitApplication.TabIndex = 6;
            this.bExitApplication.Text = "EXIT BikeDashboard";
            // 
            // bBack
            // 
            this.bBack.Color = System.Drawing.Color.Transparent;
            this.bBack.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.bBack.ForeColor = System.Drawing.Color.LightGreen;
            this.bBack.Item = null;
            this.bBack.Location = new System.Drawing.Point(68, 269);
            this.bBack.Name = "bBack";
            this.bBack.Size = new System.Drawing.Size(159, 39);
            this.bBack.TabIndex = 7;
            this.bBack.Text = "BACK";
            // 
            // bAbout
            // 
            this.bAbout.Color = System.Drawing.Color.Empty;
            this.bAbout.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.bAbout.ForeColor = System.Drawing.Color.White;
            this.bAbout.Item = null;
            this.bAbout.Location = new System.Drawing.Point(14, 269);
            this.bAbout.Name = "bAbout";
            this.bAbout.Size = new System.Drawing.Size(48, 39);
            this.bAbout.TabIndex = 9;
            this.bAbout.Text = "?";
            // 
            // roundedButton1
            // 
            this.roundedButton1.Color = System.Drawing.Color.Transparent;
            this.roundedButton1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.roundedButton1.ForeColor = System.Drawing.SystemColors.Window;
            this.roundedButton1.Item = null;
            this.roundedButton1.Location = new System.Drawing.Point(14, 187);
            this.roundedButton1.Name = "roundedButton1";
            this.roundedButton1.Size = new System.Drawing.Size(213, 39);
            this.roundedButton1.TabIndex = 10;
            this.roundedButton1.Text = "REBOOT DEVICE";
            // 
            // MainMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.roundedButton1);
            this.Controls.Add(this.bAbout);
            this.Controls.Add(this.bBack);
            this.Controls.Add(this.bExitApplication);
            this.Controls.Add(this.bGps);
            this.Controls.Add(this.bOpenTraining);
            this.Controls.Add(this.bOpenRoute);
            this.Controls.Add(this.bMaps);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "MainMenu";
            this.Text = "MainMenu";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }

        #endregion
    }
}
