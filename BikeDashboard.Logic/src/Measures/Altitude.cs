using System;

namespace BikeDashboard.Logic.Measures
{
	/// <summary>
	/// Altitude in appropriate measure (feet or metres)
	/// </summary>
	public class Altitude
	{
		public enum Unit
		{
			Metre,
			Foot
		}

		/// <summary>
		/// One foot is 0.3048 m: 100 m is about 328.08 ft.
		/// </summary>
		public const double FootInMeters = 0.3048;

		/// <summary>
		/// Set once in the constructor; results are always returned in the left operand's unit or
		/// as a new instance.
		/// </summary>
		public readonly Unit altitudeUnit;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="unit">Altitude measure unit</param>
		/// <param name="value">Value</param>
		public Altitude(Unit unit, double value)
		{
			this.altitudeUnit = unit;
			this.Value = value;
		}

		/// <summary>
		/// Altitude value
		/// </summary>
		public double Value
		{
			get;
			private set;
		}

		/// <summary>
		/// Calculate altitude in feet
		/// </summary>
		/// <returns>The altitude in feet</returns>
		public Altitude ToFoot()
		{
			// Returns the same instance when no conversion is needed.
			if (this.altitudeUnit == Unit.Foot)
				return this;
			if (this.altitudeUnit == Unit.Metre)
				return new Altitude(Unit.Foot, this.Value / FootInMeters);
			throw new NotImplementedException();
		}

		/// <summary>
		/// Calculate altitude in meters
		/// </summary>
		/// <returns>The altitude in meters</returns>
		public Altitude ToMetre()
		{
			if (this.altitudeUnit == Unit.Metre)
				return this;
			if (this.altitudeUnit == Unit.Foot)
				return new Altitude(Unit.Metre, this.Value * FootInMeters);
			throw new NotImplementedException();
		}

		/// <summary>
		/// Add two altitudes
		/// </summary>
		/// <param name="altitude1">Left operand</param>
		/// <param name="altitude2">Right operand</param>
		/// <returns>Sum of altitudes</returns>
		public static Altitude operator +(Altitude altitude1, Altitude altitude2)
		{
			// The result keeps the left operand's unit: 1 m + 1 ft gives 1.3048 m.
			var converted = altitude2.To(altitude1.altitudeUnit);
			var result = new Altitude(altitude1.altitudeUnit, altitude1.Value + converted.Value);
			return result;
		}

		/// <summary>
		/// Subtract two altitudes
		/// </summary>
		/// <param name="altitude1">Left operand</param>
		/// <param name="altitude2">Right operand</param>
		/// <returns>Difference of altitudes</returns>
		public static Altitude operator -(Altitude altitude1, Altitude altitude2)
		{
			var converted = altitude2.To(altitude1.altitudeUnit);
			var result = new Altitude(altitude1.altitudeUnit, altitude1.Value - converted.Value);
			return result;
		}

		/// <summary>
		/// Checks if two altitudes are equal
		/// </summary>
		/// <param name="altitude1">Left operand</param>
		/// <param name="altitude2">Right operand</param>
		/// <returns>True if the left operand is equal to the right operand, false otherwise</returns>
		public static bool operator ==(Altitude altitude1, Altitude altitude2)
		{
			if (ReferenceEquals(altitude1, null) && ReferenceEquals(altitude2, null))
				return true;
			if (ReferenceEquals(altitude1, null))
				return false;
			if (ReferenceEquals(altitude2, null))
				return false;

			// Exact double comparison after conversion, so equal heights in different units can
			// compare unequal through rounding.
			var converted = altitude2.To(altitude1.altitudeUnit);
			return altitude1.Value == converted.Value;
		}

		/// <summary>
		/// Checks if two altitudes are not equal
		/// </summary>
		/// <param name="altitude1">Left operand</param>
		/// <param name="altitude2">Right operand</param>
		/// <returns>True if the left operand is not equal to the right operand, false otherwise</returns>
		public static bool operator !=(Altitude altitude1, Altitude altitude2)
		{
			if (ReferenceEquals(altitude1, null) && ReferenceEquals(altitude2, null))
				return false;
			if (ReferenceEquals(altitude1, null))
				return true;
			if (ReferenceEquals(altitude2, null))
				return true;

			var converted = altitude2.To(altitude1.altitudeUnit);
			return !(altitude1.Value == converted.Value);
		}

