/*
 * A training target that is met when a route's summed descent reaches a stored number of metres.
 * The display strings show the target and current values in the system's default altitude unit,
 * rounded to whole units.
 */
using System;
using BikeDashboard.Logic.Measures;

namespace BikeDashboard.Logic.Trainings
{
	[Serializable]
	public class DescentTarget : Target
	{
		public double TotalDescentInMeters;

		internal DescentTarget()
		{
		}

		public DescentTarget(double totalDescent)
		{
			// The value is stored as a magnitude, so -300 and 300 both mean 300 m. This matches
			// TotalDescent, which is never negative.
			this.TotalDescentInMeters = Math.Abs(totalDescent);
		}

		public override bool TargetReached(Route route)
		{
			return route.TotalDescent >= new Altitude(Altitude.Unit.Metre, this.TotalDescentInMeters);
		}

		public override string ToString()
		{
			return "Total descent>= " + this.TotalDescentInMeters + " m";
		}

		protected override string GetTargetValue(SystemOfMeasurement measures)
		{
			var descent = new Altitude(Altitude.Unit.Metre, this.TotalDescentInMeters);
			return Math.Round(descent.To(Altitude.GetDefaultUnit(measures)).Value, 0) + " " + Altitude.GetUnitShortLabel(Altitude.GetDefaultUnit(measures));
		}

		protected override string GetCurrentValue(Route route, SystemOfMeasurement measures)
		{
			var descent = route.TotalDescent;

			return Math.Round(descent.To(Altitude.GetDefaultUnit(measures)).Value, 0) + " " + Altitude.GetUnitShortLabel(Altitude.GetDefaultUnit(measures));
		}
	}
}
