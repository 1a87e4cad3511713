using System;

namespace BikeDashboard.Logic
{
    /// <summary>
    /// Represents a point on a route.
    /// </summary>
    public class WayPoint : ICloneable
    {
        /// <summary>
        /// Gets the overall distance of the route at the point of the waypoint.
        /// </summary>
        public Measures.Distance Distance { get; set; }

        /// <summary>
        /// Gets the altitude at the point of the waypoint.
        /// </summary>
        public Measures.Altitude Altitude { get; set; }

        /// <summary>
        /// Gets the speed at the point of the waypoint.
        /// </summary>
        public Measures.Speed Speed { get; set; }

        /// <summary>
        /// Gets the heading at the point of the waypoint.
        /// </summary>
        public double Heading { get; set; }

        /// <summary>
        /// Gets the Time at the point of the waypoint.
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Gets the geographic Coordinates at the point of the waypoint.
        /// </summary>
        public Coordinates Coordinates { get; set; }

        /// <summary>
        /// Gets the heartrate at the point of the waypoint.
        /// </summary>
        public int HeartRate { get; set; }

        #region ICloneable Members

        /// <summary>
        /// Clones the waypoint.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // A shallow copy: Distance, Altitude, Speed and Coordinates are the same object
            // references as in the source waypoint, so changes made through those objects show up
            // in both waypoints.
            WayPoint newWayPoint = new WayPoint()
            {
                Altitude = this.Altitude,
                Coordinates = this.Coordinates,
                Distance = this.Distance,
                Heading = this.Heading,
                Speed = this.Speed,
                Timestamp = this.Timestamp,
                HeartRate = this.HeartRate
            };

            return newWayPoint;
        }

        #endregion
    }
}
