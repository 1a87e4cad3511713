using FatFingazUserInterface;

namespace BikeDashboard.FatFingaz
{
    public partial class ReplayGpxMenu : MultipleChoiceMessageBox
    {
        /// <summary>
        /// Replay menu with choices of the folder of the GPX file to replay.
        /// </summary>
        public ReplayGpxMenu()
        {
            InitializeComponent();
        }
    }
}
