/*
 * Dark variant of CurrentDatav2: it turns the control and picture backgrounds black, uses light
 * text colours, and loads its own background picture, choosing the VGA one when the screen is 480
 * pixels wide.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using BikeDashboard.Gps;
using BikeDashboard.Settings;
using BikeDashboard.Logic.Measures;

namespace BikeDashboard
{
	public class CurrentDatav3 : CurrentDatav2
	{
		public CurrentDatav3()
		{
			this.BackColor = Color.Black;
			this.pictureBox1.BackColor = Color.Black;
		}

		protected override Image BackGroundImage
		{
			get
			{
				// The VGA check runs only on first access, so the picture chosen then is kept for
				// the control's lifetime.
				if (backGroundImage == null)
				{
					if (VgaMode)
					{
						backGroundImage = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("BikeDashboard.CurrentDatav3_VGA.png"));
					}
					else
					{
						backGroundImage = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("BikeDashboard.CurrentDatav3.png"));
					}
				}
				return backGroundImage;
			}
		}

		protected override Color AboveAverageSpeedColor
		{
			get
			{
				return Color.LightGreen;
			}
		}

		protected override Color MaxSpeedColor
		{
			get
			{
				return Color.LightPink;
			}
		}

		protected override Color PlainColor
		{
			get
			{
				return Color.White;
			}
		}
	}

}
