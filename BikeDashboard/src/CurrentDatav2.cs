/*
 * Turns GPS and heart-rate readings into ride statistics and draws them as a dashboard.
 * UpdateGpsData and UpdateHrData only store readings and running totals in fields. DisplayData
 * then draws text onto a fresh copy of the background held by pictureBox1 and replaces the
 * compass, satellite and comparison icons. Activate starts a thread-pool timer whose ticks marshal
 * DisplayData onto the UI thread through Invoke, and Deactivate stops it. Reset clears the
 * counters, and the reset icon can also raise NewTrace. Subclasses change the background and text
 * colours through the virtual properties.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using BikeDashboard.Gps;
using BikeDashboard.Logic;
using BikeDashboard.Logic.Measures;
using BikeDashboard.Settings;
using FatFingazUserInterface;

namespace BikeDashboard
{
	public partial class CurrentDatav2 : OptimizedRefreshUserControl
	{
		/// <summary>
		/// Each value is turned into a Tahoma font by GetFont.
		/// </summary>
		private enum FontSize
		{
			Small,
			Medium,
			Big,
			SuperBig,
			SmallBoldItalic,
		}
		/// <summary>
		/// Better means the current speed is strictly above the running average; a tie counts as
		/// Worse.
		/// </summary>
		private enum Comparator
		{
			Better,
			Worse
		}

		/// <summary>
		/// Backing delegate for NewTrace; it is invoked only from pbReset_Click.
		/// </summary>
		private EventHandler NewTraceHandler;
		private Speed currentSpeed;
		/// <summary>
		/// Sum of every fix speed since the last Reset; with speedValuesCount it gives the average,
		/// e.g. fixes of 10, 20 and 30 give 60 / 3 = 20.
		/// </summary>
		private Speed cumulatedCurrentSpeeds;
		private int speedValuesCount;
		private Speed maxSpeed;
		private Altitude firstAltitude;
		/// <summary>
		/// Sentinel holding double.MinValue; Reset puts the same value into firstAltitude, and
		/// UpdateGpsData compares the two to detect the first fix after a reset.
		/// </summary>
		private readonly Altitude minAltitude = new Altitude(Altitude.GetDefaultUnit(SettingsV2.CurrentSettings.Measures), double.MinValue);
		private Altitude currentAltitude;
		private Altitude totalClimb;
		private Altitude totalDescent;
		private Distance distanceTravelled;
		private int heading;
		private DateTime startTime;
		private DateTime currentDateTime;
		private int satelliteCount;
		private Comparator comparisonWithAverage;
		private Speed averageSpeed;
		private Distance distanceTravelledOffset;
		/// <summary>
		/// Filled lazily by BackGroundImage; it is protected so an overriding property can fill the
		/// same cache.
		/// </summary>
		protected Bitmap backGroundImage;
		private int heartRate;
		/// <summary>
		/// Lets DisplayData stop blinking the heart icon once the last reading is 10 seconds old.
		/// </summary>
		private DateTime heartRateReadingDate;

		public event EventHandler NewTrace
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.NewTraceHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.NewTraceHandler -= value;
			}
		}

		/// <summary>
		/// Loads the embedded picture once and then reuses it; DisplayData draws on a clone, so the
		/// cached bitmap is never written on.
		/// </summary>
		protected virtual Image BackGroundImage
		{
			get
			{
				if (backGroundImage == null)
				{
					backGroundImage = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("BikeDashboard.CurrentDatav2.png"));
				}
				return backGroundImage;
			}
		}

		/// <summary>
		/// These three colours are read by DisplayData for the text, and CurrentDatav3 overrides
		/// them for its dark background.
		/// </summary>
		protected virtual Color AboveAverageSpeedColor
		{
			get
			{
				return Color.Green;
			}
		}

		protected virtual Color MaxSpeedColor
		{
			get
			{
				return Color.Red;
			}
		}

		protected virtual Color PlainColor
		{
			get
			{
				return Color.Black;
			}
		}

		/// <summary>
		/// distanceTravelled must exist before Reset runs, because Reset negates it into the
		/// distance offset.
		/// </summary>
		public CurrentDatav2()
		{
			InitializeComponent();
			this.distanceTravelled = new Distance(Distance.Unit.Kilometres, 0);
			this.Reset();
			this.InitClick(pbReset);
		}

		/// <summary>
		/// Units come from the settings at the moment of the call, so a later change of measure
		/// system applies to new totals only after the next Reset.
		/// </summary>
		public void Reset()
		{
			this.startTime = DateTime.MinValue;
			this.heartRate = 0;
			this.speedValuesCount = 0;
			this.currentSpeed = new Speed(Speed.GetDefaultUnit(SettingsV2.CurrentSettings.Measures), 0);
			this.maxSpeed = new Speed(Speed.GetDefaultUnit(SettingsV2.CurrentSettings.Measures), 0);
			this.totalClimb = new Altitude(Altitude.GetDefaultUnit(SettingsV2.CurrentSettings.Measures), 0);
			this.totalDescent = new Altitude(Altitude.GetDefaultUnit(SettingsV2.CurrentSettings.Measures), 0);
			this.currentAltitude = new Altitude(Altitude.GetDefaultUnit(SettingsV2.CurrentSettings.Measures), 0);
			this.firstAltitude = new Altitude(Altitude.GetDefaultUnit(SettingsV2.CurrentSettings.Measures), double.MinValue);
			this.heading = 0;
			// distanceTravelled keeps the GPS distance, which grows across resets, so the offset
			// cancels it: reset at 12 km gives offset -12 and shows 0 until the next fix, and a
			// later GPS value of 15 km shows as 3.
			this.distanceTravelledOffset = -this.distanceTravelled;
			this.pbCompass.Image = null;
			this.pbGps.Image = null;
			this.pbComparison.Image = null;
			// With a count of 0, GetSatellitePicture picks the lowest reception icon.
			this.satelliteCount = 0;
			averageSpeed = new Speed(Speed.GetDefaultUnit(SettingsV2.CurrentSettings.Measures), 0);
			cumulatedCurrentSpeeds = new Speed(Speed.GetDefaultUnit(SettingsV2.CurrentSettings.Measures), 0);
		}

		/// <summary>
		/// Only stores the reading; it appears on screen at the next DisplayData.
		/// </summary>
		public void UpdateHrData(int newHeartRate, DateTime readingDate)
		{
			heartRate = newHeartRate;
            heartRateReadingDate = readingDate;
		}

		/// <summary>
		/// e.DateTime must have a value, because .Value on an empty nullable throws
		/// InvalidOperationException.
		/// </summary>
		public void UpdateGpsData(GpsEventArgs e)
		{
			this.satelliteCount = e.SatelliteCount;
			// Adds the local UTC offset for that date to the fix time, so with an offset of +2 h a
			// fix at 10:00 shows as 12:00.
			this.currentDateTime = e.DateTime.Value.Add(TimeZone.CurrentTimeZone.GetUtcOffset(e.DateTime.Value));
			// The first fix after a reset sets the start of the elapsed-time counter.
			if (startTime == DateTime.MinValue)
				startTime = this.currentDateTime;
			this.currentSpeed = e.Speed;

			cumulatedCurrentSpeeds += this.currentSpeed;
			speedValuesCount += 1;

			// On the first fix both altitudes take the fix value, so that fix adds nothing to
			// climb or descent.
			if (firstAltitude == minAltitude)
				firstAltitude = currentAltitude = e.Altitude;
			// Every change counts with no threshold: going from 100 to 95 adds 5 to descent, and
			// then going to 102 adds 7 to climb.
			if (currentAltitude > e.Altitude)
				this.totalDescent += (currentAltitude - e.Altitude);
			if (currentAltitude < e.Altitude)
				this.totalClimb += (e.Altitude - currentAltitude);
			this.currentAltitude = e.Altitude;
			// A speed equal to the current maximum keeps the old value.
			this.maxSpeed = (this.currentSpeed > this.maxSpeed ? this.currentSpeed : this.maxSpeed);
			this.heading = e.Heading;
			this.distanceTravelled = e.DistanceTravelled;

			// Mean of the fix speeds, not distance over time; speedValuesCount is at least 1 here
			// because it was just incremented.
			averageSpeed = new Speed(cumulatedCurrentSpeeds.speedUnit, cumulatedCurrentSpeeds.Value / speedValuesCount);
			comparisonWithAverage = (currentSpeed > averageSpeed ? Comparator.Better : Comparator.Worse); 
		}

		/// <summary>
		/// True only for a primary screen exactly 480 pixels wide; GetPosition then doubles
		/// coordinates, and CurrentDatav3 loads its VGA background.
		/// </summary>
		protected bool VgaMode
		{
			get
			{
				return Screen.PrimaryScreen.Bounds.Width == 480;
			}
		}

		/// <summary>
		/// Runs on the UI thread. The new background clone must be in pictureBox1 before any Write
		/// call, because Write draws straight onto pictureBox1.Image.
		/// </summary>
		public void DisplayData()
		{
			if (pictureBox1.Image != null)
				pictureBox1.Image.Dispose();
			pictureBox1.Image = BackGroundImage.Clone() as Image;

			//write time
			TimeSpan ts = currentDateTime.Subtract(startTime);
			// TimeSpan.Hours is only the hours part of the span, so 1 day 2 h 5 min shows as
			// 02:05:00.
			Write(FontSize.Medium, GetPosition(new Point(152, 128)), string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds), PlainColor);
			Write(FontSize.Medium, GetPosition(new Point(152, 099)), string.Format("{0:HH:mm:ss}", currentDateTime), PlainColor);

			//unit labels
			Write(FontSize.SmallBoldItalic, GetPosition(new Point(80, 60)), Speed.GetUnitShortLabel(Speed.GetDefaultUnit(SettingsV2.CurrentSettings.Measures)), Color.FromArgb(64, 64, 64));
			Write(FontSize.SmallBoldItalic, GetPosition(new Point(80, 105)), Altitude.GetUnitShortLabel(Altitude.GetDefaultUnit(SettingsV2.CurrentSettings.Measures)), Color.FromArgb(64, 64, 64));
			Write(FontSize.SmallBoldItalic, GetPosition(new Point(40, 210)), Distance.GetUnitShortLabel(Distance.GetDefaultUnit(SettingsV2.CurrentSettings.Measures)), Color.FromArgb(64, 64, 64));

			//distance
			double roundedDistance = (Distance.Value < 10 ? Math.Round(Distance.Value, 2) : (Distance.Value < 100 ? Math.Round(Distance.Value, 1) : Math.Round(Distance.Value, 0)));
			Write(FontSize.SuperBig, GetPosition(new Point(15, 170)), roundedDistance.ToString(), PlainColor);

			//max
			Speed speed = maxSpeed.To(Speed.GetDefaultUnit(SettingsV2.CurrentSettings.Measures));
			Write(FontSize.Medium, GetPosition(new Point(142, 052)), Math.Round(speed.Value, 1) + speed.UnitShortLabel, PlainColor);

			//avg
			Speed speedMoy = averageSpeed.To(Speed.GetDefaultUnit(SettingsV2.CurrentSettings.Measures));
			Write(FontSize.Medium, GetPosition(new Point(142, 025)), Math.Round(speedMoy.Value, 1) + speedMoy.UnitShortLabel, PlainColor);

			//current speed
			Color textColor = (comparisonWithAverage == Comparator.Better ? AboveAverageSpeedColor : PlainColor);
			// The maximum colour overrides the above-average colour when current speed equals the
			// maximum.
			if (currentSpeed == maxSpeed)
				textColor = MaxSpeedColor;

			Speed currentInChosenUnit = currentSpeed.To(Speed.GetDefaultUnit(SettingsV2.CurrentSettings.Measures));
			// Convert.ToInt32 rounds half to even, so 12.5 shows as 12 and 13.5 as 14.
			Write(FontSize.SuperBig, GetPosition(new Point(15, 023)), Convert.ToInt32(currentInChosenUnit.Value).ToString(), textColor);

			//altitude
			Altitude altitudeInChosenUnit = currentAltitude.To(Altitude.GetDefaultUnit(SettingsV2.CurrentSettings.Measures));
			Altitude climbInChosenUnit = totalClimb.To(Altitude.GetDefaultUnit(SettingsV2.CurrentSettings.Measures));
			Altitude descentInChosenUnit = totalDescent.To(Altitude.GetDefaultUnit(SettingsV2.CurrentSettings.Measures));

			Write(FontSize.Big, GetPosition(new Point(12, 094)), Convert.ToInt32(altitudeInChosenUnit.Value).ToString(), PlainColor);
			Write(FontSize.Small, GetPosition(new Point(3, 135)), Convert.ToInt32(climbInChosenUnit.Value) + climbInChosenUnit.UnitShortLabel, PlainColor);
			Write(FontSize.Small, GetPosition(new Point(60, 135)), Convert.ToInt32(descentInChosenUnit.Value) + descentInChosenUnit.UnitShortLabel, PlainColor);

			//boussole
			Write(FontSize.Small, GetPosition(new Point(117, 175)), GetDirection(heading), PlainColor);
			Write(FontSize.Small, GetPosition(new Point(117, 199)), heading + "°", PlainColor);


			// Images from the previous refresh are disposed once the new ones are set: setting an
			// auto-sized picture lays out its siblings, which must not hold a disposed image then.
			Image[] previousImages = { pbComparison.Image, pbCompass.Image, pbGps.Image };
			pbCompass.Image = GetCompass();
			pbGps.Image = GetSatellitePicture();
			pbComparison.Image = GetComparisonPicture();
			foreach (Image previousImage in previousImages)
				if (previousImage != null)
					previousImage.Dispose();


            // Once a positive rate has been seen, the label is not hidden again by this method.
            if (heartRate > 0)
            {
                lHr.Visible = true;
            }

            // The "000" format pads to three digits, so 72 shows as "072 BPM".
            lHr.Text = heartRate.ToString("000") + " BPM";

            // 10 secs before hiding the HR sign
            pbHeart.Visible = heartRate > 0 && (DateTime.Now - heartRateReadingDate < TimeSpan.FromSeconds(10)) ? !pbHeart.Visible : false;
		}

		/// <summary>
		/// Adds the negative offset taken at Reset to the GPS distance and converts the sum to the
		/// unit chosen in the settings.
		/// </summary>
		private Distance Distance
		{
			get
			{
				return (distanceTravelledOffset + distanceTravelled).To(Distance.GetDefaultUnit(SettingsV2.CurrentSettings.Measures));
			}
		}

		/// <summary>
		/// In VGA mode (152, 128) becomes (304, 256); otherwise the point is unchanged.
		/// </summary>
		private Point GetPosition(Point point)
		{
			if(VgaMode)
				return new System.Drawing.Point(point.X * 2, point.Y * 2);
			else
				return point;
		}

		/// <summary>
		/// Returns a new bitmap on each call; DisplayData disposes it on the following refresh.
		/// </summary>
		private Image GetComparisonPicture()
		{
			if (comparisonWithAverage == Comparator.Better)
			{
				return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("BikeDashboard.Pictures.thumbUp.png"));
			}
			else
			{
				return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("BikeDashboard.Pictures.thumbDown.png"));
			}
		}

		/// <summary>
		/// Count to icon: 0 to 2 gives icon 0, 3 gives 1, 4 gives 2, 5 to 7 gives 3 and 8 or more
		/// gives 4.
		/// </summary>
		private Image GetSatellitePicture()
		{
			if (this.satelliteCount < 3)
			{
				return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("BikeDashboard.Pictures.gpsRecep_0.png"));
			}
			else if (this.satelliteCount < 4)
			{
				return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("BikeDashboard.Pictures.gpsRecep_1.png"));
			}
			else if (this.satelliteCount < 5)
			{
				return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("BikeDashboard.Pictures.gpsRecep_2.png"));
			}
			else if (this.satelliteCount < 8)
			{
				return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("BikeDashboard.Pictures.gpsRecep_3.png"));
			}
			else
			{
				return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("BikeDashboard.Pictures.gpsRecep_4.png"));
			}
		}

		/// <summary>
		/// Draws a yellow needle from the centre of a fresh compass bitmap. Subtracting 90 makes
		/// heading 0 point up on a screen whose y axis grows downward: heading 0 gives angle -90°,
		/// so the end is (0, -dimension) from the centre, and heading 90 gives (dimension, 0),
		/// pointing right.
		/// </summary>
		private Bitmap GetCompass()
		{
			Bitmap bmp = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("BikeDashboard.smallerCompass.png"));
			using (Graphics g = Graphics.FromImage(bmp))
			{
				int dimension = bmp.Width / 2;
				Pen penFill = new Pen(Color.Yellow, 2);
				int magnification = 1;

				double angle = Coordinates.DegreesToRadians(this.heading - 90);
				int deltaX = Convert.ToInt32(Math.Cos(angle) * dimension);
				int deltaY = Convert.ToInt32(Math.Sin(angle) * dimension);
				g.DrawLine(penFill, (dimension + 1) * magnification, (dimension + 1) * magnification, (dimension + deltaX) * magnification, (dimension + deltaY) * magnification);
				penFill.Dispose();
			}
			return bmp;
		}

		/// <summary>
		/// Splits the circle into 45° sectors centred on each point, e.g. 100 gives "E". Values
		/// from 337.5 upward, and any negative value, give "N".
		/// </summary>
		private static string GetDirection(int heading)
		{
			if (heading < 22.5)
				return "N";
			if (heading < 67.5)
				return "NE";
			if (heading < 112.5)
				return "E";
			if (heading < 157.5)
				return "SE";
			if (heading < 202.5)
				return "S";
			if (heading < 247.5)
				return "SW";
			if (heading < 292.5)
				return "W";
			if (heading < 337.5)
				return "NW";
			return "N";
		}

		/// <summary>
		/// Creates and disposes a Graphics, brush and font on every call. The text is drawn onto
		/// the image, not onto the control.
		/// </summary>
		private void Write(FontSize size, Point point, string s, Color color)
		{
			using (Graphics g = Graphics.FromImage(pictureBox1.Image))
			{
				using (SolidBrush brush = new SolidBrush(color))
				using (Font font = GetFont(size))
					g.DrawString(s, font, brush, point.X, point.Y);
			}
		}

		/// <summary>
		/// Returns a new Font that the caller must dispose. Every enum value has a case, so null is
		/// returned only for a value outside the enum.
		/// </summary>
		private static Font GetFont(FontSize size)
		{
			string fontName = "Tahoma";
			switch (size)
			{
				case FontSize.SmallBoldItalic:
					return new Font(fontName, 7, FontStyle.Bold | FontStyle.Italic);
				case FontSize.Small:
					return new Font(fontName, 8);
				case FontSize.Medium:
					return new Font(fontName, 10, FontStyle.Bold);
				case FontSize.Big:
					return new Font(fontName, 14, FontStyle.Bold);
				case FontSize.SuperBig:
					return new Font(fontName, 28, FontStyle.Bold);

			}
			return null;
		}

		/// <summary>
		/// Reset happens only after the first confirmation. The second question decides whether
		/// NewTrace is raised, with null event args, and only when there is a subscriber.
		/// </summary>
		private void pbReset_Click(object sender, EventArgs e)
		{
			if (YesNoMessageBox.ShowDialog("Are you sure you want to reset the counters?", new Font("Tahoma", 14, FontStyle.Bold), "YES", "NO") == DialogResult.Yes)
			{
				this.Reset();
				if (YesNoMessageBox.ShowDialog("Do you want to start a new trace?", new Font("Tahoma", 14, FontStyle.Bold), "YES", "NO") == DialogResult.Yes && NewTraceHandler != null)
				{
					NewTraceHandler(this, null);
				}
			}
		}

		/// <summary>
		/// Signature passed to Invoke in UpdateScreen.
		/// </summary>
		private delegate void DisplayDataHandler();

		protected override void Activate()
		{
			// Activate runs on the UI thread, where the form may not have a window handle yet
			// for Invoke.
			DisplayData();
            // First tick after one second, then every second; the new object passed as state
            // becomes the lock used in UpdateScreen.
            this.tmrUpdate = new System.Threading.Timer(new TimerCallback(UpdateScreen), new object(), TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
		}

		protected override void Deactivate()
		{
            // Depends on an earlier Activate, which is where tmrUpdate is created.
            this.tmrUpdate.Dispose();
		}

        private void UpdateScreen(object state)
        {
            // state is the timer's own lock, so overlapping timer ticks refresh one at a time. It
            // is not this control: the UI thread locks the control in the synchronized NewTrace
            // accessors while a tick would wait in Invoke. The callback runs on a pool thread, so
            // drawing goes through Invoke.
            lock (state)
            {
                try
                {
                    this.Invoke(new DisplayDataHandler(DisplayData));
                }
                catch { }
            }
        }

        #region New implementation

        #region Fields

        /// <summary>
        /// Created by Activate and disposed by Deactivate.
        /// </summary>
        private System.Threading.Timer tmrUpdate;

        #endregion

        #endregion
	}

}
