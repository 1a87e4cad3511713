/*
 * Shows a Map as a bitmap in mapPicture covering the rectangle between topLeft and bottomRight.
 * That rectangle comes from a center point, the control's size and a meters-per-pixel scale chosen
 * by zoomLevel. Setting Map, SetPlannedRoute, CenterOn, zooming and drag-panning each change the
 * center or the scale, recompute the corners and call Repaint. Repaint asks the Map for a new
 * image and draws a scale bar, a heading circle and, in race mode, a cross at the planned position
 * on top of it. When the Map throws GetPictureException, the zoom, pan and CenterOn paths restore
 * their previous view. Repaint draws only while the control is activated.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using BikeDashboard.Logic;
using BikeDashboard.Settings;

namespace BikeDashboard
{
    public partial class PocketMapControl : OptimizedRefreshUserControl
    {        
        /// <summary>
        /// Key into GetMetersPerPixel: 19 is the most detailed level at 1 m per pixel and 8 the
        /// least; Zoom and Unzoom keep it within 8 to 19.
        /// </summary>
        int zoomLevel = 19;
                
        /// <summary>
        /// Raised at the start of every Zoom call, before the limit check, so it also fires when
        /// level 19 blocks the zoom.
        /// </summary>
        EventHandler onZoom;
        public event EventHandler OnZoom
        {
            add
            {
                onZoom += value;
            }
            remove
            {
                onZoom -= value;
            }
        }

        /// <summary>
        /// Raised at the start of every Unzoom call, before the limit check, so it also fires when
        /// level 8 blocks the unzoom.
        /// </summary>
        EventHandler onUnzoom;
        public event EventHandler OnUnzoom
        {
            add
            {
                onUnzoom += value;
            }
            remove
            {
                onUnzoom -= value;
            }
        }

        /// <summary>
        /// When true and both the actual and the planned route have points, Repaint adds the
        /// planned-position cross.
        /// </summary>
        public bool RaceMode = true;

        public PocketMapControl()
        {
            InitializeComponent();
            // At this point the picture normally has no image, so ShowScale draws nothing unless
            // the designer set one.
            ShowScale();
            // bZoom and bUnzoom are left out so that tapping them zooms without also raising
            // MenuCall.
            InitClick(bZoom, bUnzoom);
        }

        /// <summary>
        /// Draws a 100-pixel black bar near the bottom-left of the current bitmap, labelled 0 and
        /// with its length in meters; at level 15 (16 m per pixel) the label reads 1600 m. It draws
        /// on the existing bitmap, so it must run after each new image is fetched.
        /// </summary>
        private void ShowScale()
        {
            if (mapPicture.Image != null)
                using (Graphics g = Graphics.FromImage(mapPicture.Image))
                {
                    SolidBrush lBrush = new SolidBrush(Color.Black);
                    Font lFont = new Font("Tahoma", 8, FontStyle.Bold);
                    g.FillRectangle(lBrush, 13, mapPicture.Image.Height - 20, 100, 5);
                    g.DrawString("0", lFont, lBrush, 13, mapPicture.Image.Height - 40);
                    g.DrawString(100 * GetMetersPerPixel() + " m", lFont, lBrush, 113, mapPicture.Image.Height - 40);
                    lBrush.Dispose();
                    lFont.Dispose();
                }
        }

        private Map map;
        public Map Map
        {
            get
            {
                return map;
            }
            // The value must not be null, because InitCoordinates reads its center at once; the
            // view recenters on the map and repaints.
            set
            {
                map = value;
                InitCoordinates();
                Repaint();
            }
        }

        private Color actualRouteColor;
        public Color ActualRouteColor
        {
            set
            {
                actualRouteColor = value;
            }
        }
        public Color plannedRouteColor;
        public Color PlannedRouteColor
        {
            set
            {
                plannedRouteColor = value;
            }
        }

        /// <summary>
        /// Geographic corners of the shown area; Repaint passes them to Map.GetImage and
        /// ShowPlannedPosition converts positions to pixels with them.
        /// </summary>
        private Coordinates topLeft;
        private Coordinates bottomRight;
        /// <summary>
        /// Press position and the center at press time, kept until MouseUp pans by the difference.
        /// </summary>
        private int mouseDownStartX;
        private int mouseDownStartY;
        private Coordinates center;
        private Coordinates centerWhenMouseDown;

        private void InitCoordinates()
        {
            center = this.Map.GetCenter();            
            ComputeCornersLocations();
        }
        /// <summary>
        /// Walks half the width east and west and half the height north and south from center at
        /// the current scale; a control 226 pixels wide at 4 m per pixel gives 112.5 × 4 = 450 m
        /// each way.
        /// </summary>
        private void ComputeCornersLocations()
        {
            double lMetersPerPixel = GetMetersPerPixel();
            Coordinates lLeft = FindLongitude(center, -((this.Width - 1d) / 2d) * lMetersPerPixel);
            Coordinates lRight = FindLongitude(center, +(this.Width - 1d) / 2d * lMetersPerPixel);
            Coordinates lTop = FindLatitude(center, +(this.Height - 1d) / 2d * lMetersPerPixel);
            Coordinates lBottom = FindLatitude(center, -((this.Height - 1d) / 2d) * lMetersPerPixel);
            topLeft = new Coordinates() { Longitude = lLeft.Longitude, Latitude = lTop.Latitude };
            bottomRight = new Coordinates() { Latitude = lBottom.Latitude, Longitude = lRight.Longitude };
        }

        /// <summary>
        /// Positive distances go north (heading 0) and all others go south (180), with the distance
        /// rounded to whole meters; -12.6 becomes heading 180 and 13 m.
        /// </summary>
        public static Coordinates FindLatitude(Coordinates originalCoordinates, double distanceInMetersToAdd)
        {
            int lHeading = distanceInMetersToAdd > 0 ? 0 : 180;
            return originalCoordinates.FindDestination(lHeading, Convert.ToInt32(Math.Abs(distanceInMetersToAdd)));            
        }
        /// <summary>
        /// Positive distances go east (heading 90) and all others go west (270), rounded to whole
        /// meters as in FindLatitude.
        /// </summary>
        public static Coordinates FindLongitude(Coordinates originalCoordinates, double distanceInMetersToAdd)
        {
            int lHeading = distanceInMetersToAdd > 0 ? 90 : 270;
            return originalCoordinates.FindDestination(lHeading, Convert.ToInt32(Math.Abs(distanceInMetersToAdd)));            
        }

        public void Repaint()
        {
            // While the control is hidden nothing is fetched; Activate repaints when it is shown
            // again.
            if (!Activated)
                return;
            if (this.Map == null)
            {
                mapPicture.Image = null;
                return;
            }

            // The old bitmap is disposed once it is replaced, so its GDI memory is freed at once
            // and a GetPictureException leaves it shown, not disposed.
            Image lOldImage = mapPicture.Image;
            mapPicture.Image = this.Map.GetImage(topLeft, bottomRight, mapPicture.Size, plannedRouteColor, actualRouteColor);            
            if (lOldImage!=null)
            {
                lOldImage.Dispose();
                GC.Collect();
            }

            // The overlays go onto the new bitmap in this order: scale bar, heading of the last
            // recorded point, then the planned cross.
            ShowScale();
            if (map.ActualRoute != null && map.ActualRoute.Count > 0)
            {
                ShowHeading(map.ActualRoute[map.ActualRoute.Count - 1].Heading);
            }
            if (RaceMode && map.ActualRoute != null && map.ActualRoute.Count > 0 && map.PlannedRoute != null && map.PlannedRoute.Count > 0)
                ShowPlannedPosition();
        }

        /// <summary>
        /// Asks the planned route for the point comparable to the actual route and skips drawing if
        /// that point lies outside the shown rectangle.
        /// </summary>
        private void ShowPlannedPosition()
        {
            WayPoint lComparablePosition = map.PlannedRoute.ComparablePosition(map.ActualRoute);
            if (lComparablePosition == null)
                return;
            if (lComparablePosition.Coordinates.Longitude < topLeft.Longitude) //left
                return;
            if (lComparablePosition.Coordinates.Longitude > bottomRight.Longitude)
                return;
            if (lComparablePosition.Coordinates.Latitude > topLeft.Latitude)
                return;
            if (lComparablePosition.Coordinates.Latitude < bottomRight.Latitude)
                return;

            // Maps linearly from the corners to pixels, with latitude counted down from the top;
            // on a 200-pixel-wide control, a point a quarter of the way across gives lX = 50.
            int lX = Convert.ToInt32((lComparablePosition.Coordinates.Longitude - topLeft.Longitude) / (bottomRight.Longitude - topLeft.Longitude) * this.Width);
            int lY = Convert.ToInt32((topLeft.Latitude - lComparablePosition.Coordinates.Latitude) / (topLeft.Latitude - bottomRight.Latitude) * this.Height);
            using (Graphics g = Graphics.FromImage(mapPicture.Image))
            {
                Color lColor = Color.LightGreen;
                // Red when the planned point's Distance is greater than the last recorded point's
                // Distance, light green otherwise.
                if (lComparablePosition.Distance > map.ActualRoute[map.ActualRoute.Count - 1].Distance)
                    lColor = Color.Red;
                Pen lPen = new Pen(lColor, 3);
                // Four 8-pixel strokes around the point leave a 4-pixel gap at its center.
                g.DrawLine(lPen, lX - 10, lY, lX - 2, lY);
                g.DrawLine(lPen, lX + 2, lY, lX + 10, lY);
                g.DrawLine(lPen, lX, lY - 10, lX, lY - 2);
                g.DrawLine(lPen, lX, lY + 2, lX, lY + 10);
                lPen.Dispose();
            }
        }

        /// <summary>
        /// Draws a 20-pixel circle at the image center with a radius line along heading.
        /// Subtracting 90 is needed because screen angle 0 points right and y grows downward.
        /// Heading 0 therefore ends 20 pixels straight up, and heading 90 gives angle 0 and ends 20
        /// pixels to the right.
        /// </summary>
        private void ShowHeading(double heading)
        {
            using (Graphics g = Graphics.FromImage(mapPicture.Image))
            {
                int lRadius = 20;
                int lCenterX = mapPicture.Image.Width / 2;
                int lCenterY = mapPicture.Image.Height / 2;
                Pen lPen = new Pen(Color.Black, 2);
                double lOrientationRadians= Coordinates.DegreesToRadians(heading - 90);
                int lXDistanceToEndPoint = Convert.ToInt32(Math.Cos(lOrientationRadians) * lRadius);
                int lYDistanceToEndPoint = Convert.ToInt32(Math.Sin(lOrientationRadians) * lRadius);

                g.DrawLine(lPen, lCenterX, lCenterY, lCenterX + lXDistanceToEndPoint, lCenterY + lYDistanceToEndPoint);
                g.DrawEllipse(lPen, lCenterX - lRadius, lCenterY - lRadius, lRadius * 2, lRadius * 2);
                lPen.Dispose();
            }
        }        

        public double GetMetersPerPixel()
        {
            // Each level halves the meters per pixel of the level below it; any level outside 8 to
            // 19 throws.
            switch (zoomLevel)
            {
                case 8: return 2048;
                case 9: return 1024;
                case 10: return 512;
                case 11: return 256;
                case 12: return 128;
                case 13: return 64;
                case 14: return 32;
                case 15: return 16;
                case 16: return 8;
                case 17: return 4;
                case 18: return 2;
                case 19: return 1;
                default: throw new ApplicationException("Unknown zoom level");
            }
        }

        /// <summary>
        /// Returns false at level 19 or when the Map cannot supply the picture, and true after a
        /// successful step.
        /// </summary>
        public bool Zoom()
        {
            if (onZoom != null)
                onZoom(this, null);
            if (zoomLevel == 19)
                return false;
            try
            {
                zoomLevel++;
                ComputeCornersLocations();
                Repaint();
                ShowScale();
            }
            catch (GetPictureException) //get picture exception ? ok, rollback
            {
                // If the picture can't be fetched, the zoom step is undone; the previous picture
                // stays shown.
                zoomLevel--;
                ComputeCornersLocations();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false at level 8 or when the Map cannot supply the picture, and true after a
        /// successful step.
        /// </summary>
        public bool Unzoom()
        {
            if (onUnzoom != null)
                onUnzoom(this, null);
            if (zoomLevel == 8)
                return false;
            try
            {
                zoomLevel--;
                ComputeCornersLocations();
                Repaint();
                ShowScale();
            }
            catch (GetPictureException) //get picture exception ? ok, rollback
            {
                // Restores the scale and the corners; the previous picture stays shown.
                zoomLevel++;
                ComputeCornersLocations();
                return false;
            }
            return true;
        }

        private void btnZoom_Click(object sender, EventArgs e)
        {
            Zoom();
        }

        private void btnUnzoom_Click(object sender, EventArgs e)
        {
            Unzoom();
        }

        /// <summary>
        /// A Map must already be set. The view recenters on the route's own center rather than on
        /// the map's center.
        /// </summary>
        public void SetPlannedRoute(Route route)
        {
            this.Map.PlannedRoute = route;
            center = route.GetCenter();
            ComputeCornersLocations();
            Repaint();
        }

        private void PocketMapControl_MouseDown(object sender, MouseEventArgs e)
        {
            // While the settings keep the view on the current position, presses are ignored so a
            // drag cannot move it away.
            if (SettingsV2.CurrentSettings.CenterOnCurrentPosition)
                return;
            lock (this)
            {
                mouseDownStartX = e.X;
                mouseDownStartY = e.Y;
                centerWhenMouseDown = center;
            }
        }

        private void PocketMapControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (SettingsV2.CurrentSettings.CenterOnCurrentPosition)
                return;
            if (Map == null) return;
            // Without a recorded press there is no start point to pan from.
            if (centerWhenMouseDown == null) return;
            if (center == null) return;
                        
            lock (this)
            {
                // If the center changed between press and release, for example through
                // SetCurrentRoute, the drag is dropped.
                if (!centerWhenMouseDown.Equals(center))
                    return;
                // A drag 30 pixels right and 20 down at 2 m per pixel moves the center 40 m north
                // and 60 m west.
                int lDeltaX = e.X - mouseDownStartX;
                int lDeltaY = e.Y - mouseDownStartY;

                // Saved so that a GetPictureException restores the view exactly.
                Coordinates lOldCenter = center, lOldTopLeft = topLeft, lOldBottomRight = bottomRight;

                try
                {
                    // Dragging down moves the center north and dragging right moves it west, so
                    // the map follows the finger.
                    // A new center: the old one may be a recorded point's coordinates (CenterOn),
                    // which panning must not move, and the rollback below restores it.
                    center = new Coordinates { Latitude = FindLatitude(center, lDeltaY * GetMetersPerPixel()).Latitude, Longitude = center.Longitude };
                    center.Longitude = FindLongitude(center, -lDeltaX * GetMetersPerPixel()).Longitude;

                    ComputeCornersLocations();
                    Repaint();
                }
                catch (GetPictureException) //panning too far ? ok, rollback
                {
                    center = lOldCenter;
                    topLeft = lOldTopLeft;
                    bottomRight = lOldBottomRight;
                }
            }
        }

        /// <summary>
        /// The picture fills the control, so presses on it are handed to the control's own
        /// handlers; lock is re-entrant, so their inner lock on the same object does not block.
        /// </summary>
        private void mapPicture_MouseDown(object sender, MouseEventArgs e)
        {
            lock (this)
                PocketMapControl_MouseDown(sender, e);
        }

        private void mapPicture_MouseUp(object sender, MouseEventArgs e)
        {
            lock (this)
                PocketMapControl_MouseUp(sender, e);
        }

        /// <summary>
        /// The given object itself becomes center; if the picture cannot be fetched, center and
        /// corners revert.
        /// </summary>
        public void CenterOn(Coordinates coordinates)
        {
            Coordinates lOldCenter = center, lOldTopLeft = topLeft, lOldBottomRight = bottomRight;
            try
            {
                center = coordinates;
                ComputeCornersLocations();
                Repaint();
            }
            catch (GetPictureException) //position off the map ? ok, rollback
            {
                center = lOldCenter;
                topLeft = lOldTopLeft;
                bottomRight = lOldBottomRight;
            }
        }

        /// <summary>
        /// Up zooms in and Down zooms out; other keys are ignored.
        /// </summary>
        public void PocketMapControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
                Zoom();
            if (e.KeyCode == Keys.Down)
                Unzoom();
        }

        private void btnZoom_KeyDown(object sender, KeyEventArgs e)
        {
            PocketMapControl_KeyDown(sender, e);
        }

        /// <summary>
        /// A Map must be set. A null or empty trace is only stored, with no repaint. Otherwise the
        /// view centers on the newest point.
        /// </summary>
        public void SetCurrentRoute(Route trace)
        {
            map.ActualRoute = trace;
            if (trace == null) return;
            if (trace.Count > 0)
            {
                CenterOn(trace[trace.Count - 1].Coordinates);
            }
        }

        /// <summary>
        /// Draws any Map or position changes that were made while the control was hidden.
        /// </summary>
        protected override void Activate()
        {
            try
            {
                Repaint();
            }
            catch (GetPictureException) //centred off the map while hidden ? the previous picture stays
            {
            }
        }
    }
}
