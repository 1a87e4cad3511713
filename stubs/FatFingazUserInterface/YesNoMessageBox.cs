// Stand-in for the finger-sized user interface library FatFingazUserInterface, written for this
// project from what its files use. It is not the original library.
using System.Drawing;
using System.Windows.Forms;

namespace FatFingazUserInterface
{
    /// <summary>
    /// Full-screen question with a yes and a no button.
    /// </summary>
    public static class YesNoMessageBox
    {
        public static DialogResult ShowDialog(string text, Font font)
        {
            return ShowDialog(text, font, "YES", "NO");
        }

        /// <summary>
        /// Returns DialogResult.Yes when the yes button is tapped, DialogResult.No otherwise.
        /// </summary>
        public static DialogResult ShowDialog(string text, Font font, string yesText, string noText)
        {
            using (FatFingazMessageBox box = new FatFingazMessageBox())
            {
                box.AddMessage(text, font);
                RoundedButton yes = box.AddButton(yesText, 218);
                box.AddButton(noText, 266);
                return box.WaitForTap() == yes ? DialogResult.Yes : DialogResult.No;
            }
        }
    }
}
