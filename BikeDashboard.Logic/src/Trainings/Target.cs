using System;
using BikeDashboard.Logic.Measures;

namespace BikeDashboard.Logic.Trainings
{
	/// <summary>
	/// Base class for a training target, like total climbed altitude, total driven distance, ...
	/// </summary>
	[Serializable]
	public abstract class Target
	{
		public enum TargetType
		{
			AverageSpeed,
			MaxSpeed,
			Duration,
			Ascent,
			Descent,
			Length
		}

		/// <summary>
		/// Checks if the target is reached
		/// </summary>
		/// <param name="route">The route that contains the data to check</param>
		public abstract bool TargetReached(Route route);

		/// <summary>
		/// Gets the target value as a descriptive string (with appropriate units)
		/// </summary>
		protected abstract string GetTargetValue(SystemOfMeasurement measures);

		/// <summary>
		/// Gets the current value as a descriptive string (with appropriate units)
		/// </summary>
		protected abstract string GetCurrentValue(Route route, SystemOfMeasurement measures);

		/// <summary>
		/// Gets the target value type for a given target type
		/// </summary>
		public static Type GetTargetValueType(TargetType type)
		{
			// Every TargetType needs a case in each switch of this class; any missing value
			// throws.
			switch (type)
			{
				case TargetType.AverageSpeed:
					return typeof(double);
				case TargetType.MaxSpeed:
					return typeof(double);
				case TargetType.Duration:
					return typeof(TimeSpan);
				case TargetType.Ascent:
					return typeof(double);
				case TargetType.Descent:
					return typeof(double);
				case TargetType.Length:
					return typeof(double);
				default:
					throw new ApplicationException("unhandled target type");
			}
		}

		/// <summary>
		/// Returns the target object type for a given target type
		/// </summary>
		public static Type GetTargetObject(TargetType type)
		{
			switch (type)
			{
				case TargetType.AverageSpeed:
					return typeof(AverageSpeedTarget);
				case TargetType.MaxSpeed:
					return typeof(MaxSpeedTarget);
				case TargetType.Duration:
					return typeof(DurationTarget);
				case TargetType.Ascent:
					return typeof(AscentTarget);
				case TargetType.Descent:
					return typeof(DescentTarget);
				case TargetType.Length:
					return typeof(LengthTarget);
				default:
					throw new ApplicationException("unhandled target type");
			}
		}

		public static string GetTipForTargetType(TargetType type)
		{
			switch (type)
			{
				case TargetType.AverageSpeed:
					// The tips and units describe the stored values, which are metric whatever the
					// display system.
					return "Speed in km/h";

				case TargetType.MaxSpeed:
					return "Speed in km/h";

				case TargetType.Duration:
					return "Duration (for instance 01:00:00 for one hour)";

				case TargetType.Ascent:
					return "Total vertical distance in meters";

				case TargetType.Descent:
					return "Total vertical distance in meters";

				case TargetType.Length:
					return "Total length in kilometers";

				default:
					throw new ApplicationException("unhandled target type");
			}
		}

		/// <summary>
		/// Gets the unit string for a given target type
		/// </summary>
		public static string GetUnitForTargetType(TargetType type)
		{
			switch (type)
			{
				case TargetType.AverageSpeed:
					return "km/h";

				case TargetType.MaxSpeed:
					return "km/h";

				case TargetType.Duration:
					return string.Empty;

				case TargetType.Ascent:
					return "m";

				case TargetType.Descent:
					return "m";

				case TargetType.Length:
					return "km";

				default:
					throw new ApplicationException("unhandled target type");
			}
		}

		/// <summary>
		/// Gets the description for the target object
		/// </summary>
		public string TargetDescription
		{
			get
			{
				// Uses the subclass's ToString, so each target defines its own description.
				return this.ToString();
			}
		}

		/// <summary>
		/// Gets the data for display in datagrid
		/// <see cref="GetTargetValue(SystemOfMeasurement)"/>
		/// <see cref="GetCurrentValue(Route, SystemOfMeasurement)"/>
		/// <see cref="TargetReached(Route)"/>
		/// </summary>
		public string[] GetDataGridColumns(Route route, SystemOfMeasurement measures)
		{
			return new string[3]
				{
					this.GetType().ToString().Substring(this.GetType().ToString().LastIndexOf(".") + 1), // type string is much too long
					GetTargetValue(measures),
					GetCurrentValue(route, measures)
				};
		}
	}
}
