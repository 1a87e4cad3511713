namespace BikeDashboard.HRM
{
    /// <summary>
    /// A heart-rate monitor the settings build from its type name and port.
    /// </summary>
    public interface IHeartRateMonitorAdapter
    {
        /// <summary>
        /// Raised for each heart rate read from the monitor.
        /// </summary>
        event ZephyrHxMAdaptor.HeartRateActionHandler NewHeartRate;

        /// <summary>
        /// Opens the monitor's port; throws when it cannot be opened.
        /// </summary>
        void Connect();

        /// <summary>
        /// Name shown to the user, also after a failed Connect.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Last heart rate read, 0 before the first reading.
        /// </summary>
        int CurrentHeartRate { get; }

        /// <summary>
        /// Serial port name (e.g. "COM1"), set before Connect.
        /// </summary>
        string ComPort { get; set; }
    }
}
