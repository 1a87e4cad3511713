// Stand-in for the finger-sized user interface library FatFingazUserInterface, written for this
// project from what its files use. It is not the original library.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FatFingazUserInterface
{
    /// <summary>
    /// Base of the dialogs: a borderless black form filling the 240x320 screen. A tap on any
    /// RoundedButton added to its controls closes it, and that button is the answer.
    /// </summary>
    public class FatFingazMessageBox : Form
    {
        private static readonly Font defaultFont = new Font("Tahoma", 14F, FontStyle.Bold);
        private RoundedButton tappedButton;

        internal FatFingazMessageBox()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ControlBox = false;
            ShowInTaskbar = false;
            BackColor = Color.Black;
            ForeColor = Color.White;
            Bounds = new Rectangle(0, 0, 240, 320);
        }

        /// <summary>
        /// Font of the dialogs' texts and buttons.
        /// </summary>
        public static new Font DefaultFont
        {
            get { return defaultFont; }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Designer code of derived menus may set another size or maximize: the dialog always
            // covers the whole screen.
            WindowState = FormWindowState.Normal;
            Bounds = new Rectangle(0, 0, 240, 320);
            base.OnLoad(e);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is RoundedButton)
            {
                e.Control.Click += new EventHandler(AnswerButton_Click);
            }
        }

        internal void AnswerButton_Click(object sender, EventArgs e)
        {
            tappedButton = (RoundedButton)sender;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Shows the dialog modally and returns the button tapped, null if it was closed otherwise.
        /// </summary>
        internal RoundedButton WaitForTap()
        {
            tappedButton = null;
            ShowDialog();
            return tappedButton;
        }

        internal void AddMessage(string text, Font font)
        {
            Label message = new Label();
            message.ForeColor = Color.White;
            message.TextAlign = ContentAlignment.MiddleCenter;
            message.Bounds = new Rectangle(8, 8, 224, 200);

            // The font shrinks until each word fits across and the whole text fits down.
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                while (font.Size > 6 && !Fits(g, text, font, message.Size))
                {
                    font = new Font(font.FontFamily, font.Size - 1, font.Style);
                }
            }
            message.Font = font;
            message.Text = text;
            Controls.Add(message);
        }

        private static bool Fits(Graphics g, string text, Font font, Size size)
        {
            foreach (string word in text.Split(' '))
            {
                if (g.MeasureString(word, font).Width > size.Width)
                {
                    return false;
                }
            }
            return g.MeasureString(text, font, size.Width).Height <= size.Height;
        }

        internal RoundedButton AddButton(string text, int top)
        {
            RoundedButton button = new RoundedButton();
            button.Font = DefaultFont;
            button.ForeColor = Color.White;
            button.Bounds = new Rectangle(14, top, 213, 39);
            button.Text = text;
            Controls.Add(button);
            return button;
        }
    }
}
