using System;

namespace BikeDashboard.HRM
{
    /// <summary>
    /// Zephyr HxM monitor: same serial packet as ZephyrHRMAdaptor, which reads it.
    /// </summary>
    public class ZephyrHxMAdaptor : ZephyrHRMAdaptor
    {
        /// <summary>
        /// Handler of a new heart-rate reading.
        /// </summary>
        public delegate void HeartRateActionHandler(int heartRate, DateTime readingDate);
    }
}
