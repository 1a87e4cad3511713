using System;
using BikeDashboard.Logic.Measures;

namespace BikeDashboard.Gps
{
    /// <summary>
    /// Kind of GPS event.
    /// </summary>
    public enum GpsEventType
    {
        /// <summary>
        /// A new fix while moving.
        /// </summary>
        Driving
    }

    /// <summary>
    /// One GPS fix, as raised by Gps.OnLocationChanged.
    /// </summary>
    public class GpsEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventType">Kind of event</param>
        /// <param name="latitude">Degrees, north positive</param>
        /// <param name="longitude">Degrees, east positive</param>
        /// <param name="speed">Speed in km/h</param>
        /// <param name="heading">Degrees from true north</param>
        /// <param name="satelliteCount">Satellites counted for the fix</param>
        /// <param name="dateTime">UTC time of the fix, or null when there is none</param>
        /// <param name="distanceTravelled">Kilometres since the GPS was opened</param>
        /// <param name="signalStrength">Mean signal-to-noise ratio (dB) of the counted
        /// satellites; not kept, as nothing reads it</param>
        /// <param name="altitude">Metres above sea level</param>
        public GpsEventArgs(GpsEventType eventType, double latitude, double longitude, int speed, int heading, int satelliteCount, DateTime? dateTime, double distanceTravelled, int signalStrength, double altitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Speed = new Speed(Speed.Unit.Kmh, speed);
            Heading = heading;
            SatelliteCount = satelliteCount;
            DateTime = dateTime;
            DistanceTravelled = new Distance(Distance.Unit.Kilometres, distanceTravelled);
            Altitude = new Altitude(Altitude.Unit.Metre, altitude);
        }

        public DateTime? DateTime { get; private set; }

        public double Latitude { get; private set; }

        public double Longitude { get; private set; }

        public Speed Speed { get; private set; }

        public int Heading { get; private set; }

        public Altitude Altitude { get; private set; }

        public Distance DistanceTravelled { get; private set; }

        public int SatelliteCount { get; private set; }
    }
}
