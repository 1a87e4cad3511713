using FatFingazUserInterface;

namespace BikeDashboard.FatFingaz
{
    public partial class GpsMenu : MultipleChoiceMessageBox
    {
        /// <summary>
        /// GPS menu with choices to connect, disconnect or replay a GPX file.
        /// </summary>
        public GpsMenu()
        {
            InitializeComponent();
        }
    }
}
