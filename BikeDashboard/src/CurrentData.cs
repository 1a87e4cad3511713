/*
 * A Windows Forms panel that shows live ride figures from GPS readings: current, maximum and
 * average speed, altitude with climb, descent and change since start, distance, elapsed time and a
 * compass needle. Reset zeroes every counter. It runs from the constructor and from the Reset
 * button. UpdateData folds each reading into the fields and then has DisplayData run on the UI
 * thread. DisplayData turns the fields into label text and redraws the compass picture. The two
 * methods share only these fields, so DisplayData always shows whatever the latest reading left
 * behind.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using System.Reflection;

using BikeDashboard.Logic;
using BikeDashboard.Logic.Measures;
using BikeDashboard.Gps;
using BikeDashboard.Settings;

namespace BikeDashboard
{
    public class CurrentData : UserControl
    {
        /// <summary>
        /// Wraps DisplayData so that Invoke can run it on the thread that owns the control.
        /// </summary>
        private delegate void DisplayDataHandler();

        private System.ComponentModel.IContainer components = null;
        private PictureBox pbCompass;
        private Label lCompass;
        private Label lSpeed;
        private Label lMaxSpeed;
        private Label lAverageSpeed;
        private Label lAltitude;
        private Label lFromStart;
        private Label lTotalClimb;
        private Label lTotalDescent;
        private Label lCurrentSpeedValue;
        private Label lMaxSpeedValue;
        private Label lAverageSpeedValue;
        private Label lAltitudeDiffWithStartValue;
        private Label lAltitudeTotalClimbValue;
        private Label lAltitudeTotalDescentValue;
        private Label lCurrentAltitudeValue;
        private Button bReset;
        private Label lDistance;
        private Label lDistanceValue;
        private Label lDuration;
        private Label lDurationValue;
        
        /// <summary>
        /// Sentinel matching the value Reset gives firstAltitude; UpdateData compares against it to
        /// detect the first reading after a reset.
        /// </summary>
        private readonly Altitude minAltitude = new Altitude(Altitude.GetDefaultUnit(Settings.SettingsV2.CurrentSettings.Measures), double.MinValue);
        
        // speed
        private Speed currentSpeed;
        /// <summary>
        /// The sum of every speed reading since the last reset. DisplayData divides it by
        /// speedValuesCount to get the mean of the samples.
        /// </summary>
        private Speed cumulatedCurrentSpeeds;
        /// <summary>
        /// The number of readings since the reset. While it is zero, DisplayData shows a plain zero
        /// average.
        /// </summary>
        private Int32 speedValuesCount;
        /// <summary>
        /// Holds the same object as the fastest reading. DisplayData relies on that identity to
        /// colour the current speed red.
        /// </summary>
        private Speed maxSpeed;

        // altitude
        private Altitude firstAltitude;
        /// <summary>
        /// The previous reading, which is the base for the next climb or descent step.
        /// </summary>
        private Altitude currentAltitude;
        private Altitude totalClimb;
        private Altitude totalDescent;

        // distance
        private Distance distanceTravelled;

        // direction
        private Int32 heading;

        // Duration
        private DateTime startTime;

        /// <summary>
        /// Reset must come after InitializeComponent because it clears pbCompass.Image, which needs
        /// the picture box to exist.
        /// </summary>
        public CurrentData()
        {
            InitializeComponent();
            Reset();
        }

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
            this.pbCompass = new PictureBox();
            this.lCompass = new Label();
            this.lSpeed = new Label();
            this.lMaxSpeed = new Label();
            this.lAverageSpeed = new Label();
            this.lAltitude = new Label();
            this.lFromStart = new Label();
            this.lTotalClimb = new Label();
            this.lTotalDescent = new Label();
            this.lCurrentSpeedValue = new Label();
            this.lMaxSpeedValue = new Label();
            this.lAverageSpeedValue = new Label();
            this.lAltitudeDiffWithStartValue = new Label();
            this.lAltitudeTotalClimbValue = new Label();
            this.lAltitudeTotalDescentValue = new Label();
            this.lCurrentAltitudeValue = new Label();
            this.bReset = new Button();
            this.lDistance = new Label();
            this.lDistanceValue = new Label();
            this.lDuration = new Label();
            this.lDurationValue = new Label();
            this.SuspendLayout();
            // 
            // pbCompass
            // 
            this.pbCompass.Location = new Point(3, 26);
            this.pbCompass.Name = "pbCompass";
            this.pbCompass.Size = new Size(100, 100);
            // 
            // lCompass
            // 
            this.lCompass.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            this.lCompass.Location = new Point(3, 3);
            this.lCompass.Name = "lCompass";
            this.lCompass.Size = new Size(100, 20);
            this.lCompass.Text = "Compass";
            // 
            // lSpeed
            // 
            this.lSpeed.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            this.lSpeed.Location = new Point(115, 30);
            this.lSpeed.Name = "lSpeed";
            this.lSpeed.Size = new Size(92, 20);
            this.lSpeed.Text = "Speed";
            // 
            // lMaxSpeed
            // 
            this.lMaxSpeed.Location = new Point(115, 80);
            this.lMaxSpeed.Name = "lMaxSpeed";
            this.lMaxSpeed.Size = new Size(48, 20);
            this.lMaxSpeed.Text = "Max";
            // 
            // lAverageSpeed
            // 
            this.lAverageSpeed.Location = new Point(115, 100);
            this.lAverageSpeed.Name = "lAverageSpeed";
            this.lAverageSpeed.Size = new Size(60, 20);
            this.lAverageSpeed.Text = "Average";
            // 
            // lAltitude
            // 
            this.lAltitude.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            this.lAltitude.Location = new Point(94, 136);
            this.lAltitude.Name = "lAltitude";
            this.lAltitude.Size = new Size(66, 20);
            this.lAltitude.Text = "Altitude";
            // 
            // lFromStart
            // 
            this.lFromStart.Location = new Point(94, 158);
            this.lFromStart.Name = "lFromStart";
            this.lFromStart.Size = new Size(94, 20);
            this.lFromStart.Text = "Diff with start";
            // 
            // lTotalClimb
            // 
            this.lTotalClimb.Location = new Point(94, 178);
            this.lTotalClimb.Name = "lTotalClimb";
            this.lTotalClimb.Size = new Size(94, 20);
            this.lTotalClimb.Text = "Total climb";
            // 
            // lTotalDescent
            // 
            this.lTotalDescent.Location = new Point(94, 198);
            this.lTotalDescent.Name = "lTotalDescent";
            this.lTotalDescent.Size = new Size(94, 20);
            this.lTotalDescent.Text = "Total descent";
            // 
            // lCurrentSpeedValue
            // 
            this.lCurrentSpeedValue.Font = new Font("Tahoma", 18F, FontStyle.Bold);
            this.lCurrentSpeedValue.Location = new Point(113, 49);
            this.lCurrentSpeedValue.Name = "lCurrentSpeedValue";
            this.lCurrentSpeedValue.Size = new Size(117, 28);
            this.lCurrentSpeedValue.Text = "000";
            // 
            // lMaxSpeedValue
            // 
            this.lMaxSpeedValue.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            this.lMaxSpeedValue.Location = new Point(169, 80);
            this.lMaxSpeedValue.Name = "lMaxSpeedValue";
            this.lMaxSpeedValue.Size = new Size(76, 20);
            this.lMaxSpeedValue.Text = "000";
            // 
            // lAverageSpeedValue
            // 
            this.lAverageSpeedValue.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            this.lAverageSpeedValue.Location = new Point(169, 100);
            this.lAverageSpeedValue.Name = "lAverageSpeedValue";
            this.lAverageSpeedValue.Size = new Size(76, 20);
            this.lAverageSpeedValue.Text = "000";
            // 
            // lAltitudeDiffWithStartValue
            // 
            this.lAltitudeDiffWithStartValue.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            this.lAltitudeDiffWithStartValue.Location = new Point(183, 158);
            this.lAltitudeDiffWithStartValue.Name = "lAltitudeDiffWithStartValue";
            this.lAltitudeDiffWithStartValue.Size = new Size(67, 20);
            this.lAltitudeDiffWithStartValue.Text = "0 m";
            // 
            // lAltitudeTotalClimbValue
            // 
            this.lAltitudeTotalClimbValue.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            this.lAltitudeTotalClimbValue.Location = new Point(183, 178);
            this.lAltitudeTotalClimbValue.Name = "lAltitudeTotalClimbValue";
            this.lAltitudeTotalClimbValue.Size = new Size(67, 20);
            this.lAltitudeTotalClimbValue.Text = "0 m";
            // 
            // lAltitudeTotalDescentValue
            // 
            this.lAltitudeTotalDescentValue.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            this.lAltitudeTotalDescentValue.Location = new Point(183, 198);
            this.lAltitudeTotalDescentValue.Name = "lAltitudeTotalDescentValue";
            this.lAltitudeTotalDescentValue.Size = new Size(67, 20);
            this.lAltitudeTotalDescentValue.Text = "0 m";
            // 
            // lCurrentAltitudeValue
            // 
            this.lCurrentAltitudeValue.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.lCurrentAltitudeValue.Location = new Point(156, 132);
            this.lCurrentAltitudeValue.Name = "lCurrentAltitudeValue";
            this.lCurrentAltitudeValue.Size = new Size(89, 26);
            this.lCurrentAltitudeValue.Text = "0 m";
            // 
            // bReset
            // 
            this.bReset.Location = new Point(115, 2);
            this.bReset.Name = "bReset";
            this.bReset.Size = new Size(72, 20);
            this.bReset.TabIndex = 16;
            this.bReset.Text = "Reset";
            this.bReset.Click += new EventHandler(this.bReset_Click);
            // 
            // lDistance
            // 
            this.lDistance.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            this.lDistance.Location = new Point(0, 138);
            this.lDistance.Name = "lDistance";
            this.lDistance.Size = new Size(66, 18);
            this.lDistance.Text = "Distance";
            // 
            // lDistanceValue
            // 
            this.lDistanceValue.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            this.lDistanceValue.Location = new Point(3, 158);
            this.lDistanceValue.Name = "lDistanceValue";
            this.lDistanceValue.Size = new Size(85, 20);
            this.lDistanceValue.Text = "0 km";
            // 
            // lDuration
            // 
            this.lDuration.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            this.lDuration.Location = new Point(3, 187);
            this.lDuration.Name = "lDuration";
            this.lDuration.Size = new Size(66, 18);
            this.lDuration.Text = "Duration";
            // 
            // lDurationValue
            // 
            this.lDurationValue.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            this.lDurationValue.Location = new Point(3, 205);
            this.lDurationValue.Name = "lDurationValue";
            this.lDurationValue.Size = new Size(85, 20);
            this.lDurationValue.Text = "00:00:00";
            // 
            // CurrentData
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lDurationValue);
            this.Controls.Add(this.lDuration);
            this.Controls.Add(this.lDistanceValue);
            this.Controls.Add(this.lDistance);
            this.Controls.Add(this.bReset);
            this.Controls.Add(this.lCurrentAltitudeValue);
            this.Controls.Add(this.lAltitudeTotalDescentValue);
            this.Controls.Add(this.lAltitudeTotalClimbValue);
            this.Controls.Add(this.lAltitudeDiffWithStartValue);
            this.Controls.Add(this.lAverageSpeedValue);
            this.Controls.Add(this.lMaxSpeedValue);
            this.Controls.Add(this.lCurrentSpeedValue);
            this.Controls.Add(this.lTotalDescent);
            this.Controls.Add(this.lTotalClimb);
            this.Controls.Add(this.lFromStart);
            this.Controls.Add(this.lAltitude);
            this.Controls.Add(this.lAverageSpeed);
            this.Controls.Add(this.lMaxSpeed);
            this.Controls.Add(this.lSpeed);
            this.Controls.Add(this.lCompass);
            this.Controls.Add(this.pbCompass);
            this.Name = "CurrentData";
            this.Size = new Size(248, 225);
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Units come from the measures setting at reset time, so a changed setting takes effect
        /// from the next reset.
        /// </summary>
        public void Reset()
        {
            // MinValue means "not started". UpdateData replaces it at the first reading.
            this.startTime           = DateTime.MinValue;
            this.speedValuesCount    = 0;
            // Speeds and altitudes start at zero in the unit chosen by the current measures
            // setting.
            this.cumulatedCurrentSpeeds = new Speed(Speed.GetDefaultUnit(Settings.SettingsV2.CurrentSettings.Measures), 0);
            this.maxSpeed            = new Speed(Speed.GetDefaultUnit(Settings.SettingsV2.CurrentSettings.Measures), 0);
            this.totalClimb          = new Altitude(Altitude.GetDefaultUnit(Settings.SettingsV2.CurrentSettings.Measures), 0);
            this.totalDescent        = new Altitude(Altitude.GetDefaultUnit(Settings.SettingsV2.CurrentSettings.Measures), 0);
            this.currentAltitude     = new Altitude(Altitude.GetDefaultUnit(Settings.SettingsV2.CurrentSettings.Measures), 0);
            this.firstAltitude       = new Altitude(Altitude.GetDefaultUnit(Settings.SettingsV2.CurrentSettings.Measures), double.MinValue);
            this.heading             = 0;
            this.distanceTravelled   = new Distance(Distance.GetDefaultUnit(Settings.SettingsV2.CurrentSettings.Measures), 0); 

            // Clears the drawn needle; it is redrawn on the next reading.
            pbCompass.Image = null;
        }


        /// <summary>
        /// Called once per GPS reading. It updates the totals in place, so calling it twice with
        /// the same reading counts that reading twice.
        /// </summary>
        public void UpdateData(GpsEventArgs e)
        {
            // The ride clock starts at the first reading after a reset, not when Reset runs.
            if (this.startTime == DateTime.MinValue)
            {
                this.startTime = DateTime.Now;
            }
            // Keeps the reading's own Speed object, which the maximum check and the red colour in
            // DisplayData both depend on.
            this.currentSpeed = e.Speed;
            this.cumulatedCurrentSpeeds += currentSpeed;
            this.speedValuesCount++;

            // firstAltitude holds double.MinValue as a "no fix yet" marker until the first
            // reading; copying that reading into currentAltitude too makes the first climb and
            // descent step zero instead of a huge jump from the marker.
            if (firstAltitude == minAltitude)
            {
                this.firstAltitude   = e.Altitude;
                this.currentAltitude = e.Altitude;
            }
            // Each step is added to exactly one total, so equal readings add nothing. Example: 120
            // m then 115 m adds 5 m of descent; 115 m then 118 m adds 3 m of climb.
            if (currentAltitude > e.Altitude)
            {
                this.totalDescent += currentAltitude - e.Altitude;
            }
            if (currentAltitude < e.Altitude)
            {
                this.totalClimb += e.Altitude - currentAltitude;
            }
            // Must run after both comparisons, which measure the step from the previous reading.
            this.currentAltitude = e.Altitude;
            
            // The comparison is strict, so a later reading equal to the maximum does not replace
            // the stored object. Example: readings 30 then 30 leave maxSpeed as the first 30, so
            // the second one is not shown in red.
            this.maxSpeed  = ((currentSpeed > maxSpeed) ? currentSpeed : maxSpeed);
            this.heading   = e.Heading;
            // The reading already carries the total distance, so it replaces the old value rather
            // than adding to it.
            this.distanceTravelled = e.DistanceTravelled;

            // UpdateData may be called from the positioning thread, so labels are only touched
            // through Invoke on the UI thread.
            this.Invoke(new DisplayDataHandler(DisplayData));    
        }


        /// <summary>
        /// Reads the fields and writes labels, so it must run on the UI thread.
        /// </summary>
        public void DisplayData()
        {
            // duration
            TimeSpan timeSpan = DateTime.Now.Subtract(this.startTime);
            // Only hours, minutes and seconds are shown, so days are dropped; 26 hours reads
            // 02:00:00.
            lDurationValue.Text = String.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            // speed
            lCurrentSpeedValue.Text = Convert.ToInt32(currentSpeed.Value) + currentSpeed.UnitShortLabel;
            
            // distance
            lDistanceValue.Text = Math.Round(distanceTravelled.Value, 2) + " " + distanceTravelled.UnitShortLabel;

            // Convert.ToInt32 rounds half to even, so 12.5 shows as 12 and 13.5 shows as 14.
            lMaxSpeedValue.Text = Convert.ToInt32(maxSpeed.Value) + maxSpeed.UnitShortLabel;
            // The division happens before the count check; with zero readings the result is never
            // shown because the else branch prints a plain zero instead.
            Speed averageSpeed = new Speed(this.cumulatedCurrentSpeeds.speedUnit, cumulatedCurrentSpeeds.Value / this.speedValuesCount);
            // With at least one reading, the current speed turns green when it is above the mean.
            // Example: readings 10 and 20 give a mean of 15, so the second reading shows green.
            if (speedValuesCount > 0)
            {
                lAverageSpeedValue.Text = Math.Round(averageSpeed.Value, 1) + " " + averageSpeed.UnitShortLabel;
                // speed is greater than average
                lCurrentSpeedValue.ForeColor = (currentSpeed > averageSpeed) ? Color.Green : Color.Black;
            }
            else
            {
                lAverageSpeedValue.Text = "0" + Speed.GetUnitShortLabel(Speed.GetDefaultUnit(Settings.SettingsV2.CurrentSettings.Measures));
            }
            // maxSpeed is assigned the currentSpeed reference when it is exceeded, so identity
            // here means this reading set the current maximum.
            if (Object.ReferenceEquals(currentSpeed, maxSpeed))
            {
                // This runs after the green check, so a new maximum shows red even when it is also
                // above the average.
                lCurrentSpeedValue.ForeColor = Color.Red;
            }

            // altitude
            lCurrentAltitudeValue.Text = Convert.ToInt32(currentAltitude) + Altitude.GetUnitShortLabel(Altitude.GetDefaultUnit(Settings.SettingsV2.CurrentSettings.Measures));
            lAltitudeTotalClimbValue.Text = Convert.ToInt32(totalClimb) + Altitude.GetUnitShortLabel(Altitude.GetDefaultUnit(Settings.SettingsV2.CurrentSettings.Measures));
            lAltitudeTotalDescentValue.Text = Convert.ToInt32(totalDescent) + Altitude.GetUnitShortLabel(Altitude.GetDefaultUnit(Settings.SettingsV2.CurrentSettings.Measures));
            // Change since the first reading after reset. Example: a start at 120 m and a current
            // altitude of 135 m shows 15.
            lAltitudeDiffWithStartValue.Text = Convert.ToInt32(currentAltitude - firstAltitude) + Altitude.GetUnitShortLabel(Altitude.GetDefaultUnit(Settings.SettingsV2.CurrentSettings.Measures));
            
            // compass; the previous picture is disposed once replaced
            Image previousCompass = pbCompass.Image;
            // The new picture is set before the old one is disposed, so the picture box never
            // holds a disposed image.
            pbCompass.Image = GetCompass();
            if (previousCompass != null)
                previousCompass.Dispose();
        }


        /// <summary>
        /// Resets at once, with no confirmation.
        /// </summary>
        private void bReset_Click(object sender, EventArgs e)
        {
            this.Reset();
        }

        /// <summary>
        /// Returns a new 100 by 100 bitmap on each call. The caller owns it, and DisplayData
        /// disposes the previous one.
        /// </summary>
        private Bitmap GetCompass()
        {
            // A new bitmap is loaded from the embedded resource on every draw, so earlier needles
            // never accumulate.
            Bitmap imageCore = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("BikeDashboard.smallCompass.png"));
            using (Graphics graph = Graphics.FromImage(imageCore))
            using (Pen linePen = new Pen(Color.Yellow, 2))
            using (Font headingFont = new Font("Tahoma", 8, FontStyle.Regular))
            using (SolidBrush headingBrush = new SolidBrush(Color.Black))
            {
                // Subtracting 90 turns the compass heading, with 0 at north, into screen angle,
                // with 0 pointing right and y growing downward. Example: heading 90 gives angle 0,
                // so the needle runs to (100, 50), east.
                double angle = Coordinates.DegreesToRadians(heading - 90);
                // Rounded to whole pixels. Example: heading 0 gives an angle of -90 degrees, so x
                // is 0 and y is -50, and the needle runs up to (50, 0), north at the top.
                int x = Convert.ToInt32(Math.Cos(angle) * 50);
                int y = Convert.ToInt32(Math.Sin(angle) * 50);
                // (50, 50) is the centre of the 100 by 100 image and 50 is the needle length.
                graph.DrawLine(linePen, 50, 50, 50 + x, 50 + y);
                // The heading in degrees goes in the lower-left corner, below the needle circle.
                graph.DrawString(heading + "°", 
                                headingFont, 
                                headingBrush,
                                2f, 85);
            }
            return imageCore;
        }
    }
}
