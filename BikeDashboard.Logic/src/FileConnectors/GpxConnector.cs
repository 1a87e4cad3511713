/*
 * Converts routes to and from GPX-style XML. Read walks the stream and turns each trkpt element
 * into a WayPoint, which AddWayPoint adds to a new Route while also setting the route's flags for
 * speed, distance, time and heart rate. Save writes the route's waypoints inside one trk/trkseg,
 * using the same element names and units that Read expects. Numbers are parsed and printed with
 * one fixed culture, so files read the same on every machine locale. Read closes the caller's
 * stream, while Save leaves it open.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using BikeDashboard.Logic;
using BikeDashboard.Logic.Measures;
using System.Globalization;

namespace BikeDashboard.Logic.FileConnectors
{
	/// <summary>
	/// Reads and writes route in .gpx format
	/// </summary>
	public class GpxConnector : FileConnector
	{
		/// <summary>
		/// A fixed en-US culture keeps the decimal point as "." whatever the machine's regional
		/// settings are.
		/// </summary>
		private static readonly CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US");
		/// <summary>
		/// Reads a .gpx file
		/// </summary>
		/// <param name="routeName">The name of the route</param>
		/// <param name="stream">The file stream with the .gpx file </param>
		public override Route Read(string routeName, Stream stream)
		{
			Route route = new Route(routeName);
			XmlReader reader = XmlReader.Create(stream);
			while (reader.Read())
				if (reader.Name == "trkpt")
					AddWayPoint(reader, route);
			// Closing the stream here means the caller cannot reuse or rewind it after Read.
			reader.Close();
			stream.Close();
			return route;
		}

		private static void AddWayPoint(XmlReader reader, Route route)
		{
			var wayPoint = new WayPoint();
			var longitude = Convert.ToDouble(reader.GetAttribute("lon"), GpxConnector.culture);
			var latitude = Convert.ToDouble(reader.GetAttribute("lat"), GpxConnector.culture);
			wayPoint.Coordinates = new Coordinates { Longitude = longitude, Latitude = latitude };
			var subReader = reader.ReadSubtree();
			string timestamp;
			while (subReader.Read())
				if (subReader.NodeType == XmlNodeType.Element)
				{
					// Element names not listed here are skipped. Values are taken to be metres,
					// kilometres and km/h, matching what WriteWayPoint writes.
					switch (subReader.Name)
					{
						case "ele":
							wayPoint.Altitude = new Altitude(Altitude.Unit.Metre, Convert.ToDouble(subReader.ReadString(), GpxConnector.culture));
							break;
						case "dist":
							wayPoint.Distance = new Distance(Distance.Unit.Kilometres, Convert.ToDouble(subReader.ReadString(), GpxConnector.culture));
							break;
						case "time":
							timestamp = subReader.ReadString();
							// For example, an offset written as "+-02:00" becomes "-02:00", which
							// Convert.ToDateTime can parse.
							timestamp = timestamp.Replace("+-", "-");		// fix for Endura D2
							wayPoint.Timestamp = Convert.ToDateTime(timestamp, GpxConnector.culture);
							break;
						case "course":
							wayPoint.Heading = Convert.ToDouble(subReader.ReadString(), GpxConnector.culture);
							break;
						case "speed":
							wayPoint.Speed = new Speed(Speed.Unit.Kmh, Convert.ToDouble(subReader.ReadString(), GpxConnector.culture));
							break;
						case "heartRate":
							wayPoint.HeartRate = Convert.ToInt32(subReader.ReadString(), GpxConnector.culture);
							break;
					}
				}

			// most of the time for heart rate devices, speed and distance are not the standard unit
			if (wayPoint.Speed != null)
				route.speedInfoPresent = true;
			else
				wayPoint.Speed = new Speed(Speed.Unit.Kmh, 0);
			// Missing speed or distance becomes zero, so later code never sees null for these, and
			// the flags still record whether real data was present.
			if (wayPoint.Distance != null)
				route.distanceInfoPresent = true;
			else
				wayPoint.Distance = new Distance(Distance.Unit.Kilometres, 0);

			// A point with no time element keeps DateTime.MinValue. A heart rate of 0 counts as
			// absent.
			if (wayPoint.Timestamp != DateTime.MinValue)
				route.TimePresent = true;

			if (wayPoint.HeartRate != 0)
				route.heartRateInfoPresent = true;

			route.Add(wayPoint);
		}

		/// <summary>
		/// Saves the gpx to an output file
		/// </summary>
		/// <param name="stream">The output stream</param>
		/// <param name="route">The route</param>
		public override void Save(Stream stream, Route route)
		{
			// Locking the route means that any other code locking the same Route cannot change it
			// while it is being enumerated.
			lock (route)
			{
				XmlWriter writer = XmlWriter.Create(stream);
				WriteHeader(writer);

				foreach (var wayPoint in route)
					this.WriteWayPoint(wayPoint, writer);

				WriteFooter(writer);

				writer.Flush();
				// With default XmlWriter settings, closing the writer does not close the
				// underlying stream.
				writer.Close();
			}
		}

		/// <summary>
		/// Every element is written for every point, even zero defaults. So reading a saved file
		/// back sets the speed and distance flags to true.
		/// </summary>
		private void WriteWayPoint(WayPoint point, XmlWriter writer)
		{
			writer.WriteStartElement("trkpt");

			writer.WriteStartAttribute("lon");
			writer.WriteString(point.Coordinates.Longitude.ToString(GpxConnector.culture));
			writer.WriteEndAttribute();

			writer.WriteStartAttribute("lat");
			writer.WriteString(point.Coordinates.Latitude.ToString(GpxConnector.culture));
			writer.WriteEndAttribute();

			writer.WriteStartElement("ele");
			writer.WriteString(point.Altitude.ToMetre().Value.ToString(GpxConnector.culture));
			writer.WriteEndElement();

			writer.WriteStartElement("time");
			// The offset is the local time zone's offset at the point's timestamp. For example,
			// +1h gives "+01:00" and -5h30m gives Hours -5 and Minutes -30, which is written as
			// "-05:30".
			TimeSpan tsTimeZoneOffset = TimeZone.CurrentTimeZone.GetUtcOffset(point.Timestamp);
			string sSign;
			// Negative offsets need no sign here because Hours already carries the minus, e.g.
			// -05:00; zero is written as +00:00.
			if (tsTimeZoneOffset.TotalSeconds >= 0)
				sSign = "+";
			else
				sSign = string.Empty;
			writer.WriteString(point.Timestamp.ToString("yyyy-MM-ddTHH:mm:ss" + sSign + tsTimeZoneOffset.Hours.ToString("00") + ":" + Math.Abs(tsTimeZoneOffset.Minutes).ToString("00")));
			writer.WriteEndElement();

			writer.WriteStartElement("course");
			writer.WriteString(point.Heading.ToString(GpxConnector.culture));
			writer.WriteEndElement();

			writer.WriteStartElement("dist");
			writer.WriteString(point.Distance.ToKilometers().Value.ToString(GpxConnector.culture));
			writer.WriteEndElement();

			writer.WriteStartElement("speed");
			writer.WriteString(point.Speed.ToKmh().Value.ToString(GpxConnector.culture));
			writer.WriteEndElement();

			writer.WriteStartElement("heartRate");
			writer.WriteString(point.HeartRate.ToString(GpxConnector.culture));
			writer.WriteEndElement();

			// End of track point element
			writer.WriteEndElement();
		}

		/// <summary>
		/// This opens gpx, trk and trkseg and leaves them open. The three WriteEndElement calls in
		/// WriteFooter close them, so the two methods must change together.
		/// </summary>
		private static void WriteHeader(XmlWriter writer)
		{
			writer.WriteStartDocument();
			writer.WriteStartElement("gpx");

			writer.WriteStartElement("trk");
			writer.WriteStartElement("mbx");
			writer.WriteString("19771102");
			writer.WriteEndElement();
			writer.WriteStartElement("trkseg");
		}

		private static void WriteFooter(XmlWriter writer)
		{
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndDocument();
		}
	}
}
