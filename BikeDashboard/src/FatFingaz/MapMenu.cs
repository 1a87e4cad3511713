using FatFingazUserInterface;

namespace BikeDashboard.FatFingaz
{
    public partial class MapMenu : MultipleChoiceMessageBox
    {
        /// <summary>
        /// Map menu with choices to open a map or create a blank one.
        /// </summary>
        public MapMenu()
        {
            InitializeComponent();
        }
    }
}
