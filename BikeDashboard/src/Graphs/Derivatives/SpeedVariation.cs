/*
 * Gives the speed change between consecutive waypoints of a route by passing a speed reader to
 * GetValues.
 */
using BikeDashboard.Logic;

namespace BikeDashboard.Graphs.Derivatives
{
	public class SpeedVariation : ValueVariation
	{
		public static TimedValueList GetSpeedVariations(Route route)
		{
			return GetValues(route, new GetValue(GetSpeed));
		}

		public static double GetSpeed(WayPoint wayPoint)
		{
			return wayPoint.Speed.Value;
		}
	}
}
