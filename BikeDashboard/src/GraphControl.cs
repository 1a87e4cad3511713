using System;
using System.Drawing;
using System.Windows.Forms;
using BikeDashboard.Graphs;
using BikeDashboard.Logic;
using BikeDashboard.Logic.Measures;
using BikeDashboard.Settings;

namespace BikeDashboard
{
    /// <summary>
    /// Graph view: speed and altitude of the recorded route over time, in the units chosen in
    /// settings, one graph above the other.
    /// </summary>
    public class GraphControl : OptimizedRefreshUserControl
    {
        private const int TitleHeight = 20;

        private readonly Label lSpeed = NewTitle();
        private readonly Label lAltitude = NewTitle();
        private readonly TimeBasedGraphControl speedGraph = NewGraph(Color.Blue, Color.LightSkyBlue);
        private readonly TimeBasedGraphControl altitudeGraph = NewGraph(Color.SaddleBrown, Color.BurlyWood);

        /// <summary>
        /// The map whose recorded route (Map.ActualRoute) is drawn.
        /// </summary>
        public PocketMapControl PocketMapControl { get; set; }

        /// <summary>
        /// True while the graphs show the current (recorded) data, which is the only data this view
        /// shows; the form redraws them at each recorded point, and activation redraws them, only
        /// while it is true.
        /// </summary>
        public bool CurrentData { get; set; } = true;

        public GraphControl()
        {
            // Docked controls are laid out from the last added, so this order stacks title, speed
            // graph, title, altitude graph from the top, the altitude graph taking what is left.
            altitudeGraph.Dock = DockStyle.Fill;
            Controls.Add(altitudeGraph);
            Controls.Add(lAltitude);
            Controls.Add(speedGraph);
            Controls.Add(lSpeed);
            InitClick();
        }

        private static Label NewTitle()
        {
            return new Label()
            {
                Dock = DockStyle.Top,
                Height = TitleHeight,
                Font = new Font("Tahoma", 9F, FontStyle.Bold)
            };
        }

        /// <summary>
        /// Colours and brush are set here, before the first DrawValues, which is when the graph
        /// takes them.
        /// </summary>
        private static TimeBasedGraphControl NewGraph(Color lineColor, Color fillColor)
        {
            return new TimeBasedGraphControl()
            {
                Dock = DockStyle.Top,
                BackColor = Color.White,
                GraphBackgroundColor = Color.White,
                GraphLineColor = lineColor,
                GraphBrushFill = new SolidBrush(fillColor)
            };
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The speed graph gets half the height left by the two titles.
            speedGraph.Height = Math.Max(0, (Height - 2 * TitleHeight) / 2);
        }

        /// <summary>
        /// Redraws both graphs from the recorded route; does nothing while the view is not
        /// activated, since Activate draws them when it is shown.
        /// </summary>
        public void UpdatePerformancesGraph()
        {
            if (!Activated)
                return;
            DrawGraphs();
        }

        protected override void Activate()
        {
            if (CurrentData)
                DrawGraphs();
        }

        private void DrawGraphs()
        {
            Speed.Unit lSpeedUnit = Speed.GetDefaultUnit(SettingsV2.CurrentSettings.Measures);
            Altitude.Unit lAltitudeUnit = Altitude.GetDefaultUnit(SettingsV2.CurrentSettings.Measures);
            lSpeed.Text = "Speed (" + Speed.GetUnitShortLabel(lSpeedUnit) + ")";
            lAltitude.Text = "Altitude (" + Altitude.GetUnitShortLabel(lAltitudeUnit) + ")";

            // No map before the form creates one and no route before the first recorded point; an
            // empty or one-point route is drawn blank by the graph itself.
            if (PocketMapControl == null || PocketMapControl.Map == null || PocketMapControl.Map.ActualRoute == null)
                return;
            Route lRoute = PocketMapControl.Map.ActualRoute;
            speedGraph.DrawValues(lRoute.GetSpeedHistory(lSpeedUnit));
            altitudeGraph.DrawValues(lRoute.GetAltitudeHistory(lAltitudeUnit));
        }
    }
}
