// Stand-in for the finger-sized user interface library FatFingazUserInterface, written for this
// project from what its files use. It is not the original library.
using System.Drawing;
using System.Windows.Forms;

namespace FatFingazUserInterface
{
    /// <summary>
    /// Button of a bar of actions. Without its picture it draws a blank frame with its Text.
    /// </summary>
    public class ImageButton : Control
    {
        public delegate void ImageButtonClickHandler(ImageButton sender);

        public ImageButton()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Name of the action the button stands for.
        /// </summary>
        public string ActionName { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Pen border = new Pen(Color.Gray))
            using (Brush text = new SolidBrush(ForeColor))
            using (StringFormat format = new StringFormat())
            {
                e.Graphics.DrawRectangle(border, 2, 2, Width - 5, Height - 5);
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(Text, Font, text, ClientRectangle, format);
            }
        }
    }
}
