using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BikeDashboard.Gps.MsGps;
using BikeDashboard.Logic;
using BikeDashboard.Logic.Measures;

namespace BikeDashboard.Gps
{
    /// <summary>
    /// Reads the phone's GPS Intermediate Driver (gpsapi.dll) every PollIntervalInMilliseconds and
    /// raises OnLocationChanged once for each new fix that counts. Polling runs on a forms timer,
    /// so events reach the form on the thread that called Open.
    /// </summary>
    public class Gps
    {
        private const int GPS_VERSION_1 = 1;
        private const int GPS_MAX_SATELLITES = 12;
        private const int GPS_VALID_UTC_TIME = 0x00000001;
        private const int GPS_VALID_LATITUDE = 0x00000002;
        private const int GPS_VALID_LONGITUDE = 0x00000004;
        private const int GPS_VALID_SATELLITES_IN_VIEW_SIGNAL_TO_NOISE_RATIO = 0x00020000;
        private const int GPS_VALID_FIX = GPS_VALID_LATITUDE | GPS_VALID_LONGITUDE | GPS_VALID_SATELLITES_IN_VIEW_SIGNAL_TO_NOISE_RATIO;

        /// <summary>
        /// GPS_POSITION of gpsapi.h; every field falls on its natural alignment, so the layout has
        /// no padding (344 bytes).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct GpsPosition
        {
            public int dwVersion;
            public int dwSize;
            public int dwValidFields;
            public int dwFlags;
            // SYSTEMTIME stUTCTime
            public short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
            public double dblLatitude;
            public double dblLongitude;
            public float flSpeed; // knots
            public float flHeading;
            public double dblMagneticVariation;
            public float flAltitudeWRTSeaLevel;
            public float flAltitudeWRTEllipsoid;
            public int FixQuality;
            public int FixType;
            public int SelectionType;
            public float flPositionDilutionOfPrecision;
            public float flHorizontalDilutionOfPrecision;
            public float flVerticalDilutionOfPrecision;
            public int dwSatelliteCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = GPS_MAX_SATELLITES)]
            public int[] rgdwSatellitesUsedPRNs;
            public int dwSatellitesInView;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = GPS_MAX_SATELLITES)]
            public int[] rgdwSatellitesInViewPRNs;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = GPS_MAX_SATELLITES)]
            public int[] rgdwSatellitesInViewElevation;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = GPS_MAX_SATELLITES)]
            public int[] rgdwSatellitesInViewAzimuth;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = GPS_MAX_SATELLITES)]
            public int[] rgdwSatellitesInViewSignalToNoiseRatio;
        }

        [DllImport("gpsapi.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr GPSOpenDevice(IntPtr hNewLocationData, IntPtr hDeviceStateChange, string szDeviceName, int dwFlags);

        [DllImport("gpsapi.dll")]
        private static extern int GPSGetPosition(IntPtr hGPSDevice, IntPtr pGPSPosition, int dwMaximumAge, int dwFlags);

        [DllImport("gpsapi.dll")]
        private static extern int GPSCloseDevice(IntPtr hGPSDevice);

        private readonly GpsSettings settings;
        private Timer pollTimer;
        private IntPtr device;
        private IntPtr position;
        private DateTime? lastFixTime;
        private Coordinates lastFix;
        private double distanceInMeters;
        private Coordinates stopPoint;
        private int stopSinceTicks;

        public Gps(GpsSettings settings)
        {
            this.settings = settings;
        }

        public event EventHandler<GpsEventArgs> OnLocationChanged;

        /// <summary>
        /// Seconds without a new position after which the receiver counts as not receiving: the
        /// driver no longer hands back older positions, so nothing is raised.
        /// </summary>
        public int ReceivingGPSCheckInterval { get; set; }

        /// <summary>
        /// Opens the receiver and starts polling. Must be called on the UI thread.
        /// </summary>
        public void Open()
        {
            if (settings.OnPowerOff == GpsSettings.OnPowerOffMode.Track)
            {
                Power.SetUnattendedMode();
            }

            device = GPSOpenDevice(IntPtr.Zero, IntPtr.Zero, null, 0);
            if (device == IntPtr.Zero)
            {
                Power.ReleaseUnattendedMode();
                throw new InvalidOperationException("GPSOpenDevice failed");
            }

            int size = Marshal.SizeOf(typeof(GpsPosition));
            position = Utils.LocalAlloc(size);
            // The driver requires version and size to be set before GPSGetPosition.
            Marshal.WriteInt32(position, 0, GPS_VERSION_1);
            Marshal.WriteInt32(position, 4, size);

            pollTimer = new Timer();
            pollTimer.Interval = settings.PollIntervalInMilliseconds;
            pollTimer.Tick += new EventHandler(Poll);
            pollTimer.Start();
        }

        /// <summary>
        /// Stops polling and closes the receiver; calling it again does nothing.
        /// </summary>
        public void Close()
        {
            if (device == IntPtr.Zero) return;

            pollTimer.Dispose();
            GPSCloseDevice(device);
            device = IntPtr.Zero;
            Utils.LocalFree(position);
            Power.ReleaseUnattendedMode();
        }

        private void Poll(object sender, EventArgs e)
        {
            if (GPSGetPosition(device, position, ReceivingGPSCheckInterval * 1000, 0) != 0) return;

            GpsPosition pos = (GpsPosition)Marshal.PtrToStructure(position, typeof(GpsPosition));
            if ((pos.dwValidFields & GPS_VALID_FIX) != GPS_VALID_FIX) return;

            // Only satellites heard at the threshold or better count towards the fix.
            int satellites = 0, signalSum = 0;
            for (int i = 0; i < Math.Min(pos.dwSatellitesInView, GPS_MAX_SATELLITES); i++)
            {
                if (pos.rgdwSatellitesInViewSignalToNoiseRatio[i] >= settings.SignalStrengthThreshold)
                {
                    satellites++;
                    signalSum += pos.rgdwSatellitesInViewSignalToNoiseRatio[i];
                }
            }
            if (satellites < settings.MinSatellitesToUse) return;

            DateTime? time = null;
            if ((pos.dwValidFields & GPS_VALID_UTC_TIME) != 0)
            {
                // Kind stays Unspecified, as in replayed fixes, so the form's UTC offset applies.
                time = new DateTime(pos.wYear, pos.wMonth, pos.wDay, pos.wHour, pos.wMinute, pos.wSecond, pos.wMilliseconds);
            }
            // Polling is faster than fixes come, so a fix already raised comes back unchanged.
            if (time != null && time == lastFixTime) return;
            lastFixTime = time;

            // Ignition off: after IgnitionOffInterval seconds within IgnitionOffRadius metres of
            // where the device stopped, fixes are dropped until it leaves that radius.
            Coordinates here = new Coordinates { Latitude = pos.dblLatitude, Longitude = pos.dblLongitude };
            if (stopPoint == null || stopPoint.DistanceInMeters(here) > settings.IgnitionOffRadius)
            {
                stopPoint = here;
                stopSinceTicks = Environment.TickCount;
            }
            else if (Environment.TickCount - stopSinceTicks > settings.IgnitionOffInterval * 1000)
            {
                return;
            }

            if (lastFix != null)
            {
                distanceInMeters += lastFix.DistanceInMeters(here);
            }
            lastFix = here;

            if (OnLocationChanged != null)
            {
                OnLocationChanged(this, new GpsEventArgs(GpsEventType.Driving, pos.dblLatitude, pos.dblLongitude, Convert.ToInt32(pos.flSpeed * Speed.KnotInKmh), Convert.ToInt32(pos.flHeading), satellites, time, distanceInMeters / 1000, signalSum / Math.Max(satellites, 1), pos.flAltitudeWRTSeaLevel));
            }
        }
    }
}
