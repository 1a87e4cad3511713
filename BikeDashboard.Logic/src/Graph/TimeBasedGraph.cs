using System;
using System.Collections.Generic;
using System.Drawing;

namespace BikeDashboard.Logic.Graph
{
    /// <summary>
    /// Renders a series of timed values as a filled line graph, time on the horizontal axis and
    /// value on the vertical axis.
    /// </summary>
    public class TimeBasedGraph
    {
        private readonly int xOffset;
        /// <summary>
        /// Set by each call to GetPicture and read later when the duration label is drawn, so one
        /// instance should not draw two graphs at once.
        /// </summary>
        private TimeSpan totalTime;
        private Brush graphBrushFill;
        private Color backgroundColor;
        private Color lineColor;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeBasedGraph"/> class.
        /// </summary>
        /// <param name="xOffset">Horizontal offset to avoid index out of range exceptions.</param>
        public TimeBasedGraph(int xOffset, Brush graphBrushFill, Color backgroundColor, Color lineColor)
        {
            this.xOffset = xOffset;
            this.graphBrushFill = graphBrushFill;
            this.backgroundColor = backgroundColor;
            this.lineColor = lineColor;
        }

        /// <summary>
        /// Returns an image with a graph representing the Timed values contained in values
        /// The picture will be accoring to given total width and height, but the content (the actual graph) will respect the total size
        /// minus the XOffset (the width available)
        /// </summary>
        public Image GetPicture(TimedValueList values, int totalWidth, int totalHeight, int drawingWidth, int drawingHeight)
        {
            // Fewer than two values, or values all at one time, cannot span a time range, and a
            // zero span would divide by zero when scaling X.
            if (values.Count < 2 || values.MaxTimestamp == values.MinTimestamp)
            {
                return GetBlankPicture(totalWidth, totalHeight, backgroundColor);
            }

            totalTime = values.MaxTimestamp - values.MinTimestamp;
            // Points are computed from a clone, so the caller's list is not changed here.
            TimedValueList valuesToDraw = values.Clone() as TimedValueList;

            double minValue = valuesToDraw.MinValue;
            double maxValue = valuesToDraw.MaxValue;

            DateTime minTime = valuesToDraw.MinTimestamp;
            DateTime maxTime = valuesToDraw.MaxTimestamp;

            var pointsToDraw = new List<Point>();

            foreach (var val in valuesToDraw)
            {
                var point = GetPointForValue(val, minTime, maxTime, minValue, maxValue, drawingWidth, drawingHeight);
                if (point != null)
                {
                    pointsToDraw.Add(point.Value);
                }
            }

            return GetPictureWithValues(pointsToDraw, minValue, maxValue, totalWidth, totalHeight);
        }

        /// <summary>
        /// Returns a blank picture of the specified dimensions
        /// </summary>
        private static Image GetBlankPicture(int width, int height, Color bgColor)
        {
            var bmp = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bmp))
            using (var brush = new SolidBrush(bgColor))
            using (var pen = new Pen(Color.Black, 1f))
            {
                g.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
                g.DrawRectangle(pen, 0, 0, bmp.Width - 1, bmp.Height - 1);
            }

            return bmp;
        }

        private Image GetPictureWithValues(List<Point> values, double minValue, double maxValue, int width, int height)
        {
            Image bmp = GetBlankPicture(width, height, backgroundColor);
            using (var g = Graphics.FromImage(bmp))
            using (var graphPen = new Pen(lineColor, 1f))
            using (var rectanglePen = new Pen(Color.Black, 1f))
            using (var labelFont = new Font("Arial", 8))
            using (var labelBrush = new SolidBrush(Color.Black))
            {

                if (values.Count > 1)
                {
                    // Closes the polygon down to the bottom edge so the fill covers the area under
                    // the line; height is the total height, not the drawing height.
                    if (values[0].Y != height)
                    {
                        values.Insert(0, new Point(xOffset, height));
                    }

                    if (values[values.Count - 1].Y != height)
                    {
                        // Drops the last point straight down to the bottom so the polygon's
                        // closing edge runs along the bottom.
                        values.Add(new Point(values[values.Count - 1].X, height));
                    }

                    g.FillPolygon(this.graphBrushFill, values.ToArray());
                }

                // The connecting line is drawn after the fill, so it stays visible on top of the
                // filled area.
                for (int i = 0; i < values.Count - 1; i++)
                {
                    g.DrawLine(graphPen, values[i].X, values[i].Y,
                        values[i + 1].X, values[i + 1].Y);
                }

                // Rectangle
                g.DrawRectangle(rectanglePen, 0, 0, bmp.Width - 1, bmp.Height - 1);

                // Labels are rounded to whole numbers, so a range such as 0.4 to 0.6 shows as 0
                // and 1.
                g.DrawString(Convert.ToInt32(minValue).ToString(),
                    labelFont, labelBrush, 2, bmp.Height - 12);
                g.DrawString(totalTime.ToString(),
                    labelFont, labelBrush, xOffset + 10, bmp.Height - 12);
                g.DrawString(Convert.ToInt32(maxValue).ToString(),
                    labelFont, labelBrush, 2, 0);
            }

            return bmp;
        }

        /// <summary>
        /// Maps a value into the drawing area, with X shifted by xOffset and Y flipped so larger
        /// values sit higher.
        /// </summary>
        private Point? GetPointForValue(TimedValue value, DateTime minDate, DateTime maxDate, double minValue, double maxValue, int usableWidth, int usableHeight)
        {
            // Multiplies before dividing in long ticks, so the integer division keeps its
            // precision; e.g. width 200 at half the time span gives 100 + xOffset.
            var x = (usableWidth * (value.Timestamp - minDate).Ticks / (maxDate - minDate).Ticks + xOffset);
            var y = usableHeight - ((usableHeight * (value.Value - minValue)) / ((maxValue - minValue)));
            // When every value is equal, maxValue - minValue is zero and 0/0 gives NaN, so that
            // point is skipped.
            if (Double.IsNaN(y))
            {
                return null;
            }
            else
            {
                return new Point(Convert.ToInt32(x), Convert.ToInt32(y));
            }
        }
    }
}
