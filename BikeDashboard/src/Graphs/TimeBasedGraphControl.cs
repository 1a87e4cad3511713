/*
 * Shows a time-based graph as a picture: DrawValues asks TimeBasedGraph for a new image and
 * repaints, and OnPaint draws the image, or a plain background when there is none, then disposes
 * the image it replaced.
 */
using System.Windows.Forms;
using BikeDashboard.Logic;
using BikeDashboard.Logic.Graph;
using System.Drawing;

namespace BikeDashboard.Graphs
{
	public partial class TimeBasedGraphControl : UserControl
	{
		/// <summary>
		/// Left margin kept free for the graph; UsableWidth subtracts it from the control width.
		/// </summary>
		private const int XOffset = 20;
		private const int YOffset = 0;

		private TimeBasedGraph graph;
		private Image image = null;
		private Image imageToDisposeOf = null;

		public Color GraphLineColor { get; set; }
		public Color GraphBackgroundColor { get; set; }
		public Brush GraphBrushFill { get; set; }

		public int UsableWidth
		{
			get { return Width - XOffset; }
		}

		public int UsableHeight
		{
			get { return Height; }
		}

		public TimeBasedGraphControl()
		{
			InitializeComponent();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing to display ? create a plain background
			if (image == null)
				using (SolidBrush lBrush = new SolidBrush(BackColor))
					e.Graphics.FillRectangle(lBrush, 0, 0, Size.Width, Size.Height);
            else
			    e.Graphics.DrawImage(image, 0, 0);

			// The previous image is disposed only after the new one has been painted, so no paint
			// uses a disposed image.
			if (imageToDisposeOf != null)
				imageToDisposeOf.Dispose();
		}

		public void DrawValues(TimedValueList values)
		{
			// The graph is created once with the colours and brush set at the first call; later
			// changes to those properties do not reach it.
			if (graph == null)
				graph = new TimeBasedGraph(XOffset, GraphBrushFill, GraphBackgroundColor, GraphLineColor);
			imageToDisposeOf = image;
			
			image = graph.GetPicture(values, this.Width, this.Height, this.UsableWidth, this.UsableHeight);
			this.Refresh();
		}
	}
}
