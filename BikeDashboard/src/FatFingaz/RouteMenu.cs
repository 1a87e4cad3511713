/*
 * A MultipleChoiceMessageBox whose constructor builds its fixed route buttons and labels.
 */
using System.Windows.Forms;
using FatFingazUserInterface;

namespace BikeDashboard.FatFingaz
{
    public partial class RouteMenu : MultipleChoiceMessageBox
    {
        public RouteMenu()
        {
            InitializeComponent();
        }
    }
}
