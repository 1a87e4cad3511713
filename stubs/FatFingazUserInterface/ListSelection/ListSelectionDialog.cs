// Stand-in for the finger-sized user interface library FatFingazUserInterface, written for this
// project from what its files use. It is not the original library.
using System.Drawing;
using System.Windows.Forms;

namespace FatFingazUserInterface.ListSelection
{
    /// <summary>
    /// Full-screen scrolling list of finger-sized items, with BACK at the bottom.
    /// </summary>
    public class ListSelectionDialog : FatFingazMessageBox
    {
        internal ListSelectionDialog(string[] items)
        {
            Panel list = new Panel();
            list.AutoScroll = true;
            list.Bounds = new Rectangle(0, 0, 240, 260);
            for (int i = 0; i < items.Length; i++)
            {
                RoundedButton item = new RoundedButton();
                item.Font = DefaultFont;
                item.ForeColor = Color.White;
                item.Bounds = new Rectangle(8, 8 + i * 45, 200, 39);
                item.Text = items[i];
                item.Item = i;
                item.Click += new System.EventHandler(AnswerButton_Click);
                list.Controls.Add(item);
            }
            Controls.Add(list);
            AddButton("BACK", 270).ForeColor = Color.LightGreen;
        }

        /// <summary>
        /// Shows the list modally and returns the index of the item tapped, -1 when left by BACK.
        /// </summary>
        internal int GetSelectedIndex()
        {
            RoundedButton tapped = WaitForTap();
            return tapped == null || tapped.Item == null ? -1 : (int)tapped.Item;
        }
    }
}
