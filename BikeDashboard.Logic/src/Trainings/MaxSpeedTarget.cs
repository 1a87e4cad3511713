/*
 * Describes a training target that a route meets when its highest recorded speed reaches a set
 * value kept in km/h. The display strings convert both the target and the route's maximum into the
 * default unit of the chosen system and round them to whole numbers.
 */
using System;
using BikeDashboard.Logic.Measures;

namespace BikeDashboard.Logic.Trainings
{
    [Serializable]
    public class MaxSpeedTarget : Target
    {
        public double MaxSpeedInKmh;

        internal MaxSpeedTarget() { }

        public MaxSpeedTarget(double maxSpeed)
        {
            MaxSpeedInKmh = maxSpeed;
        }

        public override bool TargetReached(Route route)
        {
            // Reaching exactly the target speed counts, as its ">=" label says.
            return route.GetSpeedHistory(Speed.Unit.Kmh).MaxValue >= MaxSpeedInKmh;
        }

        /// <summary>
        /// For example, 30 km/h under Imperial becomes 30 / 1.609344 ≈ 18.64 and shows as "19 mph".
        /// </summary>
        protected override string GetTargetValue(SystemOfMeasurement measures)
        {
            var mspeed = new Speed(Speed.Unit.Kmh, MaxSpeedInKmh);
            return Math.Round(mspeed.To(Speed.GetDefaultUnit(measures)).Value, 0) + " " + Speed.GetUnitShortLabel(Speed.GetDefaultUnit(measures));
        }

        /// <summary>
        /// Reads the route's maximum speed in km/h and then formats it the same way as the target.
        /// </summary>
        protected override string GetCurrentValue(Route route, SystemOfMeasurement measures)
        {
            var mspeed = new Speed(Speed.Unit.Kmh, route.GetSpeedHistory(Speed.Unit.Kmh).MaxValue);
            return Math.Round(mspeed.To(Speed.GetDefaultUnit(measures)).Value, 0) + " " + Speed.GetUnitShortLabel(Speed.GetDefaultUnit(measures));
        }

        /// <summary>
        /// Unlike the display values, this string always shows km/h and is not rounded.
        /// </summary>
        public override string ToString()
        {
            return "Max speed >= " + MaxSpeedInKmh + " km/h";
        }
    }
}
