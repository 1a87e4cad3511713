// Stand-in for the finger-sized user interface library FatFingazUserInterface, written for this
// project from what its files use. It is not the original library.
using System.Drawing;
using System.Windows.Forms;

namespace FatFingazUserInterface.Keyboard
{
    /// <summary>
    /// Full-screen text entry: a text box taking the keys typed, closed by OK or Enter.
    /// </summary>
    public class FatFingazKeyboard : FatFingazMessageBox
    {
        private readonly TextBox textBox = new TextBox();

        public FatFingazKeyboard()
        {
            textBox.Font = DefaultFont;
            textBox.Bounds = new Rectangle(14, 100, 213, 30);
            textBox.KeyDown += new KeyEventHandler(textBox_KeyDown);
            Controls.Add(textBox);
            AddButton("OK", 266);
            ActiveControl = textBox;
        }

        /// <summary>
        /// Text shown when the keyboard opens, and the text typed once it is closed.
        /// </summary>
        public string TypedText
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
