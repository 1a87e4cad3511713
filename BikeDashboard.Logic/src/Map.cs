using System.Drawing;

namespace BikeDashboard.Logic
{
	/// <summary>
	/// A background map with the planned route and the route actually ridden drawn over it.
	/// </summary>
	public class Map
	{
		public RasterMap Background { get; set; }
		public Route ActualRoute { get; set; }
		public Route PlannedRoute { get; set; }

		public Coordinates GetCenter()
		{
			return new Coordinates
			{
				Latitude = (Background.TopLeft.Latitude + Background.BottomRight.Latitude) / 2,
				Longitude = (Background.TopLeft.Longitude + Background.BottomRight.Longitude) / 2
			};
		}

		/// <summary>
		/// The part of the background between the two corners, scaled to size, with both routes
		/// drawn in their colours. Throws GetPictureException when the window leaves the map.
		/// </summary>
		public Image GetImage(Coordinates topLeft, Coordinates bottomRight, Size size, Color plannedRouteColor, Color actualRouteColor)
		{
			if (topLeft.Latitude > Background.TopLeft.Latitude || topLeft.Longitude < Background.TopLeft.Longitude
				|| bottomRight.Latitude < Background.BottomRight.Latitude || bottomRight.Longitude > Background.BottomRight.Longitude)
				throw new GetPictureException("The window asked for leaves the background map");

			Image background = Background.BackgroundImage;
			RectangleF source = ToPixels(Background.TopLeft, Background.BottomRight, background.Size, topLeft, bottomRight);

			var image = new Bitmap(size.Width, size.Height);
			using (Graphics g = Graphics.FromImage(image))
			{
				g.DrawImage(background, new Rectangle(0, 0, size.Width, size.Height), source, GraphicsUnit.Pixel);
				DrawRoute(g, PlannedRoute, plannedRouteColor, topLeft, bottomRight, size);
				DrawRoute(g, ActualRoute, actualRouteColor, topLeft, bottomRight, size);
			}
			return image;
		}

		/// <summary>
		/// The rectangle that the window between two corners covers on an image of the given size
		/// spanning from imageTopLeft to imageBottomRight.
		/// </summary>
		private static RectangleF ToPixels(Coordinates imageTopLeft, Coordinates imageBottomRight, Size imageSize, Coordinates topLeft, Coordinates bottomRight)
		{
			PointF start = ToPixel(imageTopLeft, imageBottomRight, imageSize, topLeft);
			PointF end = ToPixel(imageTopLeft, imageBottomRight, imageSize, bottomRight);
			return new RectangleF(start.X, start.Y, end.X - start.X, end.Y - start.Y);
		}

		private static PointF ToPixel(Coordinates topLeft, Coordinates bottomRight, Size size, Coordinates point)
		{
			return new PointF(
				(float)((point.Longitude - topLeft.Longitude) / (bottomRight.Longitude - topLeft.Longitude) * size.Width),
				(float)((topLeft.Latitude - point.Latitude) / (topLeft.Latitude - bottomRight.Latitude) * size.Height));
		}

		private static void DrawRoute(Graphics g, Route route, Color color, Coordinates topLeft, Coordinates bottomRight, Size size)
		{
			if (route == null || route.Count < 2)
				return;

			lock (route)
			{
				var points = new PointF[route.Count];
				for (int i = 0; i < route.Count; i++)
					points[i] = ToPixel(topLeft, bottomRight, size, route[i].Coordinates);

				using (var pen = new Pen(color, 3))
					g.DrawLines(pen, points);
			}
		}
	}
}
