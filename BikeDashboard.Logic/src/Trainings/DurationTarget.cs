/*
 * Describes a training target that a route meets once it lasts longer than a set duration. The
 * duration is stored as ticks so that XML serialization can handle it.
 */
using System;
using BikeDashboard.Logic.Measures;
using System.Xml.Serialization;

namespace BikeDashboard.Logic.Trainings
{
    [Serializable]
    public class DurationTarget : Target
    {
        /// <summary>
        /// Time in ticks for XML serialization (non-serializable type System.TimeSpan).
        /// NOTE: must be public for serialization
        /// </summary>
        public long TotalDurationTicks;

        /// <summary>
        /// Total duration as a system.timespan
        /// </summary>
        [XmlIgnore]
        public TimeSpan TotalDuration { get { return TimeSpan.FromTicks(TotalDurationTicks); } }

        /// <summary>
        /// Leaves TotalDurationTicks at zero, so TotalDuration is TimeSpan.Zero until the field is
        /// set.
        /// </summary>
        internal DurationTarget() { }

        public DurationTarget(TimeSpan totalDuration)
        {
            TotalDurationTicks = totalDuration.Ticks;
        }

        /// <summary>
        /// Compares elapsed route time strictly against the target, e.g. a 1:00:00 target is met by
        /// 1:00:01 but not by exactly 1:00:00.
        /// </summary>
        public override bool TargetReached(Route route)
        {
            return route.EndTime.Subtract(route.StartTime) > TotalDuration;
        }

        public override string ToString()
        {
            return "Total duration>= " + TotalDuration;
        }

        protected override string GetTargetValue(SystemOfMeasurement measures)
        {
            return TotalDuration.ToString();
        }

        /// <summary>
        /// Reports elapsed time in TimeSpan's default format, the same format GetTargetValue uses.
        /// </summary>
        protected override string GetCurrentValue(Route route, SystemOfMeasurement measures)
        {
            return (route.EndTime - route.StartTime).ToString();
        }
    }
}
