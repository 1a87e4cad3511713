// Stand-in for the finger-sized user interface library FatFingazUserInterface, written for this
// project from what its files use. It is not the original library.
using System.Drawing;

namespace FatFingazUserInterface
{
    /// <summary>
    /// Full-screen message with a single OK button.
    /// </summary>
    public static class OkOnlyMessageBox
    {
        public static void ShowDialog(string text, Font font)
        {
            using (FatFingazMessageBox box = new FatFingazMessageBox())
            {
                box.AddMessage(text, font);
                box.AddButton("OK", 266);
                box.WaitForTap();
            }
        }
    }
}
