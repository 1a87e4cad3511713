/*
 * Pairs a background image with the geographic coordinates of its top-left and bottom-right
 * corners, checked once on construction. BlankMap offers a gray placeholder that covers the whole
 * globe.
 */
using System;
using System.Drawing;

namespace BikeDashboard.Logic
{
	public class RasterMap
	{
		public Image BackgroundImage { get; private set; }
		public Coordinates TopLeft { get; private set; }
		public Coordinates BottomRight { get; private set; }

		public RasterMap(Image backgroundImage, Coordinates topLeft, Coordinates bottomRight)
		{
			if (topLeft == null)
				throw new NullReferenceException("topLeft coordinates cannot be null");

			if (bottomRight == null)
				throw new NullReferenceException("bottomRight coordinates cannot be null");

			if (backgroundImage == null)
				throw new NullReferenceException("background Image cannot be null");

			// The top must be north of or level with the bottom, and the left west of or level
			// with the right. Equal values pass, so a map of zero height or width is accepted.
			if (topLeft.Latitude < bottomRight.Latitude)
				throw new ArgumentOutOfRangeException("topLeft", "topLeft latitude cannot be lower than bottomRight latitude");

			if (topLeft.Longitude > bottomRight.Longitude)
				throw new ArgumentOutOfRangeException("topLeft", "topLeft longitude cannot be greater than bottomRight longitude");

			TopLeft = topLeft;
			BottomRight = bottomRight;
			BackgroundImage = backgroundImage;
		}

		public static RasterMap BlankMap
		{
			get
			{
				// Each read of BlankMap builds a new 10×10 gray bitmap spanning latitudes 90 to
				// -90 and longitudes -180 to 180.
				Bitmap blankImage = new Bitmap(10, 10);
				using (Graphics gr = Graphics.FromImage(blankImage))
				{
					gr.FillRectangle(Brushes.Gray, 0, 0, 10, 10);
				}
				return new RasterMap(blankImage, new Coordinates { Latitude = 90, Longitude = -180 }, new Coordinates { Latitude = -90, Longitude = 180 });
			}
		}
	}
}
