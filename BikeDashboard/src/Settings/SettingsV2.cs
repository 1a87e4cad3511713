using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using BikeDashboard.HRM;
using BikeDashboard.Logic.Measures;

namespace BikeDashboard.Settings
{
    /// <summary>
    /// Program settings, kept as XML in Settings.xml in the program's folder.
    /// </summary>
    public class SettingsV2
    {
        /// <summary>
        /// Folder of the executing assembly.
        /// </summary>
        static readonly string programFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        static readonly string settingsFileName = Path.Combine(programFolder, "Settings.xml");

        static SettingsV2 currentSettings;

        IHeartRateMonitorAdapter heartRateMonitor;

        /// <summary>
        /// Sample frequency in ticks for XML serialization (non-serializable type System.TimeSpan).
        /// NOTE: must be public for serialization
        /// </summary>
        public long SampleFrequencyTicks;

        /// <summary>
        /// Actual route colour as ARGB for XML serialization (non-serializable type System.Drawing.Color).
        /// NOTE: must be public for serialization
        /// </summary>
        public int ActualRouteColorArgb;

        /// <summary>
        /// Planned route colour as ARGB for XML serialization (non-serializable type System.Drawing.Color).
        /// NOTE: must be public for serialization
        /// </summary>
        public int PlannedRouteColorArgb;

        public SystemOfMeasurement Measures;
        public bool CenterOnCurrentPosition;
        public bool AutoConnectGpsOnStartup;
        public bool DrawRoute;
        public string MapsFilesFolder;
        public string WorkoutFilesFolder;
        public string TrainingFilesFolder;
        public string TracesFilesFolder;

        /// <summary>
        /// Full type name of the monitor adaptor, e.g. "BikeDashboard.HRM.ZephyrHxMAdaptor";
        /// null when there is no monitor.
        /// </summary>
        public string HeartRateMonitorType;
        public string HeartRateMonitorComPort;

        /// <summary>
        /// Default settings.
        /// </summary>
        public SettingsV2()
        {
            SampleFrequencyInSeconds = TimeSpan.FromSeconds(15);
            CenterOnCurrentPosition = true;
            AutoConnectGpsOnStartup = true;
            DrawRoute = true;
            ActualRouteColor = Color.Blue;
            PlannedRouteColor = Color.Green;
            Measures = SystemOfMeasurement.Metric;
            MapsFilesFolder = Path.Combine(programFolder, "Maps");
            WorkoutFilesFolder = Path.Combine(programFolder, "Workouts");
            TrainingFilesFolder = Path.Combine(programFolder, "Trainings");
            TracesFilesFolder = Path.Combine(programFolder, "Traces");
        }

        /// <summary>
        /// Settings in use, loaded from the settings file the first time (defaults when there is
        /// no file).
        /// </summary>
        public static SettingsV2 CurrentSettings
        {
            get
            {
                if (currentSettings == null)
                {
                    if (File.Exists(settingsFileName))
                    {
                        using (Stream stream = File.OpenRead(settingsFileName))
                        {
                            currentSettings = new XmlSerializer(typeof(SettingsV2)).Deserialize(stream) as SettingsV2;
                        }
                    }
                    else
                    {
                        currentSettings = new SettingsV2();
                    }
                }

                return currentSettings;
            }
            set { currentSettings = value; }
        }

        /// <summary>
        /// Writes these settings to the settings file.
        /// </summary>
        public void Save()
        {
            using (Stream stream = File.Create(settingsFileName))
            {
                new XmlSerializer(typeof(SettingsV2)).Serialize(stream, this);
            }
        }

        [XmlIgnore]
        public TimeSpan SampleFrequencyInSeconds
        {
            get { return TimeSpan.FromTicks(SampleFrequencyTicks); }
            set { SampleFrequencyTicks = value.Ticks; }
        }

        [XmlIgnore]
        public Color ActualRouteColor
        {
            get { return Color.FromArgb(ActualRouteColorArgb); }
            set { ActualRouteColorArgb = value.ToArgb(); }
        }

        [XmlIgnore]
        public Color PlannedRouteColor
        {
            get { return Color.FromArgb(PlannedRouteColorArgb); }
            set { PlannedRouteColorArgb = value.ToArgb(); }
        }

        /// <summary>
        /// Monitor built once from HeartRateMonitorType and HeartRateMonitorComPort; null when no
        /// type is set.
        /// </summary>
        [XmlIgnore]
        public IHeartRateMonitorAdapter HeartRateMonitor
        {
            get
            {
                if (heartRateMonitor == null && HeartRateMonitorType != null)
                {
                    heartRateMonitor = (IHeartRateMonitorAdapter)Activator.CreateInstance(Type.GetType(HeartRateMonitorType));
                    heartRateMonitor.ComPort = HeartRateMonitorComPort;
                }

                return heartRateMonitor;
            }
            set { heartRateMonitor = value; }
        }
    }
}
