namespace BikeDashboard.Settings
{
    partial class SettingsControl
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
            this.label2 = new System.Windows.Forms.Label();
            this.nudSampleFrequencyInSeconds = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.lGps = new System.Windows.Forms.Label();
            this.cbDrawActualRoute = new System.Windows.Forms.CheckBox();
            this.cbCenterOnCurrentPosition = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cbAutoConnectOnStartup = new System.Windows.Forms.CheckBox();
            this.cmbPlannedRouteColor = new System.Windows.Forms.ComboBox();
            this.cmbActualRouteColor = new System.Windows.Forms.ComboBox();
            this.lVersion = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbSystemOfMeasurement = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbHrmType = new System.Windows.Forms.ComboBox();
            this.lHrmMonitorCom = new System.Windows.Forms.Label();
            this.cmbHrmComPort = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Black;
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(159, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 21);
            this.label2.Text = "sec.";
            // 
            // nudSampleFrequencyInSeconds
            // 
            this.nudSampleFrequencyInSeconds.BackColor = System.Drawing.Color.Gray;
            this.nudSampleFrequencyInSeconds.ForeColor = System.Drawing.Color.White;
            this.nudSampleFrequencyInSeconds.Location = new System.Drawing.Point(109, 21);
            this.nudSampleFrequencyInSeconds.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            this.nudSampleFrequencyInSeconds.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSampleFrequencyInSeconds.Name = "nudSampleFrequencyInSeconds";
            this.nudSampleFrequencyInSeconds.Size = new System.Drawing.Size(47, 22);
            this.nudSampleFrequencyInSeconds.TabIndex = 16;
            this.nudSampleFrequencyInSeconds.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudSampleFrequencyInSeconds.ValueChanged += new System.EventHandler(this.nudSampleFrequencyInSeconds_ValueChanged);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Black;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(0, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(114, 20);
            this.label1.Text = "Rec. sample every";
            // 
            // lGps
            // 
            this.lGps.BackColor = System.Drawing.Color.Gray;
            this.lGps.Dock = System.Windows.Forms.DockStyle.Top;
            this.lGps.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lGps.ForeColor = System.Drawing.Color.White;
            this.lGps.Location = new System.Drawing.Point(0, 0);
            this.lGps.Name = "lGps";
            this.lGps.Size = new System.Drawing.Size(229, 20);
            this.lGps.Text = "GPS";
            // 
            // cbDrawActualRoute
            // 
            this.cbDrawActualRoute.BackColor = System.Drawing.Color.Black;
            this.cbDrawActualRoute.Checked = true;
            this.cbDrawActualRoute.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbDrawActualRoute.ForeColor = System.Drawing.Color.White;
            this.cbDrawActualRoute.Location = new System.Drawing.Point(0, 73);
            this.cbDrawActualRoute.Name = "cbDrawActualRoute";
            this.cbDrawActualRoute.Size = new System.Drawing.Size(190, 20);
            this.cbDrawActualRoute.TabIndex = 14;
            this.cbDrawActualRoute.Text = "Draw actual route";
            this.cbDrawActualRoute.CheckStateChanged += new System.EventHandler(this.cbDrawActualRoute_CheckStateChanged);
            // 
            // cbCenterOnCurrentPosition
            // 
            this.cbCenterOnCurrentPosition.BackColor = System.Drawing.Color.Black;
            this.cbCenterOnCurrentPosition.Checked = true;
            this.cbCenterOnCurrentPosition.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbCenterOnCurrentPosition.ForeColor = System.Drawing.Color.White;
            this.cbCenterOnCurrentPosition.Location = new System.Drawing.Point(0, 57);
            this.cbCenterOnCurrentPosition.Name = "cbCenterOnCurrentPosition";
            this.cbCenterOnCurrentPosition.Size = new System.Drawing.Size(190, 20);
            this.cbCenterOnCurrentPosition.TabIndex = 13;
            this.cbCenterOnCurrentPosition.Text = "Auto center on GPS position";
            this.cbCenterOnCurrentPosition.CheckStateChanged += new System.EventHandler(this.cbCenterOnCurrentPosition_CheckStateChanged);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.BackColor = System.Drawing.Color.Gray;
            this.label3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(0, 94);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(229, 20);
            this.label3.Text = "Colors";
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Black;
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(3, 116);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 20);
            this.label4.Text = "Planned route";
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Black;
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(3, 137);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 20);
            this.label5.Text = "Actual route";
            // 
            // cbAutoConnectOnStartup
            // 
            this.cbAutoConnectOnStartup.BackColor = System.Drawing.Color.Black;
            this.cbAutoConnectOnStartup.Checked = true;
            this.cbAutoConnectOnStartup.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAutoConnectOnStartup.ForeColor = System.Drawing.Color.White;
            this.cbAutoConnectOnStartup.Location = new System.Drawing.Point(0, 42);
            this.cbAutoConnectOnStartup.Name = "cbAutoConnectOnStartup";
            this.cbAutoConnectOnStartup.Size = new System.Drawing.Size(190, 18);
            this.cbAutoConnectOnStartup.TabIndex = 24;
            this.cbAutoConnectOnStartup.Text = "Auto connect on startup";
            this.cbAutoConnectOnStartup.CheckStateChanged += new System.EventHandler(this.cbAutoConnectOnStartup_CheckStateChanged);
            // 
            // cmbPlannedRouteColor
            // 
            this.cmbPlannedRouteColor.BackColor = System.Drawing.Color.Gray;
            this.cmbPlannedRouteColor.ForeColor = System.Drawing.Color.White;
            this.cmbPlannedRouteColor.Items.Add("Yellow");
            this.cmbPlannedRouteColor.Items.Add("Green");
            this.cmbPlannedRouteColor.Items.Add("Blue");
            this.cmbPlannedRouteColor.Items.Add("Red");
            this.cmbPlannedRouteColor.Location = new System.Drawing.Point(99, 116);
            this.cmbPlannedRouteColor.Name = "cmbPlannedRouteColor";
            this.cmbPlannedRouteColor.Size = new System.Drawing.Size(127, 22);
            this.cmbPlannedRouteColor.TabIndex = 25;
            this.cmbPlannedRouteColor.SelectedIndexChanged += new System.EventHandler(this.cmbPlannedRouteColor_SelectedIndexChanged);
            // 
            // cmbActualRouteColor
            // 
            this.cmbActualRouteColor.BackColor = System.Drawing.Color.Gray;
            this.cmbActualRouteColor.ForeColor = System.Drawing.Color.White;
            this.cmbActualRouteColor.Items.Add("Yellow");
            this.cmbActualRouteColor.Items.Add("Green");
            this.cmbActualRouteColor.Items.Add("Blue");
            this.cmbActualRouteColor.Items.Add("Red");
            this.cmbActualRouteColor.Location = new System.Drawing.Point(99, 137);
            this.cmbActualRouteColor.Name = "cmbActualRouteColor";
            this.cmbActualRouteColor.Size = new System.Drawing.Size(127, 22);
            this.cmbActualRouteColor.TabIndex = 26;
            this.cmbActualRouteColor.SelectedIndexChanged += new System.EventHandler(this.cmbActualRoute_SelectedIndexChanged);
            // 
            // lVersion
            // 
            this.lVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lVersion.ForeColor = System.Drawing.Color.White;
            this.lVersion.Location = new System.Drawing.Point(129, 252);
            this.lVersion.Name = "lVersion";
            this.lVersion.Size = new System.Drawing.Size(100, 20);
            this.lVersion.Text = "[VERSION]";
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.BackColor = System.Drawing.Color.Gray;
            this.label6.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(0, 163);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(229, 17);
            this.label6.Text = "System of measurement";
            // 
            // cmbSystemOfMeasurement
            // 
            this.cmbSystemOfMeasurement.BackColor = System.Drawing.Color.Gray;
            this.cmbSystemOfMeasurement.ForeColor = System.Drawing.Color.White;
            this.cmbSystemOfMeasurement.Items.Add("Metric");
            this.cmbSystemOfMeasurement.Items.Add("Imperial");
            this.cmbSystemOfMeasurement.Items.Add("Nautical");
            this.cmbSystemOfMeasurement.Location = new System.Drawing.Point(0, 182);
            this.cmbSystemOfMeasurement.Name = "cmbSystemOfMeasurement";
            this.cmbSystemOfMeasurement.Size = new System.Drawing.Size(229, 22);
            this.cmbSystemOfMeasurement.TabIndex = 35;
            this.cmbSystemOfMeasurement.SelectedIndexChanged += new System.EventHandler(this.cmbSystemOfMeasurement_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.BackColor = System.Drawing.Color.Gray;
            this.label7.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label7.ForeColor = System.Drawing.Color.White;
            this.label7.Location = new System.Drawing.Point(0, 209);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(229, 17);
            this.label7.Text = "Heart Rate Monitor";
            // 
            // cmbHrmType
            // 
            this.cmbHrmType.BackColor = System.Drawing.Color.Gray;
            this.cmbHrmType.ForeColor = System.Drawing.Color.White;
            this.cmbHrmType.Items.Add("None");
            this.cmbHrmType.Items.Add("Zephyr HxM");
            this.cmbHrmType.Items.Add("Zephyr HRM");
            this.cmbHrmType.Location = new System.Drawing.Point(0, 228);
            this.cmbHrmType.Name = "cmbHrmType";
            this.cmbHrmType.Size = new System.Drawing.Size(100, 22);
            this.cmbHrmType.TabIndex = 46;
            this.cmbHrmType.SelectedIndexChanged += new System.EventHandler(this.cmbHrmType_SelectedIndexChanged);
            // 
            // lHrmMonitorCom
            // 
            this.lHrmMonitorCom.ForeColor = System.Drawing.Color.White;
            this.lHrmMonitorCom.Location = new System.Drawing.Point(111, 228);
            this.lHrmMonitorCom.Name = "lHrmMonitorCom";
            this.lHrmMonitorCom.Size = new System.Drawing.Size(33, 20);
            this.lHrmMonitorCom.Text = "Port";
            this.lHrmMonitorCom.Visible = false;
            // 
            // cmbHrmComPort
            // 
            this.cmbHrmComPort.BackColor = System.Drawing.Color.Gray;
            this.cmbHrmComPort.ForeColor = System.Drawing.Color.White;
            this.cmbHrmComPort.Items.Add("COM1");
            this.cmbHrmComPort.Items.Add("COM2");
            this.cmbHrmComPort.Items.Add("COM3");
            this.cmbHrmComPort.Items.Add("COM4");
            this.cmbHrmComPort.Items.Add("COM5");
            this.cmbHrmComPort.Items.Add("COM6");
            this.cmbHrmComPort.Items.Add("COM7");
            this.cmbHrmComPort.Items.Add("COM8");
            this.cmbHrmComPort.Items.Add("COM9");
            this.cmbHrmComPort.Location = new System.Drawing.Point(145, 228);
            this.cmbHrmComPort.Name = "cmbHrmComPort";
            this.cmbHrmComPort.Size = new System.Drawing.Size(84, 22);
            this.cmbHrmComPort.TabIndex = 48;
            this.cmbHrmComPort.Visible = false;
            this.cmbHrmComPort.SelectedIndexChanged += new System.EventHandler(this.cmbHrmComPort_SelectedIndexChanged);
            // 
            // SettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.cmbHrmComPort);
            this.Controls.Add(this.lHrmMonitorCom);
            this.Controls.Add(this.cmbHrmType);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cmbSystemOfMeasurement);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lVersion);
            this.Controls.Add(this.cmbActualRouteColor);
            this.Controls.Add(this.cmbPlannedRouteColor);
            this.Controls.Add(this.cbAutoConnectOnStartup);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.nudSampleFrequencyInSeconds);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lGps);
            this.Controls.Add(this.cbDrawActualRoute);
            this.Controls.Add(this.cbCenterOnCurrentPosition);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "SettingsControl";
            this.Size = new System.Drawing.Size(229, 272);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown nudSampleFrequencyInSeconds;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lGps;
        private System.Windows.Forms.CheckBox cbDrawActualRoute;
        private System.Windows.Forms.CheckBox cbCenterOnCurrentPosition;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox cbAutoConnectOnStartup;
        private System.Windows.Forms.ComboBox cmbPlannedRouteColor;
        private System.Windows.Forms.ComboBox cmbActualRouteColor;
        private System.Windows.Forms.Label lVersion;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbSystemOfMeasurement;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cmbHrmType;
        private System.Windows.Forms.Label lHrmMonitorCom;
        private System.Windows.Forms.ComboBox cmbHrmComPort;
    }
}
