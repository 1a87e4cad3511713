/*
 * Holds a recorded ride as an ordered list of waypoints and derives time series and totals from
 * it. The time series cover speed, altitude, heart rate, their rates of change and steepness; the
 * totals cover length, climb, descent and averages. These derivations read points in list order
 * and treat each Distance as cumulative from the start. CompleteData fills in all-zero distances
 * from coordinates, then all-zero speeds from those distances. ComparablePosition aligns this
 * route with another one and keeps its search state in the previous* fields between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BikeDashboard.Logic.Measures;

namespace BikeDashboard.Logic
{
	/// <summary>
	///   Contains all the measured data about a route
	/// </summary>
	public class Route : List<WayPoint>
	{
		private string name;
		/// <summary>
		/// These flags are internal so other code in the assembly can set them; the public
		/// properties below only read them.
		/// </summary>
		internal bool speedInfoPresent = false;
		private bool timePresent = false;
		internal bool distanceInfoPresent = false;
		internal bool heartRateInfoPresent = false;
		/// <summary>
		/// State kept between ComparablePosition calls: the route last compared against (by
		/// reference), the index in it of the matched point or -1, the index to resume from after a
		/// failed search or -1, and the matched point of this route.
		/// </summary>
		private Route previousRouteComparedTo;
		private int previousFoundIndex;
		private int previousNotFoundIndex;
		private WayPoint previousPositionFoundOnThisRoute;

		private Route()
			: base()
		{
		}

		public Route(string routeName)
			: base()
		{
			this.name = routeName;
		}

		public TimedValueList GetSpeedHistory(Speed.Unit unit)
		{
			var speeds = new TimedValueList();

			foreach (WayPoint p in this)
			{
				speeds.Add(new TimedValue { Timestamp = p.Timestamp, Value = p.Speed.To(unit).Value });
			}

			return speeds;
		}

		public TimedValueList GetAltitudeHistory(Altitude.Unit unit)
		{
			var altitudes = new TimedValueList();

			foreach (WayPoint p in this)
			{
				altitudes.Add(new TimedValue { Timestamp = p.Timestamp, Value = p.Altitude.To(unit).Value });
			}

			return altitudes;
		}

		public TimedValueList GetHeartRateHistory()
		{
			var heartBeats = new TimedValueList();

			foreach (WayPoint p in this)
				heartBeats.Add(new TimedValue { Timestamp = p.Timestamp, Value = p.HeartRate });

			return heartBeats;
		}

		public Coordinates GetCenter()
		{
			// This is the midpoint of the bounding box, not the mean of the points: latitudes 10,
			// 11, 11 and 20 give 15. On an empty route Max throws InvalidOperationException.
			var latitudes = from n in this select n.Coordinates.Latitude;
			double maxLatitude = latitudes.Max();
			double minLatitude = latitudes.Min();

			var longitudes = from n in this select n.Coordinates.Longitude;
			double maxLongitude = longitudes.Max();
			double minLongitude = longitudes.Min();

			return new Coordinates { Latitude = (maxLatitude + minLatitude) / 2, Longitude = (maxLongitude + minLongitude) / 2 };
		}

		public TimedValueList GetSpeedVariationHistory(Speed.Unit unit)
		{
			TimedValueList speeds = GetSpeedHistory(unit);

			// convert to meters per second, through km/h whatever the unit asked for
			foreach (TimedValue p in speeds)
				p.Value = new Speed(unit, p.Value).ToKmh().Value / 3.6;

			var speedVariations = new TimedValueList();

			if (speeds.Count == 0)
				return speedVariations;

			// The first sample has no predecessor and gets 0. Each later one is the change in m/s
			// over the seconds elapsed, so 5 then 7 m/s four seconds apart gives 0.5 m/s²,
			// whatever unit was asked for. Equal timestamps divide by zero seconds.
			speedVariations.Add(new TimedValue { Timestamp = speeds[0].Timestamp, Value = 0 });
			for (int i = 0; i < speeds.Count - 1; i++)
			{
				speedVariations.Add(new TimedValue { Timestamp = speeds[i + 1].Timestamp, Value = ((speeds[i + 1].Value - speeds[i].Value) / (speeds[i + 1].Timestamp - speeds[i].Timestamp).TotalSeconds) });
			}
			return speedVariations;
		}

		public TimedValueList GetAltitudeVariationHistory(Altitude.Unit unit)
		{
			var altitudes = GetAltitudeHistory(unit);

			var altitudeVariations = new TimedValueList();

			if (altitudes.Count == 0)
				return altitudeVariations;

			// Same scheme, but kept in the requested altitude unit per second: 100 then 103 six
			// seconds apart gives 0.5.
			altitudeVariations.Add(new TimedValue { Timestamp = altitudes[0].Timestamp, Value = 0 });
			for (int i = 0; i < altitudes.Count - 1; i++)
			{
				altitudeVariations.Add(new TimedValue { Timestamp = altitudes[i + 1].Timestamp, Value = (altitudes[i + 1].Value - altitudes[i].Value) / (altitudes[i + 1].Timestamp - altitudes[i].Timestamp).TotalSeconds });
			}
			return altitudeVariations;
		}

		public TimedValueList GetSteepnessHistory()
		{
			var steepness = new TimedValueList();

			// Each inner point's slope, in percent, comes from its two neighbours: 6 m of rise
			// over 200 m of distance gives 3. The first and last points copy the nearest inner
			// slope, so three points yield three equal values.
			if (this.Count < 3)
				return new TimedValueList();

			for (int i = 1; i < this.Count - 1; ++i)
			{
				WayPoint previous = this[i - 1];
				WayPoint next = this[i + 1];
				double altitudeDifference = next.Altitude.ToMetre().Value - previous.Altitude.ToMetre().Value;
				double distanceInMeters = (next.Distance.ToKilometers().Value - previous.Distance.ToKilometers().Value) * 1000;
				steepness.Add(new TimedValue { Timestamp = this[i].Timestamp, Value = altitudeDifference / distanceInMeters * 100 });
			}

			steepness.Insert(0, new TimedValue { Timestamp = this[0].Timestamp, Value = steepness[0].Value });
			steepness.Add(new TimedValue { Timestamp = this[this.Count - 1].Timestamp, Value = steepness[steepness.Count - 1].Value });

			return steepness;
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				// Null and empty names are rejected; whitespace-only names are accepted.
				if ((value ?? string.Empty) == string.Empty)
					throw new ApplicationException("Route name cannot be empty!");

				this.name = value;
			}
		}

		public DateTime StartTime
		{
			get
			{
				if (this.Count == 0)
					return DateTime.MinValue;

				return this[0].Timestamp;
			}
		}
		public DateTime EndTime
		{
			get
			{
				if (this.Count == 0)
					return DateTime.MinValue;

				return this[this.Count - 1].Timestamp;
			}
		}

		public Distance Length
		{
			get
			{
				if (this.Count == 0)
					return new Distance(Distance.Unit.Kilometres, 0);

				// Because distances are cumulative, a route cut by GetBetween measures only its
				// own part: points at 12 km and 30 km give 18 km.
				return this[this.Count - 1].Distance - this[0].Distance;
			}
		}

		public Altitude TotalClimb
		{
			get
			{
				double totalClimb = 0;

				// Only rises are summed, and TotalDescent sums only drops: altitudes 100, 110,
				// 105, 120 give 25 m of climb and 5 m of descent.
				TimedValueList altitudes = this.GetAltitudeHistory(Altitude.Unit.Metre);
				for (int i = 1; i < altitudes.Count; i++)
				{
					double change = altitudes[i].Value - altitudes[i - 1].Value;
					if (change > 0)
						totalClimb += change;
				}

				return new Altitude(Altitude.Unit.Metre, totalClimb);
			}
		}

		public Altitude TotalDescent
		{
			get
			{
				double totalDescent = 0;

				TimedValueList altitudes = this.GetAltitudeHistory(Altitude.Unit.Metre);
				for (int i = 1; i < altitudes.Count; i++)
				{
					double change = altitudes[i].Value - altitudes[i - 1].Value;
					if (change < 0)
						totalDescent += Math.Abs(change);
				}

				return new Altitude(Altitude.Unit.Metre, totalDescent);
			}
		}

		public Speed AverageSpeed
		{
			get
			{
				Distance dist = this.Length;
				// The length is divided by the hours between the first and last timestamps, using
				// the length's own unit: 30 km over 1.5 hours gives 20.
				return new Speed(dist.distanceUnit, this.Length.Value / (this.EndTime - this.StartTime).TotalHours);
			}
		}

		public Altitude AverageAltitude
		{
			get
			{
				var totalAlt = new Altitude(Altitude.Unit.Metre, 0);

				foreach (WayPoint w in this)
				{
					totalAlt += w.Altitude;
				}

				return new Altitude(totalAlt.altitudeUnit, totalAlt.Value / this.Count);
			}
		}

		public bool SpeedInfoPresent
		{
			get
			{
				return speedInfoPresent;
			}
		}

		public bool TimePresent
		{
			get
			{
				return timePresent;
			}
			set
			{
				timePresent = value;
			}
		}

		public bool DistanceInfoPresent
		{
			get
			{
				return distanceInfoPresent;
			}
		}

		public bool HeartRateInfoPresent
		{
			get
			{
				return heartRateInfoPresent;
			}
		}

		#region List extensions

		/// <summary>
		/// Keeps points whose timestamps lie within both bounds, inclusive, in their existing
		/// order. The new route shares the WayPoint objects, while its flags and comparison state
		/// start at their defaults.
		/// </summary>
		public Route GetBetween(DateTime minTime, DateTime maxTime)
		{
			var route = new Route(name);
			IEnumerable<WayPoint> entriesBetweenDates = this.Where(n => n.Timestamp >= minTime && n.Timestamp <= maxTime);
			route.AddRange(entriesBetweenDates.ToList());
			return route;
		}
		#endregion

		/// <summary>
		/// Fills Data that were not filled during route importing, for example speed is missing in GPX or distance in FIT files
		/// </summary>
		public void CompleteData()
		{
			// A single nonzero value marks a whole column as imported, so only all-zero columns
			// are recomputed.
			bool distancesAreComplete = false;
			bool speedAreComplete = false;

			foreach (WayPoint currentPoint in this)
			{
				if (currentPoint.Distance.Value != 0)
				{
					distancesAreComplete = true;
					break;
				}
			}

			// Distances must come first, because ComputeSpeeds derives speed from them; with the
			// order reversed, speeds would be computed from zero distances.
			if (!distancesAreComplete)
			{
				ComputeDistances();
			}

			foreach (WayPoint currentPoint in this)
			{
				if (currentPoint.Speed.Value != 0)
				{
					speedAreComplete = true;
					break;
				}
			}

			if (!speedAreComplete)
			{
				ComputeSpeeds();
			}
		}

		/// <summary>
		/// Each point after the first gets its speed from the previous point: 0.5 km in 60 seconds
		/// gives 0.5 × 3600 / 60 = 30 km/h. The first point keeps its own speed.
		/// </summary>
		private void ComputeSpeeds()
		{
			if (this.Count == 0)
				return;
			WayPoint previous = this[0];
			for (int i = 1; i < this.Count; ++i)
			{
				this[i].Speed = new Speed(Speed.Unit.Kmh, (this[i].Distance.ToKilometers().Value - previous.Distance.ToKilometers().Value) * 3600 / (this[i].Timestamp - previous.Timestamp).TotalSeconds);
				previous = this[i];
			}
		}

		/// <summary>
		/// Adds each straight-line step to the previous total, so a 250 m step after 1.2 km gives
		/// 1.45 km. The first point's distance is the base of every total.
		/// </summary>
		private void ComputeDistances()
		{
			if (this.Count == 0)
				return;
			WayPoint previous = this[0];
			for (int i = 1; i < this.Count; ++i)
			{
				this[i].Distance = new Distance(Distance.Unit.Kilometres, (this[i].Coordinates.DistanceInMeters(previous.Coordinates) / 1000 + previous.Distance.ToKilometers().Value));
				previous = this[i];
			}
		}

		/// <summary>
		/// Returns a position in the current route, offseted 'distanceOffset' and after 'travelTime'
		/// </summary>
		/// <param name="travelTime">The time the position corresponds to
		/// Uses the first position timestamp to pick the point</param>
		/// <param name="distanceOffset">Distance to remove to the current distance</param>
		/// <returns>The comparable position</returns>
		private WayPoint PositionAfter(TimeSpan travelTime, Distance distanceOffset)
		{
			// Takes the last point whose time since the first point does not exceed travelTime,
			// falling back to the first point. It returns a clone of that point with
			// distanceOffset subtracted from its Distance.
			WayPoint comparablePosition = this[0];
			DateTime searchedDate = this[0].Timestamp;

			for (int i = 1; i < this.Count; ++i)
			{
				if (this[i].Timestamp - searchedDate > travelTime)
					break;

				comparablePosition = this[i];
			}

			var result = comparablePosition.Clone() as WayPoint;
			result.Distance -= distanceOffset;
			return result;
		}

		/// <summary>
		/// Computes the position of 'this' at the location the current position has been reached
		/// in terms of time and distance
		/// 
		/// Uses the first timestamp of 'route' as the time the current position should have been reached
		/// </summary>
		/// <param name="route">Route of reference</param>
		/// <returns>The position in 'this' to be compared with 'route'</returns>
		public WayPoint ComparablePosition(Route route)
		{
			// The first point of route within 5 m of this route becomes the shared reference.
			// Example: this route passes it 10 minutes in at 3 km, the reference sits at 1 km, and
			// route's latest point is 20 minutes later. The result is then this route's point 30
			// minutes in, with 2 km taken off its distance.
			int refPointIndexStart = 0;
			WayPoint positionFoundOnThisRoute = null;

			if (this.previousRouteComparedTo != route)
			{
				previousFoundIndex = -1;
				previousNotFoundIndex = -1;
				previousPositionFoundOnThisRoute = null;
			}

			if (this.previousFoundIndex == -1) // previous position was not within range
			{
				// go for the position when the previous 5m radius position search failed

				if (this.previousNotFoundIndex != -1)
					refPointIndexStart = this.previousNotFoundIndex;

				// search for a position within 5m of current position	
				for (int i = refPointIndexStart; i < route.Count; ++i)
				{
					positionFoundOnThisRoute = this.FindPositionWithin(route[i], 5);
					if (positionFoundOnThisRoute != null)
					{
						this.previousNotFoundIndex = -1;
						this.previousFoundIndex = i;
						this.previousRouteComparedTo = route;
						this.previousPositionFoundOnThisRoute = positionFoundOnThisRoute;
						break;
					}
				}
			}
			else
			{
				// Once a match exists for the same route, it is reused on every later call without
				// searching again, even as route grows.
				refPointIndexStart = this.previousFoundIndex;
				positionFoundOnThisRoute = this.previousPositionFoundOnThisRoute;
			}

			// With no match, the next call with the same route resumes from its current last
			// point, and null tells the caller there is nothing to compare yet.
			if (this.previousFoundIndex == -1)
			{
				this.previousRouteComparedTo = route;
				this.previousFoundIndex = -1;
				this.previousNotFoundIndex = route.Count - 1;
				return null;
			}

			WayPoint refPoint = route[this.previousFoundIndex];
			TimeSpan timeOffset = positionFoundOnThisRoute.Timestamp - this[0].Timestamp;
			Distance distanceOffset = positionFoundOnThisRoute.Distance - refPoint.Distance;
			return this.PositionAfter((route[route.Count - 1].Timestamp - refPoint.Timestamp) + timeOffset, distanceOffset);
		}

		/// <summary>
		/// Find the point in the route that is the closest (within a 'radius') to the 'point'
		/// Does not try to optimize the search
		/// </summary>
		/// <param name="point">Point to locate on the current route</param>
		/// <param name="distanceInMeters">Only return position if within that distance of the searched position</param>
		/// <returns>The closest position found</returns>
		WayPoint FindPositionWithin(WayPoint point, int distanceInMeters)
		{
			// Returns the first point in list order lying strictly within distanceInMeters, not
			// necessarily the nearest one, or null.
			foreach (var waypoint in this)
			{
				if (waypoint.Coordinates.DistanceInMeters(point.Coordinates) < distanceInMeters)
					return waypoint;
			}

			return null;
		}
	}
}