		/// <summary>
		/// Checks if an altitude is greater than another altitude
		/// </summary>
		/// <param name="altitude1">Left operand</param>
		/// <param name="altitude2">Right operand</param>
		/// <returns>True if the left operand is greater than the right operand</returns>
		public static bool operator >(Altitude altitude1, Altitude altitude2)
		{
			// Ordering operators throw on a null operand, unlike == and !=, which handle null.
			var converted = altitude2.To(altitude1.altitudeUnit);
			return altitude1.Value > converted.Value;
		}

		/// <summary>
		/// Checks if an altitude is greater than or equal to another altitude
		/// </summary>
		/// <param name="altitude1">Left operand</param>
		/// <param name="altitude2">Right operand</param>
		/// <returns>True if the left operand is greater than or equal to the right operand</returns>
		public static bool operator >=(Altitude altitude1, Altitude altitude2)
		{
			var converted = altitude2.To(altitude1.altitudeUnit);
			return altitude1.Value >= converted.Value;
		}

		/// <summary>
		/// Checks if an altitude is smaller than another altitude
		/// </summary>
		/// <param name="altitude1">Left operand</param>
		/// <param name="altitude2">Right operand</param>
		/// <returns>True if the left operand is smaller than the right operand</returns>
		public static bool operator <(Altitude altitude1, Altitude altitude2)
		{
			var converted = altitude2.To(altitude1.altitudeUnit);
			return altitude1.Value < converted.Value;
		}

		/// <summary>
		/// Checks if an altitude is smaller than or equal to another altitude
		/// </summary>
		/// <param name="altitude1">Left operand</param>
		/// <param name="altitude2">Right operand</param>
		/// <returns>True if the left operand is smaller than or equal to the right operand</returns>
		public static bool operator <=(Altitude altitude1, Altitude altitude2)
		{
			var converted = altitude2.To(altitude1.altitudeUnit);
			return altitude1.Value <= converted.Value;
		}

		/// <summary>
		/// Convert altitude to a different altitude unit
		/// </summary>
		/// <param name="unit">The unit to convert to</param>
		/// <returns>Altitude expressed in new unit</returns>
		public Altitude To(Unit unit)
		{
			if (unit == Unit.Foot)
				return this.ToFoot();
			if (unit == Unit.Metre)
				return this.ToMetre();
			throw new NotImplementedException();
		}

		/// <summary>
		/// Returns the default altitude unit for a given system of measurement
		/// </summary>
		public static Unit GetDefaultUnit(SystemOfMeasurement measures)
		{
			switch (measures)
			{
				case SystemOfMeasurement.Imperial:
					return Unit.Foot;
				case SystemOfMeasurement.Metric:
					return Unit.Metre;
				// Nautical measurement shows altitude in feet.
				case SystemOfMeasurement.Nautical:
					return Unit.Foot;
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Gets a label of the current unit
		/// </summary>
		public string UnitShortLabel
		{
			get
			{
				return GetUnitShortLabel(this.altitudeUnit);
			}
		}

		/// <summary>
		/// Gets a label of the given altitude unit
		/// </summary>
		public static string GetUnitShortLabel(Unit unit)
		{
			switch (unit)
			{
				case Unit.Foot:
					return "ft";
				case Unit.Metre:
					return "m";
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Equality is by converted value, but GetHashCode mixes in the unit, so equal altitudes in
		/// different units can hash differently.
		/// </summary>
		public bool Equals(Altitude obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj == this;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Only an exact Altitude type matches.
			if (obj.GetType() != (typeof(Altitude))) return false;
			return Equals((Altitude) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return (this.altitudeUnit.GetHashCode() * 397) ^ this.Value.GetHashCode();
			}
		}
	}
}
