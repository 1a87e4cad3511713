using System.Windows.Forms;
using FatFingazUserInterface;

namespace BikeDashboard
{
    /// <summary>
    /// Bar at the bottom of the screen whose buttons switch the view shown. Its pictures are
    /// missing: each button is a blank frame with a short label.
    /// </summary>
    public class SwapScreenBar : UserControl
    {
        private ImageButton bDash;
        private ImageButton bMap;
        private ImageButton bGraphs;
        private ImageButton bTraining;
        private ImageButton bSettings;

        /// <summary>
        /// Raised with the button tapped; its ActionName tells the view to show.
        /// </summary>
        public event ImageButton.ImageButtonClickHandler SelectionChange;

        public SwapScreenBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the five buttons below are wired to this handler, so the cast always holds; with no
        /// subscriber a tap does nothing.
        /// </summary>
        private void ImageButton_Click(object sender, System.EventArgs e)
        {
            if (SelectionChange != null)
            {
                SelectionChange((ImageButton)sender);
            }
        }

        /// <summary>
        /// Five 48-pixel buttons side by side fill the 240-pixel width exactly.
        /// </summary>
        private void InitializeComponent()
        {
            this.bDash = new ImageButton();
            this.bMap = new ImageButton();
            this.bGraphs = new ImageButton();
            this.bTraining = new ImageButton();
            this.bSettings = new ImageButton();
            this.SuspendLayout();
            // 
            // bDash
            // 
            this.bDash.ActionName = "OpenDash";
            this.bDash.Location = new System.Drawing.Point(0, 0);
            this.bDash.Name = "bDash";
            this.bDash.Size = new System.Drawing.Size(48, 48);
            this.bDash.Text = "Dash";
            this.bDash.Click += new System.EventHandler(this.ImageButton_Click);
            // 
            // bMap
            // 
            this.bMap.ActionName = "OpenMap";
            this.bMap.Location = new System.Drawing.Point(48, 0);
            this.bMap.Name = "bMap";
            this.bMap.Size = new System.Drawing.Size(48, 48);
            this.bMap.Text = "Map";
            this.bMap.Click += new System.EventHandler(this.ImageButton_Click);
            // 
            // bGraphs
            // 
            this.bGraphs.ActionName = "OpenGraphs";
            this.bGraphs.Location = new System.Drawing.Point(96, 0);
            this.bGraphs.Name = "bGraphs";
            this.bGraphs.Size = new System.Drawing.Size(48, 48);
            this.bGraphs.Text = "Graph";
            this.bGraphs.Click += new System.EventHandler(this.ImageButton_Click);
            // 
            // bTraining
            // 
            this.bTraining.ActionName = "OpenTraining";
            this.bTraining.Location = new System.Drawing.Point(144, 0);
            this.bTraining.Name = "bTraining";
            this.bTraining.Size = new System.Drawing.Size(48, 48);
            this.bTraining.Text = "Train";
            this.bTraining.Click += new System.EventHandler(this.ImageButton_Click);
            // 
            // bSettings
            // 
            this.bSettings.ActionName = "OpenSettings";
            this.bSettings.Location = new System.Drawing.Point(192, 0);
            this.bSettings.Name = "bSettings";
            this.bSettings.Size = new System.Drawing.Size(48, 48);
            this.bSettings.Text = "Set";
            this.bSettings.Click += new System.EventHandler(this.ImageButton_Click);
            // 
            // SwapScreenBar
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.ForeColor = System.Drawing.Color.White;
            this.Controls.Add(this.bSettings);
            this.Controls.Add(this.bTraining);
            this.Controls.Add(this.bGraphs);
            this.Controls.Add(this.bMap);
            this.Controls.Add(this.bDash);
            this.Name = "SwapScreenBar";
            this.Size = new System.Drawing.Size(240, 48);
            this.ResumeLayout(false);
        }
    }
}
