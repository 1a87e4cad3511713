using System;
using BikeDashboard.Logic.Measures;

namespace BikeDashboard.Logic.Trainings
{
	/// <summary>
	/// Total ascent target
	/// </summary>
	[Serializable]
	public class AscentTarget : Target
	{
		/// <summary>
		/// Stored in metres, whatever system of measurement is used for display.
		/// </summary>
		public double TotalAscentInMeters;

		/// <summary>
		/// A parameterless constructor for deserialization.
		/// </summary>
		internal AscentTarget()
		{
		}

		/// <summary>
		/// Target: total ascent (not total climbed)
		/// </summary>
		/// <param name="totalAscent"></param>
		public AscentTarget(double totalAscent)
		{
			this.TotalAscentInMeters = totalAscent;
		}

		/// <summary>
		/// Checks if the target is reached
		/// </summary>
		/// <param name="route">The route that contains the data to check</param>
		public override bool TargetReached(Route route)
		{
			// Inclusive check: a route climbing exactly the target counts as reached.
			return route.TotalClimb >= new Altitude(Altitude.Unit.Metre, this.TotalAscentInMeters);
		}

		public override string ToString()
		{
			return "Total ascent>= " + this.TotalAscentInMeters + " m";
		}

		protected override string GetTargetValue(SystemOfMeasurement measures)
		{
			var meters = new Altitude(Altitude.Unit.Metre, this.TotalAscentInMeters);
			// Rounded to whole units after conversion: 1000 m is shown as "3281 ft" in imperial.
			return Math.Round(meters.To(Altitude.GetDefaultUnit(measures)).Value, 0) + " " +
					Altitude.GetUnitShortLabel(Altitude.GetDefaultUnit(measures));
		}

		protected override string GetCurrentValue(Route route, SystemOfMeasurement measures)
		{
			var meters = route.TotalClimb;
			return Math.Round(meters.To(Altitude.GetDefaultUnit(measures)).Value, 0) + " " +
					Altitude.GetUnitShortLabel(Altitude.GetDefaultUnit(measures));
		}
	}
}
