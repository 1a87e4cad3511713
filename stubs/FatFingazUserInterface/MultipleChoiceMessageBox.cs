// Stand-in for the finger-sized user interface library FatFingazUserInterface, written for this
// project from what its files use. It is not the original library.
using System;
using System.Drawing;

namespace FatFingazUserInterface
{
    /// <summary>
    /// Full-screen menu whose answer is the text of the RoundedButton tapped. Buttons come from
    /// the ButtonsList given, or from a derived form's designer code.
    /// </summary>
    public class MultipleChoiceMessageBox : FatFingazMessageBox
    {
        public MultipleChoiceMessageBox()
        {
        }

        public MultipleChoiceMessageBox(string title, Font font, Color color, ButtonsList buttons)
        {
            Text = title;
            Font = font;
            BackColor = color;

            int top = 13;
            foreach (RoundedButton button in buttons)
            {
                button.Bounds = new Rectangle(14, top, 213, 39);
                Controls.Add(button);
                top += 45;
            }
        }

        /// <summary>
        /// Shows the menu modally and returns the text of the button tapped, String.Empty if it
        /// was closed without a tap.
        /// </summary>
        public string GetDialogAnswer()
        {
            RoundedButton tapped = WaitForTap();
            return tapped == null ? String.Empty : tapped.Text;
        }
    }
}
