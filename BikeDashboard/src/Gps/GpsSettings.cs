namespace BikeDashboard.Gps
{
    /// <summary>
    /// How a Gps reads the receiver and which fixes it reports.
    /// </summary>
    public class GpsSettings
    {
        /// <summary>
        /// What the GPS does while the device is switched off.
        /// </summary>
        public enum OnPowerOffMode
        {
            /// <summary>
            /// Keeps the device in unattended mode while the GPS is open, so tracking goes on
            /// with the screen off.
            /// </summary>
            Track
        }

        /// <summary>
        /// Fewest satellites at SignalStrengthThreshold or more for a fix to count.
        /// </summary>
        public int MinSatellitesToUse { get; set; }

        /// <summary>
        /// Lowest signal-to-noise ratio (dB) for a satellite in view to count.
        /// </summary>
        public int SignalStrengthThreshold { get; set; }

        /// <summary>
        /// Seconds within IgnitionOffRadius after which the device counts as stopped: fixes are
        /// then not reported until it leaves that radius.
        /// </summary>
        public int IgnitionOffInterval { get; set; }

        /// <summary>
        /// Metres the device may drift while stopped; see IgnitionOffInterval.
        /// </summary>
        public int IgnitionOffRadius { get; set; }

        /// <summary>
        /// Time between two reads of the receiver.
        /// </summary>
        public int PollIntervalInMilliseconds { get; set; }

        public OnPowerOffMode OnPowerOff { get; set; }
    }
}
