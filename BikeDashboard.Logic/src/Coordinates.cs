using System;

namespace BikeDashboard.Logic
{
	/// <summary>
	/// A point on the earth's surface, in decimal degrees; distances and destinations are
	/// computed on a sphere of the earth's mean radius.
	/// </summary>
	public class Coordinates
	{
		private const double EarthRadiusInMeters = 6371000;

		public double Latitude { get; set; }
		public double Longitude { get; set; }

		public static double DegreesToRadians(double degrees)
		{
			return degrees * Math.PI / 180;
		}

		private static double RadiansToDegrees(double radians)
		{
			return radians * 180 / Math.PI;
		}

		/// <summary>
		/// Great-circle distance to the other point (haversine formula).
		/// </summary>
		public double DistanceInMeters(Coordinates other)
		{
			double lat1 = DegreesToRadians(Latitude), lat2 = DegreesToRadians(other.Latitude);
			double sinHalfLat = Math.Sin((lat2 - lat1) / 2);
			double sinHalfLon = Math.Sin(DegreesToRadians(other.Longitude - Longitude) / 2);
			double a = sinHalfLat * sinHalfLat + Math.Cos(lat1) * Math.Cos(lat2) * sinHalfLon * sinHalfLon;
			return 2 * EarthRadiusInMeters * Math.Asin(Math.Min(1, Math.Sqrt(a)));
		}

		/// <summary>
		/// The point reached by going distanceInMeters from here along the given heading (0 is
		/// north, 90 east).
		/// </summary>
		public Coordinates FindDestination(int headingInDegrees, int distanceInMeters)
		{
			double angularDistance = distanceInMeters / EarthRadiusInMeters;
			double heading = DegreesToRadians(headingInDegrees);
			double lat1 = DegreesToRadians(Latitude), lon1 = DegreesToRadians(Longitude);
			double lat2 = Math.Asin(Math.Sin(lat1) * Math.Cos(angularDistance) + Math.Cos(lat1) * Math.Sin(angularDistance) * Math.Cos(heading));
			double lon2 = lon1 + Math.Atan2(Math.Sin(heading) * Math.Sin(angularDistance) * Math.Cos(lat1), Math.Cos(angularDistance) - Math.Sin(lat1) * Math.Sin(lat2));
			return new Coordinates { Latitude = RadiansToDegrees(lat2), Longitude = RadiansToDegrees(lon2) };
		}
	}
}
