/*
 * A training target that is met when a route's length, its last minus its first cumulative
 * distance, reaches a stored kilometre figure. The display strings show values in the system's
 * default distance unit.
 */
using System;
using BikeDashboard.Logic.Measures;

namespace BikeDashboard.Logic.Trainings
{
	[Serializable]
	public class LengthTarget : Target
	{
		public double lengthInKilometers;

		internal LengthTarget()
		{
		}

		public LengthTarget(double length)
		{
			// Unlike DescentTarget, the sign is kept as given.
			this.lengthInKilometers = length;
		}

		public override bool TargetReached(Route route)
		{
			// A route of exactly the target length reaches it, as its "greater or equal" label says.
			return !(route.Length < new Distance(Distance.Unit.Kilometres, this.lengthInKilometers));
		}

		public override string ToString()
		{
			return "Total length>= " + this.lengthInKilometers + " km";
		}

		protected override string GetTargetValue(SystemOfMeasurement measures)
		{
			var length = new Distance(Distance.Unit.Kilometres, this.lengthInKilometers);
			// Math.Round with no mode rounds halves to even, so 42.5 shows as 42 and 43.5 as 44.
			return Math.Round(length.To(Distance.GetDefaultUnit(measures)).Value, 0) + " " + Distance.GetUnitShortLabel(Distance.GetDefaultUnit(measures));
		}

		protected override string GetCurrentValue(Route route, SystemOfMeasurement measures)
		{
			var length = route.Length;

			return Math.Round(length.To(Distance.GetDefaultUnit(measures)).Value, 0) + " " + Distance.GetUnitShortLabel(Distance.GetDefaultUnit(measures));
		}
	}
}
