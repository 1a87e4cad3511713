/*
 * A training target that is met when a route's average speed is at least a stored km/h figure. The
 * display strings convert the target and current values to the default speed unit of the given
 * system of measurement, rounded to whole units.
 */
using System;
using BikeDashboard.Logic.Measures;

namespace BikeDashboard.Logic.Trainings
{
	[Serializable]
	public class AverageSpeedTarget : Target
	{
		public double AverageSpeedInKmh;

		internal AverageSpeedTarget()
		{
		}

		public AverageSpeedTarget(double averageSpeed)
		{
			this.AverageSpeedInKmh = averageSpeed;
		}

		public override bool TargetReached(Route route)
		{
			return route.AverageSpeed >= new Speed(Speed.Unit.Kmh, this.AverageSpeedInKmh);
		}

		public override string ToString()
		{
			// Always shown in km/h and unrounded, whatever system of measurement is in use.
			return "Average speed >= " + this.AverageSpeedInKmh + "km/h";
		}

		protected override string GetTargetValue(SystemOfMeasurement measures)
		{
			var speed = new Speed(Speed.Unit.Kmh, this.AverageSpeedInKmh);
			return Math.Round(speed.To(Speed.GetDefaultUnit(measures)).Value, 0) + " " + Speed.GetUnitShortLabel(Speed.GetDefaultUnit(measures));
		}

		protected override string GetCurrentValue(Route route, SystemOfMeasurement measures)
		{
			var speed = route.AverageSpeed;

			return Math.Round(speed.To(Speed.GetDefaultUnit(measures)).Value, 0) + " " + Speed.GetUnitShortLabel(Speed.GetDefaultUnit(measures));
		}
	}
}
