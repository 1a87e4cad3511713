using System;

namespace BikeDashboard.Logic.Measures
{
	/// <summary>
	/// Distance in appropriate measure (miles or kilometres)
	/// </summary>
	public class Distance
	{
		public enum Unit
		{
			Kilometres,
			Miles,
			NauticalMiles
		}

		/// <summary>
		/// One mile is 1.609344 km and one nautical mile is 1.852 km; every conversion below goes
		/// through these two factors.
		/// </summary>
		public const double MilesInKilometers = 1.609344;
		public const double NauticalMilesInKilometers = 1.852;

		/// <summary>
		/// Set once in the constructor; operators and conversions always return results in the left
		/// operand's unit or a new instance.
		/// </summary>
		public readonly Unit distanceUnit;

		/// <summary>
		/// Value is stored as given; negative and zero distances are accepted.
		/// </summary>
		public Distance(Unit unit, double value)
		{
			this.distanceUnit = unit;
			this.Value = value;
		}

		public double Value
		{
			get;
			private set;
		}

		/// <summary>
		/// Calculate distance in miles
		/// </summary>
		/// <returns>The distance in miles</returns>
		public Distance ToMiles()
		{
			// Returns the same instance when no conversion is needed, so callers can get back the
			// object they passed in.
			if (this.distanceUnit == Distance.Unit.Miles)
				return this;
			if (this.distanceUnit == Distance.Unit.Kilometres)
				return new Distance(Unit.Miles, this.Value / MilesInKilometers);
			// Converts through kilometres: 10 nmi is 18.52 km, which is about 11.508 mi.
			if (this.distanceUnit == Distance.Unit.NauticalMiles)
				return new Distance(Unit.Miles, this.Value / MilesInKilometers * NauticalMilesInKilometers);	// base on kilometers as base value... seems to work :..)
			// Reached only for an enum value outside the three units.
			throw new NotImplementedException();
		}

		/// <summary>
		/// Calculate distance in kilometers
		/// </summary>
		/// <returns>The distance in kilometers</returns>
		public Distance ToKilometers()
		{
			if (this.distanceUnit == Distance.Unit.Kilometres)
				return this;
			if (this.distanceUnit == Distance.Unit.Miles)
				return new Distance(Unit.Kilometres, this.Value * MilesInKilometers);
			if (this.distanceUnit == Distance.Unit.NauticalMiles)
				return new Distance(Unit.Kilometres, this.Value * NauticalMilesInKilometers);
			throw new NotImplementedException();
		}

		/// <summary>
		/// Calculate distance in nautical miles
		/// </summary>
		/// <returns>The distance in nautical miles</returns>
		public Distance ToNauticalMiles()
		{
			if (this.distanceUnit == Distance.Unit.NauticalMiles)
				return this;
			if (this.distanceUnit == Distance.Unit.Kilometres)
				return new Distance(Unit.NauticalMiles, this.Value / NauticalMilesInKilometers);
			// Converts through kilometres: 10 mi is 16.09344 km, which is about 8.690 nmi.
			if (this.distanceUnit == Distance.Unit.Miles)
				return new Distance(Unit.NauticalMiles, this.Value / NauticalMilesInKilometers * MilesInKilometers);
			throw new NotImplementedException();
		}

		/// <summary>
		/// Add some distance to another distance
		/// </summary>
		/// <param name="distance1">Left operand</param>
		/// <param name="distance2">Right operand</param>
		/// <returns>Sum of distances</returns>
		public static Distance operator +(Distance distance1, Distance distance2)
		{
			// The result keeps the left operand's unit: 1 km + 1 mi gives 2.609344 km.
			var converted = distance2.To(distance1.distanceUnit);
			var result = new Distance(distance1.distanceUnit, distance1.Value + converted.Value);
			return result;
		}

		/// <summary>
		/// Subtracts some distance from another distance
		/// </summary>
		/// <param name="distance1">Left operand</param>
		/// <param name="distance2">Right operand</param>
		/// <returns>Difference of distances</returns>
		public static Distance operator -(Distance distance1, Distance distance2)
		{
			var converted = distance2.To(distance1.distanceUnit);
			var result = new Distance(distance1.distanceUnit, distance1.Value - converted.Value);
			return result;
		}

