/*
 * A time series of TimedValue samples with range queries and filters. Clone copies the list but
 * not the samples, so lists from ValuesBetween and FilterOutInvalidValues share TimedValue objects
 * with the source. RemoveOlderThan edits the list in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BikeDashboard.Logic
{
	public class TimedValueList : List<TimedValue>, ICloneable
	{
		public double MinValue
		{
			get
			{
				// An empty list reports 0 for both value extremes, while MinTimestamp and
				// MaxTimestamp throw InvalidOperationException.
				if (this.Count == 0)
					return 0;

				var list = from n in this select n.Value;

				return list.Min();
			}
		}
		public double MaxValue
		{
			get
			{
				if (this.Count == 0)
					return 0;

				var list = from n in this select n.Value;

				return list.Max();
			}
		}

		public DateTime MinTimestamp
		{
			get
			{
				var list = from n in this select n.Timestamp;
				return list.Min();
			}
		}
		public DateTime MaxTimestamp
		{
			get
			{
				var list = from n in this select n.Timestamp;
				return list.Max();
			}
		}

		public object Clone()
		{
			var clone = new TimedValueList();

			clone.AddRange(this);

			return clone;
		}

		public void RemoveOlderThan(DateTime minDate)
		{
			this.RemoveAll(m => m.Timestamp < minDate);
		}

		public TimedValueList ValuesBetween(DateTime minTime, DateTime maxTime)
		{
			var clone = this.Clone() as TimedValueList;

			clone.RemoveAll(m => m.Timestamp < minTime || m.Timestamp > maxTime);

			return clone;
		}

		public TimedValueList FilterOutInvalidValues()
		{
			var clone = this.Clone() as TimedValueList;

			clone.RemoveAll(m => m.Value == Double.NegativeInfinity || m.Value == Double.PositiveInfinity);

			return clone;
		}
	}
}
