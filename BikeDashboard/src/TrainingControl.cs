using System.Drawing;
using System.Windows.Forms;
using BikeDashboard.Logic;
using BikeDashboard.Logic.Trainings;
using BikeDashboard.Settings;

namespace BikeDashboard
{
    /// <summary>
    /// Training view: one row per target of the opened training with its goal, its current value
    /// on the recorded route and whether it is reached, and above them whether the whole training
    /// is.
    /// </summary>
    public class TrainingControl : OptimizedRefreshUserControl
    {
        private readonly Label lStatus = new Label();
        private readonly ListView lvTargets = new ListView();
        private Training training;
        private Route route;

        public TrainingControl()
        {
            lStatus.Dock = DockStyle.Top;
            lStatus.Height = 28;
            lStatus.TextAlign = ContentAlignment.MiddleCenter;
            lStatus.Font = new Font("Tahoma", 10F, FontStyle.Bold);

            lvTargets.Dock = DockStyle.Fill;
            lvTargets.View = View.Details;
            lvTargets.FullRowSelect = true;
            lvTargets.Font = new Font("Tahoma", 9F);
            lvTargets.Columns.Add("Target", 86);
            lvTargets.Columns.Add("Goal", 60);
            lvTargets.Columns.Add("Now", 60);
            lvTargets.Columns.Add("OK", 30);

            // The list is added first so it is docked last and fills what the status line leaves.
            Controls.Add(lvTargets);
            Controls.Add(lStatus);
            // A ListView raises Click only on an item, so the list calls the menu on MouseUp instead,
            // which also comes on its empty part.
            InitClick(lvTargets);
            lvTargets.MouseUp += delegate(object sender, MouseEventArgs e) { control_Click(sender, e); };
            ShowTargets();
        }

        /// <summary>
        /// The training whose targets are shown; null when none is opened.
        /// </summary>
        public Training Training
        {
            get
            {
                return training;
            }
            set
            {
                training = value;
                ShowTargets();
            }
        }

        /// <summary>
        /// Shows the targets against the given recorded route, which is kept for later redraws.
        /// </summary>
        public void CheckRoute(Route route)
        {
            this.route = route;
            ShowTargets();
        }

        private void ShowTargets()
        {
            lvTargets.BeginUpdate();
            lvTargets.Items.Clear();
            if (training != null)
                foreach (Target lTarget in training.Targets)
                {
                    // Before any recorded point the goals are taken from an empty route and the
                    // current value is left blank.
                    string[] lColumns = lTarget.GetDataGridColumns(route ?? new Route(string.Empty), SettingsV2.CurrentSettings.Measures);
                    if (route == null)
                        lColumns[2] = string.Empty;
                    bool lReached = route != null && lTarget.TargetReached(route);
                    // The class name loses its "Target" suffix to fit the narrow screen, e.g.
                    // "MaxSpeedTarget" shows as "MaxSpeed".
                    string lName = lColumns[0].EndsWith("Target") ? lColumns[0].Substring(0, lColumns[0].Length - "Target".Length) : lColumns[0];
                    ListViewItem lItem = new ListViewItem(new string[] { lName, lColumns[1], lColumns[2], lReached ? "Yes" : "No" });
                    lItem.BackColor = lReached ? Color.LightGreen : Color.White;
                    lvTargets.Items.Add(lItem);
                }
            lvTargets.EndUpdate();

            if (training == null)
            {
                lStatus.Text = "No training opened";
                lStatus.BackColor = SystemColors.Control;
            }
            else if (route != null && training.TargetsReached(route))
            {
                lStatus.Text = "Training reached";
                lStatus.BackColor = Color.LightGreen;
            }
            else
            {
                lStatus.Text = "Training not reached";
                lStatus.BackColor = SystemColors.Control;
            }
        }
    }
}
