/*
 * Reads a .map calibration text file and builds a RasterMap from it. GetRasterMap reads the image
 * file name and the datum from fixed header lines and rejects any datum other than WGS 84.
 * GetBoundaries then pairs MMPXY pixel positions with MMPLL longitude and latitude by label and
 * reduces them to a pixel and geographic bounding box. Finally, that box is extrapolated linearly
 * to the image edges given by the IWH line, and the image is loaded from the folder that holds the
 * .map file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Globalization;

namespace BikeDashboard.Logic.FileConnectors
{
	/// <summary>
	/// Reads .map files from OziExplorer format
	/// </summary>
	public class OziExplorerMapConnector
	{
		/// <summary>
		/// The fixed culture parses the decimal points in coordinates the same way on every locale.
		/// </summary>
		private static readonly CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US");

		/// <summary>
		/// Reads a .map file
		/// </summary>
		/// <param name="fileName">The map</param>
		/// <returns>A RasterMap that contains the necessary information about a map</returns>
		public static RasterMap GetRasterMap(string fileName)
		{
			StreamReader reader = File.OpenText(fileName);

			reader.ReadLine();
			reader.ReadLine();
			var fileNameOfImage = reader.ReadLine();	// dat_fnm : "ching_basic_30000.jpg"
			reader.ReadLine();
			string datum = reader.ReadLine();
			CheckDatumIsCorrect(datum);
			// GetBoundaries consumes the MMPXY lines and then the MMPLL lines. The search for IWH
			// then continues from where they end, so IWH must come after them.
			var line = ReadUntil(reader, "MMPXY");

			var pixelCoordinates = GetBoundaries(reader, line);
			line = ReadUntil(reader, "IWH");

			// The last two fields are used, and Convert.ToInt32 accepts the tabs or spaces around
			// them.
			string[] fields = line.Split(',');	// IWH,Map Image Width/Height,	480,	569
			int width = Convert.ToInt32(fields[fields.Length - 2]);
			int height = Convert.ToInt32(fields[fields.Length - 1]);
			reader.Close();

			Coordinates topLeftCoordinates = new Coordinates();
			Coordinates bottomRightCoordinates = new Coordinates();

			// Hello secondary school maths!
			// http://en.wikipedia.org/wiki/Linear_equation
			// a is degrees of latitude per pixel down the image.
			var a = (pixelCoordinates.TopLeftPointToCoordinates.coordinates.Latitude - pixelCoordinates.BottomRightPointToCoordinates.coordinates.Latitude)
				/ (pixelCoordinates.BottomRightPointToCoordinates.point.Y - pixelCoordinates.TopLeftPointToCoordinates.point.Y);
			// b is degrees of longitude per pixel to the right. Example: corners at pixels (10,20)
			// and (110,220), at lon 5.0 lat 50.0 and lon 6.0 lat 49.0, give a = 1.0/200 = 0.005
			// and b = 1.0/100 = 0.01.
			var b = (pixelCoordinates.BottomRightPointToCoordinates.coordinates.Longitude - pixelCoordinates.TopLeftPointToCoordinates.coordinates.Longitude)
				/ (pixelCoordinates.BottomRightPointToCoordinates.point.X - pixelCoordinates.TopLeftPointToCoordinates.point.X);

			// Continuing the example: the left edge is 5.0 - 10*0.01 = 4.9, and for width 480 the
			// right edge is 6.0 + 370*0.01 = 9.7.
			topLeftCoordinates.Longitude = pixelCoordinates.TopLeftPointToCoordinates.coordinates.Longitude
				- (pixelCoordinates.TopLeftPointToCoordinates.point.X) * b;
			bottomRightCoordinates.Longitude = pixelCoordinates.BottomRightPointToCoordinates.coordinates.Longitude
				+ (width - pixelCoordinates.BottomRightPointToCoordinates.point.X) * b;

			// For height 569, the top is 50.0 + 20*0.005 = 50.1 and the bottom is 49.0 - 349*0.005
			// = 47.255.
			topLeftCoordinates.Latitude = pixelCoordinates.TopLeftPointToCoordinates.coordinates.Latitude
				+ (pixelCoordinates.TopLeftPointToCoordinates.point.Y) * a;
			bottomRightCoordinates.Latitude = pixelCoordinates.BottomRightPointToCoordinates.coordinates.Latitude
				- (height - pixelCoordinates.BottomRightPointToCoordinates.point.Y) * a;

			// The image path is resolved relative to the .map file's directory.
			Bitmap mapImage = new Bitmap(Path.Combine(Path.GetDirectoryName(fileName), fileNameOfImage));

			return new RasterMap(mapImage, topLeftCoordinates, bottomRightCoordinates);
		}

		/// <summary>
		/// Returns the first line, from the current position, that starts with valueToFind. It
		/// throws if the end of the file comes first.
		/// </summary>
		private static string ReadUntil(StreamReader reader, string valueToFind)
		{
			string line = reader.ReadLine();
			while (line != null && !line.StartsWith(valueToFind))
				line = reader.ReadLine();
			if (line == null)
				throw new ApplicationException("Cannot find '" + valueToFind + "' in the file.");
			return line;
		}

		/// <summary>
		/// Links one calibration pixel position to its geographic coordinates.
		/// </summary>
		private class PointToCoordinates
		{
			public Point point;
			public Coordinates coordinates;
		}

		private class Boundaries
		{
			public PointToCoordinates TopLeftPointToCoordinates;
			public PointToCoordinates BottomRightPointToCoordinates;
		}

		/// <summary>
		/// Only the first comma-separated field is compared, and it must match exactly.
		/// </summary>
		private static void CheckDatumIsCorrect(string datum)
		{
			string[] fields = datum.Split(',');	// Map_Projection

			if (fields[0] != "WGS 84")
				throw new Exception("Only WGS 84 maps can be read at the moment. If you need other formats to be read, please send a mail to the author.");
		}

		/// <summary>
		/// line must be the first MMPXY line. Fields 1 to 3 are the label and the pixel x, y. MMPLL
		/// fields are the label, longitude and latitude. A repeated MMPXY label makes Add throw,
		/// and an MMPLL label with no MMPXY makes the indexer throw.
		/// </summary>
		private static Boundaries GetBoundaries(TextReader reader, string line)
		{
			var points = new Dictionary<int, PointToCoordinates>();
			string[] fields;
			while (line.StartsWith("MMPXY"))
			{
				fields = line.Split(',');
				int label = Convert.ToInt32(fields[1]);
				int x = Convert.ToInt32(fields[2]);
				int y = Convert.ToInt32(fields[3]);
				points.Add(label, new PointToCoordinates { point = new Point(x, y) });
				line = reader.ReadLine();
			}
			while (line.StartsWith("MMPLL"))
			{
				fields = line.Split(',');
				int label = Convert.ToInt32(fields[1]);
				double x = Convert.ToDouble(fields[2], culture);
				double y = Convert.ToDouble(fields[3], culture);
				points[label].coordinates = new Coordinates { Latitude = y, Longitude = x };
				line = reader.ReadLine();
			}

			// Each bound starts at the opposite extreme, so the first point replaces it.
			double lonLeftBound = 180;
			double lonRightBound = -180;
			double latBottomBound = 90;
			double latTopBound = -90;
			int pixelXLeftBound = int.MaxValue;
			int pixelXRightBound = int.MinValue;
			int pixelYTopBound = int.MaxValue;
			int pixelYBottomBound = int.MinValue;

			foreach (var keyValue in points)
			{
				if (keyValue.Value.point.X > pixelXRightBound)
					pixelXRightBound = keyValue.Value.point.X;
				if (keyValue.Value.point.X < pixelXLeftBound)
					pixelXLeftBound = keyValue.Value.point.X;
				if (keyValue.Value.point.Y > pixelYBottomBound)
					pixelYBottomBound = keyValue.Value.point.Y;
				if (keyValue.Value.point.Y < pixelYTopBound)
					pixelYTopBound = keyValue.Value.point.Y;
				if (keyValue.Value.coordinates.Longitude > lonRightBound)
					lonRightBound = keyValue.Value.coordinates.Longitude;
				if (keyValue.Value.coordinates.Longitude < lonLeftBound)
					lonLeftBound = keyValue.Value.coordinates.Longitude;
				if (keyValue.Value.coordinates.Latitude > latTopBound)
					latTopBound = keyValue.Value.coordinates.Latitude;
				if (keyValue.Value.coordinates.Latitude < latBottomBound)
					latBottomBound = keyValue.Value.coordinates.Latitude;
			}
			// The extremes are combined independently into two corners. This assumes a north-up,
			// unrotated image, where the largest pixel X lies at the largest longitude and the
			// largest pixel Y at the smallest latitude.
			return new Boundaries
			{
				BottomRightPointToCoordinates = new PointToCoordinates
				{
					coordinates = new Coordinates { Latitude = latBottomBound, Longitude = lonRightBound },
					point = new Point { X = pixelXRightBound, Y = pixelYBottomBound }
				},
				TopLeftPointToCoordinates = new PointToCoordinates
				{
					coordinates = new Coordinates { Latitude = latTopBound, Longitude = lonLeftBound },
					point = new Point { X = pixelXLeftBound, Y = pixelYTopBound }
				}
			};
		}
	}
}
