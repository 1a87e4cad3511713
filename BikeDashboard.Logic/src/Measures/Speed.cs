/*
 * Holds a speed value tagged with its unit, and both are fixed once the constructor sets them.
 * Conversions between km/h, mph and knots all go through km/h factors. To dispatches to ToMph,
 * ToKmh or ToKnot. The addition and comparison operators first convert the right operand into the
 * left operand's unit, so a sum carries the left unit. A second constructor picks the speed unit
 * that matches a distance unit, and GetDefaultUnit maps a system of measurement to its speed unit.
 */
using System;

namespace BikeDashboard.Logic.Measures
{
    public class Speed
    {
        #region struct

        public enum Unit
        {
            Kmh,
            Mph,
            Knot
        }

        #endregion

        #region constant

        /// <summary>
        /// Both factors are km/h per unit: 1 mph is 1.609344 km/h and 1 knot is 1.852 km/h.
        /// Dividing by a factor goes from km/h to that unit, and multiplying goes back.
        /// </summary>
        public const double MphInKmh = 1.609344;
        public const double KnotInKmh = 1.852;

        #endregion

        public readonly Unit speedUnit;

        public Speed(Unit unit, double value)
        {
            this.speedUnit = unit;
            Value = value;
        }

        /// <summary>
        /// Maps miles to mph, kilometres to km/h and nautical miles to knots. Any other distance
        /// unit throws NotImplementedException before Value is set.
        /// </summary>
        public Speed(Distance.Unit unit, double value)
        {
            switch (unit)
            {
                case Distance.Unit.Miles:
                    this.speedUnit = Unit.Mph;
                    break;
                case Distance.Unit.Kilometres:
                    this.speedUnit = Unit.Kmh;
                    break;
                case Distance.Unit.NauticalMiles:
                    this.speedUnit = Unit.Knot;
                    break;
                default:
                    throw new NotImplementedException();
            }
            Value = value;
        }

        public double Value { get; private set; }

        public string UnitShortLabel
        {
            get
            {
                return GetUnitShortLabel(this.speedUnit);
            }
        }

        public static string GetUnitShortLabel(Unit unit)
        {
            switch (unit)
            {
                case Unit.Kmh:
                    return "km/h";
                case Unit.Mph:
                    return "mph";
                case Unit.Knot:
                    return "kn";
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns this same instance when the speed is already in mph, and a new Speed otherwise.
        /// Knots pass through km/h, e.g. 10 kn gives 10 × 1.852 / 1.609344 ≈ 11.51 mph.
        /// </summary>
        public Speed ToMph()
        {
            if (this.speedUnit == Unit.Mph)
                return this;
            if (this.speedUnit == Unit.Kmh)
                return new Speed(Unit.Mph, Value / MphInKmh);
            if (this.speedUnit == Unit.Knot)
                return new Speed(Unit.Mph, Value * KnotInKmh / MphInKmh);

            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns this same instance when the speed is already in km/h, e.g. 10 mph gives 16.09344
        /// km/h.
        /// </summary>
        public Speed ToKmh()
        {
            if (this.speedUnit == Unit.Kmh)
                return this;
            if (this.speedUnit == Unit.Mph)
                return new Speed(Unit.Kmh, Value * MphInKmh);
            if (this.speedUnit == Unit.Knot)
                return new Speed(Unit.Kmh, Value * KnotInKmh);

            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns this same instance when the speed is already in knots, e.g. 20 km/h gives 20 /
        /// 1.852 ≈ 10.80 kn.
        /// </summary>
        public Speed ToKnot()
        {
            if (this.speedUnit == Unit.Knot)
                return this;
            if (this.speedUnit == Unit.Mph)
                return new Speed(Unit.Knot, Value * MphInKmh / KnotInKmh);
            if (this.speedUnit == Unit.Kmh)
                return new Speed(Unit.Knot, Value / KnotInKmh);

            throw new NotImplementedException();
        }

        /// <summary>
        /// The sum takes speed1's unit: 10 km/h + 10 mph converts the mph to 16.09344 km/h and
        /// yields 26.09344 km/h. Swapping the operands gives the sum in mph instead.
        /// </summary>
        public static Speed operator +(Speed speed1, Speed speed2)
        {
            var speed2InSpeed1Unit = speed2.To(speed1.speedUnit);
            return new Speed(speed1.speedUnit, speed1.Value + speed2InSpeed1Unit.Value);
        }

        /// <summary>
        /// The comparisons convert speed2 into speed1's unit and compare the raw doubles, so
        /// floating-point rounding in the conversion can affect ties.
        /// </summary>
        public static bool operator >(Speed speed1, Speed speed2)
        {
            var speed2InSpeed1Unit = speed2.To(speed1.speedUnit);
            return speed1.Value > speed2InSpeed1Unit.Value;
        }

        public static bool operator <(Speed speed1, Speed speed2)
        {
            var speed2InSpeed1Unit = speed2.To(speed1.speedUnit);
            return speed1.Value < speed2InSpeed1Unit.Value;
        }

        public static bool operator >=(Speed speed1, Speed speed2)
        {
            var speed2InSpeed1Unit = speed2.To(speed1.speedUnit);
            return speed1.Value >= speed2InSpeed1Unit.Value;
        }

        public static bool operator <=(Speed speed1, Speed speed2)
        {
            var speed2InSpeed1Unit = speed2.To(speed1.speedUnit);
            return speed1.Value <= speed2InSpeed1Unit.Value;
        }

        /// <summary>
        /// Dispatches on the target unit. An enum value outside the three known units throws
        /// NotImplementedException.
        /// </summary>
        public Speed To(Unit unit)
        {
            if (unit == Unit.Mph)
                return ToMph();
            if (unit == Unit.Kmh)
                return ToKmh();
            if (unit == Unit.Knot)
                return ToKnot();

            throw new NotImplementedException();
        }

        /// <summary>
        /// Maps Imperial to mph, Metric to km/h and Nautical to knots. MaxSpeedTarget uses this to
        /// pick its display unit, and an unknown system throws.
        /// </summary>
        public static Unit GetDefaultUnit(SystemOfMeasurement measures)
        {
            switch (measures)
            {
                case SystemOfMeasurement.Imperial:
                    return Unit.Mph;
                case SystemOfMeasurement.Metric:
                    return Unit.Kmh;
                case SystemOfMeasurement.Nautical:
                    return Unit.Knot;
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