		/// <summary>
		/// Checks if a distance is greater than another distance
		/// </summary>
		/// <param name="distance1">Left operand</param>
		/// <param name="distance2">Right operand</param>
		/// <returns>True if the left operand is greater than the right operand</returns>
		public static bool operator >(Distance distance1, Distance distance2)
		{
			// A null operand throws, unlike == and !=, which handle null.
			var converted = distance2.To(distance1.distanceUnit);
			return distance1.Value > converted.Value;
		}

		/// <summary>
		/// Checks if a distance is smaller than another distance
		/// </summary>
		/// <param name="distance1">Left operand</param>
		/// <param name="distance2">Right operand</param>
		/// <returns>True if the left operand is smaller than the right operand</returns>
		public static bool operator <(Distance distance1, Distance distance2)
		{
			var converted = distance2.To(distance1.distanceUnit);
			return distance1.Value < converted.Value;
		}

		/// <summary>
		/// Negates a distance
		/// </summary>
		/// <param name="distance1">The distance that should be negated</param>
		/// <returns>Negative distance</returns>
		public static Distance operator -(Distance distance1)
		{
			// Negating null gives zero kilometres instead of throwing.
			if (distance1 == null)
				return new Distance(Unit.Kilometres, 0);

			var result = new Distance(distance1.distanceUnit, -distance1.Value);
			return result;
		}

		/// <summary>
		/// Checks if two distances are equal
		/// </summary>
		/// <param name="distance1">Left operand</param>
		/// <param name="distance2">Right operand</param>
		/// <returns>True if the left operand is equal to the right operand, false otherwise</returns>
		public static bool operator ==(Distance distance1, Distance distance2)
		{
			if (ReferenceEquals(distance1, null) && ReferenceEquals(distance2, null))
				return true;
			if (ReferenceEquals(distance1, null))
				return false;
			if (ReferenceEquals(distance2, null))
				return false;

			// Exact double comparison after conversion, so 1 mi and 1.609344 km can compare
			// unequal through rounding.
			var converted = distance2.To(distance1.distanceUnit);
			return distance1.Value == converted.Value;
		}

		/// <summary>
		/// Checks if two distances are not equal
		/// </summary>
		/// <param name="distance1">Left operand</param>
		/// <param name="distance2">Right operand</param>
		/// <returns>True if the left operand is not equal to the right operand, false otherwise</returns>
		public static bool operator !=(Distance distance1, Distance distance2)
		{
			// Returns true when exactly one operand is null and false when both are.
			if (ReferenceEquals(distance1, null))
				return !ReferenceEquals(distance2, null);
			if (ReferenceEquals(distance2, null))
				return true;

			var converted = distance2.To(distance1.distanceUnit);
			return !(distance1.Value == converted.Value);
		}

		/// <summary>
		/// Convert distance to a different distance unit
		/// </summary>
		/// <param name="unit">The unit to convert to</param>
		/// <returns>Distance expressed in new unit</returns>
		public Distance To(Unit unit)
		{
			if (unit == Unit.Miles)
				return this.ToMiles();
			if (unit == Unit.Kilometres)
				return this.ToKilometers();
			if (unit == Unit.NauticalMiles)
				return this.ToNauticalMiles();
			throw new NotImplementedException();
		}

		/// <summary>
		/// Returns the default distance unit for a given system of measurement
		/// </summary>
		public static Unit GetDefaultUnit(SystemOfMeasurement measures)
		{
			switch (measures)
			{
				case SystemOfMeasurement.Imperial:
					return Unit.Miles;
				case SystemOfMeasurement.Metric:
					return Unit.Kilometres;
				case SystemOfMeasurement.Nautical:
					return Unit.NauticalMiles;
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
				return GetUnitShortLabel(this.distanceUnit);
			}
		}

		/// <summary>
		/// Gets a label of the given distance unit
		/// </summary>
		public static string GetUnitShortLabel(Unit unit)
		{
			switch (unit)
			{
				case Unit.Kilometres:
					return "km";
				case Unit.Miles:
					return "mi";
				case Unit.NauticalMiles:
					return "nmi";
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Equality is by converted value, and GetHashCode hashes the value converted to
		/// kilometres, not the unit, so zero km and zero mi hash alike.
		/// </summary>
		public bool Equals(Distance obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj == this;
		}

		/// <summary>
		/// Only an exact Distance type matches; instances of derived types never compare equal
		/// here.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != (typeof(Distance))) return false;
			return Equals((Distance)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return this.ToKilometers().Value.GetHashCode();
			}
		}
	}
}
