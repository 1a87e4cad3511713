/*
 * Loads a map description from an XML file and turns it into a RasterMap. GetRasterMap walks the
 * document's elements in order. It hands the TopLeft and BottomRight subtrees to GetCoordinates
 * and loads the MapFileName text as a bitmap. It then passes the three results to the RasterMap
 * constructor, which throws if any element was absent.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;

namespace BikeDashboard.Logic.FileConnectors
{
	public class BikeDashboardMapConnector
	{
		/// <summary>
		/// Parsing with en-US makes "." the decimal separator whatever the machine's culture, so
		/// "45.5" always reads as 45.5.
		/// </summary>
		static readonly CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US");

		public static RasterMap GetRasterMap(string fileName)
		{
			var fs = File.OpenRead(fileName);
			XmlReader reader = XmlReader.Create(fs);

			Coordinates topLeft = null;
			Coordinates bottomRight = null;
			Image backgroundImage = null;

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						switch (reader.Name)
						{
							case "TopLeft":
								var subReader = reader.ReadSubtree();
								topLeft = GetCoordinates(subReader);
								break;
							case "BottomRight":
								subReader = reader.ReadSubtree();
								bottomRight = GetCoordinates(subReader);
								break;
							case "MapFileName":
								// The image name is resolved relative to the folder that holds the
								// XML file.
								backgroundImage = new Bitmap(Path.Combine(Path.GetDirectoryName(fileName), reader.ReadInnerXml()));
								break;
						}
						break;
				}
			}

			reader.Close();
			fs.Close();

			return new RasterMap(backgroundImage, topLeft, bottomRight);
		}

		private static Coordinates GetCoordinates(XmlReader reader)
		{
			Coordinates result = new Coordinates();

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						switch (reader.Name)
						{
							case "Longitude":
								// Read moves from the element onto its text node, whose Value
								// holds the number.
								reader.Read();
								result.Longitude = Convert.ToDouble(reader.Value, culture);
								break;
							case "Latitude":
								reader.Read();
								result.Latitude = Convert.ToDouble(reader.Value, culture);
								break;
						}
						break;
				}
			}

			return result;
		}
	}
}
