/*
 * Turns a route into per-step differences of any value that a GetValue delegate reads from a
 * waypoint.
 */
using BikeDashboard.Logic;

namespace BikeDashboard.Graphs.Derivatives
{
	public abstract class ValueVariation
	{
		public delegate double GetValue(WayPoint waypoint);

		protected ValueVariation()
		{
		}

		/// <summary>
		/// A route of n points gives n - 1 entries stamped with the later point's time, so speeds
		/// 10, 12 and 9 give +2 and -3. Empty or one-point routes give an empty list.
		/// </summary>
		protected static TimedValueList GetValues(Route route, GetValue getValue)
		{
			TimedValueList variations = new TimedValueList();

			for (int i = 1; i < route.Count; i++)
			{
				variations.Add(
					new TimedValue
					{
						Timestamp = route[i].Timestamp,
						Value = getValue(route[i]) - getValue(route[i - 1])
					}
					);
			}

			return variations;
		}
	}
}
